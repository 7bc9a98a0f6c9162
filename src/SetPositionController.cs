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
		Quaternion rotation = transform.rotation;
		rotation.x = roationX;
		rotation.y = rotationY;
		rotation.z = rotationZ;
		transform.rotation = rotation;
	}

}
