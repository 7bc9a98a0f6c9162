/*
 * Each time a vehicle is enabled, turns its bottom collider back on and checks every half second
 * whether the player is more than 15 units past it; once so, it removes the movement script, stops
 * the body and deactivates the vehicle.
 */
using UnityEngine;
using System.Collections;

public class VechilesMeshEnabler : MonoBehaviour
{
    public static Transform player;
    public BoxCollider bottomCollider;

    static WaitForSeconds DISABLE_WAIT = new WaitForSeconds(0.5f);

    void OnEnable()
    {
        // Needed on reuse because VehicleMovementScript switches this collider off on road
        // contact.
        bottomCollider.enabled = true;
        StartCoroutine("CheckForDisable");
    }

    IEnumerator CheckForDisable()
    {
        while (true)
        {
            if ((player.transform.position.z - transform.position.z) > 15f)
            {
                DisableMovingVehicleScript();

                if (rigidbody != null)
                {
                    rigidbody.velocity = Vector3.zero;
                }
                gameObject.SetActive(false);
                StopCoroutine("CheckForDisable");
                break;
            }
            yield return DISABLE_WAIT;
        }
    }

    void DisableMovingVehicleScript()
    {
        VehicleMovementScript vecScript = gameObject.GetComponent<VehicleMovementScript>();

        if (vecScript != null)
        {
            Destroy(vecScript);
        }

    }
}
