/*
 * Holds the run-wide game state in static fields and drives each run through the instance that
 * Awake stores in _instance. Awake loads saved totals through SetValueFromPrefs. StartGame resets
 * the per-run counters and starts UpdateCarDistance by name, and UpdateScore is started by name
 * once the intro hands over control. Every score is kept twice: once as the value and once as a
 * shadow copy offset by HACK_OFFSET, and each update routine rebuilds the value from the shadow
 * whenever the two disagree. GameOver stops both coroutines by name and passes teardown to
 * ProcessGameOver; a flag makes any call made while teardown is pending return early.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using LitJson;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The static methods reach scene objects through it, so they must not run before
	/// Awake.
	/// </summary>
	public static GameManager _instance;
	public static float LATEST_SCORE;
	public LayoutManager layoutManager;
	public CharacterControls playerControls;
	public GameObject game_over_canvas;
	public WheelieController wheelieController;
	public GameObject pause_canvas;
	public GameObject resume_panel;
	public GameObject[] powerSlider;
	public GameButtonController gameButtonController;
	public IntroManager introManager;

	public static int COIN_CURRENT_SCORE;
	public static int COIN_TOTAL_SCORE;
	public static int DIAMOND_SCORE;
	public static int SCORE;
    /// <summary>
    /// Shadow copies of the four scores above, each kept equal to its score plus HACK_OFFSET. The
    /// update routines and CheckValues treat the shadow as the correct value.
    /// </summary>
    public static int COIN_CURR_SC_TMP;
    public static int COIN_TOT_SC_TMP;
    public static int DIMND_SC_TMP;
    public static int SC_TMP;
	/// <summary>
	/// Cached so that the coroutines below reuse one yield instruction on every tick.
	/// </summary>
	private static WaitForSeconds CAMERA_SHAKE_WAIT = new WaitForSeconds(0.1f);
	private static WaitForSeconds COIN_UPDATE_WAIT = new WaitForSeconds(0.1f);
	private static WaitForSeconds SPEED_CHANGE_WAIT = new WaitForSeconds(5f);

	/// <summary>
	/// StartGame replaces these starting values with 40 and 60, and UpdateCarDistance then narrows
	/// them during the run.
	/// </summary>
	public static float DISTANCE_BETWEEN_SAME_LANE_CARS 		= 30f;
	public static float DISTANCE_BETWEEN_DIFF_LANE_CARS 		= 70f;

	[HideInInspector]
	public SmoothFollow smoothFollow;

	public static int ACTIVE_BOOSTER_COUNT = 0;

	public static bool is_leaderboard_fetching_start = false;
	private static bool isProcessingGameOver = false;
	public static bool IS_TUTORIAL_PLAYING = false;
	public static bool isGameOver = false, isGameRunning = false, gold_atv_active = false, headphone_active = false, shoe_active = false, is_double_coin_active = false;
	public static float leftLaneCoinRotation = 0f, middleLaneCoinRotation = 15f, rightLaneCoinRotation = 30f;
	public static int GOLDEN_ATV_TIME = 10, SHOE_TIME = 10, HEADPHONE_TIME = 10, HACK_OFFSET = 0;
	public static string HIGH_SCORES = string.Empty;
	public static string SELECTED_CAR_TEXTURE = string.Empty, SELECTED_CHARACTER_MODEL = string.Empty;
	public static int USE_LIFE_TRY = 0;
	public static string IS_MUSIC_ON = string.Empty;
	public static string IS_SOUND_ON = string.Empty;

	/// <summary>
	/// Player controls stay disabled and the camera stays in intro mode until the intro hands over
	/// control. The score UI is filled straight after the saved values are loaded.
	/// </summary>
	void Awake ()
	{		
		Application.targetFrameRate = 60;
        ACTIVE_BOOSTER_COUNT = 0;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		_instance = this;
		playerControls.enabled = false;
		smoothFollow = Camera.main.gameObject.GetComponent<SmoothFollow>();
		smoothFollow.InitForIntro();

		SetValueFromPrefs();
        Debug.Log("COIN_TOTAL_SCORE " + COIN_TOTAL_SCORE);
        gameButtonController.UpdateScores(COIN_TOTAL_SCORE, SCORE, DIAMOND_SCORE);
    }

    /// <summary>
    /// Reloads the saved totals and settings, and rebuilds the coin and diamond shadows from the
    /// loaded values so the consistency checks agree with them.
    /// </summary>
    public static void SetValueFromPrefs() {
        is_leaderboard_fetching_start = false;
        COIN_TOTAL_SCORE		= PrefHelper.GetCoins();
		COIN_TOT_SC_TMP  		= COIN_TOTAL_SCORE + HACK_OFFSET;

		SCORE 					= PrefHelper.GetScore();
		
		DIAMOND_SCORE			= PrefHelper.GetDiamond();
		DIMND_SC_TMP			= DIAMOND_SCORE + HACK_OFFSET;
        is_double_coin_active 	= PrefHelper.isDoubleCoinActive();

		IS_MUSIC_ON				= PrefHelper.GetMusic();
		IS_SOUND_ON				= PrefHelper.GetSound();

		GOLDEN_ATV_TIME			= PrefHelper.GetGoldenATVTime();
		HEADPHONE_TIME			= PrefHelper.GetHeadphoneTime();
		SHOE_TIME				= PrefHelper.GetShoeTime();
    }

	/// <summary>
	/// Pausing during a run slows time to a near-zero scale and saves coins, diamonds and mission
	/// data. On resume that scale is still below 1, so the pause canvas is shown instead of play
	/// resuming directly. The resume panel is also shown unless a pause screen is already up.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if (pauseStatus && isGameRunning) {
            Time.timeScale = 0.000001f;
			PrefHelper.SetCoins(COIN_TOTAL_SCORE);
			PrefHelper.SetDiamond(DIAMOND_SCORE);
			MissionManager.instace.WriteToFileOnbackground();
			Resources.UnloadUnusedAssets();
		} else if (!pauseStatus && Time.timeScale < 1 && isGameRunning && !GameButtonController.isAwayFromPauseScreen && !pause_canvas.activeSelf){
			pause_canvas.SetActive(true);
			if(!resume_panel.activeSelf && !GameButtonController.isPauseScreenActive) {
				resume_panel.SetActive(true);	
            }
		}
	}

	/// <summary>
	/// isGameRunning is cleared before the guard, so even a repeated call marks the run as stopped.
	/// isProcessingGameOver is cleared again at the end of ProcessGameOver.
	/// </summary>
	public static void GameOver(bool isQuit = true)
	{	
		isGameRunning = false;
		if(isProcessingGameOver)
		{
			return;
		}
		isProcessingGameOver = true;
		_instance.playerControls.SetParticleEffectFalse();
		_instance.introManager.SetForIntro();
		// Stopping by string name only affects coroutines that were started by name, which is how
		// UpdateScore and UpdateCarDistance are started.
		_instance.StopCoroutine("UpdateScore");
        _instance.StopCoroutine("UpdateCarDistance");
        _instance.StartCoroutine(_instance.ProcessGameOver(isQuit));
	}

	/// <summary>
	/// Zeroes the run counters and sets their shadows to HACK_OFFSET, restores the starting car
	/// gaps, and returns time to normal scale.
	/// </summary>
	public static void StartGame () {
		Debug.Log ("GAmeManager start game calling");
		isGameOver = false;
		COIN_CURRENT_SCORE 	= 0;
		COIN_CURR_SC_TMP = HACK_OFFSET;
		USE_LIFE_TRY = 0;
		isGameRunning = true;

		SCORE = 0;
		SC_TMP = HACK_OFFSET;

		DISTANCE_BETWEEN_SAME_LANE_CARS 		= 40f;
		DISTANCE_BETWEEN_DIFF_LANE_CARS 		= 60f;
		_instance.layoutManager.SetToInitial();
		_instance.StartCoroutine("UpdateCarDistance");
		CameraMovementAnimation._instance.StartCameraAnimation();
		_instance.playerControls.playerAnimations.ShowWheeleeEffect(0);
		_instance.playerControls.StartCoroutine("changePerticleColor", 1.7f);
		Time.timeScale = 1; 
		PurchaseCheckingScript._instance.CheckForPurchase();
	}

	/// <summary>
	/// Every 0.1 scaled seconds outside the tutorial, adds current_mission plus an equipment bonus
	/// to SCORE. Example: the red ATV (2), the Meek_B model (5), a non-default dress (1) and a
	/// non-default chain (2) give an extra of 10, so mission 3 adds 13 per tick.
	/// </summary>
	IEnumerator UpdateScore () {
		while (true) {
			yield return GameManager.COIN_UPDATE_WAIT;
			if(!IS_TUTORIAL_PLAYING)
            {
				int extra = 0;
				if (SELECTED_CAR_TEXTURE == "ATV BikeTM_red")
				{
					extra = 2;
				}
				else if (SELECTED_CAR_TEXTURE == "ATV BikeTM_green_monstar")
				{
					extra = 5;
				}
				else if (SELECTED_CAR_TEXTURE.Contains("Ducati"))
				{
					extra = 3;
				}

				if (SELECTED_CHARACTER_MODEL == "Meek_B") {
					extra += 5;
				}

				string currentDress = PrefHelper.GetCurrentDress(SELECTED_CHARACTER_MODEL);
				if (!currentDress.Contains("default"))
				{
					extra += 1;
				}

				string currentChain = PrefHelper.GetCurrentChain(SELECTED_CHARACTER_MODEL);
				if (!currentChain.Contains("default"))
				{
					extra += 2;
				}

				UpdateScoreWithCheck ((MissionManager.current_mission + extra) * 1);
			}
		}
	}

	/// <summary>
	/// Adds the increment to both the value and its shadow. If the value was changed without its
	/// shadow, it is overwritten from the shadow. Example: with HACK_OFFSET 0, COIN_TOTAL_SCORE is
	/// set straight from 100 to 500 while COIN_TOT_SC_TMP stays at 100; adding 5 gives 505 against
	/// 105, so the result is 105.
	/// </summary>
	public static void UpdateTotalCoinScore (int incr) {
		COIN_TOTAL_SCORE += incr;
        COIN_TOT_SC_TMP += incr;

        if(COIN_TOTAL_SCORE != COIN_TOT_SC_TMP - HACK_OFFSET)
        {
            COIN_TOTAL_SCORE = COIN_TOT_SC_TMP - HACK_OFFSET;
        }
	}

	/// <summary>
	/// Uses the same value-and-shadow rule as UpdateTotalCoinScore, applied to the current run's
	/// coins.
	/// </summary>
	public static void UpdateCurrentCoinScore (int incr) {
		COIN_CURRENT_SCORE += incr;
		COIN_CURR_SC_TMP += incr;

		if(COIN_CURRENT_SCORE != COIN_CURR_SC_TMP - HACK_OFFSET)
        {
			COIN_CURRENT_SCORE = COIN_CURR_SC_TMP - HACK_OFFSET;
        }
	}

	/// <summary>
	/// Uses the same value-and-shadow rule, applied to diamonds.
	/// </summary>
	public static void UpdateDiamond (int incr) {
		DIAMOND_SCORE += incr;
		DIMND_SC_TMP += incr;

		if(DIAMOND_SCORE != DIMND_SC_TMP - HACK_OFFSET)
		{
			DIAMOND_SCORE = DIMND_SC_TMP - HACK_OFFSET;
		}
	}

	/// <summary>
	/// Uses the same value-and-shadow rule, applied to the run score.
	/// </summary>
	public static void UpdateScoreWithCheck (int incr) {
		SCORE += incr;
		SC_TMP += incr;

		if(SCORE != SC_TMP - HACK_OFFSET)
		{
			SCORE = SC_TMP - HACK_OFFSET;
		}
	}

	/// <summary>
	/// Applies the shadow check to all four scores without adding anything.
	/// </summary>
	public static void CheckValues()
	{
		if(COIN_TOTAL_SCORE != COIN_TOT_SC_TMP - HACK_OFFSET)
		{
			COIN_TOTAL_SCORE = COIN_TOT_SC_TMP - HACK_OFFSET;
		}

		if(COIN_CURRENT_SCORE != COIN_CURR_SC_TMP - HACK_OFFSET)
		{
			COIN_CURRENT_SCORE = COIN_CURR_SC_TMP - HACK_OFFSET;
		}

		if(DIAMOND_SCORE != DIMND_SC_TMP - HACK_OFFSET)
		{
			DIAMOND_SCORE = DIMND_SC_TMP - HACK_OFFSET;
		}

		if(SCORE != SC_TMP - HACK_OFFSET)
		{
			SCORE = SC_TMP - HACK_OFFSET;
		}
	}

	/// <summary>
	/// Every 5 scaled seconds, unless the golden ATV or the tutorial is active, narrows both gaps
	/// by 2, down to floors of 10 and 15. From StartGame's 40 and 60, the same-lane gap reaches 10
	/// on the 15th counted tick. The loop ends on the 18th, when the other gap reaches 24, leaving
	/// gaps of 10 and 24.
	/// </summary>
	IEnumerator UpdateCarDistance () {
		while (true) {
			yield return SPEED_CHANGE_WAIT;
			if(!gold_atv_active && !IS_TUTORIAL_PLAYING)
            {
				if(DISTANCE_BETWEEN_SAME_LANE_CARS > 10f)
					DISTANCE_BETWEEN_SAME_LANE_CARS -= 2f;
				
				if(DISTANCE_BETWEEN_DIFF_LANE_CARS > 15f)
					DISTANCE_BETWEEN_DIFF_LANE_CARS -=2f;

				if(DISTANCE_BETWEEN_SAME_LANE_CARS <= 15f && DISTANCE_BETWEEN_DIFF_LANE_CARS <= 25f)
				{
					StopCoroutine("UpdateCarDistance");
					break;
				}
			}
		}
	}

	/// <summary>
	/// A game over that is not a quit first waits one scaled second. It then checks every 0.1
	/// seconds until the camera stops shaking before tearing the run down.
	/// </summary>
	IEnumerator ProcessGameOver (bool isQuit) {
		if(isQuit == false)
			yield return new WaitForSeconds(1);
		while (true) {
			if (CameraShake.Shaking == true) {
				yield return CAMERA_SHAKE_WAIT;
			} else {
				RotateCamera._instance.EndRotation();
				_instance.playerControls.characterCustomizer.ReplaceProjector(true);
				if(_instance.wheelieController.gameObject.activeSelf) {
					_instance.wheelieController.gameObject.SetActive(false);	
				}

				if(WheelieController._instance != null) {
					WheelieController._instance.OnFadeComplete();
				}
				game_over_canvas.SetActive(true);
				_instance.layoutManager.SetLayoutAfterGameOver();
				GameButtonController.RemovePowerUpTimers();
				// The bitwise mask clears only the Y position freeze and keeps the other
				// constraint bits.
				Rigidbody tempRigidBody = playerControls.GetComponent<Rigidbody>();
				if(tempRigidBody != null) {
					tempRigidBody.constraints &= ~RigidbodyConstraints.FreezePositionY;	
				}
				
				_instance.playerControls.enabled = false;
            	_instance.playerControls.InitializePlayerPosition();
				TutorialManager.instance.Reset();

                _instance.smoothFollow.InitForIntro();

				if(BikePrefab._instance != null) {
					BikePrefab._instance.MuteBikeSoundOnPause(true);
				}

				// Cleared here so that the next GameOver call is processed again.
				isProcessingGameOver = false;
				TutorialManager.instance.Reset();
				_instance.playerControls.playerAnimations.ShowWheeleeEffect(1);
				_instance.playerControls.SetParticleEffectFalse();
				Resources.UnloadUnusedAssets();
				Time.timeScale = 1;
				playerControls.playerAnimations.ResetAnimation();
				System.GC.Collect();
				Debug.Log ("ProcessGameOver 4");
				yield break;
			}
		}
	}

	/// <summary>
	/// While a booster is active, only that same booster type can be started; any other type makes
	/// this return. Slot 0 is used, and the timer length comes from the durations loaded from
	/// prefs.
	/// </summary>
	public static void ActivateBooster(PowerUpTimerController.BOOSTER_TYPE type) {
		if(isGameOver) return;
		int freeSlotIndex = 0;
			
			if ((gold_atv_active && type != PowerUpTimerController.BOOSTER_TYPE.GOLDEN_ATV) || (shoe_active && type != PowerUpTimerController.BOOSTER_TYPE.SHOE) || (headphone_active && type != PowerUpTimerController.BOOSTER_TYPE.HEADPHONE)) {
				return;
			}

		_instance.powerSlider[freeSlotIndex].SetActive(true);
		PowerUpTimerController tempSlider = _instance.powerSlider [freeSlotIndex].GetComponent <PowerUpTimerController>();
		if (tempSlider != null) {
			if(type == PowerUpTimerController.BOOSTER_TYPE.GOLDEN_ATV) {
				tempSlider.StartTimer (GOLDEN_ATV_TIME, type);
			} else if(type == PowerUpTimerController.BOOSTER_TYPE.HEADPHONE) {
				tempSlider.StartTimer (HEADPHONE_TIME, type);
			} else if(type == PowerUpTimerController.BOOSTER_TYPE.SHOE) {
				tempSlider.StartTimer (SHOE_TIME, type);
				// A shoe booster also ends any running wheelie, and ActivateWheelieCountDown will
				// not start a new one while shoe_active is set.
				_instance.playerControls.playerAnimations.StopWheele();
			}
		}
	}

	/// <summary>
	/// Outside the tutorial, shows the wheelie countdown when asked, provided it is hidden and no
	/// shoe is active. It cancels the countdown when asked to stop while it is showing; any other
	/// combination does nothing.
	/// </summary>
	public static void ActivateWheelieCountDown (bool isActive) {
		if(!IS_TUTORIAL_PLAYING)
        {
			if (isActive && !_instance.wheelieController.gameObject.activeSelf && !shoe_active) {
				_instance.wheelieController.gameObject.SetActive (true);
			} else if (!isActive && _instance.wheelieController.gameObject.activeSelf) {
				_instance.wheelieController.CancelWheelie ();
			}
		}
	}

	/// <summary>
	/// True only for the four listed model names, which include their _H variants.
	/// </summary>
	public bool isFemale() {
		bool isFeamale = false;
		if(SELECTED_CHARACTER_MODEL == "Nicki" || SELECTED_CHARACTER_MODEL == "Nicki_H" ||
			SELECTED_CHARACTER_MODEL == "CyraLor" || SELECTED_CHARACTER_MODEL == "CyraLor_H") {
			isFeamale = true;
		}
		return isFeamale;
	}
}
