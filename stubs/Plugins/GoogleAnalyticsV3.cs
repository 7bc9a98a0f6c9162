// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3): instance.LogEvent writes each event
// to the log; the two enums hold every category and action the game names.
using UnityEngine;

public class GoogleAnalyticsV3
{
	public enum EVENT_CATAGORY
	{
		Dress, GAME_OVER, GET_COINS, IAP, IAPBUNDLE, IAPCURRENCY, INAPP_PURCHASE, INTRO, IN_GAME,
		KEEP_GOING, MAIN_MENU, PAUSE, SETTING, Screen, TRACK_BUSINESS, ui_action
	}

	public enum EVENT_ACTION
	{
		BOOSTERS, CONTINUE_GAME, DIAMOND, DRESS_PURCHASE, EARN, FB_LOGIN, FB_LOGOUT, GET_COINS, HOME,
		IAP_BUY, LEADERBOARD, MY_ACHIVEMENTS, PAUSE, QUIT, RESTORE_PURCHASE, SETTINGS, START_GAME,
		TRACK_CLICKED_ON_BUY_POWERUPS, TRACK_CLICKED_ON_PURCHASE_CANCEL, TRACK_CLICKED_ON_PURCHASE_POWERUPS_OK,
		UPGRADES, View_12, View_25, WIN_COINS, home_clicked, no_thanks, play_again, yes
	}

	public static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
	}
}
