/*
 * Places the camera at a fixed offset from the static player transform, then eases its rotation
 * toward the player after each frame's movement. player must be set before Start runs.
 */
using UnityEngine;

public class IntroCamera : MonoBehaviour
{
	public static Transform player;
	public Vector3 initialRotaion = new Vector3(30.2f, 320, 0);

	void Start () {
		transform.rotation = Quaternion.Euler(initialRotaion);
		transform.position = new Vector3 (player.position.x + 4.5f, player.position.y + 3.5f, player.transform.position.z -2f);
	}

	void LateUpdate () {
		Vector3 direction = player.position - transform.position;
        Quaternion rotation = Quaternion.LookRotation(direction);
        // At 60 fps the blend factor is about 0.08, so each frame closes roughly that fraction of
        // the remaining angle.
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 5 * Time.deltaTime);
	}
}
