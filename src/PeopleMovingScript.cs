/*
 * Walks a pedestrian forward with physics while it is enabled, and deactivates it for pool reuse
 * once the player is more than 15 units past it in z.
 */
using UnityEngine;

public class PeopleMovingScript : MonoBehaviour 
{
	public  float speed = 0.15f;
	/// <summary>
	/// Shared by all pedestrians; it must be assigned before any Update runs.
	/// </summary>
	public static Transform player;
	bool startMove = false;


	void OnEnable()
	{
		rigidbody.velocity = Vector3.zero;
		startMove = true;
	}
	void OnDisable()
	{
		rigidbody.velocity = Vector3.zero;
		startMove = false;
	}


	void Update()
	{
		// Disable extra people
		if((player.position.z - transform.position.z) > 15)
		{
			this.gameObject.SetActive(false);
		}
	}


	void FixedUpdate()
	{
		if(!startMove)
		{
			return;
		}
		rigidbody.velocity = transform.forward * speed;
	}

}
