/*
 * Keeps reusable pools of spawned game objects and chooses spawn variants and lanes for them. Each
 * Get method first reuses an inactive pooled object that matches by tag or name. If none matches,
 * it instantiates the prefab and adds it to the pool; road modules stop growing at five. Road
 * modules and special objects come from shuffle-bag lists that are refilled once empty. ManagePool
 * trims pools over maxPoolCount and deactivates everything for a fresh run. A three-entry lane
 * history drives the lane helpers that spread placed cars across lanes 1 to 3.
 */
using UnityEngine;

public class ObjectPool : MonoBehaviour {

	// Avoid changing this value as it will affect device performance
	[HideInInspector] public int maxPoolCount = 50; 
	
	public static int MIN_DISTANCE_FOR_SPAWNING = 150;

	public GameObject[] carsPrefabs;
	public GameObject[] roadModulePrefabs;
	public GameObject[] predestrialPrefabs;
	public GameObject[] specialObjects;
	public GameObject bridgePrefab;
	public GameObject lanePrefab;
	public GameObject crossingPrefab;
	public GameObject coinPrefab;
	public GameObject tunnelPrefab;
	
	public Transform coinsParent;
	public Transform vechilesParent;
	public Transform buildingsParent;
	public Transform predestrialParent;
	
	public Texture vechilesTex1;
	public Texture vechilesTex2;
	
	[HideInInspector]
	public System.Collections.Generic.List<GameObject> buildingsPool;
	
	public System.Collections.Generic.Dictionary<GameObject, MeshFilter> buildingsPoolMeshFilter;

	
	[HideInInspector] public System.Collections.Generic.List<GameObject> carsPool;
	[HideInInspector] public System.Collections.Generic.List<GameObject> coinsPool;
	[HideInInspector] public System.Collections.Generic.List<GameObject> specialObjectsPool;
	[HideInInspector] public System.Collections.Generic.List<GameObject> roadModuleObjectsPool;
	[HideInInspector] public System.Collections.Generic.List<GameObject> crossingPool;
	
	[HideInInspector] public  float leftBuildingsMaxPosition;
	[HideInInspector] public  float rightBuildingsMaxPosition;
	
	public int previousBuildingIndexLeft;
	public int previousBuildingIndexRight;
	public int indexSinceSpecialBuilding;
	[HideInInspector] public GameObject bridgePool;
	[HideInInspector] public System.Collections.Generic.List<Spwaner.CarPoints> storeCarPoints;
	[HideInInspector] public System.Collections.Generic.List<GameObject> predestrialPool;
	[HideInInspector] public GameObject tunnelPool;
	/// <summary>
	/// Most recent lanes used for cars, oldest first, capped at three entries.
	/// </summary>
	private System.Collections.Generic.List<int> laneIndexOfCars;
	/// <summary>
	/// Starts at 0, outside lanes 1 to 3, so the first block lane is never shifted.
	/// </summary>
	private int lastIndexForBlocks;
	
	/// <summary>
	/// Shuffle bag of special-object prefab indices, drawn without replacement.
	/// </summary>
	private System.Collections.Generic.List<int> specialtags;
	/// <summary>
	/// Shuffle bag of road module prefab indices.
	/// </summary>
	private System.Collections.Generic.List<int> roadIndexList;
	private Rigidbody tempRigidbody;
		
	//Awake is always called before any Start functions
	public void Awake () {
		buildingsPoolMeshFilter = new System.Collections.Generic.Dictionary<GameObject, MeshFilter>();
		predestrialPool = new System.Collections.Generic.List<GameObject>();
		storeCarPoints = new System.Collections.Generic.List<Spwaner.CarPoints>();
		laneIndexOfCars = new System.Collections.Generic.List<int>();
		// Loads the saved character model into GameManager when the pool wakes.
		GameManager.SELECTED_CHARACTER_MODEL = PrefHelper.GetCharacterModel();
	}
	
