/*
 * Confirmation panel: Play opens nextHud and hides this panel, and NotNow restores normal time and
 * loads the "main" scene. Each choice is logged as an analytics event.
 */
using UnityEngine;

public class ConfirmationController : MonoBehaviour {
	public GameObject nextHud ;

	void OnEnable(){
	}




	void OnCompleteTimerDelayTween(){
	}

	public void Play(){
		nextHud.SetActive (true);
		gameObject.SetActive(false);

		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.ui_action.ToString (), GoogleAnalyticsV3.EVENT_ACTION.yes.ToString (), string.Empty, 1);

	}
	public void NotNow(){
		Time.timeScale = 1;
		Application.LoadLevel("main");
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.ui_action.ToString (), GoogleAnalyticsV3.EVENT_ACTION.no_thanks.ToString (), string.Empty, 1);
	}
}
