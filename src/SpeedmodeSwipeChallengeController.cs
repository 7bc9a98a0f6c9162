/*
 * Runs a throttle challenge. Upward swipes raise a value that sets the rider's forward speed,
 * moves an arrow on a gauge and switches speed warnings and engine particles. The player must hold
 * the value between the extremes until the countdown in Start ends. Dropping to 0.01 fails at
 * once. Reaching 0.95 fails as a burnout one second later unless the value has meanwhile fallen
 * into the 0.2 to 0.8 band. speedOnSwipe is public and static, so the current multiplier is
 * visible outside this component.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpeedmodeSwipeChallengeController : MonoBehaviour
{
    Animator animator;

    float speed;
    float maxVelocityChange;
    RectTransform arrowTransform;

    public float sliderValue = 0.5f;
    float tempValue = 0.5f;

    bool challengeFailed, timeOut, burnOutDone, touchDone;

    Text speedHUD;
    ParticleSystem engineParticles;
    GameObject engineParticlesObject;

    /// <summary>
    /// Speed multiplier from 0 to 4.5, reset to 0 in Start so the rider begins with a zero speed
    /// target.
    /// </summary>
    public static float speedOnSwipe;

    IEnumerator Start()
    {
        speed = AlternatePlayCharController.GetSpeed();
        speedHUD = AlternatePlayCharController.GetSpeedHUD();
        engineParticles = AlternatePlayCharController.GetEngineParticles();
        engineParticlesObject = AlternatePlayCharController.GetEngineParticlesObject();
        maxVelocityChange = AlternatePlayCharController.GetMaxVelocityChange();

        animator = GetComponentInChildren<Animator>();

        arrowTransform = AlternatePlayCharController.GetArrowRect();

        speedOnSwipe = 0f;
        // The arrow starts at the bottom of its 0 to 350 travel.
        arrowTransform.anchoredPosition = new Vector2(30f, 0);

        rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        engineParticlesObject.SetActive(true);

        int t = AlternatePlayCharController.CHALLANGE_TIME;
        // Sends CHALLANGE_TIME down to 0, waiting TIMER_WAIT after each, then ends the challenge
        // with SucessMission.
        while (t >= 0)
        {
            gameObject.SendMessage("UpdateTimer", t);
            t--;
            yield return AlternatePlayCharController.TIMER_WAIT;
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
                // Armed at touch start; one qualifying swipe spends it, so each touch gives at
                // most one boost.
                touchDone = true;
            }

            if (touch.phase == TouchPhase.Moved) //Is it a swipe that has moved?
            {
                Vector2 delta = touch.deltaPosition; //Get swipe delta

                if (Mathf.Abs(delta.x) < Mathf.Abs(delta.y))// Did the player swipe vertically?
                {
                    // An upward move of 30 pixels or more adds 0.6. Otherwise the value drains 3
                    // per second.
                    if (delta.y > 0 && Mathf.Abs(delta.y) >= 30f && touchDone)
                    {
                        sliderValue += 0.6f;
                        touchDone = false;
                    }
                    else
                    {
                        sliderValue -= 3f * Time.deltaTime;
                    }
                }
            }
            else
            {
                sliderValue -= 3f * Time.deltaTime;
            }
        }
        else
        {
            sliderValue -= 3f * Time.deltaTime;
        }

        sliderValue = Mathf.Clamp(sliderValue, 0f, 10000f);
        tempValue = Mathf.Clamp01(Mathf.Lerp(tempValue, sliderValue, Time.deltaTime));
        // tempValue 0.5 gives speedOnSwipe 2.25 and puts the arrow at 175 of 350.
        speedOnSwipe = Mathf.Clamp(tempValue * 4.5f, 0f, 4.5f);

        arrowTransform.anchoredPosition = new Vector2(30f, (speedOnSwipe / 4.5f) * 350);

        // Stalling fails immediately: the HUD is hidden, failure is sent and the engine particles
        // are switched off.
        if (tempValue <= 0.01f)
        {
            challengeFailed = true;
            if (speedHUD.gameObject.activeSelf)
            {
                speedHUD.gameObject.SetActive(false);
            }
            gameObject.SendMessage("ChallengeFailed");
            engineParticlesObject.SetActive(false);
            return;
        }
        else if (tempValue >= 0.95f)
        {
            // burnOutDone is cleared only in the middle band below, so BurnOut fails the challenge
            // after its delay unless the value has come back into 0.2 to 0.8.
            burnOutDone = true;
            StartCoroutine(BurnOut(1f));
        }

        // At 0.8 and above the HUD shows Slow Down! with engine particles on. At 0.2 and below it
        // shows Speed Up! with particles off. In between the HUD is hidden.
        if (tempValue >= 0.8f)
        {
            speedHUD.text = "Slow Down!";
            engineParticles.enableEmission = true;
            if (!speedHUD.gameObject.activeSelf)
            {
                speedHUD.gameObject.SetActive(true);
            }
        }
        else if (tempValue <= 0.2f)
        {
            speedHUD.text = "Speed Up!";
            if (!speedHUD.gameObject.activeSelf)
            {
                speedHUD.gameObject.SetActive(true);
            }
            engineParticles.enableEmission = false;
        }
        else
        {
            if (speedHUD.gameObject.activeSelf)
            {
                speedHUD.gameObject.SetActive(false);
            }
            engineParticles.enableEmission = false;
            burnOutDone = false;
        }
    }

    IEnumerator BurnOut(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);

        if (burnOutDone)
        {
            challengeFailed = true;
            burnOutDone = false;
            if (speedHUD.gameObject.activeSelf)
            {
                speedHUD.gameObject.SetActive(false);
            }
            gameObject.SendMessage("ChallengeFailed");
            engineParticlesObject.SetActive(false);
        }
    }

    //FixedUpdate is called one per physics update
    void FixedUpdate()
    {
        if (timeOut || challengeFailed)
        {
            return;
        }
         Vector3 targetVelocity = new Vector3(0, 0, 1f);
         // The forward target is speed times the swipe multiplier. At speedOnSwipe 0 the rider
         // slows toward a stop by up to maxVelocityChange per step.
         targetVelocity *= speed * speedOnSwipe;

         Vector3 velocity = rigidbody.velocity;

         Vector3 velocityChange = (targetVelocity - velocity);
         velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
         velocityChange.y = 0;

         rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
    }
}
