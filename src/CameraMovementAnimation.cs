/*
 * Flies the camera along the iTween path named "camera" while the player animation starts. When
 * the path ends, it hands the camera to the smooth-follow script and starts the intro.
 */
using UnityEngine;

public class CameraMovementAnimation : MonoBehaviour {
	public GameObject target;
	public float timeToComplete = 3f;//the time to animate on curve
	private Vector3[] cameraPath;
	public static bool isFollowing = false;

	public static CameraMovementAnimation _instance = null;

	void Awake(){
		_instance = this;
	}



	public void StartCameraAnimation() {
		Debug.Log ("StartCameraAnimation");
		GameManager._instance.playerControls.playerAnimations.StartAnimation();
		isFollowing = true;
		cameraPath = iTweenPath.GetPath ("camera");
		// Snaps to the first path point so the move begins at the path start; the path needs at
		// least one point.
		transform.position = cameraPath [0];
		iTween.MoveTo(gameObject, iTween.Hash(
			"name", "cameramovement",
			"path", cameraPath,
			"orienttopath",false,
			"lookahead",0.05f,
			"time", timeToComplete,
			"easetype", "linear",
			"oncompletetarget", gameObject,
			"oncomplete", "CameraAnimationFinish",
			"oncompleteparams", cameraPath[cameraPath.Length -1],
			"ignoretimescale",false
		));
	}

	void CameraAnimationFinish(Vector3 pos){
		Debug.Log ("StartCameraAnimation finish");
		// Cleared before the follow camera is initialised, so isFollowing is true only while the
		// fly-through runs.
		isFollowing = false;
		GameManager._instance.playerControls.characterCustomizer.ReplaceProjector (false);
		GameManager._instance.smoothFollow.InitForFollow ();
		IntroManager._instance.StartIntro();
	}
}
