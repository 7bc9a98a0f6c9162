// The main scene's world: the prefabs the game spawns or loads through Resources (road pieces, traffic and obstacles,
// coins, diamonds and boosters, pedestrians, vehicles, riders and their accessories), the intro paths, the player, the
// main camera and the managers, created in the order their Awake needs: music, pool, missions, camera, GameManager,
// layout, player, intro, tutorial, the services. Plain blank art: boxes where the scripts need bodies, empty objects
// elsewhere.
//
// Colliders (world-space boxes; the road's top is at y 0, the player drives at y -0.125, traffic stands at y 0.2):
// - player: bottomCollider = the wheels (y 0 to 0.3 above the player) touch the road, the ramp steps and oil spills;
//   capCollider = the body (0.3 to 1.2) meets traffic, coins, diamonds, boosters and the tunnel; playerCollider = a
//   trigger hanging 3.5 below the wheels, on its own layer that sees only obstacles, so leaving a car's body after
//   flying over it counts the jump (CharacterControls.OnTriggerExit) once; the crash switches it off.
// - traffic: a body on the "obstracles" layer from 0.1 above the car's origin, and a low bottomCollider that lands it
//   on the road (VehicleMovementScript then freezes its height and switches that collider off).
// - ramp: a staircase of 0.2-high steps the wheels climb, and a trigger over its top that starts the stunt.
// - the golden (ghost) player passes through the obstacle layer.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using static Shapes;

static partial class MainScene
{
	static readonly string[] BoneNames = { "Spine", "Head", "LeftFoot", "RightFoot" };

