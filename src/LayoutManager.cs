/*
 * Generates an endless road along +z ahead of the player from pooled pieces and slowly drifts the
 * global curved-world bend. Awake places the player and hands its transform to other scripts'
 * static fields, and Start lays the first modules and creates one crossing, one bridge and one
 * tunnel instance. SetToInitial starts a coroutine that every half second appends one piece at
 * maxLaneValue, the running far end of the road, and deactivates pieces left behind. Countdown
 * counters decide when a crossing, bridge or tunnel replaces a plain module.
 * SetLayoutAfterGameOver restacks the modules at the start line for a new run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using VacuumShaders.CurvedWorld;
public class LayoutManager : MonoBehaviour
{
	public Transform roadParent;
	public Transform cameraTarget;
	private GameObject player;
	private ObjectPool objectPool;
	/// <summary>
	/// One shared wait object, so each coroutine tick waits half a second without allocating a new
	/// one.
	/// </summary>
	private static WaitForSeconds UPDATE_WAIT = new WaitForSeconds(0.5f);
	/// <summary>
	/// The three "before" values are countdown targets in plain modules, and the layoutChanged
	/// counters count the plain modules laid since the last special piece.
	/// </summary>
	int numBeforeCrossing;
	int numberBeforeBridge;
	int numberBeforeTunnel;
	int layoutChanged;
	int layoutChangedTunnel;
	int layoutChangedBridge;
	public int maxTrackCount = 4;
	/// <summary>
	/// Z of the far end of the laid road; every new piece is placed relative to it and pushes it
	/// forward.
	/// </summary>
	float maxLaneValue = float.MinValue;
	/// <summary>
	/// Added to the 84.45 module length, so plain modules are spaced 85.22 apart.
	/// </summary>
	float new_module_value = 0.77f;

	void Awake ()
	{
		GameManager.IS_TUTORIAL_PLAYING = PrefHelper.isFirstTimeGamePlaying();
		player = GameObject.FindGameObjectWithTag ("Player");
		// The start position is 28 units before the first module at z -10000.
		player.transform.position = new Vector3 (0f, 0.2f, -10028f);
		VehicleMovementScript.player = player.transform;
		VechilesMeshEnabler.player = player.transform;
		DisableGameObject.player = player.transform;
		PeopleMovingScript.player = player.transform;
		// A fresh seed each run, so spawner randomness differs between runs.
		Spwaner.random = new System.Random (Random.Range (int.MinValue, int.MaxValue));
		Spwaner.player = player.transform;
		CrossingSpwaner.player = player.transform;
		Coin.player = player;
		SpecialObjects.player = player;
		objectPool = FindObjectOfType<ObjectPool> ();
		objectPool.crossingPool = new List<GameObject> ();
		// Building placement restarts 10 units behind the player's start.
		objectPool.leftBuildingsMaxPosition = -10038f;
		objectPool.rightBuildingsMaxPosition = -10038f;
		IntroCamera.player = cameraTarget;
	}

	void Start ()
	{
		GameObject go = null;
		IntroManager.ModifiedIntroPath (-10028f);
		for (int i = 0; i < maxTrackCount; i++) {
			go = objectPool.GetRoadModuleFromPool ();
			// Module i sits at -10000 + 85.22*i, so with 4 modules that is -10000, -9914.78,
			// -9829.56 and -9744.34, and maxLaneValue is left at the last one for the coroutine to
			// continue from.
			maxLaneValue = -10000f + (84.45f + new_module_value) * i;
			go.transform.position = new Vector3 (0, 0, maxLaneValue);
			go.transform.parent = roadParent;
			if (!go.activeSelf) {
				go.SetActive (true);
			}
		}
		// Only the first two modules get InitialSpawn(true); RequireReceiver logs an error if no
		// script on them handles the message.
		objectPool.roadModuleObjectsPool [0].SendMessage ("InitialSpawn", true, SendMessageOptions.RequireReceiver);
		objectPool.roadModuleObjectsPool [1].SendMessage ("InitialSpawn", true, SendMessageOptions.RequireReceiver);
		// Each special piece stays inactive until the coroutine moves it ahead of the road.
		go = Instantiate (objectPool.crossingPrefab) as GameObject;
		go.transform.parent = roadParent;
		go.SetActive (false);
		objectPool.crossingPool.Add (go);

		go = Instantiate (objectPool.bridgePrefab) as GameObject;
		go.transform.parent = roadParent;
		go.SetActive (false);
		objectPool.bridgePool = go;

		go = Instantiate (objectPool.tunnelPrefab) as GameObject;
		go.transform.parent = roadParent;
		go.SetActive (false);
		objectPool.tunnelPool = go;

		// Integer Random.Range excludes the upper bound, so a crossing comes after 2 or 3 plain
		// modules and a bridge or tunnel after 8 or 9.
		numBeforeCrossing = Random.Range (2, 4);
		numberBeforeBridge = Random.Range (8, 10);
		numberBeforeTunnel = Random.Range (8, 10);

	}

	public void SetLayoutAfterGameOver ()
	{
		objectPool.leftBuildingsMaxPosition = -10038f;
		objectPool.rightBuildingsMaxPosition = -10038f;
		objectPool.ManagePool ();
		objectPool.EmptySpecialObjectList ();
		GameObject go = null;


		Spwaner.random = new System.Random (Random.Range (int.MinValue, int.MaxValue));
		player.transform.position = new Vector3 (0f, 0.2f, -10028f);
		GameManager.IS_TUTORIAL_PLAYING = PrefHelper.isFirstTimeGamePlaying ();
		// Every pooled module is restacked and re-seeded, and maxLaneValue ends at the last one.
		for (int i = 0; i < objectPool.roadModuleObjectsPool.Count; i++) {
			go = objectPool.roadModuleObjectsPool [i];
			maxLaneValue = -10000f + (84.45f + new_module_value) * i;
			go.transform.position = new Vector3 (0, 0, maxLaneValue);
			go.transform.parent = roadParent;
			if (!go.activeSelf) {
				go.SetActive (true);
			}
			go.SendMessage ("InitialSpawn", true, SendMessageOptions.RequireReceiver);
		}
	}

	public void SetToInitial ()
	{		
		// Skips the first three modules and re-seeds the rest with the tutorial flag.
		for (int i = 3; i < objectPool.roadModuleObjectsPool.Count; i++) {
			if (objectPool.roadModuleObjectsPool [i]) {
				objectPool.roadModuleObjectsPool [i].SendMessage ("InitialSpawn", GameManager.IS_TUTORIAL_PLAYING ? true : false, SendMessageOptions.RequireReceiver);
			}
		}
		numBeforeCrossing = Random.Range (2, 4);
		numberBeforeBridge = Random.Range (8, 10);
		numberBeforeTunnel = Random.Range (8, 10);
		// Road generation begins here, not in Start.
		StartCoroutine ("UpdateLanePosition");
	}

	void Update ()
	{
		// Bend drifting pauses while the game is stopped or nearly frozen by the time scale.
		if (GameManager.isGameRunning && Time.timeScale > 0.2f) {
			UpdateRoadLayout ();
		}
	}

	bool isBlendingActive = false;
	float delaytimer = 0f;
	float DELAY_FOR_NEXT_BLEND;
	float LIMIT;
	float currentvalue;
	float offset;
	/// <summary>
	/// Waits a random 3 to 7 seconds, then picks a target bend in [-2, 2] and moves the global Y
	/// bend toward it by up to one unit per second. The wait resets once the bend passes the
	/// target. For example, a bend of 0.5 with target -1 and offset -0.4 drops below -1 after about
	/// 3.75 seconds.
	/// </summary>
	void UpdateRoadLayout ()
	{
		//Spreading
		if (delaytimer == 0f) {
			DELAY_FOR_NEXT_BLEND = Random.Range (3f, 7f);
		}
		delaytimer += Time.deltaTime;
		if (delaytimer > DELAY_FOR_NEXT_BLEND) {
			if (!isBlendingActive) {
				isBlendingActive = true;
				LIMIT = Random.Range (-2f, 2f);
				// The bend is read once per blend and then written every frame from this cached
				// value.
				currentvalue = CurvedWorld_GlobalController.get._V_CW_Y_Bend_Size_GLOBAL;
				if (LIMIT > currentvalue) {
					offset = Random.Range (0f, 1f);
				} else {
					offset = -1f * Random.Range (0f, 1f);
				}
			}
			currentvalue += Time.deltaTime * offset;
			CurvedWorld_GlobalController.get._V_CW_Y_Bend_Size_GLOBAL = currentvalue;
			if (offset >= 0 && currentvalue > LIMIT) {
				delaytimer = 0f;
				isBlendingActive = false;
			} else if (offset <= 0 && currentvalue < LIMIT) {
				delaytimer = 0;
				isBlendingActive = false;
			}
		}

	}

	IEnumerator UpdateLanePosition ()
	{
		yield return UPDATE_WAIT;
		GameObject tempGo = null;
		bool lookingForCrossing = false;
		bool lookingForBridge = false;
		bool lookingForTunnel = false;


		while (true) {
			tempGo = null;
			// A counter that reaches its target makes that piece due, for example
			// layoutChangedBridge 9 with numberBeforeBridge 9.
			lookingForBridge = layoutChangedBridge > numberBeforeBridge - 1 ? true : false;
			lookingForTunnel = layoutChangedTunnel > numberBeforeTunnel - 1 ? true : false;
			lookingForCrossing = layoutChanged > numBeforeCrossing - 1 ? true : false;

			//for special roads
			if (lookingForBridge || lookingForTunnel) {
				if (Random.Range (0, 2) == 0) { //bridge
					lookingForBridge = true;
					lookingForTunnel = false;
				} else {					//tunnel
					lookingForBridge = false;
					lookingForTunnel = true;
				}
			}

			// During the tutorial, special pieces and crossings wait until canSpawn is set.
			if (GameManager.IS_TUTORIAL_PLAYING && !TutorialManager.instance.canSpawn) {
				lookingForBridge = false;
				lookingForCrossing = false;
				lookingForTunnel = false;
			}

			// The order of priority is tunnel or bridge, then crossing, then a plain module, and
			// at most one piece is laid per tick.
			if (lookingForTunnel) { //creatng tunnel
				tempGo = objectPool.tunnelPool;
				// The tunnel is placed 106 past the road end, and the end advances 127 in total.
				maxLaneValue += 106;
				tempGo.transform.position = new Vector3 (0f, 0f, maxLaneValue);
				maxLaneValue += 21;

				if (!tempGo.activeSelf) {
					tempGo.SetActive (true);
				}
				tempGo.SendMessage ("StartSpawn", false);
				layoutChangedTunnel = 0;
				layoutChangedBridge = 0;
				layoutChanged = 0;
				numberBeforeBridge = Random.Range (8, 10);
				numberBeforeTunnel = Random.Range (8, 10);
				numBeforeCrossing = Random.Range (2, 4);
			} else if (lookingForBridge) { //creatng bridge
				tempGo = objectPool.bridgePool;
				// The bridge is placed 213 past the end, and the end advances 341 in total.
				maxLaneValue += 213;
				tempGo.transform.position = new Vector3 (0f, 0f, maxLaneValue);

				if (!tempGo.activeSelf) {
					tempGo.SetActive (true);
				}
				tempGo.SendMessage ("StartSpawn", false);
				maxLaneValue += 128f;
				layoutChangedTunnel = 0;
				layoutChangedBridge = 0;
				layoutChanged = 0;
				numberBeforeBridge = Random.Range (8, 10);
				numberBeforeTunnel = Random.Range (8, 10);
				numBeforeCrossing = Random.Range (2, 4);
			} else if (lookingForCrossing) {		//creatng crossing
				// Takes the first inactive crossing, placed 57 ahead while the end advances only
				// 28.85. If none is inactive, nothing is laid and the counters stay due, so the
				// next tick tries again.
				for (int i = 0; i < objectPool.crossingPool.Count; i++) {
					if (!objectPool.crossingPool [i].activeSelf) {
						tempGo = objectPool.crossingPool [i];
						objectPool.crossingPool [i].transform.position = new Vector3 (0f, 0f, maxLaneValue + 57f);
						maxLaneValue += 28.85f;
						tempGo.SetActive (true);
						tempGo.SendMessage ("StartSpawn");
						numBeforeCrossing = Random.Range (2, 4);
						layoutChanged = 0;
						break;
					}
				}
			} else {						//creating random roads
				for (int i = 0; i < objectPool.roadModuleObjectsPool.Count; i++) {
					// A plain module is added only when some module lies more than 100 units
					// behind the player, so the road grows as the player drives. The module placed
					// comes from GetRoadModuleFromPool, not necessarily the one found here.
					if (player.transform.position.z - objectPool.roadModuleObjectsPool [i].transform.position.z > 100f) {
						tempGo = objectPool.GetRoadModuleFromPool ();
						if (tempGo == null) {
							break;
						}
						maxLaneValue += 84.45f + new_module_value;
						tempGo.transform.position = new Vector3 (0, 0, maxLaneValue);
						tempGo.transform.parent = roadParent;
						if (!tempGo.activeSelf) {
							tempGo.SetActive (true);
						}
						// Modules laid while tutorial spawning is blocked get InitialSpawn(true)
						// instead of StartSpawn(false).
						if (GameManager.IS_TUTORIAL_PLAYING && !TutorialManager.instance.canSpawn) {
							tempGo.SendMessage ("InitialSpawn", true, SendMessageOptions.RequireReceiver);
						} else {
							tempGo.SendMessage ("StartSpawn", false);

						}
						// Only plain modules advance the countdowns.
						layoutChanged++;
						layoutChangedBridge++;
						layoutChangedTunnel++;
						break;
					}
				}
			}

			// Recycling runs after placement: pieces more than 100 units behind the player are
			// deactivated, or 180 units for the longer bridge.
			for (int i = 0; i < objectPool.roadModuleObjectsPool.Count; i++) {
				if (player.transform.position.z - objectPool.roadModuleObjectsPool [i].transform.position.z > 100f) {
					if (objectPool.roadModuleObjectsPool [i].activeSelf) {
						objectPool.roadModuleObjectsPool [i].SetActive (false);
					}
				}
			}
			if (player.transform.position.z - objectPool.bridgePool.transform.position.z > 180f) {
				if (objectPool.bridgePool.activeSelf) {
					objectPool.bridgePool.SetActive (false);
				}
			}
			if (player.transform.position.z - objectPool.tunnelPool.transform.position.z > 100f) {
				if (objectPool.tunnelPool.activeSelf) {
					objectPool.tunnelPool.SetActive (false);
				}
			}
			yield return UPDATE_WAIT;
		}
	}

	/// <summary>
	/// Sends StartSpawn(false) to every module that is active at the moment.
	/// </summary>
	public void SpawnRestRaods ()
	{
		for (int i = 0; i < objectPool.roadModuleObjectsPool.Count; i++) {
			if (objectPool.roadModuleObjectsPool [i].activeSelf) {
				objectPool.roadModuleObjectsPool [i].SendMessage ("StartSpawn", false);
			}
		}
	}

	public void DestroyForwardObstacles ()
	{
		// Casts three forward rays at x -3, 0 and 3 and height 0.4, starting 10 units behind the
		// player and reaching 120 units. Every collider hit on the obstracles layer is
		// deactivated, then the game-over flag is cleared.
		Vector3 pos = player.transform.position;
		pos.y = 0.4f;
		pos.x = -3f;
		pos.z = pos.z - 10;
		for (int i = 0; i < 3; i++) {
			RaycastHit[] hits = Physics.RaycastAll (pos, Vector3.forward, 120, 1 << LayerMask.NameToLayer ("obstracles"));

			for (int j = 0; j < hits.Length; j++) {
				hits [j].collider.gameObject.SetActive (false);
			}
			// Visible only in the editor, for 5 seconds.
			Debug.DrawRay (player.transform.position, Vector3.forward * 10, Color.cyan, 5);
			pos.x = pos.x + 3;
		}
		GameManager.isGameOver = false;
	}


}