	/// <summary>
	/// Indexes 0 to 7 map to fixed tags. The prefab at carsPrefabs[index] has to carry the matching
	/// tag, or its instances are never found for reuse.
	/// </summary>
	public GameObject GetCarsFromPool(int index)
	{
		GameObject prefabInstance =  null;
		string tag = string.Empty;
		
		bool randomizeTexture = false;
				
		switch(index)
		{
		case 0:
			tag = "red_car";
			randomizeTexture = true;
			break;
		case 1:
			tag = "yellow_car";
			randomizeTexture = true;
			break;
		case 2:
			tag = "bus";
			break;
		case 3:
			tag = "truck";
			break;
		case 4:
			tag = "police_car";
			break;
		case 5:
			tag = "road_block";
			break;
		case 6:
			tag = "oil_spill";
			break;
		case 7:
			tag = "ramp";
			break;

		}

		// Takes the first inactive object with the wanted tag; null entries are skipped.
		for(int i = 0; i < carsPool.Count; i++)
		{
			if(carsPool[i] != null && carsPool[i].tag == tag && carsPool[i].activeSelf == false)
			{
				prefabInstance = carsPool[i];
				break;
			}
		}

		if( prefabInstance == null )
		{
			prefabInstance = Instantiate(carsPrefabs[index]) as GameObject;
			prefabInstance.transform.parent = vechilesParent;
			prefabInstance.transform.localPosition = Vector3.zero;
			carsPool.Add(prefabInstance);
		}

		if(randomizeTexture)
		{
			// Random.Range on ints excludes 35, so 0 to 34 are possible: the 17 odd values pick
			// the first texture and the 18 even values pick the second.
			if(Random.Range(0,35)%2 > 0 )
			{
				prefabInstance.renderer.material.mainTexture = vechilesTex1;
			}
			else
			{
				prefabInstance.renderer.material.mainTexture = vechilesTex2;		
			}
		}
		
		if(prefabInstance != null)
		{

			// The movement script comes off every returned car, reused or new, so the caller
			// starts from a car without one.
			VehicleMovementScript script = prefabInstance.GetComponent<VehicleMovementScript>();
			if(script != null)
			{
				Destroy(script);			
			}
		}

		return prefabInstance;
	}

	/// <summary>
	/// Always makes a new instance that is not added to carsPool. Its Rigidbody is removed, so
	/// physics does not move it.
	/// </summary>
	public GameObject GetTutorialCars(int index)
	{
		GameObject prefabInstance =  null;
		prefabInstance = Instantiate(carsPrefabs[index]) as GameObject;
		prefabInstance.transform.parent = vechilesParent;
		prefabInstance.transform.localPosition = Vector3.zero;
		Rigidbody ridgedBody = prefabInstance.GetComponent<Rigidbody>();

		if(ridgedBody != null)
		{
			Destroy(ridgedBody);			
		}
		
		
		return prefabInstance;
	}

	/// <summary>
	/// Names are matched because Unity appends "(Clone)" to instantiated objects. Prefab indexes
	/// above 3 give an empty name that matches nothing.
	/// </summary>
	public GameObject GetRoadModuleFromPool()
	{
		GameObject prefabInstance =  null;		

		int index = GetIndex();
		string tag = string.Empty;
		switch(index)
		{
		case 0:
			tag = "Module1(Clone)";
			break;
		
		case 1:
			tag = "Module2(Clone)";
			break;

		case 2:
			tag = "Module3(Clone)";
			break;
			
		case 3:
			tag = "Module4(Clone)";
			break;
		
		}

		for(int i = 0; i < roadModuleObjectsPool.Count; i++)
		{
			if(roadModuleObjectsPool[i].name == tag && roadModuleObjectsPool[i].activeSelf == false)
			{
				prefabInstance = roadModuleObjectsPool[i];
				break;
			}
		}

		// Creates a new module only while the pool holds fewer than five.
		if( prefabInstance == null && roadModuleObjectsPool.Count < 5)
		{
			prefabInstance = Instantiate(roadModulePrefabs[index]) as GameObject;
			prefabInstance.transform.localPosition = Vector3.zero;
			roadModuleObjectsPool.Add(prefabInstance);
		}

		// Falls back to any inactive module of any type; returns null if all five are active.
		if( prefabInstance == null )
		{
			for(int i = 0; i < roadModuleObjectsPool.Count; i++)
			{
				if(roadModuleObjectsPool[i].activeSelf == false)					
				{
					prefabInstance = roadModuleObjectsPool[i];
					break;
				}
			}
		}

		return prefabInstance;
	}
	
