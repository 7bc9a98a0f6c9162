/*
 * The booster timer in the run's HUD. GameManager.ActivateBooster shows it and calls StartTimer
 * with the booster's upgraded time. The booster's flag in GameManager is set and its effect applied:
 * the golden vehicle turns the player into a fast ghost, the headphone stops the traffic, the
 * shoes let the rider run and pull in coins. Its music and the booster sound play and the collect
 * missions are counted. The slider and text show the seconds left. When the time is up the timer
 * hides itself, and whenever it is deactivated (time-out, keep going, game over) the effect, the
 * flag and the music are undone.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpTimerController : MonoBehaviour
{
	public enum BOOSTER_TYPE
	{
		GOLDEN_ATV,
		HEADPHONE,
		SHOE
	}

	public Slider timerSlider;
	public Text timerText;

	private BOOSTER_TYPE boosterType = BOOSTER_TYPE.GOLDEN_ATV;
	private float timeLeft = 0f;
	private bool isBoosterActive = false;

	public void StartTimer(float seconds, BOOSTER_TYPE type)
	{
		if (isBoosterActive && boosterType != type) {
			RemoveBooster();
		}

		boosterType = type;
		timeLeft = seconds;
		if (timerSlider != null) {
			timerSlider.maxValue = seconds;
		}
		ShowTimeLeft();

		// Picking up the same booster again only restarts the time.
		if (!isBoosterActive) {
			isBoosterActive = true;
			GameManager.ACTIVE_BOOSTER_COUNT++;
			ApplyBooster();
		}

		AudioManager.PlayOneShot(AudioManager.AUDIO_TYPE.BOOSTERS_FX);
		CountMissions();
	}

	void Update()
	{
		// The time stands still while a crash is handled; keep going or game over removes the timer.
		if (!isBoosterActive || GameManager.isGameOver) {
			return;
		}

		timeLeft -= Time.deltaTime;
		ShowTimeLeft();

		if (timeLeft <= 0f) {
			gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		if (isBoosterActive) {
			RemoveBooster();
		}
	}

	void ShowTimeLeft()
	{
		float shown = timeLeft > 0f ? timeLeft : 0f;
		if (timerSlider != null) {
			timerSlider.value = shown;
		}
		if (timerText != null) {
			timerText.text = Mathf.CeilToInt(shown).ToString();
		}
	}

	void ApplyBooster()
	{
		CharacterControls player = GameManager._instance.playerControls;

		if (boosterType == BOOSTER_TYPE.GOLDEN_ATV) {
			GameManager.gold_atv_active = true;
			player.SetPlayerAsGhost(true);
			AudioManager.PlayBackroundMusic(AudioManager.MUSIC_TYPE.ATV_GAME_MUSIC);
		} else if (boosterType == BOOSTER_TYPE.HEADPHONE) {
			GameManager.headphone_active = true;
			player.characterCustomizer.AddHeadPhone();
			AudioManager.PlayBackroundMusic(AudioManager.MUSIC_TYPE.HEADPHONE_GAME_MUSIC);
		} else if (boosterType == BOOSTER_TYPE.SHOE) {
			GameManager.shoe_active = true;
			player.characterCustomizer.AddShoe();
			AudioManager.PlayBackroundMusic(AudioManager.MUSIC_TYPE.SHOE_GAME_MUSIC);
		}
	}

	void RemoveBooster()
	{
		isBoosterActive = false;
		timeLeft = 0f;
		if (GameManager.ACTIVE_BOOSTER_COUNT > 0) {
			GameManager.ACTIVE_BOOSTER_COUNT--;
		}

		CharacterControls player = null;
		if (GameManager._instance != null) {
			player = GameManager._instance.playerControls;
		}

		if (boosterType == BOOSTER_TYPE.GOLDEN_ATV) {
			GameManager.gold_atv_active = false;
			if (player != null) {
				player.SetPlayerAsGhost(false);
			}
		} else if (boosterType == BOOSTER_TYPE.HEADPHONE) {
			GameManager.headphone_active = false;
			if (player != null) {
				player.characterCustomizer.RemoveHeadPhone();
			}
		} else if (boosterType == BOOSTER_TYPE.SHOE) {
			GameManager.shoe_active = false;
			if (player != null) {
				player.characterCustomizer.RemoveShoe();
			}
		}

		// Back to the run's own track; going home switches to the menu track as usual.
		AudioManager.PlayBackroundMusic(AudioManager.MUSIC_TYPE.GAME_PLAY);
	}

	void CountMissions()
	{
		if (GameManager.IS_TUTORIAL_PLAYING || MissionManager.instace == null) {
			return;
		}

		if (boosterType == BOOSTER_TYPE.GOLDEN_ATV) {
			MissionManager.instace.IncrementMissionTask(MissionManager.MISSION_TASK.COLLECT_ATV, 1, false);
		} else if (boosterType == BOOSTER_TYPE.HEADPHONE) {
			MissionManager.instace.IncrementMissionTask(MissionManager.MISSION_TASK.COLLECT_HEADPHONE, 1, false);
		} else if (boosterType == BOOSTER_TYPE.SHOE) {
			MissionManager.instace.IncrementMissionTask(MissionManager.MISSION_TASK.COLLECT_SHOE, 1, false);
		}
		MissionManager.instace.IncrementMissionTask(MissionManager.MISSION_TASK.COLLECT_BOOSTERS, 1, false);
	}
}
