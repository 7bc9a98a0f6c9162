/*
 * Drives the vehicle-and-rider Animator through bools, triggers and layer weights: layers 1 and 2
 * for riding, layer 3 for walking. FixedUpdate ends a wheelie after its 1.5-second window and
 * fires the landing bounce once a jump reaches fallstart. Two coroutines hold a side wheelie for
 * two seconds. After a collision, LateUpdate moves bikeRoot and charRoot from animator curves
 * relative to the camera, and a delayed call shows the game-over screen.
 */
using UnityEngine;
using System.Collections;

public class PlayerAnimations : MonoBehaviour
{
	public ParticleSystem[] wheelParticlesEffect;
	
	/// <summary>
	/// One wait object shared by both side-wheelie coroutines.
	/// </summary>
	static WaitForSeconds WHEELEE_WAIT = new WaitForSeconds(2.0f);
	
	private int jumpEndState;
	private AnimatorStateInfo currentBaseState;
	private bool playCollisionTranslation = false;
	public Animator animator;
	
	float wheeleeTimeOut;	
	float fallstartTime;
	bool isGameOverShown;
	
	/// <summary>
	/// Static, so a single flag is shared by every instance; the methods here only clear it.
	/// </summary>
	public static bool isSideWheelie = false;
	
	public void StartAnimation()
	{
		animator.SetBool("IntroPlaying", false);
		audio.Stop();
		animator.SetLayerWeight(1, 1.0f);
		animator.SetLayerWeight(2, 1.0f);
		animator.SetLayerWeight(3, 0.0f);
	}
	
	/// <summary>
	/// Cancelling pending invokes keeps a game-over scheduled by an earlier collision from firing
	/// after the restart.
	/// </summary>
	public void RestartAnimation()
	{
		playCollisionTranslation = false;
		isGameOverShown = false;
		CancelInvoke();

		Debug.Log("restart animation");
		audio.Stop();
		animator.SetLayerWeight(1, 1.0f);
		animator.SetLayerWeight(2, 1.0f);
		animator.SetLayerWeight(3, 0f);
		animator.SetBool("IntroPlaying", false);
		animator.Play("idle",0,0f);
	}
	
	public void StartWalkAnimation()
	{
		audio.Stop();
		Debug.Log("walk animation");
		animator.SetLayerWeight(1, 0f);
		animator.SetLayerWeight(2, 0f);
		animator.SetLayerWeight(3, 1.0f);
	}
	
	/// <summary>
	/// Unlike RestartAnimation, sets IntroPlaying to true and leaves pending invokes and the
	/// game-over flag as they are.
	/// </summary>
	public void ResetAnimation()
	{
		playCollisionTranslation = false;
		Debug.Log("reset animation");
		animator.SetLayerWeight(1, 1.0f);
		animator.SetLayerWeight(2, 1.0f);
		animator.SetLayerWeight(3, 0f);
		animator.SetBool("IntroPlaying", true);
		animator.Play("idle",0,0f);
	}
	
	public void ShowWheeleeEffect(float showEffect)
	{
		// Only exactly 1 turns emission on; any other value turns it off.
		bool show = (showEffect == 1)?true:false;
        for (int i = 0; i < wheelParticlesEffect.Length; i++)
        {
			wheelParticlesEffect[i].enableEmission = show;
        }
	}
	
	public void StartIntroPlay()
	{
		playCollisionTranslation = false;
		isGameOverShown = false;
		CancelInvoke();
		
		audio.Stop();
		animator.SetBool("jumpsStart", false);
		animator.SetBool("jumpsEnds", false);
		animator.SetBool("moveLeft", false);
		animator.SetBool("moveRight", false);
		animator.SetBool("collision", false);
		animator.SetBool("doWheele", false);
		
		animator.SetBool("IntroPlaying", true);
		animator.SetLayerWeight(1, 0);
		animator.SetLayerWeight(2, 0);
	}		
	
	public void MoveLeft(bool isMoving)
	{
		ShowWheeleeEffect(0.0f);
		animator.SetBool("moveLeft",isMoving);
	}
	
	public void MoveRight(bool isMoving)
	{
		ShowWheeleeEffect(0.0f);
		animator.SetBool("moveRight",isMoving);
	}
	
