/*
 * Runs a right-wheelie balance challenge, mirroring the left one. Rightward swipes raise a value
 * that picks the frame of right_wheelie_challenge while forward speed is held by physics. The
 * value drains over time. Reaching 0.1 or 0.75 fails, and lasting through the countdown sends
 * SucessMission.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using System.Collections.Generic;

public class RightSwipeChallengeController : MonoBehaviour
{
    Animator animator;

    float speed;
    float maxVelocityChange;

    /// <summary>
    /// Swipes raise sliderValue; tempValue trails it smoothly and drives both the animation frame
    /// and the fail checks.
    /// </summary>
    public float sliderValue = 0.6f;
    float tempValue = 0.6f;

    bool challengeFailed, timeOut, touchDone;

    IEnumerator Start()
    {
        speed = AlternatePlayCharController.GetSpeed();
        maxVelocityChange = AlternatePlayCharController.GetMaxVelocityChange();

        animator = GetComponentInChildren<Animator>();

        rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;

        int t = AlternatePlayCharController.CHALLANGE_TIME;
        // Runs CHALLANGE_TIME + 1 times, sending each remaining count from CHALLANGE_TIME down to
        // 0 before waiting TIMER_WAIT.
        while (t >= 0)
        {
            gameObject.SendMessage("UpdateTimer", t);
            t--;
            yield return AlternatePlayCharController.TIMER_WAIT;
        }
        // A failure during the countdown means no success is sent.
        if (challengeFailed)
        {
            yield break;
        }
        timeOut = true;
        animator.Play("idle", 0, 0);
        rigidbody.velocity = Vector3.zero;
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        gameObject.SendMessage("SucessMission");
    }

    void Update()
    {
        if (animator == null || challengeFailed || timeOut)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0); //Get the first touch

            if (touch.phase == TouchPhase.Began)
            {
                // Armed at touch start so that only one swipe per touch can add a boost.
                touchDone = true;
            }
            
            if (touch.phase == TouchPhase.Moved) //Is it a swipe that has moved?
            {
                Vector2 delta = touch.deltaPosition; //Get swipe delta

                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))// Did the player swipe sideways?
                {
                    // Needs a rightward move of at least 25 pixels. Frames without one drain 1.5
                    // per second, so three boosts in a row add 0.9 but about a second of no input
                    // removes 1.5.
                    if (delta.x > 0 && Mathf.Abs(delta.x) >= 25f && touchDone)
                    {
                        sliderValue += 0.3f;
                        touchDone = false;
                    }
                    else
                    {
                        sliderValue -= 1.5f * Time.deltaTime;
                    }
                }
            }
            else
            {
                sliderValue -= 1.5f * Time.deltaTime;
            }                
        }
        else
        {
            sliderValue -= 1.5f * Time.deltaTime;
        }

        sliderValue = Mathf.Clamp(sliderValue, 0f, 10000f);
        // tempValue covers deltaTime of the remaining gap each frame and is kept within 0 to 1,
        // the normalized time range that animator.Play accepts.
        tempValue = Mathf.Clamp01(Mathf.Lerp(tempValue, sliderValue, Time.deltaTime));
        animator.Play("right_wheelie_challenge", 0, Mathf.Clamp01(tempValue));

        if (tempValue <= 0.1f)
        {
            Debug.Log("Game Over");
            challengeFailed = true;
            animator.Play("idle", 0, 0);
            gameObject.SendMessage("ChallengeFailed");
        }
        // At or above 0.75 the challenge fails after the remaining frames play out through
        // PlayRemainingAnimation.
        if (tempValue >= 0.75f)
        {
            Debug.Log("Trip Over");
            challengeFailed = true;
            StartCoroutine("PlayRemainingAnimation");
        }
    }

    IEnumerator PlayRemainingAnimation()
    {
        // Moves the frame forward 0.1 every 0.1 seconds until tempValue exceeds 1, then reports
        // failure.
        while (tempValue <= 1)
        {
            yield return new WaitForSeconds(0.1f);
            tempValue += 0.1f;
            animator.Play("right_wheelie_challenge", 0, Mathf.Clamp01(tempValue));
        }
        gameObject.SendMessage("ChallengeFailed");
    }

    //FixedUpdate is called one per physics update
    void FixedUpdate()
    {
        if (challengeFailed || timeOut)
        {
            return;
        }
         Vector3 targetVelocity = new Vector3(0, 0, 1f);
         targetVelocity *= speed ;

         Vector3 velocity = rigidbody.velocity;

         // Forward change is limited to maxVelocityChange per step. Sideways velocity is cancelled
         // outright, and vertical change is zeroed.
         Vector3 velocityChange = (targetVelocity - velocity);
         velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
         velocityChange.y = 0;

         rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
    }
}
