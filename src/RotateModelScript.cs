/*
 * Turns an object about the vertical axis and clears any x and z tilt.
 */
using UnityEngine;

public class RotateModelScript : MonoBehaviour {

	

	public void DoRotate(int rotate){
		// Adding `360 - rotate` turns the object by minus `rotate` degrees. For example, a yaw of
		// 10 with `rotate` 90 gives 280, the same as -80.
		float rotateY = transform.rotation.eulerAngles.y;
		transform.rotation = Quaternion.Euler (0f, rotateY + (360 - rotate), 0f);
	}
}
