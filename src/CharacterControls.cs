/*
 * Drives a lane-based runner player on a Rigidbody. Update reads touch swipes and turns them into
 * lane targets, jump flags and wheelie animations. FixedUpdate turns those flags into velocity
 * changes, and updateMovement then snaps the body onto its lane. Collision and trigger callbacks
 * choose between a crash (DoGameOver), a side bump, a ramp stunt, an oil skid and pickup flashes,
 * and they report mission and tutorial progress. Whenever gravity is recomputed it becomes three
 * times speed. ChangeSpeed and ChangeSpeedWhileStunt keep earlier values in fields where -1 means
 * nothing is stored.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Makes sure the GetComponent&lt;Rigidbody&gt; calls in Awake and GetRigidBody find a body.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CharacterControls : MonoBehaviour
{
	public GameObject coin_flash, diamond_flash; // flash
	public Material vehicleDiffuse;
	public Material vehicleReflective;
	public Material bike_material, canam_material, Ducati_material, Phunkee_material;
	public ParticleSystem middleParticle;
	public BoxCollider playerCollider;
	public Projector projector;
	[HideInInspector]public PlayerAnimations playerAnimations;
	public BoxCollider bottomCollider;

	/// <summary>
	/// Static, so every instance shares these cached waits: 8 seconds between speed steps in
	/// StartControls and 0.05 seconds for each flash on/off phase.
	/// </summary>
	private static WaitForSeconds SPEED_CHANGE_WAIT = new WaitForSeconds (8), FLASH_BETWEEN_WAIT = new WaitForSeconds (0.05f);
	public float speed = 10.0f;
	public float gravity = 10.0f;
	public float maxVelocityChange = 10.0f;
	public float jumpHeight = 2.3f;
	public float sideLane = 2.5f;
	
	/// <summary>
	/// grounded is set by contacts whose first normal points up. canJump and canDoubleJump are
	/// spent by swipes and restored on landing in OnCollisionEnter or by an oil skid.
	/// </summary>
	private bool grounded = false;
	private bool isJump = false;
	private bool doubleJump = false;
	private bool isOnRamp = false;
	private bool isRampAnimationPlaying = false;
	public bool canJump = true;
	private bool laneReached = true;
	private bool canDoubleJump = true;
	private bool isSkiding = false;

	/// <summary>
	/// Only None, Left and Right are assigned here. lastSwipe and lastSwipeTime detect two
	/// same-direction swipes within 2 seconds, which starts a side wheelie.
	/// </summary>
	enum Swipe { None, Left, Right, Up, DoubleUp, Down, DoubleLeft, DoubleRight };
	private Swipe lastSwipe = Swipe.None;
	private float lastSwipeTime = 0;

	/// <summary>
	/// Flips sign after each skid target, so successive wobble angles swing to opposite sides.
	/// </summary>
	private int skidDirection = 1;
	/// <summary>
	/// currentLane is the x of the lane the player has settled in, and toLane is the lane being
	/// moved to. Both stay within -sideLane..sideLane, so sideLane 3 gives lanes -3, 0 and 3.
	/// </summary>
	private float currentLane = 0.0f;
	private float toLane = 0.0f;
	private float prevYValue = 0.0f;
	private float skidEndTime = 0.0f;
	private float skidSpeed = 0.0f;
	private Vector2 lastTouchPos = Vector2.zero;
	private Quaternion toRotation = Quaternion.identity;
	private Quaternion toSkidRotation = Quaternion.identity;
	/// <summary>
	/// Sideways push direction (-1, 0 or 1). ControlMovement multiplies it by 11 to get the lateral
	/// target velocity.
	/// </summary>
	private int xDirection = 0;
	/// <summary>
	/// Set by a coin trigger and consumed by the ShowFlashEffect loop.
	/// </summary>
	private bool coinFlash = false;
	/// <summary>
	/// -1 means no speed is stored. ChangeSpeed stores the pre-change values here and restores them
	/// later.
	/// </summary>
	private float tempSpeed = -1;
	private float tempMaxVelocityChange = -1;
	/// <summary>
	/// Same -1 convention for the values stored by ChangeSpeedWhileStunt while on a ramp.
	/// </summary>
	private float stunt_speed = -1;
	private float stunt_max_velocity_change = -1;
	/// <summary>
	/// Set in each Awake, so the most recently awakened instance answers GetCurrentSpeed.
	/// </summary>
	private static CharacterControls _instance = null;

	[HideInInspector] public CharacterCustomizer characterCustomizer;

	/// <summary>
	/// Set once a swipe has acted. It stays set until a touch begins, ends or is cancelled, so one
	/// drag yields one action.
	/// </summary>
	private bool isWaitingForTouchCancel = false;
	private Rigidbody rigidbody;
	private bool isStartCalled = false;
	/// <summary>
	/// Counts OnCollisionStay calls against the obstacle layer while y is below 1. Update ends the
	/// game once it passes 5. It is reset when an obstacle contact begins and in DoGameOver.
	/// </summary>
	private int coliision_stay_count = 0;
	private Coroutine flashCoroutine;
	
	/// <summary>
	/// Resolves the child animation and customizer components, picks the vehicle model from the
	/// stored texture name, then applies normal (non-ghost) textures, speed, layer and start
	/// height.
	/// </summary>
	private void Awake () {
		_instance = this;
		playerAnimations = gameObject.GetComponentInChildren<PlayerAnimations> ();
		characterCustomizer = gameObject.GetComponent<CharacterCustomizer> ();
		characterCustomizer.GetBone ();

		GameManager.SELECTED_CAR_TEXTURE = PrefHelper.GetVehicleTexture ();
		Debug.Log("GameManager.SELECTED_CAR_TEXTURE "+GameManager.SELECTED_CAR_TEXTURE);
		// The order matters: the first substring the name contains wins, and any name without
		// these substrings falls back to the ATV model.
		if (GameManager.SELECTED_CAR_TEXTURE.Contains ("DirtBike")) {
			characterCustomizer.ChangeVehicle ("DirtBike");
		} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Canam")) {
			characterCustomizer.ChangeVehicle ("CanamBike");
		} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Ducati")) {
			characterCustomizer.ChangeVehicle ("Ducati");
		} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Phunkee")) {
			characterCustomizer.ChangeVehicle ("Phunkee");
		}
		else {
			characterCustomizer.ChangeVehicle ("ATV");
		}
		
		// The character model is requested under the selected model name plus "_H".
		characterCustomizer.ChangeCharacter (GameManager.SELECTED_CHARACTER_MODEL+"_H");

		rigidbody = GetComponent<Rigidbody> ();
		// Stops physics contacts from tipping the body; rotation is then driven only by the
		// transform lerps in Update.
		rigidbody.freezeRotation = true;
	
		SetPlayerAsGhost(false);
	}
	
	// Gives the current speed of the player
	public static float GetCurrentSpeed () {
		// Reads the speed of the instance stored by Awake.
		return _instance.speed;
	}

	private Rigidbody tempRigidBody;
	
	/// <summary>
	/// Lazily caches the same Rigidbody component that Awake also stores in rigidbody.
	/// </summary>
	Rigidbody GetRigidBody () {
		if (tempRigidBody == null) {
			tempRigidBody = GetComponent<Rigidbody> ();
		}
		
		return tempRigidBody;
	}
	
	/// <summary>
	/// Returns the animations to the intro and clears isStartCalled so StartControls can run again.
	/// It also stops the coin flash loop, which OnEnable restarts.
	/// </summary>
	void OnDisable () {
		playerAnimations.StartIntroPlay ();
		isStartCalled = false;
		if (flashCoroutine != null) {
			StopCoroutine (flashCoroutine);
			flashCoroutine = null;
		}
	}

	void OnEnable () {
		flashCoroutine = StartCoroutine (ShowFlashEffect ());
	}

	/// <summary>
	/// The isStartCalled guard keeps a second call from resetting state or starting a second
	/// speed-ramp loop.
	/// </summary>
	IEnumerator StartControls () {
		if (isStartCalled) {
			yield break;
		}
		isStartCalled = true;

		speed = 30.0f;
		// Stunt and ghost logic use the same rule, gravity = 3 × speed: speed 30 gives gravity 90
		// and CAR_SPEED 24.
		gravity = speed * 300 / 100;
		maxVelocityChange = 30.0f;
		jumpHeight = 3f;
		sideLane = 3.0f;
		VehicleMovementScript.CAR_SPEED = speed * 0.8f;

		canJump = true;
		grounded = false;
		isJump = false;
		laneReached = true;
		doubleJump = false;
		canDoubleJump = true;
		isSkiding = false;
		isRampAnimationPlaying = false;
		isOnRamp = false;

		currentLane = 0.0f;
		toLane = 0.0f;
		prevYValue = 0.0f;
		skidEndTime = 0.0f;
		skidSpeed = 0.0f;
		skidDirection = 1;
		xDirection = 0;
		lastTouchPos = Vector2.zero;
		toRotation = Quaternion.identity;
		toSkidRotation = Quaternion.identity;

		playerAnimations.StartAnimation ();
		projector.gameObject.SetActive (true);
		
		// Lets the lateral velocity changes in ControlMovement actually move the body on x.
		GetRigidBody ().constraints &= ~RigidbodyConstraints.FreezePositionX;
		
		// Every 8 seconds (scaled time) outside the gold mode and the tutorial, adds 0.5 to
		// whatever speed currently is. From 30 it reaches exactly 50 on the 40th step. The 41st
		// step gives 50.5, so both values are set to 50 and the loop ends.
		while (true) {
			yield return SPEED_CHANGE_WAIT;
			
			if (!GameManager.gold_atv_active && !GameManager.IS_TUTORIAL_PLAYING) {
				speed += 0.5f;
				maxVelocityChange += 0.5f;

				if (speed > 50) {
					speed = maxVelocityChange = 50;
					StopCoroutine ("Start");
					break;
				}

				gravity = speed * 300 / 100;
				VehicleMovementScript.CAR_SPEED = speed * 0.8f;
			}
		}
		yield return null;
	}

	private void Update () {
		// A timeScale below 1 (paused or slowed) freezes input and rotation steering.
		if (GameManager.isGameOver || Time.timeScale < 1) {
			return;
		}

		if (!isSkiding) {
			if (Input.touchCount > 0) {
				// All active touches go through the same lastTouchPos and isWaitingForTouchCancel,
				// so they share one gesture state.
				for (int i = 0; i < Input.touchCount; i++) {
					ControllTouchUpdate (Input.touches [i]);
				}
			}
		}
	
		if (isSkiding) {
			// Within 5 degrees of the wobble target a new one is picked: 20–59 degrees (integer
			// Random.Range excludes 60), signed by skidDirection. Rate is the angle / 20, so going
			// from +30 to -40 gives 70 / 20 = 3.5.
			if (Quaternion.Angle (transform.localRotation, toSkidRotation) <= 5) {
				int toAngle = Random.Range (20, 60) * skidDirection;
				toSkidRotation = Quaternion.Euler (0, toAngle, 0);
				skidSpeed = Quaternion.Angle(transform.localRotation, toSkidRotation) / 20;
				skidDirection *= -1;
			}
			else {
				transform.localRotation = Quaternion.Lerp (transform.localRotation, toSkidRotation, Time.deltaTime * skidSpeed);
			}
		}
		else {
			// Outside a skid the body eases toward the ±15 degree lean or upright at rate 10 ×
			// deltaTime.
			transform.localRotation = Quaternion.Lerp (transform.localRotation, toRotation, 10 * Time.deltaTime);
		}
		// More than five stay callbacks on an obstacle means the player is stuck against it, which
		// ends the run.
		if (coliision_stay_count > 5) {
			DoGameOver ();
		}
	}

	/// <summary>
	/// Each moved position is compared with the position where the touch began. The larger axis
	/// decides the gesture, and anything under 35 pixels is ignored. Because x and y are start
	/// minus current, a negative x is a rightward drag and a negative y is an upward drag.
	/// </summary>
	private void ControllTouchUpdate (Touch touch) {
		if (touch.phase == TouchPhase.Began) {
			lastTouchPos = touch.position;
			isWaitingForTouchCancel = false;
		}
		else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			isWaitingForTouchCancel = false;
		}
		else if (touch.phase == TouchPhase.Moved && !isWaitingForTouchCancel){
			float x = lastTouchPos.x - touch.position.x;
			float y = lastTouchPos.y - touch.position.y;
			
			if (Mathf.Abs (x) > Mathf.Abs (y)) {
				if (Mathf.Abs (x) < 35) {
					return;
				}
				
				isWaitingForTouchCancel = true;

				if (x < 0) {
					// A second right swipe within 2 seconds starts the right wheelie, even when
					// the player is already in the right-edge lane.
					if (lastSwipe == Swipe.Right && Time.time - lastSwipeTime <= 2) {
						playerAnimations.RightwheeleeStart ();
						TutorialManager.instance.ProcessPlayerPerformance(TutorialManager.TUTORIAL_TYPES.WHELLIE_RIGHT);
					}
					
					if (currentLane < sideLane) {
						if (laneReached) {
							// If a swipe arrives mid-move (laneReached false), toLane reverts to
							// currentLane, the lane being left. With sideLane 3, moving from 0
							// toward -3 and then swiping right sets toLane 0.
							toLane = currentLane + sideLane;
						}
						else {
							toLane = currentLane;
						}

						xDirection = 1;

						laneReached = false;
						playerAnimations.MoveRight (true);
						toRotation = Quaternion.Euler (0, 15, 0);
					}
					
					// Recorded even when the lane could not change, so edge swipes still count
					// toward the double-swipe wheelie.
					lastSwipe = Swipe.Right;
					lastSwipeTime = Time.time;
				}
				else if (x > 0) {
					if (lastSwipe == Swipe.Left && Time.time - lastSwipeTime <= 2) {
						playerAnimations.LeftwheeleeStart ();
						TutorialManager.instance.ProcessPlayerPerformance(TutorialManager.TUTORIAL_TYPES.WHELLIE_LEFT);
					}

					if (currentLane > -sideLane) {
						if (laneReached) {
							toLane = currentLane - sideLane;
						}
						else {
							toLane = currentLane;
						}
							
						xDirection = -1;

						laneReached = false;
						playerAnimations.MoveLeft (true);
						toRotation = Quaternion.Euler (0, -15, 0);
					}
					
					lastSwipe = Swipe.Left;
					lastSwipeTime = Time.time;
				}
			}
			else {
				if (Mathf.Abs (y) < 35) {
					return;
				}

				if (y < 0) {
					// Swipe up
						if(GameManager.IS_TUTORIAL_PLAYING && !TutorialManager.instance.canJump || isOnRamp) {
							return;
						}

						isWaitingForTouchCancel = true;

						if (grounded && canJump) {
							// The ground snap in OnCollisionEnter freezes Y; unfreezing lets the
							// vertical speed set in ControlMovement take effect.
							rigidbody.constraints &= ~ RigidbodyConstraints.FreezePositionY;

							canJump = false;
							isJump = true;
						}
						else if (canDoubleJump && !canJump && !SmoothFollow.isInsideTunnel) {
							canDoubleJump = false;
							doubleJump = true;
						}
				}
				else if(y > 0) {
					// A positive y is a downward drag, which starts a plain wheelie.
					isWaitingForTouchCancel = true;
					playerAnimations.DoWheele ();
					TutorialManager.instance.ProcessPlayerPerformance(TutorialManager.TUTORIAL_TYPES.WHELLIE);
				}
			} 
		}
	}
	
	void FixedUpdate () {
		if (GameManager.isGameOver) {
			return;
		}
		
		// A skid runs until skidEndTime (1.2 seconds after the oil hit). Its last step clears the
		// skid, resets the lean target and falls through to normal movement in the same step.
		if (isSkiding) {
			if (Time.time < skidEndTime) {
				ControlSkid ();
			}
			else {
				isSkiding = false;
				toRotation = Quaternion.identity;
				ControlMovement ();
			}
		}
		else {
			ControlMovement ();
		}
	}
	
	void ControlSkid () {

		// Cancels any jump animation so the skid plays from the ground pose.
		if (playerAnimations.isJumpAnimationPlaying ()) {
			Debug.Log ("playing");
			playerAnimations.FallStart();
			playerAnimations.JumpComplete();
		}

		Vector3 localTargetVelocity = new Vector3 (0, 0, 0.8f);
		Vector3 localTargetVelocity2 = new Vector3 (xDirection, 0, 0);
		localTargetVelocity *= speed;
		// The forward target is 0.8 × speed and the sideways target is speed × 0.125–0.25. At
		// speed 30 that is 24 forward and 3.75–7.5 sideways.
		localTargetVelocity2 *= speed * Random.Range (0.125f, 0.25f);
		
		Vector3 velocity = GetRigidBody ().velocity;
		Vector3 velocityChange = (localTargetVelocity - velocity);
		velocityChange.x = Mathf.Clamp ((localTargetVelocity2 - velocity).x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp (velocityChange.z, -maxVelocityChange, maxVelocityChange);
		// Applied as an instant velocity change of -gravity × mass every physics step, pressing
		// the skidding body down hard.
		velocityChange.y = -gravity * GetRigidBody ().mass;

		GetRigidBody ().AddForce (velocityChange, ForceMode.VelocityChange);

		updateMovement ();
	}
	
	/// <summary>
	/// Each step adds just enough velocity change to approach the target forward and sideways
	/// velocities, clamped to ±maxVelocityChange. At speed 30 with z velocity 25 the change is 5;
	/// from 0 it is capped at 30.
	/// </summary>
	void ControlMovement () {
		Vector3 localTargetVelocity = new Vector3 (0, 0, 1);
		Vector3 localTargetVelocity2 = new Vector3 (xDirection, 0, 0);
		localTargetVelocity *= speed;
		localTargetVelocity2 *= 11;
		
		Vector3 velocity = GetRigidBody ().velocity;
		Vector3 velocityChange = (localTargetVelocity - velocity);
		velocityChange.x = Mathf.Clamp ((localTargetVelocity2 - velocity).x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp (velocityChange.z, -maxVelocityChange, maxVelocityChange);
		// Vertical motion is handled separately below, so this impulse leaves y alone.
		velocityChange.y = 0;

		GetRigidBody ().AddForce (velocityChange, ForceMode.VelocityChange);

		if (isJump) {
			// Replaces y velocity outright, so the jump height does not depend on any fall speed
			// at that moment.
			GetRigidBody ().velocity = new Vector3 (velocity.x, CalculateJumpVerticalSpeed (), velocity.z);
			playerAnimations.JumpStart ();
			isJump = false;
		}
		else if (doubleJump) {
			doubleJump = false;
			GetRigidBody ().velocity = new Vector3 (velocity.x, CalculateJumpVerticalSpeed (true), velocity.z);
		}
		else {
			// A continuous downward force, except on the step a jump is launched.
			GetRigidBody ().AddForce (new Vector3 (0, -gravity * GetRigidBody ().mass, 0));
		}

		// Landing is detected by the sign of y velocity between steps: positive to negative starts
		// the fall animation, negative to zero or above completes the jump.
		if (GetRigidBody ().velocity.y < 0 && prevYValue > 0) {
			playerAnimations.FallStart ();
		}
		else if (prevYValue < 0) {
			if (GetRigidBody ().velocity.y >= 0) {
				playerAnimations.JumpComplete ();
				doubleJump = false;
			}
		}

		prevYValue = GetRigidBody ().velocity.y;

		updateMovement();
	}

	/// <summary>
	/// While a lane change is running it checks arrival or overshoot. Once settled it pins x to
	/// currentLane every step, so physics drift cannot move the player sideways.
	/// </summary>
	private void updateMovement () {
		Vector3 currentPosition = transform.position;

		if (!laneReached) {
			// Within 0.1 of the target the move is finished and x snaps exactly onto the lane.
			if (Mathf.Abs (toLane - transform.position.x) <= 0.1f) {
				// Arriving at the lane whose x rounds to 0 (the middle) also stops both side
				// wheelies.
				if (Mathf.RoundToInt (transform.position.x) == 0) {
					playerAnimations.LeftWheeleeStop ();
					playerAnimations.RightWheeleeStop ();
				}

				currentPosition.x = currentLane = toLane;
				GetRigidBody ().MovePosition (currentPosition);
				laneReached = true;
				xDirection = 0;
				toRotation = Quaternion.identity;
				playerAnimations.MoveLeft (false);
				playerAnimations.MoveRight (false);
			} else if (transform.position.x < -sideLane) {
				currentPosition.x = currentLane = toLane = -sideLane;
				GetRigidBody ().MovePosition (currentPosition);
				laneReached = true;
				xDirection = 0;
				toRotation = Quaternion.identity;
				playerAnimations.MoveLeft (false);
				playerAnimations.MoveRight (false);
			} else if (transform.position.x > sideLane) {
				currentPosition.x = currentLane = toLane = sideLane;
				GetRigidBody ().MovePosition (currentPosition);
				laneReached = true;
				xDirection = 0;
				toRotation = Quaternion.identity;
				playerAnimations.MoveRight (false);
				playerAnimations.MoveLeft (false);
			}
		} else {
			// When settled, x is held on currentLane, or clamped to an edge if it has somehow gone
			// past one.
			if (currentPosition.x < 0 && currentPosition.x < -sideLane) {
				currentPosition.x = -sideLane;
				GetRigidBody ().MovePosition (currentPosition);
				currentLane = -sideLane;
			} else if (currentPosition.x > 0 && currentPosition.x > sideLane) {
				currentPosition.x = sideLane;
				GetRigidBody ().MovePosition (currentPosition);
				currentLane = sideLane;
			} else {
				currentPosition.x = currentLane;
				GetRigidBody ().MovePosition (currentPosition);
			}
		}
	}
	
	void OnCollisionEnter (Collision collision) {
		if (GameManager.isGameOver) {
			return;
		}
		
		// Only the first contact point is checked for an upward normal.
		if (collision.contacts [0].normal.y > 0) {
			grounded = true;
		}
		
		bool isObstacleHandled = false;
		if (collision.gameObject.layer == LayerMask.NameToLayer ("obstracles") || collision.gameObject.tag == "ramp") {
			if (!GameManager.gold_atv_active) {
				isObstacleHandled = true;
				coliision_stay_count = 0;
				// Get the potential obstracle hit position
				int x = Mathf.RoundToInt (collision.transform.position.x);
				
				// Same-lane test on rounded x values: an obstacle at 3.2 rounds to 3 and a player
				// at 2.6 rounds to 3, and 1.5 < 3 < 4.5 holds. Otherwise the contact is treated as
				// a side bump below.
				if (((x - 1.5f) < Mathf.RoundToInt (transform.position.x)) && (Mathf.RoundToInt (transform.position.x) < (x + 1.5f))) {
					// If the obstracle is inside the player holding area then his is a crash collision
					if (collision.gameObject.tag != "ramp") {
						float deltaX = collision.transform.position.z - transform.position.z;
						float deltaY = collision.transform.position.y - transform.position.y;
						// Angle from the player to the obstacle in the z–y plane. An obstacle
						// ahead whose centre is within 60 degrees above or below counts as a
						// crash. Exactly level (0) and behind (angles over 90) do not.
						float myAngle = Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg;
						if (Mathf.Abs(myAngle) < 60.0f &&  Mathf.Abs(myAngle) > 0.0f)
						{
							AudioManager.PlayOneShot (AudioManager.AUDIO_TYPE.IMPACT_1);

							if (GameManager.IS_TUTORIAL_PLAYING && GameManager.isGameRunning) {
								playerAnimations.MoveLeft (false);
								playerAnimations.MoveRight (false);
								TutorialManager.instance.Collide(false);
							}
							else {
								DoGameOver ();
							}
							// Returning skips the landing reset and the ramp/ground handling for
							// this contact.
							return;
						}
					}
				}
				else {
					AudioManager.PlayOneShot (AudioManager.AUDIO_TYPE.IMPACT_1);

					if(!GameManager.IS_TUTORIAL_PLAYING) {
						MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.DO_BUMP, 1);
					}

					if (toLane < currentLane) {
						playerAnimations.MoveLeft (false);
					} else {
						playerAnimations.MoveRight (false);
					}

					CameraShake.DoShake ();
					// Cancels the lane change: currentLane 0 moving toward 3 into a car sets
					// toLane back to 0, and laneReached true makes updateMovement pull x back onto
					// currentLane.
					toLane = currentLane == 0 ? 0 : currentLane > 0 ? sideLane : -sideLane; 
					laneReached = true;
					xDirection = 0;
					toRotation = Quaternion.identity;
				}
			}
		}
		
		// Reset drop jump vars if standing on anything
		Vector3 normal = collision.contacts [0].normal;
		// Any handled obstacle contact skips the jump restore, even one met from above; only
		// non-obstacle surfaces give jumps back.
		if (normal.y > 0 && !isObstacleHandled) {
			// Reset double jump
			if (!canDoubleJump) {
				canDoubleJump = true;
			}
			
			// Reset normal jump
			if (!canJump) {
				canJump = true;
			}
			
			// Reset grounded
			if (!grounded) {
				grounded = true;
			}
		}
		if (collision.gameObject.tag == "ramp") {
			// Stores the current speed once and fixes speed at 30 while on the ramp. Y is left
			// free so the body can follow the ramp.
			ChangeSpeedWhileStunt (true);
			GetRigidBody ().constraints &= ~ RigidbodyConstraints.FreezePositionY;
			isOnRamp = true;
		} else if (collision.gameObject.tag == "bridge" || collision.gameObject.tag == "ground" || collision.gameObject.tag == "crossing" || collision.gameObject.tag == "tunnel") {
			// Touching a flat surface tag freezes Y and snaps height per vehicle type. It also
			// ends any ramp stunt, showing the completion message if a stunt played, and restores
			// the pre-ramp speed.
			GetRigidBody ().constraints |= RigidbodyConstraints.FreezePositionY;
			Vector3 temp = transform.position;
			
			if (GameManager.SELECTED_CAR_TEXTURE.Contains("Phunkee")) {
				temp.y = -0.009f;
			} else {
				temp.y = -0.125f;
			}
			
			RotateCamera._instance.EndRotation ();
			if(isRampAnimationPlaying) {
				GameButtonController.instance.ShowStuntComplete();
				isRampAnimationPlaying = false;
			}
			isOnRamp = false;

			ChangeSpeedWhileStunt (false);


			transform.position = temp;
			playerAnimations.JumpComplete ();
		}
	}

	void OnTriggerEnter (Collider other) {
		// Gold mode and a side wheelie both make the player immune to oil.
		if (other.tag == "oil_spill" && !GameManager.gold_atv_active && !PlayerAnimations.isSideWheelie) {
			playerAnimations.StopWheele ();

			if (playerAnimations.isJumpAnimationPlaying ()) {
				Debug.Log ("playing");
				playerAnimations.FallStart();
				playerAnimations.JumpComplete();
			}

			int toAngle = Random.Range (20, 60) * skidDirection;
			isSkiding = true;
			canJump = true;
			canDoubleJump = true;
			isJump = false;
			doubleJump = false;
			toSkidRotation = Quaternion.Euler (0, toAngle, 0);
			skidEndTime = Time.time + 1.2f;
			// The first skid target eases in at angle / 15. Later targets in Update use / 20.
			skidSpeed = Quaternion.Angle(transform.localRotation, toSkidRotation) / 15;
			skidDirection *= -1;

			// From the middle lane the skid throws the player to a random edge: Random.Range(1,
			// 56) gives 1–55, odd goes left and even goes right. From an edge lane it always heads
			// to the centre.
			if (toLane > -sideLane && toLane < sideLane) {
				xDirection = Random.Range (1, 56) % 2 > 0 ? -1 : 1;
				toLane = xDirection < 0 ? -sideLane : sideLane;
			}
			else {
				xDirection = (int)toLane > 0 ? -1 : 1;
				toLane = 0;
			}

			laneReached = false;

			AudioManager.PlayOneShot (AudioManager.AUDIO_TYPE.TIRES_STREECH);

			if(!GameManager.IS_TUTORIAL_PLAYING) {
				MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.DO_SKID, 1);
			}
		}
		else if (other.tag == "coin") {
			// Only sets the flag; the running ShowFlashEffect loop displays it.
			coinFlash = true;
		}
		else if (other.tag == "diamond") {
			StartCoroutine ("ShowDiamondEffect");
		}
		else if (other.tag == "tunnel") {
			// Blocks double jumps in ControllTouchUpdate until OnTriggerExit clears it.
			SmoothFollow.isInsideTunnel = true;
		}
		else if (other.tag == "ramp" && isOnRamp) {			
			isRampAnimationPlaying = true;
			RotateCamera._instance.StartRotation ();
			playerAnimations.DoStunt ();
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.tag == "tunnel") {
			SmoothFollow.isInsideTunnel = false;
		}
		// Unlike the collision tests, the player x is not rounded here: an obstacle at 3.2 rounds
		// to 3, and any player x strictly between 1.5 and 4.5 counts as jumping over it.
		if (other.tag != "oil_spill" && other.tag != "road_block" && other.gameObject.layer == LayerMask.NameToLayer ("obstracles")) {

			// Get the potential jump position
			int x = Mathf.RoundToInt (other.transform.position.x);
						
			if ((transform.position.x < (x + 1.5f)) &&  ((x - 1.5f) < transform.position.x)) {
				// If the potential is inside the player holding area then this is weared jump
				if(!GameManager.IS_TUTORIAL_PLAYING) {
					MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.DO_JUMP_OVER_CAR, 1);
				}
				if (other.tag == "bus" || other.tag == "truck") {
					if (!GameManager.IS_TUTORIAL_PLAYING) {
						MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.DO_JUMP_OVER_BIG_CAR, 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Polls every 0.05 seconds. A set flag shows the coin flash for 0.05 seconds with a random
	/// tilt of -60 to 59 degrees and a 2.5–3.5 scale. Coins collected while it shows merge into
	/// that one flash because the flag is cleared afterwards.
	/// </summary>
	IEnumerator ShowFlashEffect () {
		while (true) {
			if (coinFlash) {
				coin_flash.transform.localRotation = Quaternion.Euler (0, 0, Random.Range (-60, 60));
				coin_flash.transform.localScale = new Vector3 (Random.Range (2.5f, 3.5f), Random.Range (2.5f, 3.5f), 0);
				coin_flash.gameObject.SetActive (true);
				yield return FLASH_BETWEEN_WAIT;
				
				coin_flash.gameObject.SetActive (false);
				coinFlash = false;
			}
			yield return FLASH_BETWEEN_WAIT;
		}
	}

	/// <summary>
	/// A one-shot 0.05 second flash, larger than the coin one. It is started by name per diamond,
	/// so several can overlap on the same object.
	/// </summary>
	IEnumerator ShowDiamondEffect () {
		diamond_flash.transform.localRotation = Quaternion.Euler (0, 0, Random.Range (-60, 60));
		diamond_flash.transform.localScale = new Vector3 (Random.Range (3.5f, 5.5f), Random.Range (3.5f, 5.5f), 0);
		diamond_flash.gameObject.SetActive (true);

		yield return FLASH_BETWEEN_WAIT;

		diamond_flash.gameObject.SetActive (false);
		
		yield return FLASH_BETWEEN_WAIT;
	}

	void OnCollisionStay (Collision collision) {
		if (GameManager.isGameOver) {
			return;
		}
		
		if (collision.contacts [0].normal.y > 0) {
			grounded = true;
		}
		
		if (collision.gameObject.layer == LayerMask.NameToLayer ("obstracles")) {
			// Stays with obstacles cannot end a running tutorial or a gold-mode run.
			if (GameManager.IS_TUTORIAL_PLAYING && GameManager.isGameRunning) {
				return;
			}
			if (GameManager.gold_atv_active) {
				return;
			}
			
			// Get the potential obstracle hit position
			int x = Mathf.RoundToInt (collision.transform.position.x);
			
			if (((x - 1.5f) < Mathf.RoundToInt (transform.position.x)) && (Mathf.RoundToInt (transform.position.x) < (x + 1.5f))) {
				// If the obstracle is inside the player holding area then his is a crash collision
				float deltaX = collision.transform.position.z - transform.position.z;
				float deltaY = collision.transform.position.y - transform.position.y;
				float myAngle = Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg;
				
				// Unlike OnCollisionEnter this range is signed. It covers obstacles level with the
				// player (angle 0) and up to 60 degrees below, but excludes anything more than 1.5
				// degrees above.
				if (myAngle > -60 &&  myAngle < 1.5f)
				{
					DoGameOver ();
					return;
				}
			}
			// Contacts near ground height add to the stuck counter checked in Update.
			if (transform.position.y < 1) {
				coliision_stay_count ++;
			}
		}
		if (collision.gameObject.tag == "ramp") {
			GetRigidBody ().constraints &= ~ RigidbodyConstraints.FreezePositionY;
			isOnRamp = true;
		}
	}
	
	/// <summary>
	/// The isGameOver flag makes repeat calls from collisions and Update do nothing.
	/// </summary>
	private void DoGameOver () {
		if (GameManager.isGameOver) {
			return;
		}
		
		GameManager.isGameOver = true;
		// Restores any speed stored for a ramp so gravity, and the fall below, use the normal
		// value.
		ChangeSpeedWhileStunt (false);
		RotateCamera._instance.EndRotation ();
		isOnRamp = false;
		isRampAnimationPlaying = false;
		coliision_stay_count = 0;
		
		playerCollider.enabled = false;
		projector.gameObject.SetActive (false);
		
		toRotation = Quaternion.identity;
		
		AudioManager.PlayOneShot (AudioManager.AUDIO_TYPE.IMPACT_1);
		
		Vector3 velocity = GetRigidBody ().velocity;
		velocity.x = 0;
		velocity.z = 0;
		// Stops forward and sideways motion and drops the body at 0.3 × gravity: gravity 90 gives
		// -27.
		velocity.y = -gravity * 0.3f;
		
		transform.localRotation = Quaternion.Euler(0,0,0);
		Debug.Log("transform rotation: "+transform.rotation);
		GetRigidBody ().velocity = velocity;
	
		playerAnimations.DoCollide ();
		isSkiding = false;
		CameraShake.DoShake ();

		CashPlayController._instance.CashPlayGameEnd();
	}
	
	private float CalculateJumpVerticalSpeed (bool isDouble = false) {
		float jHeight = jumpHeight;
		if (isDouble) {
			jHeight = jHeight * 0.95f;
		}

		// Launch speed v = √(2·h·g). With h 3 and g 90 this is √540 ≈ 23.2; a double jump uses
		// 0.95 × h, giving √513 ≈ 22.6.
		return Mathf.Sqrt (2 * jHeight * gravity);
	}

	//To Set The Player As Ghost
	public void SetPlayerAsGhost(bool isGhost) {
		// Ghost mode moves the player to the "ghost" layer, swaps in the gold texture for the
		// vehicle family, makes the two base materials half transparent and doubles speed. Normal
		// mode reloads the stored texture, restores full opacity and restores the stored speed.
		Texture vehicleTexture = null;

		if (isGhost) {
			gameObject.layer = LayerMask.NameToLayer("ghost");
			
			if (GameManager.SELECTED_CAR_TEXTURE.Contains ("DirtBike")) {
				vehicleTexture = Resources.Load ("DirtBike_Texture_Gold_01") as Texture;
				bike_material.mainTexture = vehicleTexture;
			} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Canam")) {
				vehicleTexture = Resources.Load ("canam_Golden") as Texture;
				canam_material.mainTexture = vehicleTexture;
			} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Ducati")) {
				vehicleTexture = Resources.Load ("Ducati_GOLDEN") as Texture;
				Ducati_material.mainTexture = vehicleTexture;
			} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Phunkee")) {
				vehicleTexture = Resources.Load ("Phunkee_Golden") as Texture;
				Phunkee_material.mainTexture = vehicleTexture;
			}
			else {
				vehicleTexture = Resources.Load ("ATV BikeTM_Gold") as Texture;
				vehicleDiffuse.mainTexture = vehicleTexture;
				vehicleReflective.mainTexture = vehicleTexture;
			}
			
			Color color_Ghost = Color.white;
			color_Ghost.a = 0.5f;
			vehicleDiffuse.color = color_Ghost;
			vehicleReflective.color = color_Ghost;
			
			// Doubles speed relative to the stored value, so calling it twice does not compound.
			ChangeSpeed(2, false);
		}
		else {
			gameObject.layer = LayerMask.NameToLayer("player");
			
			if (GameManager.SELECTED_CAR_TEXTURE.Contains ("DirtBike")) {
				vehicleTexture = Resources.Load (GameManager.SELECTED_CAR_TEXTURE) as Texture;
				bike_material.mainTexture = vehicleTexture;
			} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Canam")) {
				vehicleTexture = Resources.Load (GameManager.SELECTED_CAR_TEXTURE) as Texture;
				canam_material.mainTexture = vehicleTexture;
			} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Ducati")) {
				vehicleTexture = Resources.Load (GameManager.SELECTED_CAR_TEXTURE) as Texture;
				Ducati_material.mainTexture = vehicleTexture;
			} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Phunkee")) {
				vehicleTexture = Resources.Load (GameManager.SELECTED_CAR_TEXTURE) as Texture;
				Phunkee_material.mainTexture = vehicleTexture;
			}
			else {
				vehicleTexture = Resources.Load (GameManager.SELECTED_CAR_TEXTURE) as Texture;
				vehicleDiffuse.mainTexture = vehicleTexture;
				vehicleReflective.mainTexture = vehicleTexture;
			}
			
			Color color_Normal = Color.white;
			color_Normal.a = 1;
			vehicleDiffuse.color = color_Normal;
			vehicleReflective.color = color_Normal;
			
			// A multiplier of 1 with isNormal true restores the values stored by the ghost call,
			// if any.
			ChangeSpeed(1, true);
		}
		
		projector.gameObject.SetActive (true);
		
		characterCustomizer.ChangeShadow();
		InitializePlayerPosition();

		// Each of the four dress entries is passed false.
		characterCustomizer.ChangeDress("Meek",false);
		characterCustomizer.ChangeDress("Chino",false);
		characterCustomizer.ChangeDress("Omelly",false);
		characterCustomizer.ChangeDress("FrenchMontana",false);
	}

	/// <summary>
	/// Sets the start height for the vehicle family chosen by the same substrings Awake uses; x and
	/// z are kept.
	/// </summary>
	public void InitializePlayerPosition() {
		Vector3 player1Temp = gameObject.transform.position;
		
		characterCustomizer.ChangeShadow();
		
		if (GameManager.SELECTED_CAR_TEXTURE.Contains ("DirtBike") || GameManager.SELECTED_CAR_TEXTURE.Contains ("Canam")) {
			player1Temp.y = -0.15f;
			
		} else if (GameManager.SELECTED_CAR_TEXTURE.Contains ("Ducati") || GameManager.SELECTED_CAR_TEXTURE.Contains ("Phunkee")) {
			player1Temp.y = -0.01f;
		}
		else {
			
			player1Temp.y = -0.09f;
		}
		
		gameObject.transform.position = player1Temp;
		
	}

	/// <summary>
	/// isNormal false stores the current values once and scales from the stored base: speed 30 with
	/// multiplier 2 gives 60 however often it is called. isNormal true restores them and clears the
	/// store.
	/// </summary>
	public void ChangeSpeed (float speedMultiplier, bool isNormal) {
		if (isNormal) {
			
			if (tempSpeed != -1) {
				speed = tempSpeed;
			}
			
			if (tempMaxVelocityChange != -1) {
				maxVelocityChange = tempMaxVelocityChange;
			}
			
			gravity = speed * 300 / 100;

			tempSpeed = -1;
			tempMaxVelocityChange = -1;

			// During a stunt the restored speed becomes the new stunt store and speed is set back
			// to 30.
			if (isRampAnimationPlaying) {				
				stunt_speed = stunt_max_velocity_change = -1;
				ChangeSpeedWhileStunt (true);
			}

		}
		else {
			
			if (tempSpeed == -1) {
				tempSpeed = speed;
			}
			
			if (tempMaxVelocityChange == -1) {
				tempMaxVelocityChange = maxVelocityChange;
			}
			
			speed = tempSpeed * speedMultiplier;
			maxVelocityChange = tempMaxVelocityChange * speedMultiplier;
			gravity = speed * 300 / 100;
		}
	}

	/// <summary>
	/// Stores pre-ramp values once and fixes speed at 30. Leaving restores them only if both were
	/// stored: 42 becomes 30 on the ramp and returns to 42 with gravity 126.
	/// </summary>
	public void ChangeSpeedWhileStunt (bool onStunt) {
		if (onStunt) {
			
			if (stunt_speed == -1) {
				stunt_speed = speed;
			}
			
			if (stunt_max_velocity_change == -1) {
				stunt_max_velocity_change = maxVelocityChange;
			}
			
			speed = 30;
			maxVelocityChange = 30;
			gravity = speed * 300 / 100;
		}
		else {
			if (stunt_speed != -1 && stunt_max_velocity_change != -1) {
				speed = stunt_speed;
				maxVelocityChange = stunt_max_velocity_change;
				
				gravity = speed * 300 / 100;
				
				stunt_speed = -1;
				stunt_max_velocity_change = -1;
			}
		}
	}

	void StartWhelleSound()
	{
	}

	/// <summary>
	/// For the four listed texture names, waits delay seconds and then tints and shows the middle
	/// particle. Any other name hides it immediately.
	/// </summary>
	IEnumerator changePerticleColor(float delay)
	{
		if(GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_green_monstar")
		{
			yield return new WaitForSeconds(delay);
			
			middleParticle.startColor = new Color32(0, 255, 0, 85);//green
			middleParticle.gameObject.SetActive(true);
			
		}
		else if(GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_White_ethika")
		{
			yield return new WaitForSeconds(delay);
			middleParticle.startColor = new Color32(255, 255, 255, 100);//white
			middleParticle.gameObject.SetActive(true);
			
		}
		else if(GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_red")
		{
			yield return new WaitForSeconds(delay);
			middleParticle.startColor = new Color32(255, 0, 0, 100);//red
			middleParticle.gameObject.SetActive(true);
			
		}
		else if(GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_Black")
		{
			yield return new WaitForSeconds(delay);
			middleParticle.startColor = new Color32(0, 0, 0, 150);//black
			middleParticle.gameObject.SetActive(true);
			
		}
		else 
		{
			middleParticle.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Same colour choice as changePerticleColor without the wait.
	/// </summary>
	public void changePerticleColorWithNoDelay()
	{
		if(GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_green_monstar")
		{
			middleParticle.startColor = new Color32(0, 255, 0, 85);//green
			middleParticle.gameObject.SetActive(true);
			
		}
		else if(GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_White_ethika")
		{
			middleParticle.startColor = new Color32(255, 255, 255, 100);//white
			middleParticle.gameObject.SetActive(true);
			
		}
		else if(GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_red")
		{
			middleParticle.startColor = new Color32(255, 0, 0, 100);//red
			middleParticle.gameObject.SetActive(true);
			
		}
		else if(GameManager.SELECTED_CAR_TEXTURE == "ATV BikeTM_Black")
		{
			middleParticle.startColor = new Color32(0, 0, 0, 150);//black
			middleParticle.gameObject.SetActive(true);
			
		}
		else 
		{
			middleParticle.gameObject.SetActive(false);
		}
	}
	
	public void SetParticleEffectFalse()
	{
		// Stops any changePerticleColor coroutine started by name before hiding the particle.
		StopCoroutine("changePerticleColor");
		middleParticle.gameObject.SetActive(false);
	}
}
