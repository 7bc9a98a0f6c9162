using UnityEngine;
using System.Collections;

public class BikePrefab : MonoBehaviour {
	
	public Transform rootBone;
	public GameObject carBone;
	public GameObject carMesh;

	[HideInInspector]
	public Transform[] charBones;

	public static BikePrefab _instance = null;
	
	private bool isPausedByForse = false;
	
	void Awake()
	{
		_instance = this;
		isPausedByForse = false;
	}
	
	void StartWhelleSound () {

		PlayerAnimations.isSideWheelie = true;
		PlaySound ();
	}
	
	void StartDownWheele() {
		PlaySound ();

		GameManager.ActivateWheelieCountDown (true);
	}
	
	
	void PlaySound() {
		isPausedByForse = false;
		if (!GameManager.shoe_active) {
			if (!GameManager.IS_TUTORIAL_PLAYING) {
				MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.DO_WHEELIE, 1, false);
			}
			if (GameManager.IS_SOUND_ON == "on") {		
				audio.Stop ();
				audio.loop = true;
				audio.Play ();
			}		
		}
		
	}
	
	public void StopDownWheele() {
		isPausedByForse = false;
		GameManager.ActivateWheelieCountDown (false);
		audio.Stop ();
		
	}
	
	public void MuteBikeSoundOnPause(bool isMute) {
		if(!isMute) {
			if(isPausedByForse) {
				audio.Play();
			}
			
			isPausedByForse = false;
		}
		else {
			
			if (audio.isPlaying) {			
				audio.Pause ();
				isPausedByForse = true;
			}
		}
		
	}
	
	void StopWheele() {
		isPausedByForse = false;
		PlayerAnimations.isSideWheelie = false;
		GameManager.ActivateWheelieCountDown (false);
		audio.Stop ();
		
	}

	IEnumerator Start ()
	{
		yield return null;
		gameObject.SendMessageUpwards ("UpdateReference", this);
	}

	public Transform[] GetBones ()
	{
		return rootBone.GetComponentsInChildren<Transform> ();
	}

	void ShowStuntComplete ()
	{
		#if UNITY_EDITOR
		Debug.Log ("FROM ANIMATION KEYFRAME EVENT TIME: "+Time.timeSinceLevelLoad);
		#endif
	}
}
