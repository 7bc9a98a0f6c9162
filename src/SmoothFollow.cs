using UnityEngine;
using System.Collections;

public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public Transform target;
	public Transform heightTarget;
	
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	
	// the height we want the camera to be above the target
	public float height = 5.0f;

	public float insideTunnelHeight = 4.95f;
	
	public float positionDamping = 2f;
	public float rotationDamping = 3.0f;

	public Vector3 initialRotaion = new Vector3 (30.2f, 320f, 0f);
	
	// Place this script on the Main Camera.  Assign a target for the camera to follow.
	// If you want to match an object's height and rotation directly, parent the camera
	// to the object.  This script is for a camera that must be separate from the object
	// it is following.
	
	public Quaternion toRotation;
	float wantedHeight;
	float toDistanceOffset;

	bool isFollowing = false;

	[HideInInspector]public static bool isInsideTunnel = false;
	bool updatingCamera = false;

	void Start () {
		toDistanceOffset = distance;
	}

	public void InitForFollow () {
		Debug.Log ("InitForFollow");
		updatingCamera = false;
		wantedHeight = heightTarget.position.y + height;
		isInsideTunnel = false;
		transform.position = new Vector3(0, height, target.transform.position.z - 5.5f);
		isFollowing = true;
	}

	public void InitForIntro () {
		Debug.Log ("InitForIntro");
		StopCoroutine ("StartRotation");
		updatingCamera = true;
		transform.position = new Vector3(0, 2, target.transform.position.z - 5.5f);
		transform.rotation = Quaternion.Euler(initialRotaion);
		isInsideTunnel = false;
		isFollowing = false;
	}
	
	IEnumerator StartRotation (Quaternion rotation) {
		yield return new WaitForSeconds(0.01f);
		while (Quaternion.Angle(transform.rotation, rotation) > 0.1f && !updatingCamera) {
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, rotationDamping * Time.deltaTime);
			yield return new WaitForSeconds(0.01f);
		}
	}

	void LateUpdate () {
		if (!target || CameraShake.Shaking || RotateCamera.isRotatingCamera) 
			return;
		
		if (isFollowing) {
			Vector3 pos = target.position;
			Vector3 rot;

			if( isInsideTunnel ) {
				pos.y = Mathf.Lerp(transform.position.y, insideTunnelHeight, positionDamping * Time.deltaTime);
				rot = transform.localRotation.eulerAngles;
				rot.x = 10f;
				transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler (rot), 2f * Time.deltaTime);
				toDistanceOffset = distance + 2f;
			} else {
				pos.y = Mathf.Lerp(transform.position.y, wantedHeight, positionDamping * Time.deltaTime);
				rot = transform.localRotation.eulerAngles;
				rot.x = 29.2f;
				transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler (rot), 2f * Time.deltaTime);
				toDistanceOffset = distance;
			}
			pos -= Vector3.forward * toDistanceOffset;
			pos.x = Mathf.Lerp(transform.position.x, pos.x, positionDamping * Time.deltaTime * 2f);

			transform.position = pos;
		} else {
			Vector3 relativePos = heightTarget.position - transform.position;
			Quaternion rotation = Quaternion.LookRotation(relativePos);
			transform.rotation =  Quaternion.Lerp (transform.rotation, rotation, 5f * Time.deltaTime);
		}
	}

}
