/*
 * Runs the four-stage challenge mode for the player's rider. Awake sets up the vehicle, character
 * and pool, and OnEnable starts the game. StartChallenge then calls resetModeData, which swaps in
 * one challenge component for the stage held in the static ModechallengeCount. SucessMission
 * advances that count and shows the next stage's text, or after the fourth stage pays a coin
 * reward. ChallengeFailed and ChallengeFailedWithDelay tear the current stage down, nearly freeze
 * time, show the loser HUD and send the count back to zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AlternatePlayCharController : MonoBehaviour {

	public Material vehicleDiffuse;
	public Material vehicleReflective;
	public Material femaleVehicleReflective;
	[HideInInspector] public PlayerAnimations playerAnimations;
	public BoxCollider bottomCollider;
	private GameObject headPhone;
	private GameObject meekShoe;
	private GameObject nickiShoe;
	private GameObject nickiHeadPhone;
	private CharacterCustomizer characterCustomizer;
	private MonoBehaviour currentChallenge;
	private ObjectPool objectPool;
	private float time;
	[HideInInspector] public Animator animator;
	private string timeText;
	public bool isModeCleared = false;
	public GameObject sucessHUD;
	public GameObject Timer;
	public GameObject ModeStart;
	public LevelController levelController;
	public GameObject looserHUD;
	public GameOverController gameOverController;
	public GameObject TimerHUD;
	public Slider gameTimeoutSlider;
	public Text gameTimeoutSliderValue;
	public GameObject welcomeHUD;
	public GameObject speedSlider;
	public RectTransform arrowTransform;
	public GameObject congratulationHUD;
	public Text congratulationCoinCount;
	public Text speedHUD;
	public ParticleSystem engineParticles;
	public GameObject engineParticlesObject;
	public ParticleSystem middleParticle;

	private enum Swipe {
		None,
		Left,
		Right,
		Up,
		DoubleUp,
		Down,
		DoubleLeft,
		DoubleRight
	};

	public static WaitForSeconds TIMER_WAIT = new WaitForSeconds(1);

	/// <summary>
	/// Stage index used by resetModeData: 0 to 3 each pick a challenge, and SucessMission treats 4
	/// as all cleared. It is static, so Awake resets it on every scene load.
	/// </summary>
	public static int ModechallengeCount = 0;

	public static int CHALLANGE_TIME = 20;

	/// <summary>
	/// Set in Awake; every static getter below reads through it, so calling one before Awake has
	/// run throws a NullReferenceException.
	/// </summary>
	private static AlternatePlayCharController _instance;
	public float speed = 10.0f;
	public float gravity = 10.0f;
	public float maxVelocityChange = 10.0f;
	public float jumpHeight = 2.3f;

	/// <summary>
	/// Needs a CharacterCustomizer on this object and an ObjectPool in the scene, and calls
	/// AdDecider._instance, so that object must already be awake.
	/// </summary>
	private void Awake() {
		_instance = this;
		characterCustomizer = gameObject.GetComponent<CharacterCustomizer>();
		characterCustomizer.GetBone();

		rigidbody.freezeRotation = true;
		objectPool = GameObject.FindObjectOfType<ObjectPool>();
		GameManager.SELECTED_CAR_TEXTURE = PrefHelper.GetVehicleTexture();
		GameManager.SELECTED_CHARACTER_MODEL = PrefHelper.GetCharacterModel();
		//ChangeCarTexture
		if (GameManager.SELECTED_CAR_TEXTURE.Contains("Phunkee") ||
			GameManager.SELECTED_CAR_TEXTURE.Contains("DirtBike") ||
			GameManager.SELECTED_CAR_TEXTURE.Contains("Canam") ||
			GameManager.SELECTED_CAR_TEXTURE.Contains("Ducati")) {
			// Both branches choose the same vehicle, but for the matched texture names the default
			// texture is also loaded from Resources and set on both materials, with their tint
			// reset to opaque white.
			characterCustomizer.ChangeVehicle("ATV");
			
			Texture tempTexture = null;
			tempTexture=Resources.Load<Texture>("ATV BikeTM_default");
			vehicleDiffuse.mainTexture = tempTexture;
			vehicleReflective.mainTexture = tempTexture;
			
			Color c = Color.white;
			c.a = 1;
			vehicleDiffuse.color = c;
			vehicleReflective.color = c;
		}
		else {
			characterCustomizer.ChangeVehicle("ATV");
		}
		characterCustomizer.ChangeCharacter(GameManager.SELECTED_CHARACTER_MODEL);
		ModechallengeCount = 0;
		isModeCleared = false;
		engineParticlesObject.SetActive(false);
		animator = GetComponentInChildren<Animator>();
		// showing first challenege ad
		AdDecider._instance.ShowAdChallenege();

	}


	private void OnEnable() {
		playerAnimations.StartAnimation();
		// The OR adds the Y freeze and keeps any constraints already set; x is then snapped to 0
		// before the shared game start runs.
		rigidbody.constraints = rigidbody.constraints | RigidbodyConstraints.FreezePositionY;
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
		GameManagerAlternatePlay.StartGame();
	}
	public static ParticleSystem GetEngineParticles() {
		return _instance.engineParticles;
	}


	public static GameObject GetEngineParticlesObject() {
		return _instance.engineParticlesObject;
	}

	public static RectTransform GetArrowRect() {
		return _instance.arrowTransform;
	}

	public static float GetMaxVelocityChange() {
		return _instance.maxVelocityChange;
	}

	public static float GetGravity() {
		return _instance.gravity;
	}

	public static float GetSpeed() {
		return _instance.speed;
	}

	public static PlayerAnimations GetPlayerAnimations() {
		return _instance.playerAnimations;
	}
	public static float GetJumpHeight() {
		return _instance.jumpHeight;
	}

	public static Text GetSpeedHUD() {
		return _instance.speedHUD;
	}

	/// <summary>
	/// The idle pose and the hidden speed HUD give each stage a neutral start before resetModeData
	/// adds the stage's component.
	/// </summary>
	public void StartChallenge() {
		if (animator != null) {
			animator.Play("idle", 0, 0.0f);
		}

		if (speedHUD.gameObject.activeSelf) {
			speedHUD.gameObject.SetActive(false);
		}
		resetModeData();

	}

	private void resetModeData() {
		changePerticleColor();

		rigidbody.constraints = rigidbody.constraints | RigidbodyConstraints.FreezePositionY;
		// A count outside 0 to 3 matches no case, so the previous challenge component stays
		// attached. Cases 1 to 3 destroy the old component and zero the velocity before adding the
		// new one.
		switch (ModechallengeCount) {
			case 0:
				Debug.Log("Mode 1");
				objectPool.RemoveCarsFromPool();
				currentChallenge = gameObject.AddComponent<SwipeChallengeController>();
				Timer.SetActive(true);
				break;
			case 1:
				Debug.Log("Mode 2");
				Destroy(currentChallenge);


				rigidbody.velocity = Vector3.zero;
				// Random.Range with ints excludes 55, so it returns 0 to 54: 28 even values pick
				// left and 27 odd values pick right.
				if (UnityEngine.Random.Range(0, 55) % 2 == 0) {
					currentChallenge = gameObject.AddComponent<LeftSwipeChallengeController>();
				}
				else {
					currentChallenge = gameObject.AddComponent<RightSwipeChallengeController>();
				}
				Timer.SetActive(true);
				break;
			case 2:

				Debug.Log("Mode 3");
				Destroy(currentChallenge);


				rigidbody.velocity = Vector3.zero;
				currentChallenge = gameObject.AddComponent<JumpChallengeController>();
				Timer.SetActive(false);

				break;
			case 3:
				Debug.Log("Mode 4");

				Destroy(currentChallenge);

				rigidbody.velocity = Vector3.zero;
				currentChallenge = gameObject.AddComponent<SpeedmodeSwipeChallengeController>();
				speedSlider.SetActive(true);
				Timer.SetActive(true);
				break;
		}

		// Every stage starts with the timeout slider and its label at 30, whatever stage was
		// chosen.
		gameTimeoutSlider.value = 30;
		gameTimeoutSliderValue.text = 30.ToString();

		isModeCleared = false;

	}

	private void UpdateTimer(int value) {

		gameTimeoutSlider.value = value;
		// Only the label is clamped: a value of 120 sets the slider to 120 but shows "100", and -5
		// shows "0".
		gameTimeoutSliderValue.text = Mathf.FloorToInt(Mathf.Clamp(value, 0, 100)).ToString();
	}

	private void ChallengeFailed() {
		// This also hands the rider's Animator to the game-over panel, whose retry button plays
		// "idle" on it.
		gameOverController.animator = animator = GetComponentInChildren<Animator>();

		SetParticleEffectFalse();
		if (speedSlider.activeSelf) {
			speedSlider.SetActive(false);
		}
		speedHUD.gameObject.SetActive(false);

		Destroy(currentChallenge);


		rigidbody.velocity = Vector3.zero;
		// Game time is slowed almost to a stop while staying above zero.
		Time.timeScale = 0.000001f;
		Timer.SetActive(false);
		looserHUD.SetActive(true);
		GameManagerAlternatePlay.isGameOver = true;
		// Resetting here means the next StartChallenge begins again at the first stage.
		ModechallengeCount = 0;
	}

	private IEnumerator ChallengeFailedWithDelay() {
		// WaitForSeconds counts scaled time, so the 0.3 s runs before the time scale is lowered a
		// few lines down.
		yield return new WaitForSeconds(0.3f);
		SetParticleEffectFalse();

		if (speedSlider.activeSelf) {
			speedSlider.SetActive(false);
		}
		speedHUD.gameObject.SetActive(false);

		Destroy(currentChallenge);


		rigidbody.velocity = Vector3.zero;
		Time.timeScale = 0.000001f;
		Timer.SetActive(false);
		looserHUD.SetActive(true);
		GameManagerAlternatePlay.isGameOver = true;
		ModechallengeCount = 0;
		StopCoroutine("ChallengeFailedWithDelay");
	}

	private void SucessMission() {
		// Incremented first, so the new value names the stage just unlocked: clearing stage 0
		// gives 1, which picks the side-wheelie text and image.
		ModechallengeCount++;

		SetParticleEffectFalse();

		if (ModechallengeCount == 4) {
			// Time scale goes back to 1 first because Invoke counts scaled time; the coin screen
			// then appears about 3 seconds later.
			Time.timeScale = 1f;
			sucessHUD.SetActive(true);
			speedHUD.gameObject.SetActive(false);

			Timer.SetActive(false);
			speedSlider.SetActive(false);
			Invoke("ShowCoinEarned", 3);
			ModechallengeCount = 0;
		}
		else {
			isModeCleared = true;

			Destroy(currentChallenge);


			rigidbody.velocity = Vector3.zero;
			Timer.SetActive(false);
			welcomeHUD.SetActive(true);
			// Only counts 1 to 3 reach here, and each has its own description in the switch below.
			levelController.SetImage(ModechallengeCount);
			switch (ModechallengeCount) {
				case 1:
					levelController.SetText("Maintian 'side wheelie' for 20 secs. You could fall over if the side swipe action is too fast.");
					break;
				case 2:
					levelController.SetText("Jumps across 20 barricades in a row to complete this level");
					break;
				case 3:
					levelController.SetText("Keep swiping-up to increase speed. Maintain speed or you might lose. Get too fast and engine might get blown up.");
					break;
			}

		}
	}

	private void ShowCoinEarned() {
		// The int overload excludes the upper bound, so the reward is 500 to 4999 coins, added to
		// the stored total.
		int earned = UnityEngine.Random.Range(500, 5000);
		congratulationCoinCount.text = earned.ToString();
		earned = earned + PrefHelper.GetCoins();
		PrefHelper.SetCoins(earned);
		sucessHUD.SetActive(false);
		congratulationHUD.SetActive(true);

	}

	private void changePerticleColor() {

		// Only these four exact texture names show the middle particle, each with its own RGBA
		// tint; any other name hides it.
		if (GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_green_monstar") {

			middleParticle.startColor = new Color32(0, 255, 00, 85);
			middleParticle.gameObject.SetActive(true);
		}
		else if (GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_White_ethika") {

			middleParticle.startColor = new Color32(255, 255, 255, 100);
			middleParticle.gameObject.SetActive(true);

		}
		else if (GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_red") {

			middleParticle.startColor = new Color32(255, 0, 0, 100);
			middleParticle.gameObject.SetActive(true);

		}
		else if (GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_Black") {

			middleParticle.startColor = new Color32(0, 0, 0, 150);
			middleParticle.gameObject.SetActive(true);

		}
		else {
			middleParticle.gameObject.SetActive(false);
		}
	}

	public void SetParticleEffectFalse() {
		middleParticle.gameObject.SetActive(false);
	}

}
