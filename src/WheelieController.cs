/*
 * Runs a seven-second countdown on a slider while the wheelie icon is shown; if the countdown
 * finishes, it adds 100 coins, credits the wheelie-coin mission and plays a grow-and-fade toast,
 * then hides itself. OnEnable restarts the countdown unless the tutorial is playing, and once the
 * value falls to 3000 the object starts pulsing. CancelWheelie ends a running countdown early with
 * no award. Every tween is named, so StopByName with those names halts them.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelieController : MonoBehaviour {
	public Slider slider;
	public Text collected_coin;
	public static WheelieController _instance = null;
	public GameObject wheele_image;

	/// <summary>
	/// Ensures OnUpdate starts the pulse only once per countdown; OnEnable and FinishTween clear
	/// it.
	/// </summary>
	private bool isScaleTimerActive = false;
	private Vector3 scaleVector = new Vector3 (1.25f, 1.25f, 1.25f);
	private Vector3 actuallScale = new Vector3(1f, 1f, 1f);

	void Awake(){
		_instance = this;
	}

	void OnEnable (){
		if (!GameManager.IS_TUTORIAL_PLAYING) {
			isScaleTimerActive = false;
			slider.gameObject.transform.localScale = actuallScale;
			StopTween ();
			StartTimer ();
		}
	}

	public void StartTimer(){
		wheele_image.SetActive (true);
		// Value falls linearly from 10000 to 0 over 7 s, so the pulse threshold of 3000 is reached
		// after (10000 - 3000) / 10000 * 7 = 4.9 s.
		iTween.ValueTo (slider.gameObject, iTween.Hash (
			"name", "wheeletimer",
			"from", 10000f,
			"to", 0f,
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdate",
			"time", 7,
			"easetype", iTween.EaseType.linear,
			"ignoretimescale", false,
			"oncomplete", "OnCompleteTween",
			"oncompletetarget", gameObject
		));
	}

	void OnUpdate(float f){
		slider.value = f;

		if (f <= 3000 && !isScaleTimerActive) {
			isScaleTimerActive = true;
			ScaleObject ();
		}
	}

	void ScaleObject (){
		// A pingPong loop never ends by itself; StopTween stops it by name.
		iTween.ScaleBy(gameObject, iTween.Hash (
			"name", "scale_wheeletimer",	
			"amount", scaleVector,
			"time", 1,
			"easetype", iTween.EaseType.linear,
			"ignoretimescale", false,
			"looptype", iTween.LoopType.pingPong
		));
	}

	public void StopTween(){
		iTween.StopByName ("wheeletimer");
		iTween.StopByName ("scale_wheeletimer");
	}

	void OnCompleteTween(){
		GameManager.UpdateCurrentCoinScore (100);
		MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.COLLECT_WHEELIE_COIN, 100, false);
		show100PointsCollectedPanel ();
		FinishTween ();
	}



	void OnDisable(){
	}

	void FinishTween (){
		isScaleTimerActive = false;
		slider.gameObject.transform.localScale = actuallScale;
		wheele_image.SetActive (false);
		StopTween ();	
	}

	void show100PointsCollectedPanel(){
		// Stops any toast still running so a new award starts again from scale 1 and full opacity.
		iTween.StopByName ("scale");
		iTween.StopByName("fade");

		iTween.Init (collected_coin.gameObject);
		ResetStartText ();

		iTween.ScaleBy (collected_coin.gameObject, iTween.Hash ("name", "scale", "amount", new Vector3 (2, 2, 2), "time", 1.5, "easetype", iTween.EaseType.linear));
		// Alpha runs from 255 to 0 over 1.5 s and reaches OnUpdateToast as an int, which is cast
		// to a byte there.
		iTween.ValueTo(collected_coin.gameObject, iTween.Hash ("name", "fade", "from", 255, "to", 0, "onupdatetarget", gameObject, "onupdate", "OnUpdateToast", "time", 1.5, "easetype", iTween.EaseType.linear,"oncomplete", "OnFadeComplete", "oncompletetarget", gameObject));
	}

	void ResetStartText(){
		collected_coin.gameObject.transform.parent.gameObject.SetActive (true);
		collected_coin.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		Color32 c = Color.white;
		c.a = 255;
		collected_coin.color = c;
	}

	public void OnUpdateToast (int f){
		Color32 c = Color.white;
		c.a = (byte)f;
		collected_coin.color = c;
	}

	public void OnFadeComplete (){
		iTween.StopByName ("scale");
		iTween.StopByName ("fade");
		collected_coin.gameObject.transform.parent.gameObject.SetActive (false);
		// Deactivating the controller means the next enable goes through OnEnable and starts a
		// fresh countdown.
		gameObject.SetActive (false);
	}

	public void CancelWheelie(){
		// wheele_image is active only between StartTimer and FinishTween, so a cancel with no
		// countdown running does nothing.
		if (wheele_image.activeSelf) {
			FinishTween ();
			OnFadeComplete ();
		}
	}
}
