/*
 * Each time the panel is enabled, taps are blocked until a half-second tween completes; Play and
 * Quit check that flag before acting, while the setters fill in text and picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
	public AlternatePlayCharController altPlayController;
	public Text text;
	public Image image;
	public Sprite[] level_images;

	private bool isTouchable;

	/// <summary>
	/// Runs on every activation, so the delay restarts each time the panel is shown;
	/// ignoretimescale lets the tween finish even when Time.timeScale is 0.
	/// </summary>
	void OnEnable () {
		isTouchable = false;
		iTween.ValueTo (gameObject, iTween.Hash("name", "timerDelaytween2",
			"from", 3, "to", 0,
			"onupdatetarget", gameObject, "onupdate", "OnUpdate",
			"time", 0.5f, "easetype", iTween.EaseType.linear, "ignoretimescale", true,
			"oncomplete", "OnCompleteTimerDelayTween", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Receives the tweened value but ignores it; only completion matters.
	/// </summary>
	private void OnUpdate(int i) {
	}

	private void OnCompleteTimerDelayTween () {
		isTouchable = true;
	}

	public void SetText (string str) {
		text.text = str;
	}

	/// <summary>
	/// imageIndex must lie within level_images, or the array access throws.
	/// </summary>
	public void SetImage (int imageIndex) {
		image.sprite = level_images [imageIndex];
	}

	public void ClickOnPlay () {
		if (!isTouchable)
			return;
		altPlayController.StartChallenge ();
		this.gameObject.SetActive (false);
		GoogleAnalyticsV3.instance.LogEvent(GoogleAnalyticsV3.EVENT_CATAGORY.Screen.ToString(), GoogleAnalyticsV3.EVENT_ACTION.View_12.ToString(), string.Empty, 1);
	}

	public void ClickOnQuit () {
		if (!isTouchable)
			return;
		// Set back to 1 before loading so the menu does not keep a paused or altered time scale.
		Time.timeScale = 1;
		Application.LoadLevel ("main");
		GoogleAnalyticsV3.instance.LogEvent(GoogleAnalyticsV3.EVENT_CATAGORY.Screen.ToString(), GoogleAnalyticsV3.EVENT_ACTION.View_25.ToString(), string.Empty, 1);
	}
}