	/// <summary>
	/// Each index comes up once per cycle before any repeats; with four prefabs a cycle might be 2,
	/// 0, 3, 1, and then the list refills. Needs at least one prefab.
	/// </summary>
	private int GetIndex()
	{
		int index = 0;

		if(roadIndexList == null)
		{
			roadIndexList = new System.Collections.Generic.List<int>();
		}

		if(roadIndexList.Count == 0)
		{
			for(int i=0; i<roadModulePrefabs.Length; i++)
			{
				roadIndexList.Add(i);
			}
		}		

		index = roadIndexList[Random.Range(0,roadIndexList.Count)];

		roadIndexList.Remove(index);
		return index;
	}
	
	public GameObject GetCoinsFromPool()
	{
		GameObject prefabInstance =  null;
		
		for(int i = 0; i < coinsPool.Count; i++)
		{
			if(coinsPool[i].activeSelf == false)
			{
				prefabInstance = coinsPool[i];
				// Reused coins are re-parented because callers may have moved them elsewhere.
				prefabInstance.transform.parent = coinsParent;
				break;
			}
		}
		
		if( prefabInstance == null )
		{
			prefabInstance = Instantiate(coinPrefab) as GameObject;
			prefabInstance.transform.parent = coinsParent;
			prefabInstance.transform.localPosition = new Vector3(0,0,0);
			coinsPool.Add(prefabInstance);
		}
		
		return prefabInstance;
	}
	
	/// <summary>
	/// The prefabIndex argument is overwritten by a draw from the shuffle bag. List.Remove drops
	/// only the first matching occurrence, so duplicated indexes stay available for a later draw in
	/// the same cycle.
	/// </summary>
	public GameObject GetSpecialObjects(int prefabIndex)
	{
		InitializeSpecialTag();

		prefabIndex = specialtags[Random.Range(0,specialtags.Count)];
		specialtags.Remove(prefabIndex);

		GameObject prefabInstance =  null;
		
		string tag = GetSpecialObjectTag(prefabIndex);
		
		for(int i = 0; i < specialObjectsPool.Count; i++)
		{
			if(specialObjectsPool[i].tag == tag && specialObjectsPool[i].activeSelf == false)
			{
				prefabInstance = specialObjectsPool[i];
				break;
			}
		}

		if( prefabInstance == null)
		{
			prefabInstance = Instantiate(specialObjects[prefabIndex]) as GameObject;
			prefabInstance.transform.localPosition = Vector3.zero;
			specialObjectsPool.Add(prefabInstance);
		}

		return prefabInstance;
	}
	
	/// <summary>
	/// Clearing forces a full refill on the next GetSpecialObjects call, e.g. to restart the cycle.
	/// </summary>
	public void EmptySpecialObjectList()
	{
		if(specialtags != null)
		{
			specialtags.Clear();
		}
	}

