/*
 * Gives a slow-motion orbit shot: StartRotation slows game time, saves the camera pose and pushes
 * the camera 3 units along z, Update circles the player while the static flag is set, and
 * EndRotation restores time and pose. SmoothFollow skips its LateUpdate while the flag is set, so
 * the two never move the camera at once.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour {
	public int speed = 600;
	public GameObject player;

	[HideInInspector]public static bool isRotatingCamera = false;

	float angle = 0;
	Vector3 prevPosition;
	Quaternion prevRotation;
	public static RotateCamera _instance;

	bool rotationSide = false;

	float stored_fixed_delta_time;

	void Awake () {
		_instance = this;
	}

	public void StartRotation () {
		if(isRotatingCamera)
			return;
		rotationSide = Random.Range(0, 2) == 0 ? true : false;
		stored_fixed_delta_time = Time.fixedDeltaTime;
		Time.timeScale = 0.3f;
		// fixedDeltaTime is scaled after timeScale is set so physics keeps the same steps per game
		// second, e.g. 0.02 becomes 0.006.
		Time.fixedDeltaTime *= Time.timeScale;
		angle =  0;
		prevPosition = transform.position;
		prevRotation = transform.rotation;
		isRotatingCamera = true;
		Vector3 newPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 3f);
		transform.position = newPos;
	}

	public void EndRotation () {
		if (isRotatingCamera) {
			Debug.Log("is rotating camera");
			isRotatingCamera = false;
			Time.fixedDeltaTime = stored_fixed_delta_time;
			Time.timeScale = 1f;
			transform.position = prevPosition;
			transform.rotation = prevRotation;
		}
	}

	void Update () {
		if (GameManager.isGameOver || Time.timeScale < 0.3f)
			return;

		if (isRotatingCamera) {
			angle += Time.deltaTime * speed;
			transform.RotateAround(player.transform.position, rotationSide ? Vector3.down : Vector3.up, Time.deltaTime * speed);
			transform.LookAt(player.transform.position);
		} 
	}

}
