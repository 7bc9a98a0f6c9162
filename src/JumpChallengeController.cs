/*
 * Runs a lane-jumping challenge. A rigidbody rider moves forward through three lanes at x = -3, 0
 * and 3, swipes sideways to change lane and swipes up to jump over rows of pooled obstacles. Start
 * copies tuning values from AlternatePlayCharController and lays out every row at once. Update
 * turns swipes into a target lane or a jump request, and FixedUpdate turns those into velocity
 * changes and a jump impulse. updateMovement runs from both Update and FixedUpdate and is the only
 * place a lane change finishes. The outcome goes out through SendMessage: ChallengeFailed on
 * hitting an obstacle, and SucessMission once 20 obstacle triggers have been left.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using System;

public class JumpChallengeController : MonoBehaviour
{
    private enum Swipe { None, Left, Right, Up, DoubleUp, Down, DoubleLeft, DoubleRight };//Enumeration with the possible swipe directions

    PlayerAnimations playerAnimations;

    float speed;
    float maxVelocityChange;
    /// <summary>
    /// Overwritten in Start by the shared value. It is used both as the per-mass downward force and
    /// in the take-off speed formula.
    /// </summary>
    float gravity = 10;
    float startHundlesPos;
    ObjectPool objectPool;
    bool isJump;
    float jumpHeight;
    float prevYValue;
    /// <summary>
    /// Counts obstacle triggers exited; reaching 20 completes the challenge.
    /// </summary>
    int crossCount;
    bool timeOut, challengeFailed;
    bool isGrounded = true;
    /// <summary>
    /// currentLane is the lane last settled in, and toLane is the goal of a lane change in
    /// progress. xDirection is -1, 0 or 1 and scales the sideways velocity target.
    /// </summary>
    float currentLane;
    float toLane;
    int xDirection;
    /// <summary>
    /// False while a lane change is under way; updateMovement sets it back once x reaches toLane or
    /// an outer lane.
    /// </summary>
    bool laneReached = true;
    /// <summary>
    /// Lane spacing: lanes sit at -SIDE_LANE, 0 and SIDE_LANE on x.
    /// </summary>
    static int SIDE_LANE = 3;

    void Start()
    {
        objectPool = FindObjectOfType<ObjectPool>();
        
        startHundlesPos = transform.position.z;

        speed = AlternatePlayCharController.GetSpeed();
        maxVelocityChange = AlternatePlayCharController.GetMaxVelocityChange();
        playerAnimations = AlternatePlayCharController.GetPlayerAnimations();
        jumpHeight = AlternatePlayCharController.GetJumpHeight();
        gravity = AlternatePlayCharController.GetGravity();
      
        // Vertical position stays frozen except during a jump. The upward swipe unfreezes it and
        // ground contact freezes it again.
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        PlaceHuddles();
    }

    void PlaceHuddles()
    {
        // The first row sits 40 units ahead of the rider's starting z.
        float pos = startHundlesPos + 40;
        GameObject go = null;
        for (int j = 0; j < 20; j++)
        {
            // Random.Range with int bounds excludes the upper one, so this gives -1, 0 or 1, and
            // the blocked lane is -3, 0 or 3.
            int blockLane = UnityEngine.Random.Range(-1,2)*SIDE_LANE;
            for (int i = -SIDE_LANE; i <= SIDE_LANE; i+=SIDE_LANE)
            {
                if (i == blockLane)
                {
                    // One lane per row gets pool item 5 turned to 270 degrees. The other two get
                    // item 2 or 3 (the upper bound 4 is excluded) turned to 180.
                    go = objectPool.GetCarsFromPool(5);
                    go.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
                }
                else
                {
                    go = objectPool.GetCarsFromPool(UnityEngine.Random.Range(2, 4));
                    go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                
                go.transform.position = new Vector3(i, 0, pos);
                // Pooled objects can come back inactive, so they are switched on after being
                // placed.
                if (!go.activeSelf)
                {
                    go.SetActive(true);
                }
            }
            // Rows are spaced 30 to 40 units apart, so the first and twentieth rows end up 570 to
            // 760 units apart.
            pos += UnityEngine.Random.Range(30f,40f);
        }
    }

    void Update()
    {
        if (timeOut || challengeFailed)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0); //Get the first touch
            if (touch.phase == TouchPhase.Moved) //Is it a swipe that has moved?
            {
                Vector2 delta = touch.deltaPosition; //Get swipe delta

                if (Mathf.Abs(delta.x) < Mathf.Abs(delta.y)) //Did the player swipe vertically?
                {
                    // A jump needs an upward move of more than 20 pixels while grounded with no
                    // request pending. It only sets the request, which FixedUpdate applies.
                    if (Mathf.Abs(delta.y) > 20f && delta.y > 0f && !isJump && isGrounded)
                    {
                        rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
                        isGrounded = false;
                        isJump = true;

                    }
                }
                else //The player has swiped sideways
                {
                    // Sideways moves under 10 pixels return early, which also skips this frame's
                    // updateMovement call.
                    if (Mathf.Abs(delta.x) < 10f)
                    {
                        return;
                    }
                    if (delta.x < 0f) //the player has swiped left
                    {
                        if (currentLane > -SIDE_LANE)
                        {
                            // When settled, aim one lane left. When mid-move heading right,
                            // reverse back to currentLane, the lane being left. Example: settled
                            // at 0, a right swipe sets toLane 3; a left swipe before arrival sets
                            // toLane back to 0 and xDirection to -1. Another left swipe while
                            // already heading left keeps toLane.
                            if (laneReached)
                            {
                                toLane = currentLane - SIDE_LANE;
                            }
                            else if (xDirection > 0)
                            {
                                toLane = currentLane;
                            }
                            xDirection = -1;
                            laneReached = false;
                            playerAnimations.MoveLeft(true);
                        }
                    }
                    else if (delta.x > 0f)//the player has swiped right
                    {
                        if (currentLane < SIDE_LANE)
                        {
                            // Mirror of the left case, with the signs reversed.
                            if (laneReached)
                            {
                                toLane = currentLane + SIDE_LANE;
                            }
                            else if (xDirection < 0)
                            {
                                toLane = currentLane;
                            }
                            xDirection = 1;
                            laneReached = false;
                            playerAnimations.MoveRight(true);
                        }
                    }
                }
            }
        }
       
        updateMovement();
    }

    //FixedUpdate is called one per physics update
    void FixedUpdate()
    {
        if (timeOut || challengeFailed)
        {
            return;
        }
        // The forward target is speed on z. The sideways target is 11 units per second in
        // xDirection, which is zero when no lane change is running.
        Vector3 targetVelocity = new Vector3(0, 0, 1f);
        Vector3 targetSideVelocity = new Vector3(xDirection, 0, 0);

        targetVelocity *= speed;
        targetSideVelocity *=11;

        Vector3 velocity = rigidbody.velocity;

        Vector3 velocityChange = (targetVelocity - velocity);
        velocityChange.x = (targetSideVelocity - velocity).x;
        // Each axis is clamped to maxVelocityChange per physics step, so speed reaches its target
        // over several steps. y is left to the jump and gravity below.
        velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
        velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
        velocityChange.y = 0;

        rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

        if (isJump)
        {
            // A jump replaces vertical velocity with the take-off speed. Other steps apply gravity
            // as a force times mass, so the acceleration equals gravity whatever the mass.
            rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
            playerAnimations.JumpStart();
            isJump = false;
        }
        else
        {
            rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));
        }
        // A sign change in vertical velocity between steps marks the top of the arc (FallStart) or
        // the end of a descent (JumpComplete).
        if ((rigidbody.velocity.y < 0) && (prevYValue > 0))
        {
            playerAnimations.FallStart();
        }
        else if ((prevYValue < 0) && (rigidbody.velocity.y >= 0))
        {
            playerAnimations.JumpComplete();
        }
            prevYValue = rigidbody.velocity.y;

        updateMovement();
    }

    void updateMovement()
    {
        Vector3 currentPos = transform.position;
        if (!laneReached)
        {
            // Coming within 0.1 of the target snaps x onto it and ends the move. Passing beyond an
            // outer lane clamps x to that lane instead.
            float sideOffset = Mathf.Abs(toLane - transform.position.x);
            Debug.Log("Side offset: " + sideOffset);
            if (sideOffset <= 0.1f)
            {
                currentPos.x = currentLane = toLane;
                rigidbody.MovePosition(currentPos);
                laneReached = true;
                xDirection = 0;
                playerAnimations.MoveLeft(false);
                playerAnimations.MoveRight(false);
            }
            else if (transform.position.x < -SIDE_LANE)
            {
                currentPos.x = currentLane = toLane = -SIDE_LANE;
                rigidbody.MovePosition(currentPos);
                laneReached = true;
                xDirection = 0;
                playerAnimations.MoveLeft(false);
                playerAnimations.MoveRight(false);
            }
            else if (transform.position.x > SIDE_LANE)
            {
                currentPos.x = currentLane = toLane = SIDE_LANE;
                rigidbody.MovePosition(currentPos);
                laneReached = true;
                xDirection = 0;
                playerAnimations.MoveRight(false);
                playerAnimations.MoveLeft(false);
            }
        }
       
            else if (currentPos.x < 0f && currentPos.x < -SIDE_LANE)
        {
            currentPos.x = -SIDE_LANE;
            rigidbody.MovePosition(currentPos);
            currentLane = -SIDE_LANE;
            
        }
        else if (currentPos.x > 0f && currentPos.x > SIDE_LANE)
        {
            currentPos.x = SIDE_LANE;
            rigidbody.MovePosition(currentPos);
            currentLane = SIDE_LANE;
        }
        else
        {
            
            currentPos.x = currentLane;
            rigidbody.MovePosition(currentPos);
        }
    }

    float CalculateJumpVerticalSpeed()
    {
        // v = sqrt(2 h g). With jumpHeight 2 and gravity 10 the take-off speed is sqrt(40), about
        // 6.32.
        float targetJumpHeight = jumpHeight;
        return Mathf.Sqrt(2f * targetJumpHeight * gravity);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Skipped once the shared game-over flag is set, so only the first obstacle hit reports
        // failure.
        if (GameManagerAlternatePlay.isGameOver)
        {
            return;
        }
        if (collision.gameObject.layer == LayerMask.NameToLayer("obstracles"))//hit car
        {
            challengeFailed = true;
            GameManagerAlternatePlay.isGameOver = true;
            Animator animator = GetComponentInChildren<Animator>();
            // Clears the jump flag and resets to the idle pose before the other components are
            // notified.
            if (animator.GetBool("jumpsStart"))
            {
                animator.SetBool("jumpsStart", false);
            }
            animator.Play("idle", 0, 0);
            gameObject.SendMessage("ChallengeFailed");
        }
        else if (collision.gameObject.tag == "bridge" || collision.gameObject.tag == "ground" || collision.gameObject.tag == "crossing" || collision.gameObject.tag == "tunnel")//touch groung
        {
            // Landing on any walkable tag re-freezes y and pins it at -0.125, so the next jump
            // starts again from a grounded state.
            rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
            Vector3 currentPos = transform.position;
            currentPos.y = -0.125f;
            transform.position = currentPos;
            playerAnimations.JumpComplete();
            isGrounded = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("obstracles"))
        {
            crossCount++;
            // Because the check is for equality, success is sent once; later exits push the count
            // past 20 without sending again.
            if (crossCount == 20)
            {
                Animator animator = GetComponentInChildren<Animator>();
                if (animator.GetBool("jumpsStart"))
                {
                    animator.SetBool("jumpsStart", false);
                }
                animator.Play("idle", 0, 0);
                gameObject.SendMessage("SucessMission");
            }
        }
    }

    /// <summary>
    /// Same animator reset and failure message as an obstacle hit, but without setting
    /// challengeFailed or the game-over flag.
    /// </summary>
    void DispatchChallengeFailed()
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator.GetBool("jumpsStart"))
        {
            animator.SetBool("jumpsStart", false);
        }
        animator.Play("idle", 0, 0);
        gameObject.SendMessage("ChallengeFailed");
    }

    void RemoveCarsFromList()
    {

    }
}