	void InitializeSpecialTag()
	{
		if(specialtags == null)
		{
			specialtags = new System.Collections.Generic.List<int>();
		}
		
		//Adding more than one will make effect of chocolates and invincibility Time
		//Valid Changes: Adding the atv, gold and nicki_Shoe multiple times
		if(specialtags.Count == 0)
		{
			// One cycle holds seven entries: index 0 once, and the vehicle gold index, index 2 and
			// a shoe index twice each. Index 0 therefore appears half as often as the others.
			specialtags.Add(0);

			if(GameManager.SELECTED_CAR_TEXTURE.Contains("DirtBike"))
			{
				specialtags.Add(5); // gold bike
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Canam"))
			{
				specialtags.Add(6); // gold canam
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Ducati"))
			{
				specialtags.Add(7); // gold ducati
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Phunkee"))
			{
				specialtags.Add(8); // gold phunkee
			}			
			else
			{
				specialtags.Add(1); // gold car
			}

			specialtags.Add(2); // atv
			
			if(GameManager._instance.isFemale())
			{
				specialtags.Add(4); // nicki shoe
			}
			else
			{
				specialtags.Add(3); // meek shoe
			}

			if(GameManager.SELECTED_CAR_TEXTURE.Contains("DirtBike"))
			{
				specialtags.Add(5); // gold bike
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Canam"))
			{
				specialtags.Add(6); // gold canam
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Ducati"))
			{
				specialtags.Add(7); // gold ducati
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Phunkee"))
			{
				specialtags.Add(8); // gold phunkee
			}			
			else
			{
				specialtags.Add(1); // gold car
			}
			
			specialtags.Add(2); // atv
			
			if(GameManager._instance.isFemale())
			{
				specialtags.Add(4); // nicki shoe
			}
			else
			{
				specialtags.Add(3); // meek shoe
			}

		}

	}
	
	/// <summary>
	/// Maps a prefab index to the tag used to find pooled copies.
	/// </summary>
	string GetSpecialObjectTag(int prefabIndex)
	{
		string tag = string.Empty;
		
		switch(prefabIndex)
		{
		case 0:
			tag = "diamond";
			break;
		
		// atv, ducati, canam, dirtbike, phunkee
		case 1:
		case 5:
		case 6:
		case 7:
		case 8:
			// Every gold index resolves to the golden tag of the currently selected vehicle, not
			// to the index itself.
			if(GameManager.SELECTED_CAR_TEXTURE.Contains("DirtBike"))
			{
				tag = "golden_bike"; 
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Canam"))
			{
				tag = "golden_canam"; 
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Ducati"))
			{
				tag = "golden_ducati"; 
			}
			else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Phunkee"))
			{
				tag = "golden_phunkee"; 
			}			
			else
			{
				tag = "golden_atv";
			}
			break;
			
		case 2:
			tag = "meek_headphone";
			break;

		case 3:
		case 4:
			// The tag depends on the gender flag, not on whether the index is 3 or 4.
			if(GameManager._instance.isFemale())
			{
				tag = "nicki_shoe";
			}
			else
			{
				tag = "meek_shoe";
			}
			break;
		
		}
		
		return tag;
	}
	
	public GameObject GetPredestrialFromPool(int index)
	{
		GameObject prefabInstance =  null;
		
		// Tags start at 1, e.g. index 0 looks for "pedestrian1".
		string tag = "pedestrian" + (index+1);
		for(int i = 0; i < predestrialPool.Count; i++)
		{
			if(predestrialPool[i].tag == tag && predestrialPool[i].activeSelf == false)
			{
				prefabInstance = predestrialPool[i];
				break;
			}
		}
		
		if( prefabInstance == null )
		{
			prefabInstance = Instantiate(predestrialPrefabs[index]) as GameObject;
			prefabInstance.transform.parent = predestrialParent;
			prefabInstance.transform.localPosition = Vector3.zero;
			predestrialPool.Add(prefabInstance);
		}
		
		return prefabInstance;
	}
			
	/// <summary>
	/// Resets all pools between runs. Oversized pools are trimmed from the end until they hold
	/// maxPoolCount objects, and the survivors are deactivated. Bridge and tunnel must be assigned
	/// before this runs.
	/// </summary>
	public  void ManagePool()
	{

		if(carsPool.Count > maxPoolCount)
		{
			// trimming cars pool
			for (int i = carsPool.Count - 1; i >= 0; i--) 
			{
				// Example: with 53 cars, indexes 52, 51 and 50 are destroyed, which brings the
				// count to 50; indexes 49 down to 0 are then only deactivated.
				if(carsPool.Count > maxPoolCount)
				{
					Destroy(carsPool[i]);
					carsPool.RemoveAt(i);
				}
				else
				{
					// Velocity is zeroed only in this trimming branch, so a reused car does not
					// keep its old motion.
					tempRigidbody = carsPool[i].GetComponent<Rigidbody>();
					if(tempRigidbody != null)
					{
						Vector3 vel = tempRigidbody.velocity;
						vel.x = 0;
						vel.z = 0;
						vel.y = 0;
						tempRigidbody.velocity = vel;
					}
					carsPool [i].SetActive (false);
				}
			}
		}
		else
		{
			for (int i = 0; i < carsPool.Count; i++) 
			{
				carsPool [i].SetActive (false);
			}
		}
		
		if(buildingsPool.Count > maxPoolCount)
		{
			// trimming buildings pool
			for (int i = buildingsPool.Count - 1; i >= 0; i--) 
			{
				if(buildingsPool.Count > maxPoolCount)
				{
					Destroy(buildingsPool[i]);
					buildingsPool.RemoveAt(i);
				}
				else
				{
					buildingsPool [i].SetActive (false);
				}
			}
		}
		else
		{
			for (int i = 0; i < buildingsPool.Count; i++) 
			{
				buildingsPool [i].SetActive (false);
			}
		}
		
		if(coinsPool.Count > maxPoolCount)
		{
			// trimming coins pool
			for (int i = coinsPool.Count - 1; i >= 0; i--) 
			{
				if(coinsPool.Count > maxPoolCount)
				{
					Destroy(coinsPool[i]);
					coinsPool.RemoveAt(i);
				}
				else
				{
					coinsPool [i].SetActive (false);
				}
			}

		}
		else
		{
			for (int i = 0; i < coinsPool.Count; i++) 
			{
				coinsPool [i].SetActive (false);
			}
		}
				
		// Special objects, crossings and road modules are deactivated but never trimmed.
		for (int i = 0; i < specialObjectsPool.Count; i++) 
		{
			specialObjectsPool [i].SetActive (false);
		}

		if(predestrialPool.Count > maxPoolCount)
		{
			// trimming pedestrians pool
			for (int i = predestrialPool.Count - 1; i >= 0; i--) 
			{
				if(predestrialPool.Count > maxPoolCount)
				{
					Destroy(predestrialPool[i]);
					predestrialPool.RemoveAt(i);
				}
				else
				{
					predestrialPool [i].SetActive (false);
				}
			}
			
		}
		else
		{
			for (int i = 0; i < predestrialPool.Count; i++) 
			{
				predestrialPool [i].SetActive (false);
			}
		}

		for (int i = 0; i < crossingPool.Count; i++) 
		{
			crossingPool [i].SetActive (false);
		}
		
		for (int i = 0; i < roadModuleObjectsPool.Count; i++) 
		{
			roadModuleObjectsPool [i].SetActive (false);
		}
		bridgePool.SetActive(false);

		tunnelPool.SetActive(false);
		// Forces a collection right after the destroys, between runs.
		System.GC.Collect ();
		
	}

	//For managing After placement convenience

	void addLaneAtLaneIndex(int index)
	{
		// Drops the oldest entry first, so the history never exceeds three entries.
		if(laneIndexOfCars.Count == 3)
		{
			laneIndexOfCars.RemoveAt(0);
		}

		laneIndexOfCars.Add(index);
	}

	/// <summary>
	/// With three entries, a placed car drops the oldest entry and a failed one drops the newest,
	/// which was just added. With two entries, only a failure removes the newest entry.
	/// </summary>
	public void removeFailedIndex(bool isPlaced)
	{
		int i = laneIndexOfCars.Count;
		if(i == 3)
		{
			if(isPlaced)
			{
				laneIndexOfCars.RemoveAt(0);
			}
			else
			{
				laneIndexOfCars.RemoveAt(2);
			}
		}

		if(i == 2 && !isPlaced)
		{
			laneIndexOfCars.RemoveAt(1);
		}

		string tempStr = string.Empty;
		for(int j = 0 ; j < laneIndexOfCars.Count;j++)
		{
			tempStr += "" + laneIndexOfCars[j] + ",";
		}
	}
	
	/// <summary>
	/// Lanes run from 1 to 3. History [2,2] with a request for 2 gives 3, and [3,3] with a request
	/// for 3 wraps to 1, which prevents three cars in a row. History [1,3] with any request gives
	/// 3, a single entry is repeated, and with zero or three entries the request passes unchanged.
	/// The result is always recorded.
	/// </summary>
	public int getLastLaneIndex(int index)
	{
		if(laneIndexOfCars.Count == 2)
		{
			if(laneIndexOfCars[0] == laneIndexOfCars[1])
			{
				if(laneIndexOfCars[1] == index)
				{
					index++;
					if(index > 3)
					{
						index = 1;					
					}
				}
			}
			else
			{
				index = laneIndexOfCars[1];
			}
		}
		else if(laneIndexOfCars.Count == 1)
		{
			index = laneIndexOfCars[0];
			
		}
		
		addLaneAtLaneIndex(index);

		return index;
	}
	
	/// <summary>
	/// Compares the two most recent lanes: true only for a jump of two lanes, e.g. 1 to 3.
	/// </summary>
	public bool isLaneChanged()
	{
		if(laneIndexOfCars.Count == 2)
		{
			if(Mathf.Abs(laneIndexOfCars[0] - laneIndexOfCars[1]) > 1)
				return true;
		}
		else if(laneIndexOfCars.Count == 3)
		{
			if(Mathf.Abs(laneIndexOfCars[2] - laneIndexOfCars[1]) > 1)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// True when the two most recent lanes are equal.
	/// </summary>
	public bool isAtSameLane()
	{
		if(laneIndexOfCars.Count == 2)
		{
			if(laneIndexOfCars[0] == laneIndexOfCars[1])
				return true;
		}
		else if(laneIndexOfCars.Count == 3)
		{
			if(laneIndexOfCars[2] == laneIndexOfCars[1])
				return true;
		}
		return false;
	}

	/// <summary>
	/// Any difference counts, so moves from 1 to 2 and from 1 to 3 both give true.
	/// </summary>
	public bool isLaneChangedByOne()
	{
		if(laneIndexOfCars.Count == 2)
		{
			if(Mathf.Abs(laneIndexOfCars[0] - laneIndexOfCars[1]) > 0)
				return true;
		}
		else if(laneIndexOfCars.Count == 3)
		{
			if(Mathf.Abs(laneIndexOfCars[2] - laneIndexOfCars[1]) > 0)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Keeps consecutive blocks out of the same lane, wrapping from 3 to 1.
	/// </summary>
	public int getLaneIndexForBlocks(int index)
	{
		if(index == lastIndexForBlocks)
		{
			index++;
			if(index > 3)
			{
				index = 1;					
			}
		}
		
		lastIndexForBlocks = index;
		
		return index;
	}
	
	public  void RemoveOilSkid()
	{
		// removing the oil skids from all pool after their life span
		for (int i = 0; i < carsPool.Count; i++) 
		{
			// The first pass deactivates all oil spills. The reverse pass then destroys them, so
			// RemoveAt does not shift unvisited entries.
			if(carsPool[i].tag == "oil_spill")
			{
				carsPool [i].SetActive (false);
			}
		}
		for (int i = carsPool.Count - 1; i >= 0; i--) 
		{
			if(carsPool[i].tag == "oil_spill")
			{		
				Destroy(carsPool[i]);		
				carsPool.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Destroys every pooled car. The reverse order keeps indexes valid while entries are removed.
	/// </summary>
	public  void RemoveCarsFromPool()
	{
		for (int i = carsPool.Count-1; i >= 0 ; i--) 
		{		
				Destroy(carsPool[i]);		
				carsPool.RemoveAt(i);		
		}
	}
	
}
