/*
 * Fills a road segment with traffic, obstacles, coin lines, special pickups and pedestrians once
 * the player is near enough. A coroutine polls the distance between this transform and the static
 * player. When the player is close, it seeds the spacing checks with the previous segment's
 * placements kept by ObjectPool, plans cars and obstacles, and spawns them into mCarPoolDataBase.
 * It then builds coin lines around those bodies, drops a special object clear of the coins, and
 * walks pedestrians along the sidewalks. The order matters: coin planning reads mCarPoolDataBase,
 * and special placement reads coinDTS. Lanes sit at local x -ROAD_WIDTH, 0 and ROAD_WIDTH, and
 * content spans local z from -maxZInBoth to maxZInBoth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spwaner : MonoBehaviour
{
    /// <summary>
    /// Shared by every spawner and read on each poll, so it must be assigned before LookForSpawning
    /// runs.
    /// </summary>
    public static Transform player;

    public static System.Random random;

    /// <summary>
    /// GenerateCoinInLane overwrites this with maxZInBoth before using it, so coin lines never run
    /// past the segment's far end.
    /// </summary>
    public float objectsMaxDist;
    public int buildingsMaxDist;

    public bool canGenerateBuilding;

    /// <summary>
    /// Half the segment length in local z; cars and pedestrians are laid from -maxZInBoth up to
    /// maxZInBoth, and coin lines must end before maxZInBoth.
    /// </summary>
    public float maxZInBoth;

    private ObjectPool objectPool;

    /// <summary>
    /// Lane offset in local x: the three lanes are at -3, 0 and 3, and GenerateCoinInLane matches
    /// bodies to lanes by exact equality with these values.
    /// </summary>
    public static float ROAD_WIDTH = 3;

    /// <summary>
    /// Gap in z between neighbouring coins; it also turns a coin count into a line length, e.g. 7
    /// coins span 21 units.
    /// </summary>
    public static float COIN_DISTANCE = 3;

    /// <summary>
    /// Keeps the polling loop running; it is cleared as soon as spawning happens, so one coroutine
    /// spawns at most once.
    /// </summary>
    private bool canSpawn = true;

    private int hPositions;

    private float nextSpawnPosition;
    private List<CoinDTS> coinDTS;

    /// <summary>
    /// Shared cached wait, so each poll does not allocate a new one.
    /// </summary>
    private static WaitForSeconds SPAWN_WAIT = new WaitForSeconds(0.3f);

    /// <summary>
    /// The inspector value is replaced in Awake.
    /// </summary>
    [HideInInspector]
    public float distanceToStartSpawning = 92;

    private void Awake()
    {
        objectPool = FindObjectOfType<ObjectPool>();
        coinDTS = new List<CoinDTS>();
        // Uses the larger of twice maxZInBoth and the pool's minimum, e.g. maxZInBoth 50 gives 100
        // unless ObjectPool.MIN_DISTANCE_FOR_SPAWNING is above that.
        distanceToStartSpawning = maxZInBoth * 2 <= ObjectPool.MIN_DISTANCE_FOR_SPAWNING ? ObjectPool.MIN_DISTANCE_FOR_SPAWNING : maxZInBoth * 2;
       
        
    }

    /// <summary>
    /// Checks every 0.3 seconds whether the player is within distanceToStartSpawning of this
    /// segment, then spawns everything for it once; isFirst is passed down and suppresses cars,
    /// special objects and pedestrians, leaving only coins.
    /// </summary>
    private IEnumerator LookForSpawning(bool isFirst)
    {
        while (canSpawn)
        {
                // True whenever this segment's origin is less than the threshold ahead of the
                // player, and also once the player has passed it.
                if (transform.position.z - player.position.z  < distanceToStartSpawning)
            {
                StopCoroutine("LookForSpawning");
                // Clearing the flag ends the while loop after this pass's wait, so the work below
                // runs only once per StartSpawn.
                canSpawn = false;

                // tempCarPoints starts with the previous segment's placements, so new cars and
                // obstacles keep their spacing across the segment boundary; carPoints gets only
                // this segment's points.
                tempCarPoints = new List<CarPoints>();
                tempCarPoints.AddRange(objectPool.storeCarPoints);

                carPoints = new List<CarPoints>();
                mCarPoolDataBase = new List<CarPoolDataBase>();
               
                // Cars must come first: CheckPlaceForCoin reads mCarPoolDataBase, and
                // PlaceSpecialObjects reads the coinDTS lines it builds.
                PlaceCars(isFirst);
                CheckPlaceForCoin(isFirst);
				if(!isFirst){
					PlaceSpecialObjects ();
				}
                // Hands this segment's placements to the pool for the next segment's spacing
                // checks.
                objectPool.storeCarPoints.Clear();
                objectPool.storeCarPoints.AddRange(carPoints);
                if (predestrianActive)
                {
                    PlacePeoples(isFirst);
                }
            }
            yield return SPAWN_WAIT;
        }
    }

    /// <summary>
    /// Sets the flag before starting the poll, since LookForSpawning stops as soon as canSpawn is
    /// false.
    /// </summary>
    private void StartSpawn(bool isFirst)
    {
        canSpawn = true;
        StartCoroutine(LookForSpawning(isFirst));
    }

    /// <summary>
    /// Spawns without waiting for the player. It resets the placement lists but places no cars. For
    /// a non-first segment it then lays coins, a special object and, if enabled, pedestrians;
    /// mCarPoolDataBase is empty here, so coin lines have no bodies to avoid.
    /// </summary>
    private void InitialSpawn(bool isFirst)
    {
        canSpawn = false;

        tempCarPoints = new List<CarPoints>();
        tempCarPoints.AddRange(objectPool.storeCarPoints);

        carPoints = new List<CarPoints>();
        mCarPoolDataBase = new List<CarPoolDataBase>();
        if(!isFirst){
            CheckPlaceForCoin(isFirst);
            PlaceSpecialObjects();
            if (predestrianActive)
            {
                PlacePeoples(isFirst);
            }
        }
    }

    #region CAR GENERATION

    /// <summary>
    /// Bodies spawned for this segment, in carPoints order; coin and special-object placement read
    /// their positions back from here.
    /// </summary>
    public List<CarPoolDataBase> mCarPoolDataBase;
    /// <summary>
    /// This segment's planned cars and obstacles, in world x and z; handed to
    /// ObjectPool.storeCarPoints at the end of a spawn.
    /// </summary>
    private List<CarPoints> carPoints;

    /// <summary>
    /// Spacing reference: the previous segment's points plus every point planned so far in this
    /// one.
    /// </summary>
    private List<CarPoints> tempCarPoints;

    /// <summary>
    /// One planned car or obstacle; typeOfCar holds one of the TYPE_ strings, and isMovable is set
    /// for cars only.
    /// </summary>
    public struct CarPoints
    {
        public static string TYPE_CAR = "car";
        public static string TYPE_ROAD_BLOCK = "road_block";
        public static string TYPE_OIL_SKID = "oil_skid";
        public static string TYPE_RAMP = "ramp";
        public float xPosition;
        public float zPosition;

        public string typeOfCar;

        public bool isMovable;

        public CarPoints(float x, float z, string type, bool move = false)
        {
            xPosition = x;
            zPosition = z;
            typeOfCar = type;
            this.isMovable = move;
        }
    }

    /// <summary>
    /// Pairs a spawned body with whether it was given movement; only cars get isMoving set.
    /// </summary>
    public struct CarPoolDataBase
    {
        public GameObject body;
        public bool isMoving;

        public CarPoolDataBase(GameObject b)
        {
            body = b;
            isMoving = false;
        }
    }

    /// <summary>
    /// Plans cars and obstacles by walking z through the segment, then takes a pooled object for
    /// each planned point; nothing is planned for the first segment.
    /// </summary>
    private void PlaceCars(bool isFirst)
    {
        if (isFirst)
            return;

        Vector3 localPositionToBePlaced = Vector3.zero;
        // Planning starts at the near end and advances a random 0 to 5 units per attempt, so a
        // segment with maxZInBoth 50 gets about 40 attempts.
        float zPositionOfCars = isFirst ? Random.Range(35f, 45f): -maxZInBoth;
        bool isCarPlaced = false, obstaclePlaced = false;

        string type = null;

        while (zPositionOfCars < maxZInBoth)
        {
            type = getObstaclesType();

            // An obstacle draw is kept only if the previous obstacle draw was turned into a car,
            // so every second obstacle draw becomes a car, whether or not the first was placed.
            if(type != CarPoints.TYPE_CAR)
            {
                if (obstaclePlaced)
                {
                    type = CarPoints.TYPE_CAR;
                    obstaclePlaced = false;
                }
                else
                    obstaclePlaced = true;
            }

            // Random.Range with ints excludes the upper bound, so this picks lane 1, 2 or 3 before
            // the pool adjusts it, with separate rules for cars and for obstacles.
            int lane_index = Random.Range(1, 4);

            lane_index = type == CarPoints.TYPE_CAR ? objectPool.getLastLaneIndex(lane_index) : objectPool.getLaneIndexForBlocks(lane_index);

            // Lanes 1, 2 and 3 map to local x -ROAD_WIDTH, 0 and ROAD_WIDTH; the point is
            // converted to world space before the spacing checks, and any other index places
            // nothing.
            switch (lane_index)
            {
                case 1:
                    localPositionToBePlaced = transform.TransformPoint(new Vector3(-ROAD_WIDTH, 0, zPositionOfCars));
                    isCarPlaced = placeObstacles(type, localPositionToBePlaced.x, localPositionToBePlaced.z);
                    break;

                case 2:
                    localPositionToBePlaced = transform.TransformPoint(new Vector3(0, 0, zPositionOfCars));
                    isCarPlaced = placeObstacles(type, localPositionToBePlaced.x, localPositionToBePlaced.z);
                    break;

                case 3:
                    localPositionToBePlaced = transform.TransformPoint(new Vector3(ROAD_WIDTH, 0, zPositionOfCars));
                    isCarPlaced = placeObstacles(type, localPositionToBePlaced.x, localPositionToBePlaced.z);
                    break;

            }

            // Only car attempts report their outcome to the pool.
            if (type == CarPoints.TYPE_CAR)
                objectPool.removeFailedIndex(isCarPlaced);

            zPositionOfCars += Random.Range(0f, 5f);
        }

        GameObject mCarObject = null;

        CarPoolDataBase dataBase = new CarPoolDataBase(mCarObject);

        int index = 0;
        float xPosition = 0,
            zPosition = 0;

        // Spawn pass: one pooled object per planned point, positioned at its stored world x and z.
        for(int i = 0; i < carPoints.Count; i++)
        {
            index = getPrefabIndex(carPoints[i].typeOfCar);
            xPosition = carPoints[i].xPosition;
            zPosition = carPoints[i].zPosition;
            
            mCarObject = objectPool.GetCarsFromPool(index);

            // Ramps sit at height 0.9 and everything else at 0.2.
            if (carPoints[i].typeOfCar == CarPoints.TYPE_RAMP)
                mCarObject.transform.position = new Vector3(xPosition, 0.9f, zPosition);
            else
                mCarObject.transform.position = new Vector3(xPosition, 0.2f, zPosition);

            // Cars turn to yaw 180, and road blocks and oil skids to 270; ramps keep the rotation
            // the pooled object already has.
            if (carPoints[i].typeOfCar == CarPoints.TYPE_CAR)
            {
                mCarObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else if (carPoints[i].typeOfCar != CarPoints.TYPE_RAMP)
            {
                mCarObject.transform.localRotation = Quaternion.Euler(0, 270, 0);
            }
          
            
            if (!mCarObject.activeSelf)
                mCarObject.SetActive(true);


			dataBase = new CarPoolDataBase (mCarObject);

			// Only cars get a VehicleMovementScript and are marked moving.
			if (carPoints [i].typeOfCar == CarPoints.TYPE_CAR) {
				dataBase.isMoving = true;
				mCarObject.AddComponent<VehicleMovementScript> ();

			}
            mCarPoolDataBase.Add(dataBase);
        }
    }

    /// <summary>
    /// Routes obstacle types to canPlaceRoadBlocks and anything else to canPlaceCar. On success it
    /// records the point in both lists, so later attempts in the same pass are checked against it;
    /// otherwise it returns false and records nothing.
    /// </summary>
    private bool placeObstacles(string type, float xPosition, float zPosition)
    {
        if ((type == CarPoints.TYPE_OIL_SKID || type == CarPoints.TYPE_ROAD_BLOCK || type == CarPoints.TYPE_RAMP ))
        {

            if (canPlaceRoadBlocks(xPosition, zPosition))
            {
                carPoints.Add(new CarPoints(xPosition, zPosition, type));
                tempCarPoints.Add(new CarPoints(xPosition, zPosition, type));

                return true;
            }
        }
        
        else if (canPlaceCar(xPosition, zPosition))
        {
            carPoints.Add(new CarPoints(xPosition, zPosition,type, true));
            tempCarPoints.Add(new CarPoints(xPosition, zPosition, type, true));

            return true;
        }

        return false;
    }

    /// <summary>
    /// Draws a type: 1 in 20 draws considers an obstacle. Of those, 2 in 5 are road blocks, 2 in 5
    /// oil skids unless GameManager.shoe_active is set, and 1 in 5 ramps only when pedestrians are
    /// enabled. Every other case is a car, which gives road blocks a chance of 1 in 50 overall.
    /// </summary>
    private string getObstaclesType()
    {
        string  type = CarPoints.TYPE_CAR;

        int number = Random.Range(0, 20);

        if (number == 5)
        {
            int typeNumber = Random.Range(1, 6);

            if (typeNumber == 1 || typeNumber == 2)
            {
                type = CarPoints.TYPE_ROAD_BLOCK;
            }
            else if (typeNumber == 3 || typeNumber == 4)
            {
                if(!GameManager.shoe_active)
                    type = CarPoints.TYPE_OIL_SKID;
            }
            else if(typeNumber == 5 && predestrianActive)
            {
                type = CarPoints.TYPE_RAMP;
            }
        }
        else
        {
            type = CarPoints.TYPE_CAR;
        }

        return type;
    }

    /// <summary>
    /// Checks only points with exactly the same world x: a road block, oil skid or ramp is refused
    /// if a car lies up to 75 units ahead of it, or if another obstacle lies within 50 units behind
    /// or 25 ahead.
    /// </summary>
    private bool canPlaceRoadBlocks(float xPosition, float zPosition )
    {

        for (int i = 0; i < tempCarPoints.Count; i++)
        {
            if (xPosition == tempCarPoints[i].xPosition)
            {
                if (tempCarPoints[i].typeOfCar == CarPoints.TYPE_CAR)
                {
                    // Point-in-range test: e.g. a block at z 10 is refused by a car at z 60, since
                    // 60 lies in 10 to 85.
                    if (doOverlap(zPosition + 75, zPosition, tempCarPoints[i].zPosition,
                        tempCarPoints[i].zPosition))
                    {

                        return false;
                    }
                }

                if (tempCarPoints[i].typeOfCar == CarPoints.TYPE_ROAD_BLOCK || tempCarPoints[i].typeOfCar == CarPoints.TYPE_OIL_SKID || tempCarPoints[i].typeOfCar == CarPoints.TYPE_RAMP)
                {
                    if (doOverlap(zPosition + 25, zPosition - 50, tempCarPoints[i].zPosition,
                        tempCarPoints[i].zPosition))
                    {

                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// A car is refused if another car in its lane lies up to
    /// GameManager.DISTANCE_BETWEEN_SAME_LANE_CARS behind it, or an obstacle lies up to 50 behind
    /// it; with an empty list it is always accepted.
    /// </summary>
    private bool canPlaceCar(float xPosition, float zPosition )
    {
        for (int i = 0; i < tempCarPoints.Count; i++)
        {
            if (xPosition == tempCarPoints[i].xPosition)
            {
                if (tempCarPoints[i].typeOfCar == CarPoints.TYPE_CAR)
                {
                    if(doOverlap(zPosition, zPosition - GameManager.DISTANCE_BETWEEN_SAME_LANE_CARS,
                        tempCarPoints[i].zPosition,
                        tempCarPoints[i].zPosition))
                    {
                    
                        return false;
                    }
                }

                if (tempCarPoints[i].typeOfCar == CarPoints.TYPE_ROAD_BLOCK || tempCarPoints[i].typeOfCar == CarPoints.TYPE_OIL_SKID || tempCarPoints[i].typeOfCar == CarPoints.TYPE_RAMP)
                {
                    if (doOverlap(zPosition, zPosition - 50, tempCarPoints[i].zPosition,
                        tempCarPoints[i].zPosition))
                    {

                        return false;
                    }
                }
            }

            else if(objectPool.isLaneChangedByOne() && tempCarPoints.Count > 0)
            {
                // For a point in another lane, when the pool reports a one-lane change, the car is
                // compared with the most recently recorded point rather than the i-th one, using
                // the full same-lane distance.
                if (tempCarPoints[tempCarPoints.Count - 1].typeOfCar == CarPoints.TYPE_CAR)
                {
                    if (doOverlap(zPosition, zPosition - GameManager.DISTANCE_BETWEEN_SAME_LANE_CARS, tempCarPoints[tempCarPoints.Count - 1].zPosition,
                        tempCarPoints[tempCarPoints.Count - 1].zPosition))
                    {

                        return false;
                    }
                }        
            }

            else if(objectPool.isLaneChanged() && tempCarPoints.Count > 0)
            {
                if (tempCarPoints[tempCarPoints.Count - 1].typeOfCar == CarPoints.TYPE_CAR)
                {
                    // When isLaneChanged reports a change instead, the window is a third of that
                    // distance.
                    if (doOverlap(zPosition, zPosition - GameManager.DISTANCE_BETWEEN_SAME_LANE_CARS / 3, tempCarPoints[tempCarPoints.Count - 1].zPosition,
                        tempCarPoints[tempCarPoints.Count - 1].zPosition))
                    {

                        return false;
                    }
                }               
            }
        }

        return true;
    }

    /// <summary>
    /// Maps a type to a pool prefab slot: cars get a random slot 0 to 4, road block 5, oil skid 6
    /// and ramp 7; an unknown type falls back to 0.
    /// </summary>
    private int getPrefabIndex(string type)
    {
        int index = 0;
       
        if(type == CarPoints.TYPE_CAR)
        {
            index = Random.Range(0, 5);
        }
        else if(type == CarPoints.TYPE_ROAD_BLOCK)
        {
            index = 5;
        }
        else if(type == CarPoints.TYPE_OIL_SKID)
        {
            index = 6;
        }
        else if(type == CarPoints.TYPE_RAMP)
        {
            index = 7;
        }

        return index;
    }

   

    #endregion


    #region COIN GENERATION

    /// <summary>
    /// One planned coin line: lane x and start z in local space, plus a STRAIGHT_LINE or WAVE
    /// layout. number serves as the span in COIN_DISTANCE steps and, less one, as the straight coin
    /// count.
    /// </summary>
    public struct CoinDTS
    {
        public static int STRAIGHT_LINE = 0;
        public static int WAVE = 1;

        public int number;
        public float lanePosition;
        public float spawnPosition;
        public int type;
        public bool isRoad;

        public CoinDTS(float xPos, int num, float spawnPos, int ty, bool flag)
        {
            lanePosition = xPos;
            number = num;
            spawnPosition = spawnPos;
            type = ty;
            isRoad = flag;
        }
    }

    /// <summary>
    /// Plans coin lines for all three lanes, drops overlapping lines, removes about 30 percent of
    /// the straight lines at random, then lays out the rest.
    /// </summary>
    private void CheckPlaceForCoin(bool isFirst)
    {
        // Coins start 5 to 10 units in for the first segment, and otherwise 30 to 35 units behind
        // the centre.
        float zPosition = isFirst ? Random.Range(5f, 10f) : Random.Range(-35f, -30f);
		// Bridge and tunnel segments instead start coins 10 to 15 units inside the near end, e.g.
		// around -35 to -40 when maxZInBoth is 50.
		if (gameObject.tag == "bridge" || gameObject.tag == "tunnel") {
			zPosition = Random.Range (-(maxZInBoth - 15), -(maxZInBoth - 10));
		}
        // coinDTS is a field reused across calls and read later by PlaceSpecialObjects, so it is
        // emptied here rather than replaced.
        coinDTS.Clear();
        GenerateCoinInLane(-ROAD_WIDTH, zPosition);
        GenerateCoinInLane(ROAD_WIDTH, zPosition);
        GenerateCoinInLane(0, zPosition);

        RemoveOverLappingCoinLines();

        int numberToBeDeleted = coinDTS.Count - Mathf.CeilToInt(coinDTS.Count * 70 / 100f);
        int failedCount = 0;
        while(numberToBeDeleted > 0)
        {
            int i = Random.Range(0, coinDTS.Count);

            if (coinDTS[i].type == CoinDTS.STRAIGHT_LINE)
            {
                coinDTS.RemoveAt(i);
                numberToBeDeleted--;
            }
            else
                failedCount++;

            // Wave lines are never removed here. Picks that land on one count as failures, and the
            // loop gives up once failures exceed carPoints.Count, which also ends it when only
            // waves are left.
            if (failedCount > carPoints.Count)
                break;
        }
        for (int i = 0; i < coinDTS.Count; i++)
        {

            // Passes number less one, so a straight line of number 7 lays 6 coins.
            LayoutCoins(coinDTS[i].type, coinDTS[i].number - 1, coinDTS[i].spawnPosition, coinDTS[i].lanePosition);
            
        }
    }

    /// <summary>
    /// The first pass compares every pair of lines, in any lane, and removes one line of each pair
    /// whose z ranges overlap: when the first of the pair is a wave the second goes, otherwise a
    /// random one of the two goes. The second pass repeats the test for list neighbours in the same
    /// lane, removing the later one after a wave and the earlier one otherwise.
    /// </summary>
    private void RemoveOverLappingCoinLines()
    {
        float top1 = 0, buttom1 = 0, top2 = 0, buttom2 = 0;
        for(int i = 0; i < coinDTS.Count; i++)
        {
            if (i == coinDTS.Count)
                break;

            for (int j = 0; j < coinDTS.Count; j++)
            {
                // These guards stop indexing past the end after a removal shrinks the list.
                if (i == coinDTS.Count || j == coinDTS.Count)
                    break;

                // Lines with the same start and lane are skipped, which also keeps a line from
                // being compared with itself.
                if(coinDTS[i].spawnPosition == coinDTS[j].spawnPosition)
                {
                    if (coinDTS[i].lanePosition == coinDTS[j].lanePosition)
                        continue;
                }

                // A line covers its start z up to start plus number times COIN_DISTANCE, e.g. a
                // start of -30 with number 6 covers -30 to -12.
                top1 = coinDTS[i].spawnPosition + coinDTS[i].number * COIN_DISTANCE;
                buttom1 = coinDTS[i].spawnPosition;
                top2 = coinDTS[j].spawnPosition + coinDTS[j].number * COIN_DISTANCE;
                buttom2 = coinDTS[j].spawnPosition;

                if (doOverlap(top1, buttom1, top2, buttom2))
                {
                    if(coinDTS[i].type == CoinDTS.WAVE)
                    {
                        coinDTS.RemoveAt(j);
                    }
                    else
                    {
                        coinDTS.RemoveAt(Random.Range(0, 2) == 0 ? i : j);

                    }
                }
            }
        }

        for (int i = 0; i < coinDTS.Count; i++)
        {
            int j = i + 1;

            if (j < coinDTS.Count)
            {
                if (coinDTS[i].lanePosition == coinDTS[j].lanePosition)
                {
                    top1 = coinDTS[i].spawnPosition + coinDTS[i].number * COIN_DISTANCE;
                    buttom1 = coinDTS[i].spawnPosition;
                    top2 = coinDTS[j].spawnPosition + coinDTS[j].number * COIN_DISTANCE;
                    buttom2 = coinDTS[j].spawnPosition;

                    if (doOverlap(top1, buttom1, top2, buttom2))
                    {
                        if (coinDTS[i].type == CoinDTS.WAVE)
                        {
                            coinDTS.RemoveAt(j);
                        }
                        else
                        {
                            coinDTS.RemoveAt(i);
                        }
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Walks one lane from nextSpawnPosition toward maxZInBoth, adding coinDTS lines. Each step
    /// picks a line length and checks the active bodies in this lane. A line that would run over a
    /// road block, oil spill or ramp is replaced by a wave arching over it when the lane around it
    /// is clear. The walk steps ahead 3 to 5 units whenever no line is added.
    /// </summary>
    private void GenerateCoinInLane(float xPosition, float nextSpawnPosition)
    {
        // Last index of mCarPoolDataBase; with no bodies it is -1 and the scan below is skipped.
        int size = mCarPoolDataBase.Count - 1;

        GameObject body = null; 
        int space = 0;
        float spawnPosition = 0;
        float xPos = 0;
        int predictedStartSlots = 0;
        float bodyZposition = 0;
        float bodySize = 0;
        float wave_start = 0, wave_end = 0;

        objectsMaxDist = maxZInBoth;
        while (nextSpawnPosition < objectsMaxDist)
        {
            bool canSpawn = false, skip = false, predict = false;
            // Random.Range(5, 10) returns 5 to 9.
            space = Random.Range(5, 10);
            spawnPosition = 0;
            predictedStartSlots = 0;
            // Bodies are scanned from the last spawned back to the first.
            for(int i = size; i >= 0; i--)
            {
                body = mCarPoolDataBase[i].body;
                xPos = transform.InverseTransformPoint(body.transform.position).x;

                // The lane match uses exact float equality between the body's local x and the lane
                // offset.
                if (xPos == xPosition && body.activeSelf)
                {
                    predictedStartSlots++;
                    bodyZposition = transform.InverseTransformPoint(body.transform.position).z;
                    bodySize = getSize(body.tag);
                    // Planned end of a straight line: e.g. from -30 with space 6 it is -30 + 18 +
                    // 3.5 = -8.5.
                    spawnPosition = nextSpawnPosition + space * COIN_DISTANCE + 3.5f;
                    canSpawn = true;
                    // The line's range is widened 2 units before its start and tested against the
                    // body's length from getSize, centred on its position.
                    if (doOverlap(spawnPosition, nextSpawnPosition - 2, bodyZposition + bodySize / 2, bodyZposition - bodySize / 2))
                    {
                        if(body.activeSelf && (body.tag == "road_block" || body.tag == "oil_spill" || body.tag == "ramp"))
                        {
                            // A wave runs from 10 units before the obstacle to 11 after it, e.g.
                            // 10 to 31 for an obstacle at z 20.
                            wave_start = bodyZposition - 10;
                            wave_end = wave_start + 20 + 1;
                            canSpawn = false;
                            // The wave is used only if no active body with a different tag in the
                            // same lane overlaps it and it ends before maxZInBoth; either way, the
                            // scan stops at this obstacle.
                            if (checkIfThatLaneIsSafe(wave_start - 1, wave_end, body))
                            {
                                if (wave_end < objectsMaxDist)
                                {
                                    nextSpawnPosition = wave_start;
                                    spawnPosition = wave_end;
                                    // 20 / 3 rounds to 7, so every wave line has number 7.
                                    space = Mathf.RoundToInt(20 / COIN_DISTANCE);
                                    predict = true;
                                    canSpawn = false;
                                    coinDTS.Add(new CoinDTS(xPosition, space, nextSpawnPosition, CoinDTS.WAVE, true));
                                    nextSpawnPosition = spawnPosition;
                                }
                            }
                            break;
                        }
                       
                    }                   
                }
            }

            // With no body in this lane, the straight line is planned without checks.
            if (predictedStartSlots == 0)
            {
                spawnPosition = nextSpawnPosition + space * COIN_DISTANCE + 3.5f;
                canSpawn = true;
            }

            if (canSpawn)
            {
                // A line that would reach maxZInBoth is dropped, and the walk creeps forward
                // instead.
                if (spawnPosition < objectsMaxDist)
                {
                    coinDTS.Add(new CoinDTS(xPosition, space, nextSpawnPosition, CoinDTS.STRAIGHT_LINE, true));
                    nextSpawnPosition = spawnPosition;
                }
                else
                {
                    nextSpawnPosition += Random.Range(3, 6);
                }
                canSpawn = false;
            }
            else 
            {
                // predict means a wave already moved nextSpawnPosition past the obstacle, so no
                // extra step is taken.
                if(!predict)
                    nextSpawnPosition += Random.Range(3, 6);
            }
        }
    }

    /// <summary>
    /// Returns false if an active body at the same world x as selfObject, but with a different tag,
    /// has a length overlapping the local z range from start to end. Bodies sharing selfObject's
    /// tag, including selfObject, are ignored.
    /// </summary>
    private bool checkIfThatLaneIsSafe(float startPosition, float endPosition, GameObject selfObject)
    {
        int size = mCarPoolDataBase.Count - 1;
        float bodyZposition = 0, bodySize = 0;

        GameObject body = null;

        for (int i = size; i >= 0; i--)
        {
            body = mCarPoolDataBase[i].body;

            if (body.activeSelf)
            {

                if (body.transform.position.x == selfObject.transform.position.x && body.tag != selfObject.tag)
                {
                    bodySize = getSize(body.tag);
                    bodyZposition = transform.InverseTransformPoint(body.transform.position).z;

                    if (doOverlap(endPosition, startPosition, bodyZposition + bodySize / 2, bodyZposition - bodySize / 2))
                    {
                        return false;
                    }
                }
            }
        }


        return true;
    }

   

    /// <summary>
    /// Treats both as closed ranges from buttom up to top. Touching ends count, so 0 to 5 and 5 to
    /// 9 overlap, while 0 to 5 and 5.1 to 9 do not. When top2 equals buttom2, this tests a single
    /// point.
    /// </summary>
    private bool doOverlap(float top1, float buttom1, float top2, float buttom2)
    {
        return !(top1 < buttom2 || top2 < buttom1);
    }

    /// <summary>
    /// Takes coins from the pool and places them in local space converted to world space. A
    /// straight line puts numCoins coins COIN_DISTANCE apart. A wave rounds numCoins up to odd and
    /// puts that many plus one on a quadratic arc. Returns the z offset of the last coin from the
    /// start.
    /// </summary>
    private float LayoutCoins(int layoutType, int numCoins, float nextSpawnPosition, float lanePosition)
    {
        GameObject coinObject = null;
        Vector3 localPosition = Vector3.zero;
        
        float coinRotationFactor = 0, maximumZToBePlaced = 0;

        if (layoutType == CoinDTS.STRAIGHT_LINE)
        {
            for (int i = 0; i < numCoins; i++)
            {
                coinObject = objectPool.GetCoinsFromPool();
                localPosition = new Vector3(lanePosition, 0.795f, nextSpawnPosition + i * COIN_DISTANCE);


                // Each lane has its own yaw counter in GameManager, advanced 15 degrees per coin
                // and wrapped after passing 360, so neighbouring coins are staggered and the
                // pattern carries on across lines and segments.
                if(lanePosition < 0)
                {
                    coinObject.transform.localRotation = Quaternion.Euler(0, GameManager.leftLaneCoinRotation, 0);
                    GameManager.leftLaneCoinRotation += 15;

                    if(GameManager.leftLaneCoinRotation > 360)
                    {
                        GameManager.leftLaneCoinRotation -= 360;
                    }
                }
                else if(lanePosition > 0)
                {
                    coinObject.transform.localRotation = Quaternion.Euler(0, GameManager.rightLaneCoinRotation, 0);
                    GameManager.rightLaneCoinRotation += 15;

                    if (GameManager.rightLaneCoinRotation > 360)
                    {
                        GameManager.rightLaneCoinRotation -= 360;
                    }
                }
                else
                {
                    coinObject.transform.localRotation = Quaternion.Euler(0, GameManager.middleLaneCoinRotation, 0);
                    GameManager.middleLaneCoinRotation += 15;

                    if (GameManager.middleLaneCoinRotation > 360)
                    {
                        GameManager.middleLaneCoinRotation -= 360;
                    }
                }

                coinObject.transform.position = transform.TransformPoint(localPosition);

                if (!coinObject.activeSelf)
                    coinObject.SetActive(true);

                if ((i * COIN_DISTANCE) > maximumZToBePlaced)
                    maximumZToBePlaced = i * COIN_DISTANCE;
            }
        }
        else
        {
            // E.g. number 7 arrives as 6 and becomes 7, so the wave spans 21 units with 8 coins.
            numCoins = numCoins % 2 == 0 ? numCoins + 1 : numCoins;
            float distance = numCoins * COIN_DISTANCE;
            // Mathf.Round takes 10.5 to the even 10, so the arc's control point sits 10 units
            // along.
            float height = Mathf.Round(distance / 2);

            Vector3 Start = new Vector3(lanePosition, 0.795f, nextSpawnPosition);
            Vector3 End = new Vector3(lanePosition, 0.795f, nextSpawnPosition + distance);
            // The control point is 4 above the coins' base height; a quadratic curve reaches half
            // of that, so the arc peaks at 2.795 halfway, 2 units above its ends.
            Vector3 Control = new Vector3(lanePosition, 4.795f, nextSpawnPosition + height);

            for (float i = 0; i <= numCoins; i++)
            {
                coinObject = objectPool.GetCoinsFromPool();
                localPosition = Bezier2(Start, Control, End, i / numCoins);
                coinObject.transform.position = transform.TransformPoint(localPosition);
                if (!coinObject.activeSelf)
                    coinObject.SetActive(true);

                coinRotationFactor += 15;
                if(coinRotationFactor > 360)
                {
                    coinRotationFactor -= 360;
                }

                if ((i * COIN_DISTANCE) > maximumZToBePlaced)
                    maximumZToBePlaced = i * COIN_DISTANCE;
            }
        }


        return maximumZToBePlaced;
    }

    /// <summary>
    /// With a 40 percent chance, puts one pooled special object in a random lane at a random local
    /// z, unless it lands near a coin line or near a road block or oil spill in that lane.
    /// </summary>
    private void PlaceSpecialObjects()
    {
        // Random.Range(0, 25) returns 0 to 24, and 15 to 24 is 10 values out of 25.
        if (Random.Range(0, 25) >= 15)
        {
            int typeOfObject = Random.Range(1, 4);

            float lanePosition = -ROAD_WIDTH;

            if (typeOfObject == 2)
                lanePosition = 0;
            else if (typeOfObject == 3)
                lanePosition = ROAD_WIDTH;

            float zPositionOfSpecialObject = Random.Range(0, maxZInBoth );
            
            bool canPlaceSpecialObject = true; 

            for (int i = 0; i < coinDTS.Count; i++)
            {
                if(coinDTS[i].lanePosition == lanePosition)
                {
                    // The object claims 5 units each way, and a coin line is widened 10 units
                    // before its start; e.g. a line from 0 with number 6 blocks objects from -15
                    // to 23.
                    if(doOverlap(
                        zPositionOfSpecialObject + 5, zPositionOfSpecialObject - 5,
                        coinDTS[i].spawnPosition + coinDTS[i].number * COIN_DISTANCE, coinDTS[i].spawnPosition - 10))
                    {
                        canPlaceSpecialObject = false;
                        break;
                    }
                }
            }

            if (!canPlaceSpecialObject)
                return;

            GameObject obstacle = null;
            float x_pos = 0, z_pos = 0;

            for(int i = 0; i < mCarPoolDataBase.Count; i++)
            {
                obstacle = mCarPoolDataBase[i].body;
                 x_pos = transform.InverseTransformPoint(obstacle.transform.position).x;

                if(x_pos == lanePosition)
                {
                    // Only road blocks and oil spills are checked here; the obstacle's range runs
                    // from 20 units behind it to 5 ahead.
                    if(obstacle.tag == "road_block" || obstacle.tag == "oil_spill")
                    {

                        z_pos = transform.InverseTransformPoint(obstacle.transform.position).z;
                        if (doOverlap(zPositionOfSpecialObject + 5, zPositionOfSpecialObject - 5, z_pos + 5, z_pos - 20))
                        {
                            canPlaceSpecialObject = false; break;
                        }
                    } 
                }
            }

            if (canPlaceSpecialObject)
            {
                // One of four pool slots, 0 to 3.
                obstacle = objectPool.GetSpecialObjects(Random.Range(0, 4));
                Vector3 localPosition = Vector3.zero;

                // Objects tagged golden_canam sit higher, at 1.4, than the rest at 0.795.
                if(obstacle.tag == "golden_canam")
                {
                    localPosition = new Vector3(lanePosition, 1.4f, zPositionOfSpecialObject);
                }
                else
                {
                    localPosition = new Vector3(lanePosition, 0.795f, zPositionOfSpecialObject);
                }

                 obstacle.transform.position = transform.TransformPoint(localPosition);

                if (!obstacle.activeSelf)
                    obstacle.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Quadratic Bezier: t 0 gives Start, t 1 gives End, and Control pulls the curve toward itself
    /// without being reached.
    /// </summary>
    static Vector3 Bezier2(Vector3 Start, Vector3 Control, Vector3 End, float t)
    {
        return (1 - t) * (1 - t) * Start + 2 * t * (1 - t) * Control + t * t * End;
    }

    /// <summary>
    /// Length in z used for overlap tests; an unknown tag gives 0, which makes the body a single
    /// point.
    /// </summary>
    private int getSize(string tag)
    {
        if (tag == "bus")
            return 8;
        else if (tag == "cab")
            return 5;
        else if (tag == "police_car")
            return 4;
        else if (tag == "red_car")
            return 4;
        else if (tag == "yellow_car")
            return 4;
        else if (tag == "truck")
            return 8;
        else if (tag == "road_block")
            return 2;
        else if (tag == "oil_spill")
            return 4;
        else if (tag == "ramp")
            return 9;

        return 0;
    }

    /// <summary>
    /// True for the cab, police_car and road_block tags only.
    /// </summary>
    private bool isSmallCar(string tag)
    {
        if (tag == "cab" || tag == "police_car" || tag == "road_block")
            return true;
        else
            return false;
    }
#endregion

    #region PEOPLE SPAWN

    /// <summary>
    /// Sidewalk offset in local x; pedestrians use this offset and one unit inward on each side.
    /// </summary>
    private static float PEOPLE_WALKING_SIDE_LANE = 5.8f;

    /// <summary>
    /// Enables pedestrians and lets getObstaclesType choose ramps.
    /// </summary>
    public bool predestrianActive;

    /// <summary>
    /// Places a pedestrian every 12 to 22 units from -maxZInBoth up to maxZInBoth; nothing is
    /// placed for the first segment.
    /// </summary>
    private void PlacePeoples(bool isFirst)
    {
        if (isFirst)
            return;

        Vector3 localPositionToBePlaced = Vector3.zero;
        float zPositionOfPeople = isFirst ? Random.Range(0f, 10f) : -maxZInBoth;
        bool canModifyDirection = false;

        while (zPositionOfPeople < maxZInBoth)
        {
            // Four paths: the outer left and inner right paths face yaw 0, and the inner left and
            // outer right face 180, so each side has walkers going both ways.
            switch (Random.Range(1, 5))
            {
                case 1:
                    localPositionToBePlaced = transform.TransformPoint(new Vector3(-PEOPLE_WALKING_SIDE_LANE, 0.2f, zPositionOfPeople));
                    canModifyDirection = false;
                    break;
                case 2:
                    localPositionToBePlaced = transform.TransformPoint(new Vector3(-PEOPLE_WALKING_SIDE_LANE + 1, 0.2f, zPositionOfPeople));
                    canModifyDirection = true;
                    break;
                case 3:
                    localPositionToBePlaced = transform.TransformPoint(new Vector3(PEOPLE_WALKING_SIDE_LANE, 0.2f, zPositionOfPeople));
                    canModifyDirection = true;
                    break;
                case 4:
                    localPositionToBePlaced = transform.TransformPoint(new Vector3(PEOPLE_WALKING_SIDE_LANE - 1, 0.2f, zPositionOfPeople));
                    canModifyDirection = false;
                    break;
            }

            // The position is taken before this step, so the first pedestrian stands at
            // -maxZInBoth.
            zPositionOfPeople += Random.Range(12f, 22f);

            // One of four pedestrian pool slots, 0 to 3.
            GameObject mPeopleObject = objectPool.GetPredestrialFromPool(Random.Range(0, 4));

            mPeopleObject.transform.position = localPositionToBePlaced;
            mPeopleObject.transform.localRotation = Quaternion.Euler(0, canModifyDirection ? 180 : 0, 0);

            if (!mPeopleObject.activeSelf)
                mPeopleObject.SetActive(true);
        }
    }
    #endregion
}