	static void BuildWorld()
	{
		int obstacles = LayerMask.NameToLayer("obstracles"), sensorLayer = LayerMask.NameToLayer("jump_sensor");
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ghost"), obstacles);
		Physics.IgnoreLayerCollision(sensorLayer, LayerMask.NameToLayer("Default"));

		// Vehicles, riders and accessories, loaded by name (CharacterCustomizer).
		foreach (string name in new[] { "ATV", "Nicki_ATV", "DirtBike", "F_DirtBike", "CanamBike", "F_CanamBike", "Ducati", "F_Ducati", "Phunkee", "F_Phunkee" })
			Vehicle(name);
		foreach (string name in new[] { "Meek_H", "Nicki_H", "CyraLor", "Rickross_H", "Meek_B", "Omelly", "DirtBikeRell", "Akon", "DJKhaled", "FrenchMontana", "Chino_H" })
		{
			GameObject rider = Obj(name);
			rider.AddComponent<CharacterPrefab>().skinnedMeshRenderers = Skin(rider, BoneNames);
			Prefab(rider, name);
		}
		void Accessory(string name, params string[] bones)
		{
			GameObject accessory = Obj(name);
			accessory.AddComponent<PowerUpValues>().skinnedMeshRenderers = Skin(accessory, bones);
			Prefab(accessory, name);
		}
		foreach (string name in new[] { "GoldenHeadphone", "NickiHeadphone", "AmberGlass/cyralor_sunglass_default", "AmberGlass/cyralor_sunglass_black", "AmberGlass/cyralor_sunglass_scifi" })
			Accessory(name, "Head");
		Accessory("Meek_PowerShoes", "LeftFoot", "RightFoot");
		Accessory("Nicki_PowerShoes", "LeftFoot", "RightFoot");

		// Intro paths: the player's and the cars' count z from the start line (IntroManager adds it), the camera's is world.
		Transform paths = Obj("intro_paths").transform;
		void Path(string name, params Vector3[] nodes)
		{
			var path = Obj(name, paths).AddComponent<iTweenPath>();
			path.pathName = name;
			path.nodes = nodes.ToList();
		}
		Path("player", new Vector3(0f, -0.09f, 0f), new Vector3(0f, -0.09f, 25f), new Vector3(0f, -0.09f, 50f));
		Path("player_jump", new Vector3(0f, -0.09f, 0f), new Vector3(0f, 1.5f, 10f), new Vector3(0f, -0.09f, 20f));
		Path("left_car", new Vector3(-3f, 0.2f, -8f), new Vector3(-3f, 0.2f, 30f), new Vector3(-3f, 0.2f, 70f));
		Path("right_car", new Vector3(3f, 0.2f, -8f), new Vector3(3f, 0.2f, 30f), new Vector3(3f, 0.2f, 70f));
		Path("camera", new Vector3(0f, 2f, -10033.5f), new Vector3(4f, 2.5f, -10030f), new Vector3(4f, 4f, -10040f), new Vector3(0f, 5f, -10038f));

		// Managers whose Awake the player's Awake relies on (selected character, missions, music settings).
		audioManager = Manager<AudioManager>("AudioManager");
		audioManager.gameObject.AddComponent<AudioSource>();
		foreach (FieldInfo f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(audioManager, new AudioClip { name = f.Name });
		objectPool = Manager<ObjectPool>("ObjectPool");
		BuildPool(objectPool, obstacles);
		missionManager = Manager<MissionManager>("MissionManager");
		missionManager.mission_data_asset = Data("missions.json");

		// The player object first (the camera and the managers point at it); its scripts come after GameManager's.
		player = Obj("Player", null, "Player");
		player.layer = LayerMask.NameToLayer("player");
		player.transform.position = new Vector3(0f, -0.09f, -10028f);
		Transform cameraTarget = Obj("camera_target", player.transform, new Vector3(0f, 1f, 0f)).transform;

		mainCamera = Obj("Main Camera", null, "MainCamera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<CameraShake>();
		rotateCamera = mainCamera.AddComponent<RotateCamera>();
		rotateCamera.player = player;
		cameraMovementAnimation = mainCamera.AddComponent<CameraMovementAnimation>();
		cameraMovementAnimation.target = player;
		smoothFollow = mainCamera.AddComponent<SmoothFollow>();
		smoothFollow.target = player.transform;
		smoothFollow.heightTarget = cameraTarget;

		gameManager = Manager<GameManager>("GameManager");
		layoutManager = Manager<LayoutManager>("LayoutManager");
		layoutManager.roadParent = Obj("road").transform;
		layoutManager.cameraTarget = cameraTarget;

		// The player: rigid body (kinematic until the intro hands over), colliders, shadow, particles, trail.
		characterControls = player.AddComponent<CharacterControls>();
		Rigidbody body = player.GetComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
		characterControls.bottomCollider = Box(player, new Vector3(1f, 0.3f, 2.2f), false, new Vector3(0f, 0.15f, 0f));
		var capsule = player.AddComponent<CapsuleCollider>();
		capsule.radius = 0.45f;
		capsule.height = 2.2f;
		capsule.direction = 2;
		capsule.center = new Vector3(0f, 0.75f, 0f);
		capsule.enabled = false;
		GameObject sensor = Obj("jump_sensor", player.transform);
		sensor.layer = sensorLayer;
		characterControls.playerCollider = Box(sensor, new Vector3(0.9f, 3.5f, 2.2f), true, new Vector3(0f, -1.75f, 0f));
		Projector projector = Obj("shadow", player.transform, new Vector3(0f, 5f, 0f)).AddComponent<Projector>();
		characterControls.projector = projector;
		characterControls.middleParticle = Obj("middle_particle", player.transform).AddComponent<ParticleSystem>();
		characterControls.middleParticle.gameObject.SetActive(false);
		characterControls.vehicleDiffuse = Mat("vehicle_diffuse");
		characterControls.vehicleReflective = Mat("vehicle_reflective");
		characterControls.bike_material = Mat("bike");
		characterControls.canam_material = Mat("canam");
		characterControls.Ducati_material = Mat("ducati");
		characterControls.Phunkee_material = Mat("phunkee");

		characterCustomizer = player.AddComponent<CharacterCustomizer>();
		characterCustomizer.characterControls = characterControls;
		characterCustomizer.projector = projector;
		characterCustomizer.shadows = Mats("shadow", 5);
		characterCustomizer.meek_material = Mats("meek", 2);
		characterCustomizer.meek_chain_material = Mats("meek_chain", 1);
		characterCustomizer.meek_b_material = Mat("meek_b");
		characterCustomizer.french_montana_material = Mats("french_montana", 2);
		characterCustomizer.cyralor_material = Mats("cyralor", 1);
		characterCustomizer.chino_material = Mats("chino", 1);
		characterCustomizer.chino_chain_material = Mats("chino_chain", 1);
		characterCustomizer.omelly_material = Mats("omelly", 1);
		characterCustomizer.omelly_chain_material = Mats("omelly_chain", 1);

		trailController = player.AddComponent<TrailController>();
		trailController.trail = Obj("trail", player.transform);
		trailController.trails = new[] { -0.5f, 0.5f }.Select(x => Obj("trail_line", trailController.trail.transform, new Vector3(x, 0.3f, -1f)).AddComponent<Trail>()).ToArray();
		trailController.trail.SetActive(false);

		moveInPathPlayer = player.AddComponent<MoveInPathPlayer>();
		characterCustomizer.moveinpathplayer = moveInPathPlayer;
		moveInPathPlayer.pathName_1 = "player";
		moveInPathPlayer.pathName_2 = "player_jump";
		moveInPathPlayer.timeToComplete_1 = 2f;
		moveInPathPlayer.timeToComplete_2 = 1f;
		moveInPathPlayer.charControls = characterControls;
		moveInPathPlayer.capCollider = capsule;
		moveInPathPlayer.trailController = trailController;
		moveInPathPlayer.playerRigidbody = body;

		gameManager.layoutManager = layoutManager;
		gameManager.playerControls = characterControls;

		// The intro: two cars ride along the player's path.
		introManager = Manager<IntroManager>("IntroManager");
		introManager.leftCarPathName = "left_car";
		introManager.rightCarPathName = "right_car";
		introManager.playerPathName = "player";
		introManager.playerJumpPathName = "player_jump";
		MoveInPath IntroCar(string path)
		{
			var car = Obj("intro_" + path).AddComponent<MoveInPath>();
			car.pathName = path;
			car.timeToComplete = 2.5f;
			car.gameObject.SetActive(false);
			return car;
		}
		moveInPathPlayer.cars = new[] { IntroCar("left_car"), IntroCar("right_car") };
		introManager.objectToPlayIntroOn = new[] { player, moveInPathPlayer.cars[0].gameObject, moveInPathPlayer.cars[1].gameObject };
		gameManager.introManager = introManager;

		tutorialManager = Manager<TutorialManager>("TutorialManager");
		tutorialManager.tutorial_asset = Data("tutorial.json");
		tutorialManager.player = player;
		tutorialManager.charControls = characterControls;
		tutorialManager.playerRigidbody = body;

		// Services and the rest.
		facebookHandler = Manager<FacebookHandler>("FacebookHandler");
		smartIAPListener = Manager<SmartIAPListener>("SmartIAPListener");
		purchaseCheckingScript = Manager<PurchaseCheckingScript>("PurchaseCheckingScript");
		var notifications = Manager<NotificationTimer>("NotificationTimer");
		notifications.launcherActivity = "com.unity3d.player.UnityPlayerNativeActivity";
		notifications.appIcon = "app_icon";
		notifications.packageName = "com.allarex.solvovexpresentsbikelifeAdhoc";
		notifications.appName = "Bike Life";
		notifications.hour = new[] { 10, 18 };
		notifications.min = new[] { 0, 30 };
		Manager<AdDecider>("AdDecider");
		Manager<AdcolonyManager>("AdcolonyManager");
		Manager<CurvedWorld_GlobalController>("CurvedWorld");
		Manager<Test>("Test");
	}

	/// <summary>The object pool's prefabs (road pieces, traffic, pickups, pedestrians) and the parents of what it spawns.</summary>
	internal static void BuildPool(ObjectPool pool, int obstacles)
	{
		Transform parent = pool.transform;
		pool.coinsParent = Obj("coins", parent).transform;
		pool.vechilesParent = Obj("vehicles", parent).transform;
		pool.buildingsParent = Obj("buildings", parent).transform;
		pool.predestrialParent = Obj("pedestrians", parent).transform;
		pool.vechilesTex1 = new Texture { name = "vehicles_1" };
		pool.vechilesTex2 = new Texture { name = "vehicles_2" };

		// Road pieces, centred on their origin: a module is 85.22 long (LayoutManager), the crossing, tunnel and bridge
		// fill the gaps LayoutManager leaves for them; maxZInBoth is the half-length the spawner fills.
		GameObject Road(string name, string tag, float length, float maxZ, bool people)
		{
			GameObject road = Obj(name, null, tag);
			Box(road, new Vector3(20f, 1f, length), false, new Vector3(0f, -0.5f, 0f));
			var spawner = road.AddComponent<Spwaner>();
			spawner.maxZInBoth = maxZ;
			spawner.predestrianActive = people;
			return road;
		}
		pool.roadModulePrefabs = Enumerable.Range(1, 4).Select(i => Prefab(Road("Module" + i, "ground", 85.3f, 42.2f, true))).ToArray();
		pool.bridgePrefab = Prefab(Road("Bridge", "bridge", 342f, 170f, false));
		GameObject tunnel = Road("Tunnel", "tunnel", 127f, 63f, false);
		Box(Obj("inside", tunnel.transform, "tunnel"), new Vector3(12f, 5f, 127f), true, new Vector3(0f, 3.5f, 0f));
		pool.tunnelPrefab = Prefab(tunnel);
		GameObject crossing = Obj("Crossing", null, "crossing");
		Box(crossing, new Vector3(20f, 1f, 29f), false, new Vector3(0f, -0.5f, 0f));
		crossing.AddComponent<CrossingSpwaner>().signalPosts = new[] { Obj("signal_post", crossing.transform), Obj("signal_post", crossing.transform) };
		pool.crossingPrefab = Prefab(crossing);

		// Traffic and obstacles, in the order ObjectPool.GetCarsFromPool indexes them.
		GameObject Obstacle(string tag, bool solid)
		{
			GameObject g = Obj(tag, null, tag);
			if (solid) g.layer = obstacles;
			g.AddComponent<MeshRenderer>().sharedMaterial = Mat(tag);
			g.AddComponent<VechilesMeshEnabler>();
			return g;
		}
		GameObject Car(string tag, float length, float height)
		{
			GameObject car = Obstacle(tag, true);
			car.AddComponent<Rigidbody>().freezeRotation = true;
			Box(car, new Vector3(2.6f, height, length), false, new Vector3(0f, 0.1f + height / 2f, 0f));
			car.GetComponent<VechilesMeshEnabler>().bottomCollider = Box(car, new Vector3(2f, 0.3f, length - 1f), false, new Vector3(0f, -0.05f, 0f));
			return car;
		}
		GameObject roadBlock = Obstacle("road_block", true);
		roadBlock.GetComponent<VechilesMeshEnabler>().bottomCollider = Box(roadBlock, new Vector3(2.6f, 1f, 1f), false, new Vector3(0f, 0.6f, 0f));
		GameObject oil = Obstacle("oil_spill", false);
		oil.GetComponent<VechilesMeshEnabler>().bottomCollider = Box(oil, new Vector3(2.6f, 0.1f, 4f), true, new Vector3(0f, -0.15f, 0f));
		// The ramp stands at y 0.9: nine steps 1 long rising 0.2 each from the road to 1.8, the stunt trigger above the top.
		GameObject ramp = Obstacle("ramp", false);
		for (int i = 0; i < 9; i++)
		{
			BoxCollider step = Box(ramp, new Vector3(2.6f, 0.2f * (i + 1), 1f), false, new Vector3(0f, 0.1f * (i + 1) - 0.9f, i - 4f));
			if (i == 0) ramp.GetComponent<VechilesMeshEnabler>().bottomCollider = step;
		}
		Box(ramp, new Vector3(2.6f, 0.8f, 3f), true, new Vector3(0f, 2.3f, 3f));
		pool.carsPrefabs = new[] { Car("red_car", 4f, 1.3f), Car("yellow_car", 4f, 1.3f), Car("bus", 8f, 2.8f), Car("truck", 8f, 2.8f),
			Car("police_car", 4f, 1.3f), roadBlock, oil, ramp }.Select(g => Prefab(g)).ToArray();

		// Pickups.
		// A coin is a body of its own (kinematic), so while it is pulled in as the player's child it still meets the player.
		GameObject coin = Obj("Coin", null, "coin");
		Box(coin, Vector3.one, true);
		coin.AddComponent<Rigidbody>().isKinematic = true;
		coin.AddComponent<Coin>().coinClip = new AudioClip { name = "coin" };
		pool.coinPrefab = Prefab(coin);
		pool.specialObjects = new[] { "diamond", "golden_atv", "meek_headphone", "meek_shoe", "nicki_shoe", "golden_bike", "golden_canam", "golden_ducati", "golden_phunkee" }
			.Select(tag =>
			{
				GameObject g = Obj(tag, null, tag);
				Box(g, Vector3.one, true);
				g.AddComponent<SpecialObjects>().glowTransform = Obj("glow", g.transform).transform;
				return Prefab(g);
			}).ToArray();

		// Pedestrians walk the pavements on their own velocity; nothing touches them.
		pool.predestrialPrefabs = Enumerable.Range(1, 4).Select(i =>
		{
			GameObject g = Obj("pedestrian" + i, null, "pedestrian" + i);
			g.AddComponent<Rigidbody>().useGravity = false;
			g.AddComponent<PeopleMovingScript>();
			return Prefab(g);
		}).ToArray();
	}

	/// <summary>A vehicle the player rides: animations with their clip events, engine sound, wheel particles, the
	/// vehicle's own bones and the rider's bones (Hips with its children) that the rider and accessories bind to.</summary>
	static void Vehicle(string name)
	{
		GameObject g = Obj(name);
		var bike = g.AddComponent<BikePrefab>();
		g.AddComponent<AudioSource>();
		var animations = g.AddComponent<PlayerAnimations>();
		animations.animator = g.AddComponent<Animator>();
		animations.animator.SetClipEvent("doWheele", "StartDownWheele");
		animations.animator.SetClipEvent("leftWheelee", "StartWhelleSound");
		animations.animator.SetClipEvent("rightWheelee", "StartWhelleSound");
		animations.animator.SetClipEvent("leftWheelee", "StopWheele", false);
		animations.animator.SetClipEvent("rightWheelee", "StopWheele", false);
		bike.carBone = Obj("vehicle_root", g.transform);
		bike.carMesh = Obj("vehicle_mesh", bike.carBone.transform);
		bike.carMesh.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
		animations.wheelParticlesEffect = new[] { "front_wheel", "back_wheel" }.Select(w => Obj(w, bike.carBone.transform).AddComponent<ParticleSystem>()).ToArray();
		bike.rootBone = Obj("Hips", g.transform).transform;
		foreach (string bone in BoneNames) Obj(bone, bike.rootBone);
		animations.bikeRoot = bike.carBone.transform;
		animations.charRoot = bike.rootBone;
		Prefab(g, name);
	}

	/// <summary>A rider or accessory: a skinned mesh on its own skeleton, which AttachBone(s) swaps for the vehicle's.</summary>
	static SkinnedMeshRenderer[] Skin(GameObject g, params string[] bones)
	{
		Transform hips = Obj("Hips", g.transform).transform;
		var mesh = Obj("mesh", g.transform).AddComponent<SkinnedMeshRenderer>();
		mesh.bones = bones.Select(b => Obj(b, hips).transform).ToArray();
		mesh.rootBone = hips;
		return new[] { mesh };
	}

	static GameObject Prefab(GameObject g, string path = null)
	{
		Engine.RegisterPrefab(path ?? g.name, g);
		return g;
	}

	internal static T Manager<T>(string name) where T : Component { return Obj(name).AddComponent<T>(); }

	internal static Material Mat(string name) { return new Material { name = name }; }

	static Material[] Mats(string name, int count) { return Enumerable.Range(0, count).Select(i => Mat(name + "_" + i)).ToArray(); }

	/// <summary>The game's data, copied next to the program as Data/NAME.</summary>
	static TextAsset Data(string name) { return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name))); }
}
