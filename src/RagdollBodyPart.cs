/*
 * Zeroes a ragdoll body's velocity when it becomes dynamic while already touching non-ragdoll
 * geometry, and for one step after such a contact ends. The collision callbacks set flags, which
 * FixedUpdate reads.
 */
using UnityEngine;

public partial class RagdollBodyPart : MonoBehaviour
{
    private void Awake()
    {
        ragdollLayer = LayerMask.NameToLayer("Ragdoll");
        wasKinematic = GetComponent<Rigidbody>().isKinematic;
    }
    
    private void FixedUpdate()
    {
        if (GetComponent<Rigidbody>().isKinematic)
        {
            wasKinematic = true;
            return;
        }
        
        if (!GetComponent<Rigidbody>().isKinematic && wasKinematic)
        {
            // Decided on the first dynamic step only: if the body was touching then, its velocity
            // stays zero until a collision exit clears preventFling.
            preventFling = colliding;
        }

        if (preventFling || justExitedCollision)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        justExitedCollision = false;

        wasKinematic = GetComponent<Rigidbody>().isKinematic;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer != ragdollLayer)
        {
            colliding = true;
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.layer != ragdollLayer)
        {
            colliding = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        colliding = false;
        preventFling = false;
        if (collision.gameObject.layer != ragdollLayer)
        {
            justExitedCollision = true;
        }
    }
}
