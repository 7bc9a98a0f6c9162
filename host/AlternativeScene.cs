// The challenge scene ("alternative"), opened from Get Coins → win coins: the canvas (confirmation, level, timer, speed
// meter, loser, success and congratulation panels), the object pool (the main scene's prefabs, rebuilt), the player
// on the ATV with AlternatePlayCharController, the follow camera and the two managers, in the order their Awake needs.
// The player's colliders are the main scene's: wheels, body, and the trigger hanging below the wheels whose leaving a
// barricade counts a jump (JumpChallengeController.OnTriggerExit). Own gravity (the script's), none of the engine's.
using UnityEngine;
using UnityEngine.UI;
using static Shapes;

static class AlternativeScene
{
	public static void Build()
	{
		// The canvas: panels with their texts and buttons (named for `tap`); the scripts' links are set below.
		Transform ui = Panel("ui", null).transform;
		var confirmation = Panel("confirmation", ui).AddComponent<ConfirmationController>();
		Label("confirmation", confirmation.transform, "WIN COINS: CLEAR FOUR 20 SECOND CHALLENGES. PLAY NOW?");
		Button("play", confirmation.transform, confirmation, "Play");
		Button("not_now", confirmation.transform, confirmation, "NotNow");
		var level = Panel("level", ui, false).AddComponent<LevelController>();
		level.text = Label("level", level.transform, "Keep 'Full Wheelie' up by swiping down. You could tilt over if you swipe too fast");
		level.image = Picture("level_image", level.transform);
		level.level_images = new Sprite[4];
		Button("play", level.transform, level, "ClickOnPlay");
		Button("quit", level.transform, level, "ClickOnQuit");
		confirmation.nextHud = level.gameObject;
		GameObject timer = Panel("timer", ui, false);
		Slider timerBar = Panel("timer_bar", timer.transform).AddComponent<Slider>();
		timerBar.maxValue = AlternatePlayCharController.CHALLANGE_TIME;
		Text timerText = Label("time", timer.transform);
		GameObject speedMeter = Panel("speed_meter", ui, false);
		Text speedText = Label("speed", ui, "Speed Up!");
		speedText.gameObject.SetActive(false);
		Label("rider", ui).gameObject.AddComponent<RiderPose>();
		var loser = Panel("loser", ui, false).AddComponent<GameOverController>();
		Label("loser", loser.transform, "CHALLENGE FAILED");
		Button("retry", loser.transform, loser, "OnRetryClicked");
		Button("quit", loser.transform, loser, "OnQuitClicked");
		loser.levelController = level;
		GameObject success = Panel("success", ui, false);
		Label("success", success.transform, "ALL CHALLENGES CLEARED!");
		var congratulation = Panel("congratulation", ui, false).AddComponent<CongratulationController>();
		Label("congratulation", congratulation.transform, "CONGRATULATIONS! COINS WON:");
		Text coinsWon = Label("coins_won", congratulation.transform);
		Button("home", congratulation.transform, congratulation, "OnHomeClicked");
		Button("replay", congratulation.transform, congratulation, "OnReplayClicked");
		congratulation.levelController = level;

		// The world: ads, pool, player object, camera, managers, then the player's scripts.
		MainScene.Manager<AdDecider>("AdDecider");
		var pool = MainScene.Manager<ObjectPool>("ObjectPool");
		MainScene.BuildPool(pool, LayerMask.NameToLayer("obstracles"));
		GameObject player = Obj("Player", null, "Player");
		player.layer = LayerMask.NameToLayer("player");
		Transform cameraTarget = Obj("camera_target", player.transform, new Vector3(0f, 1f, 0f)).transform;
		GameObject camera = Obj("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera>();
		var follow = camera.AddComponent<SmoothFollow>();
		follow.target = player.transform;
		follow.heightTarget = cameraTarget;
		var manager = MainScene.Manager<GameManagerAlternatePlay>("GameManagerAlternatePlay");
		var layout = MainScene.Manager<AlternatePlayLayoutManager>("AlternatePlayLayoutManager");
		layout.roadParent = Obj("road").transform;
		layout.cameraTarget = cameraTarget;
		loser.altLayoutManager = congratulation.altLayoutManager = layout;

		player.AddComponent<Rigidbody>().useGravity = false;
		var controls = player.AddComponent<AlternatePlayCharController>();
		controls.bottomCollider = Box(player, new Vector3(1f, 0.3f, 2.2f), false, new Vector3(0f, 0.15f, 0f));
		Box(player, new Vector3(0.9f, 0.9f, 2.2f), false, new Vector3(0f, 0.75f, 0f));
		GameObject sensor = Obj("jump_sensor", player.transform);
		sensor.layer = LayerMask.NameToLayer("jump_sensor");
		Box(sensor, new Vector3(0.9f, 3.5f, 2.2f), true, new Vector3(0f, -1.75f, 0f));
		controls.vehicleDiffuse = MainScene.Mat("vehicle_diffuse");
		controls.vehicleReflective = MainScene.Mat("vehicle_reflective");
		controls.femaleVehicleReflective = MainScene.Mat("female_vehicle_reflective");
		controls.engineParticles = Obj("engine_particles", player.transform).AddComponent<ParticleSystem>();
		controls.engineParticlesObject = controls.engineParticles.gameObject;
		controls.middleParticle = Obj("middle_particle", player.transform).AddComponent<ParticleSystem>();
		controls.middleParticle.gameObject.SetActive(false);
		controls.welcomeHUD = level.gameObject;
		controls.levelController = level;
		level.altPlayController = controls;
		controls.Timer = controls.TimerHUD = timer;
		controls.gameTimeoutSlider = timerBar;
		controls.gameTimeoutSliderValue = timerText;
		controls.speedSlider = speedMeter;
		controls.arrowTransform = (RectTransform)Panel("arrow", speedMeter.transform).transform;
		controls.speedHUD = speedText;
		controls.looserHUD = loser.gameObject;
		controls.gameOverController = loser;
		controls.sucessHUD = success;
		controls.congratulationHUD = congratulation.gameObject;
		controls.congratulationCoinCount = coinsWon;
		var customizer = player.AddComponent<CharacterCustomizer>();
		customizer.altCharControls = controls;
		customizer.projector = Obj("shadow", player.transform, new Vector3(0f, 5f, 0f)).AddComponent<Projector>();

		manager.layoutManager = layout;
		manager.playerControls = controls;
		manager.smoothFollow = follow;
		manager.game_over_canvas = loser.gameObject;
	}
}

/// <summary>The host's reading of the rider on screen: names the wheelie the ATV is held in.</summary>
class RiderPose : MonoBehaviour
{
	void LateUpdate()
	{
		Animator animator = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Animator>();
		AnimatorStateInfo state = animator != null ? animator.GetCurrentAnimatorStateInfo(0) : default(AnimatorStateInfo);
		GetComponent<Text>().text = state.IsName("wheelee_challenge") ? "FULL WHEELIE" : state.IsName("left_wheelie_challenge") ? "LEFT SIDE WHEELIE"
			: state.IsName("right_wheelie_challenge") ? "RIGHT SIDE WHEELIE" : "";
	}
}
