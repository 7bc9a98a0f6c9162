/*
 * Drives a traffic vehicle once the player is within 100 units and sounds one horn or police
 * warning as the player closes within 40. FixedUpdate eases the velocity toward a target by at
 * most 0.5 per axis per step; a frontal hit by the player stops forward drive, and touching a road
 * surface freezes vertical motion.
 */
using UnityEngine;

public class VehicleMovementScript : MonoBehaviour
{
    float carSpeed = 30f;
    public static float CAR_SPEED = 0;
    public static Transform player = null;
    bool startMove = false;
    bool collided = false;
    bool playedHorn = false;
    VechilesMeshEnabler vechilesMeshEnabler;

    private void OnEnable()
    {
        vechilesMeshEnabler = gameObject.GetComponent<VechilesMeshEnabler>();
        // Clears velocity and unfreezes Y so a reused vehicle can settle onto the road again;
        // OnCollisionEnter reapplies the freeze.
        rigidbody.velocity = Vector3.zero;
        rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
        playedHorn = false;
        startMove = false;
    }
    private void OnDisable()
    {
        startMove = false;
        collided = false;
        playedHorn = false;
    }

    private void Update()
    {
        if (GameManager.isGameOver)
            return;

        if (transform.position.z - player.position.z < 100f)
        {
            startMove = true;
        }
        float diff = transform.position.z - player.transform.position.z;
        int playerX = (int)player.transform.position.x;

        // Player x is snapped to a lane of 3 or -3: x = 2.7 truncates to 2 and becomes 3, while
        // anything between -1 and 1 truncates to 0 and stays 0.
        if (playerX > 0)
        {
            playerX = 3;
        }
        else if (playerX < 0)
        {
            playerX = -3;
        }

        if (diff > 0 && diff < 40f && !playedHorn)
        {
            if ((int)transform.position.x == playerX && gameObject.tag != "police_car")
            {
                AudioManager.PlayOneShot(AudioManager.AUDIO_TYPE.CAR_HORN);
            }
            else if (gameObject.tag == "police_car")
            {
                AudioManager.PlayOneShot(AudioManager.AUDIO_TYPE.POLICE_WARNING_ONE_SHOT);
            }
            // Set whenever the range is entered, even if nothing played, so each activation gets a
            // single check.
            playedHorn = true;
        }
    }

    void FixedUpdate()
    {
        if (GameManager.isGameOver)
            return;

        if (!GameManager.isGameRunning)
        {
            carSpeed = 0;
        }

        else if (GameManager.headphone_active)
        {
            carSpeed = 0;
        }
        else
        {
            carSpeed = CAR_SPEED;
        }


        if (!startMove || rigidbody == null)
        {

            return;
        }

        if (collided)
        {
            // After a frontal hit only gravity remains as velocity, so the vehicle stops moving
            // forward.
            rigidbody.velocity = Physics.gravity;
            return;
        }

        Vector3 velocityChange = (transform.forward * carSpeed);
        velocityChange.y = Physics.gravity.y;
        // The change is the gap between target and current velocity: target 30 and current 10 on
        // an axis gives 20, clamped to 0.5, so speed builds gradually.
        velocityChange -= rigidbody.velocity;
        velocityChange.x = Mathf.Clamp(velocityChange.x, -0.5f, 0.5f);
        velocityChange.y = Mathf.Clamp(velocityChange.y, -0.5f, 0.5f);
        velocityChange.z = Mathf.Clamp(velocityChange.z, -0.5f, 0.5f);

        rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "player")
        {
            ContactPoint contact = collision.contacts[0];
            Vector3 collisionNormal = contact.normal;

            // Counts the hit only when the contact normal has a z component and a y component that
            // is not positive.
            if (Mathf.Abs(collisionNormal.z) > 0 && collisionNormal.y <= 0)
            {
                collided = true;
            }
        }

        if (collision.gameObject.tag == "bridge" || collision.gameObject.tag == "ground" || collision.gameObject.tag == "crossing" || collision.gameObject.tag == "tunnel")
        {
            rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
            if (vechilesMeshEnabler != null)
            {
                vechilesMeshEnabler.bottomCollider.enabled = false;
            }
        }

    }
}
