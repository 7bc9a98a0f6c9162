/*
 * Deactivates the object once the player is more than 15 units past it on z.
 */
using UnityEngine;

public class DisableGameObject : MonoBehaviour {
	public static Transform player;

	void FixedUpdate () {
		if (player.transform.position.z - transform.position.z > 15f) {
			gameObject.SetActive (false);
		}
	}
}
