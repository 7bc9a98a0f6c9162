/*
 * Places one to three pooled cars across a crossing, in up to three lanes chosen by the bits of a
 * random number. All cars face one randomly chosen direction, and the signal posts are moved and
 * mirrored to match. Update deactivates the crossing once the player is more than 50 units past
 * it.
 */
using UnityEngine;

public class CrossingSpwaner : MonoBehaviour {
	public static Transform player;
	public GameObject[] signalPosts;

	ObjectPool objectPool;


	void Awake(){
		objectPool = FindObjectOfType < ObjectPool >();
	}

	void StartSpawn (){
		GenerateCars ();
	}

	void GenerateCars (){
		// Integer Range excludes the maximum, so r is 1 to 7 and at least one lane bit is set; for
		// example r = 5 (binary 101) fills the lanes at z = -3 and z = 3.
		int r = Random.Range (1, 8);
		int cornerRandom = Random.Range (0, 35);
		// cornerRandom is 0 to 34; its 17 odd values set dirRandom, meaning cars start on the left
		// and face +90 degrees.
		bool dirRandom = (cornerRandom % 2) > 0 ? true : false;


		int randomIndex = 0;
		GameObject tempGameObject = null;
		Vector3 startVector = dirRandom ? Vector3.left * 7f : Vector3.right * 7f;
		Bounds b;

		Vector3 setV3 = Vector3.zero;


		if ((r & 1) > 0) {
			// The upper bound is excluded, so the last two entries of carsPrefabs are never
			// picked.
			randomIndex = Random.Range (0, objectPool.carsPrefabs.Length - 2);
			tempGameObject = objectPool.GetCarsFromPool (randomIndex);

			b = tempGameObject.GetComponent<MeshRenderer> ().bounds;
			setV3 = startVector;
			setV3.z = -3f;
			// Moves the car further out by the z extent of its world-space bounds, which are read
			// before the rotation below.
			setV3.x += dirRandom ? -(b.extents.z) : (b.extents.z);
			// Converts the crossing-local lane position to world space.
			setV3 = transform.TransformPoint (setV3);
			tempGameObject.transform.position = setV3;
			tempGameObject.transform.localRotation = Quaternion.Euler (0, dirRandom ? 90 : -90 , 0);

			if (!tempGameObject.activeSelf) {
				tempGameObject.SetActive (true);
			}

			ZeroVelocity (tempGameObject);
		}

		// Middle lane: z stays 0 from startVector.
		if ((r & 2) > 0) {
			randomIndex = Random.Range (0, objectPool.carsPrefabs.Length - 2);
			tempGameObject = objectPool.GetCarsFromPool (randomIndex);

			b = tempGameObject.GetComponent<MeshRenderer> ().bounds;
			setV3 = startVector;
			setV3.x += dirRandom ? -(b.extents.z) : (b.extents.z);
			setV3 = transform.TransformPoint (setV3);
			tempGameObject.transform.position = setV3;
			tempGameObject.transform.localRotation = Quaternion.Euler (0, dirRandom ? 90 : -90 , 0);

			if (!tempGameObject.activeSelf) {
				tempGameObject.SetActive (true);
			}


			ZeroVelocity (tempGameObject);
		}

		if ((r & 4) > 0) {
			randomIndex = Random.Range (0, objectPool.carsPrefabs.Length - 2);
			tempGameObject = objectPool.GetCarsFromPool (randomIndex);

			b = tempGameObject.GetComponent<MeshRenderer> ().bounds;
			setV3 = startVector;
			setV3.z = 3f;
			setV3.x += dirRandom ? -(b.extents.z) : (b.extents.z);
			setV3 = transform.TransformPoint (setV3);
			tempGameObject.transform.position = setV3;		
			tempGameObject.transform.localRotation = Quaternion.Euler (0, dirRandom ? 90 : -90 , 0);

			if (!tempGameObject.activeSelf) {
				tempGameObject.SetActive (true);
			}

			ZeroVelocity (tempGameObject);
		}


		// Post 0 goes to the far side (z = 4.17) and all other posts to the near side; the sign of
		// x and the negative scales follow dirRandom.
		for (int i = 0; i < signalPosts.Length; i++) {
			if (dirRandom && i == 0) {
				setV3 = new Vector3 (6.4f, 0.3f, 4.17f);
				signalPosts [i].transform.localPosition = setV3;
				signalPosts [i].transform.localScale = new Vector3 (-1, 1, 1f);
			} else if (dirRandom && i != 0) {
				setV3 = new Vector3 (6.4f, 0.3f, -4.17f);
				signalPosts [i].transform.localPosition = setV3;
				signalPosts [i].transform.localScale = new Vector3 (1, 1, 1);
			} else if (!dirRandom && i == 0) {
				setV3 = new Vector3 (-6.4f, 0.3f, 4.17f);
				signalPosts [i].transform.localPosition = setV3;
				signalPosts [i].transform.localScale = new Vector3 (-1, 1, -1f);
			} else {
				setV3 = new Vector3 (-6.4f, 0.3f, -4.17f);
				signalPosts [i].transform.localPosition = setV3;
				signalPosts [i].transform.localScale = new Vector3 (1, 1, -1);
			}
		}
	}

	// Zeroes any velocity the pooled car still has from earlier use.
	void ZeroVelocity (GameObject tempGameObject){
		Rigidbody tempRigidBody = tempGameObject.GetComponent<Rigidbody> ();
		if (tempRigidBody != null) {
			Vector3 tempVelocity = tempRigidBody.velocity;
			tempVelocity.x = 0;
			tempVelocity.z = 0;
			tempVelocity.y = 0;
			tempRigidBody.velocity = tempVelocity;
		}
	}

	void Update(){
		// The static player must be set before any crossing updates.
		if (player.transform.position.z - transform.position.z > 50f) {
			gameObject.SetActive (false);
		}
	}
}
