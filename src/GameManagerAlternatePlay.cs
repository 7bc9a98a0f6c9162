/*
 * Holds static game state and the shared start of a run. SetValueFromPrefs loads saved totals,
 * audio settings and booster times into the statics. StartGame reaches the layout manager,
 * rigidbody and camera through _instance, so it needs Awake to have run first.
 */
using UnityEngine;

public class GameManagerAlternatePlay : MonoBehaviour {
	public static bool IS_TUTORIAL_PLAYING;
	public static bool isGameOver = false;
	public static bool isGameRunning = false;
	public static bool gold_atv_active = false;
	public static bool headphone_active = false;
	public static bool shoe_active = false;
	public AlternatePlayLayoutManager layoutManager;
	public AlternatePlayCharController playerControls;
	public GameObject game_over_canvas;
	public GameObject pause_canvas;
	public GameObject resume_panel;
	public static int COIN_CURRENT_SCORE;
	public static int COIN_TOTAL_SCORE;
	public static int DIAMOND_SCORE;
	public static int SCORE;

	public static float DISTANCE_BETWEEN_SAME_LANE_CARS=30;
	public static float DISTANCE_BETWEEN_DIFF_LANE_CARS=70;

	public static int GOLDEN_ATV_TIME = 10;
	public static int SHOE_TIME = 10;
	public static int HEADPHONE_TIME = 10;
	public static string SELECTED_CAR_TEXTURE;
	public static string SELECTED_CHARACTER_MODEL;
	public GameButtonController gameButtonController;
	public static int USE_LIFE_TRY;

	public static string IS_MUSIC_ON  ;
	public static string IS_SOUND_ON  ;	
	public static GameManagerAlternatePlay _instance;
	public SmoothFollow smoothFollow;

	void Awake () {
		// StartGame and other static members use this, so it must be set before any of them are
		// called.
		_instance  = this;
	}

	public static void SetValueFromPrefs(){
		COIN_TOTAL_SCORE = PrefHelper.GetCoins();
		SCORE = PrefHelper.GetScore();
		DIAMOND_SCORE=PrefHelper.GetDiamond();
		IS_MUSIC_ON = PrefHelper.GetMusic();
		IS_SOUND_ON = PrefHelper.GetSound();

		GOLDEN_ATV_TIME = PrefHelper.GetGoldenATVTime ();
		HEADPHONE_TIME = PrefHelper.GetHeadphoneTime ();
		SHOE_TIME = PrefHelper.GetShoeTime ();

	}
	void OnApplicationPause(bool pauseStatus) {
	}

	/// <summary>
	/// Clears per-run counters, restarts lane streaming, lets physics move the player again and
	/// restores normal time.
	/// </summary>
	public static void StartGame() {
Debug.Log ("start game calling");
		COIN_CURRENT_SCORE = 0;
		USE_LIFE_TRY = 0;
		isGameRunning =true;
		_instance.layoutManager.SetToInitial ();
		Rigidbody rb=	_instance.playerControls.GetComponent<Rigidbody>();

		if(rb!=null){
			rb.isKinematic=false;
		}
	
		_instance  .smoothFollow .InitForFollow ();
		isGameOver = false;
		Time.timeScale=1;
	}

	public static void ActivateBooster(PowerUpTimerController.BOOSTER_TYPE type){

		// Returns early when a booster of another type is already flagged active in GameManager,
		// not in this class's flags.
		if(GameManager.gold_atv_active && type != PowerUpTimerController.BOOSTER_TYPE.GOLDEN_ATV || 
			GameManager.shoe_active && type != PowerUpTimerController.BOOSTER_TYPE.SHOE ||
			GameManager.headphone_active && type != PowerUpTimerController.BOOSTER_TYPE.HEADPHONE ){
			return;
		}
	}

}
