/*
 * Drives a collectible pickup: it spins its glow child, hides itself once the player is more than
 * 15 units past it on z, and on touching the Player applies a reward chosen by its own tag before
 * playing the pickup sound and hiding.
 */
using UnityEngine;

public class SpecialObjects : MonoBehaviour {
	public float diamondSpeed = 80;
	public Transform glowTransform;
	public static GameObject player = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (glowTransform != null) {
			glowTransform.Rotate (Vector3.forward, diamondSpeed * Time.deltaTime, Space.Self);
		}

		// The static player must be assigned before any pickup updates, as it starts null.
		if (player.transform.position.z - transform.position.z > 15) {
			gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			if (gameObject.tag == "diamond") {
				GameManager.UpdateDiamond(1);
				MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.COLLECT_DIAMOND, 1, false);
			} else if (gameObject.tag == "golden_atv" || gameObject.tag == "golden_bike" || gameObject.tag == "golden_canam" || gameObject.tag == "golden_ducati" || gameObject.tag == "golden_phunkee") {
				GameManager.ActivateBooster(PowerUpTimerController.BOOSTER_TYPE.GOLDEN_ATV);
			} else if (gameObject.tag == "meek_headphone") {
				GameManager.ActivateBooster(PowerUpTimerController.BOOSTER_TYPE.HEADPHONE);
			} else if (gameObject.tag == "meek_shoe" || gameObject.tag == "nicki_shoe") {
				GameManager.ActivateBooster(PowerUpTimerController.BOOSTER_TYPE.SHOE);
			}
		
			// Reached for every tag, including ones with no reward branch.
			AudioManager.PlayOneShot(AudioManager.AUDIO_TYPE.COIN_ONE_SHOT);
			gameObject.SetActive(false);
		}
	}

}
