/*
 * Game-over panel shown after a failed challenge. Its quit and retry buttons do nothing for the
 * first half second it is shown. Retry rebuilds the road, sets the level panel back to the first
 * stage and starts a new run.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour {
	public AlternatePlayLayoutManager altLayoutManager;
	public LevelController levelController;
	bool isTouchable=false;
	public Animator animator;
	void OnEnable(){

		isTouchable = false;
		// The tween ignores time scale, since failing a challenge drops it almost to zero and a
		// scaled tween would barely move.
		iTween.ValueTo(gameObject, iTween.Hash ("name","timerDelaytween2","from",3,"to", 0, "onupdatetarget",gameObject, "onupdate", "OnUpdate","time",0.5f,"easetype",iTween.EaseType.linear,"ignoretimescale",true, "oncomplete", "OnCompleteTimerDelayTween","oncompletetarget",gameObject));

	}


	void OnUpdate(int i){

	}

	void OnCompleteTimerDelayTween(){
		isTouchable = true;
	}

	public void OnQuitClicked(){
		if (!isTouchable) {
			return;
		}
		Time.timeScale = 1;
		Application.LoadLevel("main");
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.ui_action.ToString (), GoogleAnalyticsV3.EVENT_ACTION.no_thanks.ToString (), string.Empty, 1);
	}

	public void OnRetryClicked(){
		if (!isTouchable) {
			return;
		}
		altLayoutManager.SetLayoutAfterGameOver ();
		levelController.SetImage (0);
		// resetting level description text
		levelController.SetText( "Keep 'Full Wheelie' up by swiping down. You could tilt over if you swipe too fast");
		levelController.gameObject.SetActive (true);
		// StartGame sets the time scale back to 1; animator must already be set, which
		// ChallengeFailed does, before the idle pose is played.
		GameManagerAlternatePlay.StartGame ();
		gameObject.SetActive(false);
		animator.Play("idle", 0, 0.0f);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.ui_action.ToString (), GoogleAnalyticsV3.EVENT_ACTION.play_again.ToString (), string.Empty, 1);

	}
}
