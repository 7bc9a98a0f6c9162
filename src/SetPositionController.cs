/*
 * Puts an object at a fixed local position and a fixed world rotation, both taken from inspector
 * fields.
 */
using UnityEngine;

public class SetPositionController : MonoBehaviour {

	public float x;

	public float y;

	public float z;

	public float roationX;

	public float rotationY;

	public float rotationZ;

	void SetPositionAndRotation(){
		gameObject.transform.localPosition = new Vector3 (x, y, z);
		// All three euler components are overwritten, so the rotation read here has no effect on
		// the result.
		Vector3 rotation = transform.rotation.eulerAngles;
		rotation.x = roationX;
		rotation.y = rotationY;
		rotation.z = rotationZ;
		transform.rotation = Quaternion.Euler (rotation);
	}

}
