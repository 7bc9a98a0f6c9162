/*
 * Drives one settings switch chosen by the GameObject's name. Objects named music_toggle,
 * sound_toggle or tutorial_toggle read their value when enabled, show the matching on/off object
 * and write the value back. An object named facebook_panel only shows the login status. doToggle
 * flips the stored value, logs it to analytics, then hands it to setState.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingsToggleController : MonoBehaviour {
	public GameObject on_state;
	public GameObject off_state;
	private bool isOn=true;
	public Text facebook_txt;
	void OnEnable(){
		if (gameObject.name == "facebook_panel") {
			facebook_txt.text = FB.IsLoggedIn ? "FACEBOOK CONNECTED" : "FACEBOOK NOT CONNECTED";
		} else {
			isOn = getBoolFromPrefs (); 
			setState();
		}
	} 
	public void doToggle(string buttonType){
		// Rereads the stored value rather than trusting isOn, so the flip starts from the current
		// shared setting.
		isOn=getBoolFromPrefs ();
		isOn = !isOn;
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.INTRO.ToString (), buttonType, isOn?"ON":"OFF",1);
		setState(); 

	} 
	private void setState(){ 
		on_state.SetActive(isOn?true:false);
		off_state.SetActive(isOn?false:true);
		setBoolInPrefs(isOn);
	}
	private bool getBoolFromPrefs(){
		// Names that match no branch default to on.
		bool returnned = true;
		if (gameObject.name == "music_toggle") {
			returnned=GameManager.IS_MUSIC_ON == "on" ? true : false;
		} else if (gameObject.name == "sound_toggle") {
			returnned=GameManager.IS_SOUND_ON == "on" ? true : false;
		}
		else if (gameObject.name == "tutorial_toggle") {
			returnned = PrefHelper.isFirstTimeGamePlaying();
		}
		Debug.Log ("returnning "+returnned+" , "+gameObject.name);
		return returnned;
	}
	private void setBoolInPrefs(bool value){
		if (gameObject.name == "music_toggle") {
			GameManager.IS_MUSIC_ON=value?"on":"off";
			PrefHelper.SetMusic(GameManager.IS_MUSIC_ON);
			// Runs on every music write, including each OnEnable.
			AudioManager.PlayBackroundMusic(AudioManager.MUSIC_TYPE.INTRO);
		} else if (gameObject.name == "sound_toggle") {
			GameManager.IS_SOUND_ON=value?"on":"off";
			PrefHelper.SetSound(GameManager.IS_SOUND_ON);
		}
		else if (gameObject.name == "tutorial_toggle") {
			GameManager.IS_TUTORIAL_PLAYING = value;
			// Stored inverted: 0 while the tutorial is playing, 1 otherwise.
			PrefHelper.SetTutorialPlaying(GameManager.IS_TUTORIAL_PLAYING?0:1);
		}
	}
}
