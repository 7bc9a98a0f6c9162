/*
 * Spins each coin and collects it either by touching the player or by being pulled in. A coin is
 * pulled when the gold ATV or shoe power is active and it lies up to 5 units ahead, or when it is
 * less than 1 unit ahead, above a height of 0.8 and exactly in the player's x lane. A pulled coin
 * is reparented to the player so it moves along with the run, slides toward a point 1 unit above
 * the player and is awarded once close. Coins left more than 15 units behind are deactivated
 * without an award.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	/// <summary>
	/// Shared by every coin and must be assigned before any coin updates.
	/// </summary>
	public static GameObject player;

	public float coinSpeed = 80;

	public AudioClip coinClip;

	int multiplier = 1;
	bool attractTowardPlayer = false;
	/// <summary>
	/// Previous parent, restored before the coin is deactivated, so a pulled coin does not stay
	/// attached to the player.
	/// </summary>
	Transform parent;

	Vector3 temp = new Vector3 (0f, 1f, 0f);

	void OnEnable (){
		attractTowardPlayer = false;
		parent = transform.parent;
	}

	void Update () {
		
		// Positive means the coin is ahead of the player on z.
		float diff = transform.position.z - player.transform.position.z;


		if (GameManager.gold_atv_active || GameManager.shoe_active) {
			if (diff < 5 && !attractTowardPlayer && diff > 0 && diff < 5) {
				attractTowardPlayer = true;
				parent = transform.parent;
				transform.parent = player.transform;
			}
		}

		if (!attractTowardPlayer) {
			if (diff > 0 && diff < 1) {
				if (transform.position.y > 0.8) {
					// Exact float equality, so the pull applies only when the x positions match
					// exactly.
					if (player.transform.position.x == transform.position.x) {
						attractTowardPlayer = true;
						parent = transform.parent;
						transform.parent = player.transform;
					}
				}
			}
		}

		if (attractTowardPlayer) {
			// Moves at half the current run speed per second toward the raised target.
			transform.position = Vector3.MoveTowards (transform.position, player.transform.position + temp, Time.deltaTime * CharacterControls.GetCurrentSpeed () * 0.5f);

			// sqrMagnitude below 0.5 means closer than about 0.71 units.
			if ((transform.position - player.transform.position).sqrMagnitude < 0.5f) {
				if (transform.parent != parent) {
					transform.parent = parent;
				}

				// Bonuses do not stack: double coin together with Meek_B still gives 2, not 4.
				multiplier = 1;
				if (GameManager.is_double_coin_active) {
					multiplier = 2;
				} else if (GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_White_ethika") {
					multiplier = 2;
				}

				if (GameManager.SELECTED_CHARACTER_MODEL == "Meek_B") {
					multiplier = 2;
				}

				GameManager.UpdateCurrentCoinScore (multiplier);
				MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.COLLECT_COIN, multiplier, false);
				if (GameManager.SELECTED_CHARACTER_MODEL == "Omelly") {
					MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.COLLECT_COIN_OMELLY, multiplier, false);
				}
				AudioManager.PlayOneShot (AudioManager.AUDIO_TYPE.COIN_ONE_SHOT);
				gameObject.SetActive (false);

			}
		} else {
			if (player.transform.position.z - transform.position.z > 15f) {
				if (transform.parent != parent) {
					transform.parent = parent;
				}
				gameObject.SetActive (false);
			}
		}

		transform.Rotate (Vector3.up, coinSpeed *Time.deltaTime, Space.Self);


	}

	/// <summary>
	/// Gives the same award as a pulled coin, for coins the player touches directly.
	/// </summary>
	void OnTriggerEnter (Collider other){
		if (other.tag == "Player") {
			multiplier = 1;
			if (GameManager.is_double_coin_active) {
				multiplier = 2;
			} else if (GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_White_ethika") {
				multiplier = 2;
			}

			if (GameManager.SELECTED_CHARACTER_MODEL == "Meek_B") {
				multiplier = 2;
			}

			GameManager.UpdateCurrentCoinScore (multiplier);
			MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.COLLECT_COIN, multiplier, false);
			if (GameManager.SELECTED_CHARACTER_MODEL == "Omelly") {
				MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.COLLECT_COIN_OMELLY, multiplier, false);
			}
			AudioManager.PlayOneShot (AudioManager.AUDIO_TYPE.COIN_ONE_SHOT);

			if (transform.parent != parent) {
				transform.parent = parent;
			}
			gameObject.SetActive (false);
		}

	}

}
