/*
 * Drives the in-run HUD and the pause, crash and keep-going flow. Each frame Update pushes
 * GameManager's coin, gem and score values into the HUD texts and rebuilds the multiplier label.
 * Pausing and the crash screen freeze play by setting Time.timeScale to 0.000001f, and keep-going
 * or quit moves on from that state. The static members work through instance, which is set in
 * Awake, so they need this component to have awoken first. The flags isPauseScreenActive and
 * isAwayFromPauseScreen are shared with other screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameButtonController : MonoBehaviour
{
	public GameObject score_panel, pause_panel, resume_panel, multiplier_panel, pauseCanvas, crashCanvas, boostersCanvas ;
	public Text stuntComplete ;
	public GameObject[] powerupTimers ;
	public Text coin_score ;
	public Text diamond_score ;
	public Text score, multiplier ;
	public LayoutManager layoutManager ;
	public CrashController crashController ;

	//set true when pause button is click
	public static bool isPauseScreenActive;
	//set true when click on pause screen boosters or rank button(foe access boosters from in game button)
	public static bool isAwayFromPauseScreen ;
	public static GameButtonController instance = null;

	void Awake(){
		instance = this ;
		isPauseScreenActive = false;
		isAwayFromPauseScreen = false ;
	}

	//call on start of game
	public static void StartGame(bool isActive){

		Debug.Log("start game calling "+isActive );
		// isActive true enters a run and false leaves one. Either way a running coin tween is
		// stopped and both pause flags are cleared.
		instance.StopTween () ;
		isPauseScreenActive = false;
		isAwayFromPauseScreen = false;
		instance.score_panel.SetActive (isActive) ;
		// When leaving a run, the pause button is hidden and so are the pause and crash canvases.
		if (!isActive)
			instance.pause_panel.SetActive (false);
		instance.multiplier_panel.SetActive (isActive);
		if(!isActive)
			instance.DeactivateAll ();
		// Music follows the same flag: the game track plays in a run and the menu track otherwise.
		AudioManager.PlayBackroundMusic (isActive ? AudioManager.MUSIC_TYPE.GAME_PLAY : AudioManager.MUSIC_TYPE.INTRO) ;
	}

	public static void ActivatePauseButton(){
		instance.pause_panel.SetActive (true);
	}

	void Update(){
		// In a run the coin text shows this run's coins; otherwise it shows the stored total.
		if (GameManager.isGameRunning) {
			UpdateScores (GameManager.COIN_CURRENT_SCORE, GameManager.SCORE, GameManager.DIAMOND_SCORE);
		} else {
			UpdateScores ( GameManager.COIN_TOTAL_SCORE, GameManager.SCORE, GameManager.DIAMOND_SCORE);
		}
	}


	//updating score in game
	public void UpdateScores(int coin, int score, int diamond)
	{
		coin_score.text = coin.ToString();
		diamond_score.text = diamond.ToString ();
		this.score.text = score.ToString ();
		// The multiplier label is MissionManager.current_mission plus bonuses read from the
		// current bike texture, character model, dress and chain.
		int bonus = 0 ;
		// Only one bike bonus applies, 2, 5 or 3, checked in this order.
		if (GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_red"){
			bonus = 2;
		}else if (GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_green_monstar"){
			bonus = 5;
		}else if (GameManager.SELECTED_CAR_TEXTURE.Contains("Ducati"))
			bonus = 3;

		if (GameManager.SELECTED_CHARACTER_MODEL == "Meek_B")
			bonus += 5 ;
		
		// Example: texture ATV BikeTM_red gives 2, model Meek_B adds 5, a dress containing pink
		// adds 1, and a chain with no match adds nothing, for 8. With current_mission 3 the label
		// reads 11X.
		string currentdress = PrefHelper.GetCurrentDress(GameManager.SELECTED_CHARACTER_MODEL);
		if(currentdress.Contains("red") || currentdress.Contains("pink") || currentdress.Contains("white")){
			bonus += 1;
		}

		string currentchain = PrefHelper.GetCurrentChain(GameManager.SELECTED_CHARACTER_MODEL);
		// A dress or chain name that matches more than one colour still adds its bonus once, since
		// each test is a single OR.
		if(currentchain.Contains("black") || currentchain.Contains("white")){
			bonus += 2;
		}
		
		multiplier.text = (MissionManager.current_mission + bonus).ToString() +"X" ;
	}

	//updating coin score
	private void DoUpdateCoinScore(){
		int i = GameManager.COIN_CURRENT_SCORE + GameManager.COIN_TOTAL_SCORE ;
		if (GameManager.COIN_CURRENT_SCORE == 0)
			coin_score.text = string.Format ("+ {0:0,0}", i);
		GameManager.UpdateTotalCoinScore (GameManager.COIN_CURRENT_SCORE);
	}

	private void OnUpdate(int i){
		coin_score.text =  string.Format ("+ {0:0,0}", i);
	}
	private void OnCompleteTween(){
	}
	public void StopTween(){
		iTween.StopByName ("coinUpdateTween");
	}
	//call when user click on pause button
	public void ClickOnPause()
	{
		// Acts only while time is running. The paused value is exactly 0.000001f, so a second tap
		// while paused does nothing.
		if (Time.timeScale > 0.000001f) {
			//set it when only pause button is active
			isPauseScreenActive = true;
			//hide stunt begin screen
			if (WheelieController._instance != null) {
				WheelieController._instance.OnFadeComplete ();
			}
			//hide start text screen
			if (MoveInPathPlayer.instance != null) {
				MoveInPathPlayer.instance.DisappearStartText ();
			}
			if(BikePrefab._instance != null)
			{
				BikePrefab._instance.MuteBikeSoundOnPause(true);
			}
			DeactivateAll ();
			// Freezes play. ClickOnKeepGoing is where this class sets the time scale back to 1.
			Time.timeScale = 0.000001f;
			pauseCanvas.SetActive (true);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IN_GAME.ToString (), GoogleAnalyticsV3.EVENT_ACTION.PAUSE.ToString (), string.Empty, 1L);
		}
	}

	//back to game on pause
	public void ClickOnResume(){
		// Clears the pause flag and shows the pause button and resume_panel; this method leaves
		// Time.timeScale unchanged.
		GameManager.CheckValues ();
		isPauseScreenActive = false;
		pause_panel.SetActive (true);
		resume_panel.SetActive (true);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.PAUSE.ToString (), GoogleAnalyticsV3.EVENT_ACTION.CONTINUE_GAME.ToString (), string.Empty, 1L);
	}

	/// <summary>
	/// reusene game screen from another screen if click on store or my achivement
	/// when user click on back button then back to game
	/// </summary>
	public static void ClickOnResumeGameFromAnother(){
		// Undoes ClickOnBoostersFromGame by clearing the away flag and showing the HUD and pause
		// canvas again.
		isAwayFromPauseScreen = false;
		instance.score_panel.SetActive (true);
		instance.pauseCanvas.SetActive (true);
		instance.multiplier_panel.SetActive(true);

	}

	//click to show game over screen
	public void ClickOnQuit (){
		GameManager.CheckValues ();
		if(BikePrefab._instance != null)
		{
			BikePrefab._instance.MuteBikeSoundOnPause(true);
		}
		// Clears both pause flags, hides timers and canvases and stops the crash tween before
		// GameManager.GameOver, so the game-over screen starts with none of the run's overlays.
		RotateCamera._instance.EndRotation();
		isPauseScreenActive = false;
		isAwayFromPauseScreen = false ;
		RemovePowerUpTimers ();
		DeactivateAll ();
		crashController.StopTween ();
		GameManager.GameOver (true);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.PAUSE.ToString (), GoogleAnalyticsV3.EVENT_ACTION.QUIT.ToString (), string.Empty, 1L);

	}

	public void ClickOnKeepGoing(){
		// Same check as ShowGameOverScreen: the player must hold at least USE_LIFE_TRY gems.
		// Otherwise only the crash tween is stopped.
		if (GameManager.DIAMOND_SCORE > 0 && GameManager.DIAMOND_SCORE >= GameManager.USE_LIFE_TRY) {
			if (BikePrefab._instance != null) {
				BikePrefab._instance.MuteBikeSoundOnPause (false);
			}
			crashController.StopTween ();
			DeactivateAll ();
			Time.timeScale = 1.0f;
			//destroy all object in forward direction
			layoutManager.DestroyForwardObstacles ();
			Time.timeScale = 1.0f;
			pause_panel.SetActive (true);
			//use diamond
			GameManager.UpdateDiamond (-GameManager.USE_LIFE_TRY);
			PrefHelper.SetDiamond (GameManager.DIAMOND_SCORE);
			//user lost powerups
			GameManager._instance.playerControls.playerAnimations.RestartAnimation ();
			GameManager._instance.playerControls.projector.gameObject.SetActive (true);
			RemovePowerUpTimers ();

			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.KEEP_GOING.ToString (), GoogleAnalyticsV3.EVENT_ACTION.DIAMOND.ToString (), string.Empty, 1L);
		}
		crashController.StopTween ();
	}

	//show boosters from in game
	public void ClickOnBoostersFromGame(int set){
		// Sets the away flag and hides the HUD and pause canvas, then opens boosters with the
		// given character set.
		isAwayFromPauseScreen = true;
		score_panel.SetActive (false);
		pauseCanvas.SetActive (false);
		multiplier_panel.SetActive (false);
		boostersCanvas.SetActive (true);
		boostersCanvas.GetComponent<BoostersUpgradeController>().SetCharacterSet(set);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.PAUSE.ToString (), GoogleAnalyticsV3.EVENT_ACTION.BOOSTERS.ToString (), string.Empty, 1L);

	}
	/// <summary>
	/// when crash bike then initiate crash canvas
	/// </summary>
	public static void ShowGameOverScreen(){
		Debug.Log ("show game over screen");
		// The keep-going cost doubles on each crash: 0 becomes 1, then 2, 4, 8. Example with 3
		// gems: the first crash costs 1, leaving 2. The second costs 2, leaving 0. At the third
		// the cost is 4, which the player cannot pay, so the run ends.
		if (GameManager.USE_LIFE_TRY == 0) {
			GameManager.USE_LIFE_TRY = 1;
		} else {
			GameManager.USE_LIFE_TRY *= 2;
		}
		
		if(BikePrefab._instance != null)
		{
			BikePrefab._instance.MuteBikeSoundOnPause(true);
		}
		// Hides the stunt toast so it does not show over the crash screen.
		instance.stuntComplete.transform.parent.gameObject.SetActive(false);
		//when user has one diamond at least and has diamond greater than use life try then "KEEP GOING" apper
		if (GameManager.DIAMOND_SCORE > 0 && GameManager.DIAMOND_SCORE >= GameManager.USE_LIFE_TRY) {
			// Freezes play behind the crash canvas, which offers keep going.
			Time.timeScale = 0.000001f;
			instance.crashCanvas.SetActive(true);
		} else {

			// After this reset the cost starts again from 1 at the next crash.
			GameManager.USE_LIFE_TRY = 0 ;
			instance.DeactivateAll();
			GameManager.GameOver(true);
		}
	}
	/// <summary>
	/// Hides the pause and crash canvases and the pause button; the score and multiplier panels
	/// stay as they are.
	/// </summary>
	private void DeactivateAll()
	{
		pauseCanvas.SetActive(false);
		crashCanvas.SetActive(false);
		pause_panel.SetActive (false);
	}
	public static void RemovePowerUpTimers ()
	{
		// Turns off every active power-up timer object and skips those already inactive.
		for (int i = 0; i < instance.powerupTimers.Length; i++) {
			if(instance.powerupTimers [i].activeSelf) {
				instance.powerupTimers [i].SetActive(false);
			}
		}
	}

	public void ShowStuntComplete ()
	{
		// Each completed stunt adds 200 coins to the run and counts 200 toward the
		// COLLECT_WHEELIE_COIN mission task.
		GameManager.UpdateCurrentCoinScore (200);

		MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.COLLECT_WHEELIE_COIN, 200, false);
		// Both named tweens are stopped first, so a new stunt restarts the toast instead of
		// stacking tweens on it.
		iTween.StopByName ("stuntscale");
		iTween.StopByName ("stuntfade");

		iTween.Init (stuntComplete.gameObject);
		// Resets scale to 1 and alpha to 255 before ScaleBy, which doubles the current scale.
		// Without the reset, each stunt would grow from the size the last one reached.
		ResetStartText ();
		iTween.ScaleBy (stuntComplete.gameObject, 
			iTween.Hash (
				"name", "stuntscale",
				"amount",new Vector3 (2f,2f,2f),
				"time",1.5,
				"easetype", iTween.EaseType.linear));
		// Alpha falls from 255 to 0 over 1 second, which is shorter than the 1.5 second scale.
		// OnFadeComplete therefore stops the scale early and hides the toast.
		iTween.ValueTo (stuntComplete.gameObject, 
			iTween.Hash (
				"name", "stuntfade",
				"from",255,
				"to", 0,
				"onupdatetarget" , this.gameObject ,
				"onupdate", "OnUpdateToast",
				"time",1.0f ,
				"easetype", iTween.EaseType.linear,
				"oncomplete", "OnFadeComplete",
				"oncompletetarget", this.gameObject));
	}
	void ResetStartText ()
	{
		stuntComplete.gameObject.transform.parent.gameObject.SetActive (true);
		stuntComplete.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		Color32 newColor = Color.white;
		newColor.a = 255;
		stuntComplete.color = newColor;
	}
	public void OnUpdateToast(int f){
		Color32 newColor = Color.white;
		// f runs from 255 down to 0, so it always fits in a byte.
		newColor.a = (byte) f;
		stuntComplete.color = newColor;

	}
	public void OnFadeComplete() {
		iTween.StopByName ("stuntscale");
		iTween.StopByName ("stuntfade");
		stuntComplete.gameObject.transform.parent.gameObject.SetActive (false);
	}
}