	public bool isJumpAnimationPlaying()
	{
		bool IsJumping = false;
		
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("atv_jumpStart"))
		{
			IsJumping = true;
		}	
		return IsJumping;
	}
	
	public void JumpStart()
	{
		StopWheele();
		ShowWheeleeEffect(0.0f);
		audio.Stop();
		animator.SetBool("jumpsStart", true);
		
		// The jump counts as finished only when the base layer is in fallstart and 0.7 seconds
		// have passed; FixedUpdate checks both.
		jumpEndState = Animator.StringToHash("Base Layer.fallstart");
		
		fallstartTime = Time.time + 0.7f;
	}
	
	/// <summary>
	/// Ends any wheelie and returns to idle, then picks one trigger from the base layer state. Left
	/// wheelie states give the left stunt and right ones the right stunt. Any of the nine
	/// forward-wheelie states gives a back flip, and anything else the normal stunt.
	/// </summary>
	public void DoStunt()
	{
        StopWheele();
		animator.SetBool("leftWheelee", false);
		animator.SetBool("rightWheelee", false);

        animator.CrossFade("idle", 0.0f);
		animator.SetTrigger("stop_left_wheele");
		animator.SetTrigger("stop_right_wheele");
		
		BikePrefab._instance.StopDownWheele();
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("leftWheelee_start")
           || animator.GetCurrentAnimatorStateInfo(0).IsName("leftWheelee_ends"))
		{
			animator.SetTrigger("do_stunt_left");
        }
		else if (animator.GetCurrentAnimatorStateInfo(0).IsName("rightWheelee_start")
                || animator.GetCurrentAnimatorStateInfo(0).IsName("rightWheelee_ends"))
		{
			animator.SetTrigger("do_stunt_right");
		}		
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("wheelee_end") 
                || animator.GetCurrentAnimatorStateInfo(0).IsName("atv_wheelee_cont")
                || animator.GetCurrentAnimatorStateInfo(0).IsName("atv_wheele")
				||animator.GetCurrentAnimatorStateInfo(0).IsName("wheelee_end 2") 
				|| animator.GetCurrentAnimatorStateInfo(0).IsName("atv_wheelee_cont 2")
				|| animator.GetCurrentAnimatorStateInfo(0).IsName("atv_wheele 2")
				||animator.GetCurrentAnimatorStateInfo(0).IsName("wheelee_end 3") 
				|| animator.GetCurrentAnimatorStateInfo(0).IsName("atv_wheelee_cont 3")
				|| animator.GetCurrentAnimatorStateInfo(0).IsName("atv_wheele 3"))		      
		{
			Debug.Log("do_stunt_back_flip");
			animator.SetTrigger("do_stunt_back_flip");
        }
        else
        {
			animator.SetTrigger("do_stunt_normal_stunt");
        }
		
				
		LeftWheeleeStop();
		RightWheeleeStop();
	}
	
	public void FallStart()
	{
		ShowWheeleeEffect(0.0f);
		animator.SetBool("jumpsStart", false);
	}	
	
	public void JumpComplete()
	{
		ShowWheeleeEffect(0.0f);
		StartCoroutine("JumpCompleteEnumerator");
	}
	
	IEnumerator JumpCompleteEnumerator()
	{
		animator.SetTrigger("doBounce");
		yield return null;
	}
	
	/// <summary>
	/// Ends any jump or walk layer and caches the main camera for LateUpdate. It then turns on the
	/// collision translation and schedules ShowGameOverScreen one second later.
	/// </summary>
	public void DoCollide()
	{
		if (animator.GetBool("jumpsStart"))
		{
			animator.SetBool("jumpsStart", false);
		}
		
		if(animator.GetLayerWeight(3) == 1)
		{
            animator.SetLayerWeight(3, 0);
		}
		cameraTransform = Camera.main.transform;
		
		playCollisionTranslation = true;
		
		ShowWheeleeEffect(0.0f);
		audio.Stop();
		animator.SetTrigger("collision");
		animator.SetLayerWeight(1, 0);
		
		Invoke("ShowGameOverScreen", 1.0f);
	}
	
	public void DoWheele()
	{
		animator.SetBool("doWheele", true);
		// The integer overload of Range excludes the maximum, so wheeleType is 0, 1 or 2.
		// FixedUpdate ends the wheelie 1.5 seconds later unless StopWheele runs first.
		animator.SetInteger("wheeleType",UnityEngine.Random.Range(0,3));
		wheeleeTimeOut = Time.time + 1.5f;
	}
	
	void FixedUpdate ()
	{
		if (Time.time > wheeleeTimeOut && animator.GetBool("doWheele"))
		{
			StopWheele();
		}
		
		currentBaseState = animator.GetCurrentAnimatorStateInfo(0);

		// While the base layer stays in fallstart past fallstartTime, the bounce coroutine starts
		// again on each fixed step.
		if (Time.time >= fallstartTime && currentBaseState.nameHash == jumpEndState)
		{	
			StartCoroutine("JumpCompleteEnumerator");
		}
	}
	
	Transform cameraTransform;
	Vector3 toCharPosition;
	public Transform bikeRoot;
	public Transform charRoot;
	
	void LateUpdate()
	{
		if (!playCollisionTranslation)
		{
			return;
		}
		
		// A point built from the camera's forward vector, expressed in this object's local space;
		// its y and z scale the rider's curves below.
		toCharPosition = transform.InverseTransformPoint(cameraTransform.TransformPoint(cameraTransform.forward * 1.5f));
		
		// The bike follows the ATV_y and ATV_z curves, scaled by 0.25 and 3 and offset from the
		// parent, with x pinned to the camera.
		Vector3 pos = new Vector3(0.0f, 
		                          animator.GetFloat("ATV_y") * 0.25f, 
		                          animator.GetFloat("ATV_z") * 3.0f) + transform.parent.position;
		pos.x = cameraTransform.position.x;
		bikeRoot.transform.position = pos;
		
		pos = new Vector3(0.0f, 
		                  animator.GetFloat("CHAR_y") * toCharPosition.y,
		                  animator.GetFloat("CHAR_z") * -toCharPosition.z) + transform.parent.position;
		pos.x = cameraTransform.position.x;
		// The rider's world height stays between 0 and 5.75. A CHAR_rot of 0.5 gives a 15-degree
		// tilt about x.
		pos.y = Mathf.Clamp(pos.y, 0.0f, 5.75f);
		
		charRoot.transform.position = pos;
		
		charRoot.transform.localRotation = Quaternion.Euler(animator.GetFloat("CHAR_rot") * 30.0f , 0f, 0f);
	}
	
	void StopSideWhelle()
	{
		isSideWheelie = false;
		StopCoroutine("LeftWheelee");
		StopCoroutine("RightWheelee");
        animator.SetBool("leftWheelee", false);
        animator.SetBool("rightWheelee", false);
	}
	
	public void LeftwheeleeStart()
	{
		// Started by name so LeftWheeleeStop can stop it by the same name.
		StartCoroutine("LeftWheelee");
		GameManager.ActivateWheelieCountDown(false);
	}

    public void LeftWheeleeStop()
    {
		isSideWheelie = false;
        if (!animator.GetBool("leftWheelee")) return;
		
        StopCoroutine("LeftWheelee");
        animator.SetBool("leftWheelee", false);    
    }
	
	IEnumerator LeftWheelee()
    {
		// Forcing idle only when the bool is off lets a repeated start continue the current
		// wheelie instead of resetting the Animator.
		if(!animator.GetBool("leftWheelee"))
		{
			ForceIdleState();
		}
		animator.SetBool("leftWheelee", true);		
		yield return WHEELEE_WAIT;
		animator.SetBool("leftWheelee", false);
    }
	
	public void RightwheeleeStart()
	{
		StartCoroutine("RightWheelee");
		GameManager.ActivateWheelieCountDown(false);
	}

    public void RightWheeleeStop()
    {
		isSideWheelie = false;
        if (!animator.GetBool("rightWheelee")) return;
		
        StopCoroutine("RightWheelee");
        animator.SetBool("rightWheelee", false);        
    }
	
	IEnumerator RightWheelee()
    {
		if(!animator.GetBool("rightWheelee"))
		{
			ForceIdleState();
		}
		animator.SetBool("rightWheelee", true);		
		yield return WHEELEE_WAIT;
		animator.SetBool("rightWheelee", false);
    }
	
	void ForceIdleState()
    {
        animator.SetBool("jumpsStart", false);
        animator.SetBool("jumpsEnds", false);
        animator.SetBool("moveLeft", false);
        animator.SetBool("moveRight", false);
        animator.SetBool("collision", false);
        animator.SetBool("doWheele", false);
        animator.SetBool("leftWheelee", false);
        animator.SetBool("rightWheelee", false);
        animator.CrossFade("idle", 0.0f);
    }
	
	public void StopWheele()
	{
		wheeleeTimeOut = 0f;
		// The wheelie countdown is switched off only when a wheelie was active.
		if (animator.GetBool("doWheele"))
		{
			animator.SetBool("doWheele", false);
			GameManager.ActivateWheelieCountDown(false);
		}
	}
	
	public void ShowGameOverScreen()
	{
		// Shows the screen once per collision, until RestartAnimation or StartIntroPlay clears the
		// flag. Cancelling the invoke covers a direct call made before the delayed one fires.
		if (isGameOverShown) return;
		
		isGameOverShown = true;
		
		animator.SetBool("collision", false);
		CancelInvoke("ShowGameOverScreen");
		GameButtonController.ShowGameOverScreen();
	}
}
