/*
 * Runs the player's part of the intro. The player is tweened along the first named path, and
 * control is handed over when the player nears the path's end or when the screen is touched.
 * SetForIntro returns the player to a kinematic state without controls, and ActivateControls
 * reverses that. Outside the tutorial, ActivateControls also starts GameManager's score coroutine
 * and plays a one-second grow-and-fade start text. TweenStarted gates the handover checks in
 * Update, and showingStartGameText keeps the start text hidden while time is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveInPathPlayer : MonoBehaviour
{
	public GameObject skip_intro_panel;
	public Text start_text;
	public string pathName_1;
	public string pathName_2;
	public float timeToComplete_1;
	public float timeToComplete_2;
	public string easingFunction = "linear";
	public MoveInPath[] cars;
	public CharacterControls charControls;
	public CapsuleCollider capCollider;
	public TrailController trailController;
	public Rigidbody playerRigidbody;
	public PlayerAnimations playerAnimations;

	bool TweenStarted;
	bool showingStartGameText;
	Vector3 lastPointValue = Vector3.zero;

	public static MoveInPathPlayer instance = null;
	void Awake ()
	{
		instance = this;
	}

	public void SetForIntro () {
		capCollider.enabled = false;
		playerRigidbody.isKinematic = true;
		playerRigidbody.useGravity = false;
		DisappearStartText();
		charControls.enabled = false;
		charControls.StopCoroutine("StartControls");
		charControls.StopCoroutine("UpdateScore");
	}

	void StartIntroPlay () {
		Debug.Log ("movein path player");
		Debug.Log("time scale " + Time.timeScale);
		skip_intro_panel.SetActive (true);
		// Touches are ignored for the first 0.2 seconds, because Update only acts once this flag
		// is set.
		Invoke ("TweenStartedInvoke", 0.2f);
		var path = IntroManager.GetPath(pathName_1);
		lastPointValue = path[path.Length - 1];
		// The tutorial flag is read from prefs here. It later decides whether ActivateControls
		// starts scoring or shows the tutorial banner.
		GameManager.IS_TUTORIAL_PLAYING = PrefHelper.isFirstTimeGamePlaying();
		
		if(GameManager.IS_TUTORIAL_PLAYING) {
			TutorialManager.instance.StartTutorial(lastPointValue);
		}

		iTween.MoveTo(gameObject, iTween.Hash("path", IntroManager.GetPath(pathName_1), "orienttopath", false, "lookahead",0.1f,
			"time", timeToComplete_1, "easetype", easingFunction, "name", "playerMoveTween",  "delay", 0.5f, "ignoretimescale", false, "movetopath", false));
	}

	void TweenStartedInvoke () {
		TweenStarted = true;
	}

	void Update () {
		if(showingStartGameText) {
			// Pausing sets a time scale far below 0.1, so the start text is hidden while paused
			// and shown again on resume.
			if(Time.timeScale < 0.1f) {
				if(start_text.gameObject.transform.parent.gameObject.activeSelf) {
					start_text.gameObject.transform.parent.gameObject.SetActive(false);
				}
			} else {
				if(!start_text.gameObject.transform.parent.gameObject.activeSelf) {
					start_text.gameObject.transform.parent.gameObject.SetActive(true);
				}
			}
		}
		if (!TweenStarted) {
			return;
		}
		if(Input.touchCount > 0) {
			TweenStarted = false;
			SkipIntro();
		} else if((transform.position - lastPointValue).sqrMagnitude < 50f) {
			iTween.StopByName("playerMoveTween");
			ActivateControls ();
			TweenStarted = false;
		}
	}

	/// <summary>
	/// Also stops every car's tween and hides the cars, and snaps the player to the path's end.
	/// </summary>
	public void SkipIntro () {
		iTween.StopByName("playerMoveTween");
		gameObject.transform.position = lastPointValue;
		for (int i = 0; i < cars.Length; i++) {
			cars[i].StopAnim();
		}
		TweenStarted = false;
		ActivateControls();
	}

	void ActivateControls () {
		Debug.Log ("Controls Activated");
		
		skip_intro_panel.SetActive (false);
		TweenStarted = false;
		capCollider.enabled = true;
		playerRigidbody.isKinematic = false;
		playerRigidbody.useGravity = true;
		charControls.enabled = true;
		charControls.StartCoroutine("StartControls");
		if(!GameManager.IS_TUTORIAL_PLAYING) {
			showGameStartedPanel();
		} else {
			TutorialManager.instance.SetBanner();
		}
	}

	private void showGameStartedPanel()
	{
		GameManager._instance.StartCoroutine ("UpdateScore");
		iTween.StopByName ("scale");
		iTween.StopByName ("fade");
        TutorialManager.instance.CanStartToTrue();
        showingStartGameText = true;
		iTween.Init (start_text.gameObject);
		ResetStartText ();
		start_text.gameObject.transform.parent.gameObject.SetActive (true);
		iTween.ScaleBy (start_text.gameObject, iTween.Hash ("name", "scale", "amount", new Vector3(2, 2, 2), "time", 1, "easetype", iTween.EaseType.easeInCirc));
		// Alpha falls from 255 to 0 over one second, and OnUpdate casts each value to a byte for
		// the text colour.
		iTween.ValueTo (start_text.gameObject, iTween.Hash ("name", "fade", "from", 255, "to", 0, "onupdatetarget", gameObject, "onupdate", "OnUpdate", "time", 1, 
			"easetype", iTween.EaseType.easeInCirc, "oncomplete", "OnFadeComplete", "oncompletetarget", gameObject));
	}

	void ResetStartText () {
		start_text.gameObject.transform.localScale = new Vector3(1, 1, 1);
		Color32 color = Color.white;
		color.a = 255;
		start_text.color = color;
	}

	public void OnUpdate (int f) {
		Color32 color = Color.white;
		color.a = (byte)f;
		start_text.color = color;
	}

	public void OnFadeComplete () {
		showingStartGameText = false;
		start_text.gameObject.transform.parent.gameObject.SetActive (false);
	}

	public void DisappearStartText () {
		iTween.StopByName ("scale");
		iTween.StopByName ("fade");
		showingStartGameText = false;
		start_text.gameObject.transform.parent.gameObject.SetActive (false);
	}

}
