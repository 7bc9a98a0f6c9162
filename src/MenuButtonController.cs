/*
 * Switches between the main menu and its screens: deActivateAll hides every canvas, then one is
 * shown, and an analytics event is logged per button. Starting a run hands control to GameManager
 * and GameButtonController, and going home shuts the in-run HUD down again. Most buttons do
 * nothing until canStartGame turns true, 1.5 seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class MenuButtonController : MonoBehaviour {

	public static MenuButtonController _instance;
	public GameObject menuCanvas,getCoinCanvas,upgradeCanvas,leaderboardCanvas,boostersCanvas,settingsCanvas, crashCanvas,pauseCanvas,gameOverCanvas,missionCanvas, credits, promo_code_panel ;
	/// <summary>
	/// Static and set back to false on each Start, so the gate applies again whenever this object
	/// starts.
	/// </summary>
	public static bool canStartGame=false;

	//disable button for some sec
	IEnumerator Start(){
		canStartGame = false;
		yield return new WaitForSeconds (1.5f);
		canStartGame = true ;
	}
	void Awake(){
		_instance = this ;
	}
	void Update(){
		// Escape on the main menu, once the gate is open, saves the coin total and missions and
		// then quits.
		if(canStartGame &&  menuCanvas.activeSelf && Input.GetKeyDown(KeyCode.Escape)){
			PrefHelper.SetCoins(GameManager.COIN_TOTAL_SCORE);
			MissionManager.instace.WriteToFileOnbackground();
			Application.Quit();
		}
	}

	//call when click start game button(1st)
	public void StartGame(){
		// Ignored until the gate opens. Otherwise the run begins, the HUD and game music start and
		// the menu is hidden.
		if (!canStartGame) return ;

		GameManager.StartGame ();
		GameButtonController.StartGame (true);
		menuCanvas.SetActive (false);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.MAIN_MENU.ToString (), GoogleAnalyticsV3.EVENT_ACTION.START_GAME.ToString (), string.Empty, 1L);

	}

	//call when click on upgrade button on home screen
	public void ClickOnUpgrade()
	{
		if (!canStartGame) return ;
		deActivateAll ();
		upgradeCanvas.SetActive (true);
		DressController._instance.StartProcessing (GameManager.SELECTED_CHARACTER_MODEL);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.MAIN_MENU.ToString (), GoogleAnalyticsV3.EVENT_ACTION.UPGRADES.ToString (), string.Empty, 1L);
	}

	//call when click on get coins button on home screen
	public void ClickOnGetCoins()
	{
		if (!canStartGame) return ;
		deActivateAll ();
		getCoinCanvas.SetActive (true);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.MAIN_MENU.ToString (), GoogleAnalyticsV3.EVENT_ACTION.GET_COINS.ToString (), string.Empty, 1L);
	}

	//call when click on menu on game screen
	public void ClickOnMenu()
	{
		deActivateAll ();
		//if user currently play game then resume game from another canvas
		if (GameManager.isGameRunning) {
			GameButtonController.ClickOnResumeGameFromAnother();
		} else {
			menuCanvas.SetActive (true);
			AdDecider._instance.ShowAd ();
		}
	}


	//call when click on boosters button on home screen
	public void ClickOnBoosters()
	{
		// Unlike most home buttons, this one does not wait for canStartGame.
		deActivateAll ();
		boostersCanvas.SetActive (true);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.MAIN_MENU.ToString (), GoogleAnalyticsV3.EVENT_ACTION.BOOSTERS.ToString (), string.Empty, 1L);
	}

	//call when click on leaderboard on home screen
	public void ClickOnLeaderBoard()
	{
		if (!canStartGame) return ;
		deActivateAll ();
		leaderboardCanvas.SetActive (true);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.MAIN_MENU.ToString (), GoogleAnalyticsV3.EVENT_ACTION.LEADERBOARD.ToString (), string.Empty, 1L);
	}

	//call when click on settings button on home screen
	public void ClickOnSettings()
	{
		if (!canStartGame) return ;
		deActivateAll ();
		settingsCanvas.SetActive (true);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.MAIN_MENU.ToString (), GoogleAnalyticsV3.EVENT_ACTION.SETTINGS.ToString (), string.Empty, 1L);
	}

	//call when click on my achivement button on home screen
	public void ClickOnMissions()
	{
		if (!canStartGame) return ;
		// Opens missions over the current screen without hiding the others; ClickOnMissionQuit
		// only hides it again.
		missionCanvas.SetActive (true);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.MAIN_MENU.ToString (), GoogleAnalyticsV3.EVENT_ACTION.MY_ACHIVEMENTS.ToString (), string.Empty, 1L);
	}

	//call when click on run again button on gameover screen
	public void ClickOnStartAgain(){
		// Hides the game-over canvas and the rest, then starts a new run through StartGame, which
		// still needs canStartGame.
		deActivateAll();
		StartGame ();
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.GAME_OVER.ToString (), GoogleAnalyticsV3.EVENT_ACTION.START_GAME.ToString (), string.Empty, 1L);
	}
	//call when click on home button on gameover screen
	public void ClickOnbackToHome(){
		ShowMenuScreen ();
		AdDecider._instance.ShowAd ();
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.GAME_OVER.ToString (), GoogleAnalyticsV3.EVENT_ACTION.HOME.ToString (), string.Empty, 1L);

	}

	public void ClickFromGameOver(bool isClickOnUpgrade){
		// Shuts the in-run HUD and switches to menu music before opening upgrades or get coins;
		// those calls still check canStartGame.
		GameButtonController.StartGame (false);
		if (isClickOnUpgrade) {
			ClickOnUpgrade();
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.GAME_OVER.ToString (), GoogleAnalyticsV3.EVENT_ACTION.UPGRADES.ToString (), string.Empty, 1L);
		} else {
			ClickOnGetCoins();
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.GAME_OVER.ToString (), GoogleAnalyticsV3.EVENT_ACTION.GET_COINS.ToString (), string.Empty, 1L);
		}
	}

	//call when click close button on mission popup
	public void ClickOnMissionQuit()
	{
		missionCanvas.SetActive (false);
	}

	//call when click on button on get coin popup
	public void ClickOnEarnCoin(){
		TapjoyUnity.Tapjoy.ShowOffers ();
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.GET_COINS.ToString (), GoogleAnalyticsV3.EVENT_ACTION.EARN.ToString (), string.Empty, 1L);
	}

	//call when click on win coin button on get coin popup
	public void ClickOnWinCoins(){
		if (!canStartGame) return ;
		// Replaces the whole scene with the scene named alternative.
		Application.LoadLevel ("alternative");
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.MAIN_MENU.ToString (), GoogleAnalyticsV3.EVENT_ACTION.WIN_COINS.ToString (), string.Empty, 1L);
	}

	//call when click on connect facebook button on get coin popup
	public void LogInFacebook(){
		// One button toggles: it logs in when not connected and logs out when connected, logging
		// the matching event.
		if (!FB.IsLoggedIn) {
			FacebookHandler._instance.DoLogIn ();
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.SETTING.ToString (), GoogleAnalyticsV3.EVENT_ACTION.FB_LOGIN.ToString (), string.Empty, 1L);
		} else {
			FacebookHandler._instance.DoLogOut ();
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.SETTING.ToString (), GoogleAnalyticsV3.EVENT_ACTION.FB_LOGOUT.ToString (), string.Empty, 1L);
		}
	}

	//call when click on restore purchase button on get coin popup
	public void RestorePurchase(){
		SmartIAPListener._instance.DoRestore ();
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.GET_COINS.ToString (), GoogleAnalyticsV3.EVENT_ACTION.RESTORE_PURCHASE.ToString (), string.Empty, 1L);
	}

	//call when click "i" button to show credits
	public void ClickOnShowCredits(bool isActive){
		credits.SetActive (isActive);
	}

	//call when user click on promo code button
	public void ClickOnPromoCode(){
		// Only opens the panel; nothing here closes it.
		if(!promo_code_panel.activeSelf){
			promo_code_panel.SetActive(true);
		}
	}

	public void ShowV4VCAd(){
		AdcolonyManager._instance.ShowV4VCAds();
	}

	/// <summary>
	/// Leaves credits and promo_code_panel untouched, so they stay as they were when screens
	/// switch.
	/// </summary>
	void deActivateAll()//deactive all canvas and extra gameobject
	{
		menuCanvas.SetActive (false) ;
		getCoinCanvas.SetActive (false) ;
		upgradeCanvas.SetActive (false) ;
		leaderboardCanvas.SetActive (false) ;
		boostersCanvas.SetActive (false) ;
		settingsCanvas.SetActive (false) ;
		gameOverCanvas.SetActive (false) ;
		pauseCanvas.SetActive (false) ;
		crashCanvas.SetActive (false) ;
		missionCanvas.SetActive (false) ;
	}

	//call when click to show home screen
	public void ShowMenuScreen(){
		deActivateAll ();
		// StartGame(false) hides the HUD, pause button and canvases, resets the pause flags and
		// switches to menu music before the menu appears.
		GameButtonController.StartGame (false);
		menuCanvas.SetActive (true);
	}

}
