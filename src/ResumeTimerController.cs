/*
 * Runs a three-second resume countdown each time the object is enabled, on unscaled time. When it
 * ends, it restores the pause panel and background, hides itself and its parent, and resets the
 * time scale and bike sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResumeTimerController : MonoBehaviour {


	public Text timer_text;

	public GameObject pause_panel;
	public GameObject background;

	void OnEnable(){
		pause_panel.SetActive (false);
		background.SetActive (false);
		iTween.Init (timer_text.gameObject);

		// The tween counts down from 3 to 0 and ignores time scale, so it still runs while
		// `Time.timeScale` is 0.
		iTween.ValueTo (timer_text.gameObject, iTween.Hash (
				"name", "timertween",
				"from", 3,
				"to", 0,				
				"onupdatetarget", gameObject,
				"onupdate", "OnUpdate",
				"time", 3,
				"easetype", iTween.EaseType.linear,
				"ignoretimescale", true,
				"oncomplete", "OnCompleteTween",
				"oncompletetarget", gameObject
			));

	}

	void OnUpdate(int i){
		// The displayed number is one above the value the tween passes in.
		timer_text.text = (i + 1).ToString ();
	}

	void OnCompleteTween(){

		pause_panel.SetActive (true);
		background.SetActive (true);

		transform.parent.gameObject.SetActive (false);
		gameObject.SetActive (false);

		iTween.StopByName ("timertween");
		if (RotateCamera.isRotatingCamera) {
			// A rotating camera resumes at 0.3 speed instead of full speed.
			Time.timeScale = 0.3f;
		} else {
			Time.timeScale = 1;
		}
		if (BikePrefab._instance != null) {
			BikePrefab._instance.MuteBikeSoundOnPause (false);
		}
	}

	public void StopTween(){
		Debug.Log ("stop tween");
		iTween.StopByName ("timertween");
	}

}
