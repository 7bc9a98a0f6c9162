/*
 * Switches a camera on or off with this object's active state, in the direction set by `enable`.
 */
using UnityEngine;

public class SceneCameraController : MonoBehaviour {

	public Camera camera;

	public bool enable;

	void OnEnable(){
		camera.enabled = enable;
	}

	void OnDisable(){

		// The "Menu HUD" object keeps its camera state when disabled while a game is running.
		if(name == "Menu HUD" && GameManager.isGameRunning){
			camera.enabled = enable;
		}else{
			camera.enabled = !enable;
		}
	}
}
