/*
 * Holds shared menu objects reached through _instance: the Facebook status label with its
 * leaderboard refresh, the error dialog and the pair of ad buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepPublicObject : MonoBehaviour {
	public Text facebook_text ;
	public LeaderBoardController main_controller ;
	public LeaderBoardController sub_main_controller ;
	public GameObject error_dialog, error_Text, getCoinSprite;
	public static KeepPublicObject _instance=null;
	public GameObject showADButton, noAdButton;

	void Awake(){
		_instance = this;
	}

	public void SetFacebook (bool isLogOut=false){
		// isLogOut true shows not connected even while FB.IsLoggedIn is still true. The active
		// leaderboards still refresh in that case.
		facebook_text.text = (FB.IsLoggedIn && !isLogOut) ? "FACEBOOK CONNECTED" : "FACEBOOK NOT CONNECTED"  ;
		Debug.Log("main_controller.gameObject.activeSelf "+main_controller.gameObject.activeSelf);
		if (FB.IsLoggedIn) {
			if(main_controller.gameObject.activeSelf)
			main_controller.showFacebookLeadeBoard();
			if(sub_main_controller.gameObject.activeSelf)
			sub_main_controller.showFacebookLeadeBoard();
		}
	}

	public void OnShowMessage(string str){
		
		error_dialog.SetActive (true);
		error_Text.SetActive(true);
		getCoinSprite.SetActive(false);
		error_dialog.SendMessage ("SetMessage", str);
	}

	public void SetAdAvailable(bool isAvailable){
		// Exactly one of the two ad buttons is shown.
		showADButton.SetActive(isAvailable);
		noAdButton.SetActive(!isAvailable);
	}
}
