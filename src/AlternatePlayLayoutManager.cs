/*
 * Builds and streams the road for alternate play. Awake moves the player to its start point and
 * gives the spawner classes its transform. Start lays out the first road modules and makes one
 * crossing, bridge and tunnel. UpdateLanePosition then runs every half second, adding one piece
 * ahead of the player and hiding modules left behind. SetLayoutAfterGameOver and SetToInitial
 * rebuild this state for a new run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlternatePlayLayoutManager : MonoBehaviour {

	public Transform roadParent;
	public Transform cameraTarget;
	public int maxTrackCount = 4;

	public GameObject roadMergeGameObject;
	public GameObject buildingsMergeGameObject_1;
	public GameObject buildingsMergeGameObject_2;
	GameObject player;
	ObjectPool objectPool;
	/// <summary>
	/// z of the farthest end of the built road; every placement adds to it, so pieces follow each
	/// other without gaps.
	/// </summary>
	float maxLaneValue = float.MinValue;



	/// <summary>
	/// Modules to add before the next crossing, bridge or tunnel; the three counters below count
	/// modules added since the last one was placed.
	/// </summary>
	int numBeforeCrossing = 2;
	int numberBeforeBridge = 2;
	int numberBeforeTunnel = 2;
	int layoutChanged = 0;
	int layoutChangedTunnel = 0;
	int layoutChangedBridge = 0;
	/// <summary>
	/// Added to the 84.45 module length, so modules are 85.22 apart.
	/// </summary>
	float new_module_value = 0.77f;
	private static WaitForSeconds UPDATE_WAIT = new WaitForSeconds(0.5f);

	void Awake() {
		player = GameObject.FindGameObjectWithTag("Player");
		// z = -10028 puts the player 28 units behind the first module at -10000.
		player.transform.position = new Vector3(0, 0.2f, -10000 - 28);
		DisableGameObject.player = player.transform;
		// A fresh seed drawn from Unity's random, so each run spawns a different layout.
		Spwaner.random = new System.Random(UnityEngine.Random.Range(int.MinValue, int.MaxValue));
		Spwaner.player = player.transform;
		CrossingSpwaner.player = player.transform;
		VechilesMeshEnabler.player = player.transform;
		Coin.player = player;

		objectPool = GameObject.FindObjectOfType<ObjectPool>();
		objectPool.crossingPool = new List<GameObject>();
		objectPool.leftBuildingsMaxPosition = -10038f;
		objectPool.rightBuildingsMaxPosition = -10038f;

	}

	// Use this for initialization
	void Start() {

		GameObject temp = null;
		for (int i = 0; i < maxTrackCount; i++) {
			temp = objectPool.GetRoadModuleFromPool();
			// With the default 4 tracks, modules sit at -10000, -9914.78, -9829.56 and -9744.34,
			// and maxLaneValue ends at the last.
			maxLaneValue = -10000f + i * (84.45f + new_module_value);
			temp.transform.position = new Vector3(0, 0, maxLaneValue);
			temp.transform.parent = roadParent;
			if (!temp.activeSelf) {
				temp.SetActive(true);
			}
			// RequireReceiver logs an error if no component on the module handles InitialSpawn.
			temp.SendMessage("InitialSpawn", true, SendMessageOptions.RequireReceiver);

		}

		// One crossing, one bridge and one tunnel are built inactive and reused by
		// UpdateLanePosition.
		temp = Instantiate(objectPool.crossingPrefab) as GameObject;
		temp.transform.parent = roadParent;
		temp.SetActive(false);
		objectPool.crossingPool.Add(temp);

		temp = Instantiate(objectPool.bridgePrefab) as GameObject;
		temp.transform.parent = roadParent;
		temp.SetActive(false);
		objectPool.bridgePool = temp;

		temp = Instantiate(objectPool.tunnelPrefab) as GameObject;
		temp.transform.parent = roadParent;
		temp.SetActive(false);
		objectPool.tunnelPool = temp;

		// Int ranges exclude the top: a crossing after 2 or 3 modules, a bridge or tunnel after 8
		// or 9.
		numBeforeCrossing = UnityEngine.Random.Range(2, 4);
		numberBeforeBridge = UnityEngine.Random.Range(8, 10);
		numberBeforeTunnel = UnityEngine.Random.Range(8, 10);
		StartCoroutine("UpdateLanePosition");
	}

	/// <summary>
	/// Clears the pool, reseeds the spawner, returns the player to the start point and lays every
	/// pooled module out from -10000 again, in the same spacing as Start.
	/// </summary>
	public void SetLayoutAfterGameOver() {

		objectPool.leftBuildingsMaxPosition = -10038f;
		objectPool.rightBuildingsMaxPosition = -10038f;
		objectPool.ManagePool();
		GameObject temp = null;
		Spwaner.random = new System.Random(UnityEngine.Random.Range(int.MinValue, int.MaxValue));
		player.transform.position = new Vector3(0, 0.2f, -10000f - 28);
		for (int i = 0; i < objectPool.roadModuleObjectsPool.Count; i++) {
			temp = objectPool.roadModuleObjectsPool[i];
			temp.transform.parent = roadParent;
			maxLaneValue = -10000f + i * (84.45f + new_module_value);
			temp.transform.position = new Vector3(0, 0, maxLaneValue);
			if (!temp.activeSelf) {
				temp.SetActive(true);
			}
			temp.SendMessage("InitialSpawn", true);
		}
	}

	public void SetToInitial() {
		numBeforeCrossing = UnityEngine.Random.Range(2, 4);
		numberBeforeBridge = UnityEngine.Random.Range(8, 10);
		numberBeforeTunnel = UnityEngine.Random.Range(8, 10);

		StartCoroutine("UpdateLanePosition");

	}
	/// <summary>
	/// Each half-second tick does one thing, in priority order: tunnel, bridge, crossing, or a
	/// plain module. It then hides modules more than 100 units behind the player.
	/// </summary>
	private IEnumerator UpdateLanePosition() {
		yield return UPDATE_WAIT;
		GameObject tempGo = null;
		bool lookingForCrossing = false;
		bool lookingForBridge = false;
		bool lookingForTunnel = false;
		while (true) {
			// crossing
			tempGo = null;
			// Due once the count reaches the target: with a target of 8, it triggers at 8 modules.
			lookingForBridge = layoutChangedBridge > numberBeforeBridge - 1 ? true : false;
			lookingForTunnel = layoutChangedTunnel > numberBeforeTunnel - 1 ? true : false;
			lookingForCrossing = layoutChanged > numBeforeCrossing - 1 ? true : false;

			// check if both the  bbridge and tunnle should come at once
			if (lookingForBridge && lookingForTunnel) {
				// When both are due, the bridge goes first, and its reset also restarts the tunnel
				// count.
				lookingForBridge = true;
				lookingForTunnel = false;
			}

			// for tunnel
			if (lookingForTunnel) {
				tempGo = objectPool.tunnelPool;
				// The tunnel sits 106 past the road end and the end moves on 21 more, 127 in all;
				// the bridge branch adds 213 and then 128.
				maxLaneValue = maxLaneValue + 106;
				tempGo.transform.position = new Vector3(0, 0, maxLaneValue);
				maxLaneValue = maxLaneValue + 21;
				tempGo.SetActive(true);
				layoutChangedTunnel = 0;
				layoutChangedBridge = 0;
				layoutChanged = 0;
				numberBeforeBridge = UnityEngine.Random.Range(8, 10);
				numberBeforeTunnel = UnityEngine.Random.Range(8, 10);
				numBeforeCrossing = UnityEngine.Random.Range(2, 4);
			} // if for bridge
			else if (lookingForBridge) {
				tempGo = objectPool.bridgePool;
				maxLaneValue = maxLaneValue + 213;
				tempGo.transform.position = new Vector3(0, 0, maxLaneValue);
				if (!tempGo.activeSelf) {
					tempGo.SetActive(true);
				}
				maxLaneValue = maxLaneValue + 128;


				layoutChangedTunnel = 0;
				layoutChangedBridge = 0;
				layoutChanged = 0;
				numberBeforeBridge = UnityEngine.Random.Range(8, 10);
				numberBeforeTunnel = UnityEngine.Random.Range(8, 10);
				numBeforeCrossing = UnityEngine.Random.Range(2, 4);
			} // Crossing code  
			else if (lookingForCrossing) {



				// Only inactive entries tagged "crossing" are used; if none is free, nothing is
				// placed and the same check runs next tick.
				for (int i = 0; i < objectPool.crossingPool.Count; i++) {
					if (objectPool.crossingPool[i].tag != "crossing") continue;
					if (lookingForCrossing && !objectPool.crossingPool[i].activeSelf) {
						tempGo = objectPool.crossingPool[i];
						// The crossing is placed 57 past the road end, while the road end moves on
						// only 28.85.
						objectPool.crossingPool[i].transform.position = new Vector3(0, 0, maxLaneValue + 18 + 39);
						maxLaneValue = maxLaneValue + 28.85f;
						tempGo.SetActive(true);

						// code added for changing signals of crossing when it starts spawn
						tempGo.SendMessage("StartSpawn");
						// A crossing resets only its own counter, so bridge and tunnel counts keep
						// growing through crossings.
						numBeforeCrossing = UnityEngine.Random.Range(2, 4);
						layoutChanged = 0;
						break;
					}
				}

			} else {
				for (int i = 0; i < objectPool.roadModuleObjectsPool.Count; i++) {
					// A module is added only while some pooled module lies more than 100 units
					// behind the player.
					if ((player.transform.position.z - objectPool.roadModuleObjectsPool[i].transform.position.z) > 100) {
						tempGo = objectPool.GetRoadModuleFromPool();
						// The pool can run dry; the tick then adds nothing.
						if (tempGo == null) {
							break;
						}
						maxLaneValue = maxLaneValue + 84.45f + new_module_value;
						tempGo.transform.position = new Vector3(0f, 0f, maxLaneValue);
						tempGo.transform.parent = roadParent;
						if (!tempGo.activeSelf) {
							tempGo.SetActive(true);
						}
						tempGo.SendMessage("InitialSpawn", true);
						layoutChanged++;
						layoutChangedBridge++;
						layoutChangedTunnel++;
						break;
					}
				}


			}
			// DeActiving module above 100 mtr
			for (int i = 0; i < objectPool.roadModuleObjectsPool.Count; i++) {
				// Runs after placement, so a module detected behind the player this tick is hidden
				// in the same tick.
				if ((player.transform.position.z - objectPool.roadModuleObjectsPool[i].transform.position.z) > 100) {
					objectPool.roadModuleObjectsPool[i].SetActive(false);
				}
			}
			yield return UPDATE_WAIT;
		}
	}

	public void DestroyForwardObstacles() {
		Vector3 position = player.transform.position;
		position.y = 0.2f;
		// Checks a 0.5-radius sphere swept 60 units ahead at y 0.2, only on the "obstracles"
		// layer, and hides everything it hits.
		RaycastHit[] list = Physics.SphereCastAll(position, 0.5f, Vector3.forward, 60, 1 << LayerMask.NameToLayer("obstracles"));

		foreach (RaycastHit r in list) {
			r.collider.gameObject.SetActive(false);
		}

		Debug.DrawRay(player.transform.position, Vector3.forward * 10, Color.cyan, 5f);
		// This clears GameManager's flag, not GameManagerAlternatePlay.isGameOver.
		GameManager.isGameOver = false;
	}
}
