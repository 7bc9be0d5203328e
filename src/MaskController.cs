/*
 * Moves a mask between carried and loose states. AttachToPlayer makes its body kinematic, zeroes
 * its velocity and pins it to the given point. Throw unparents it, pushes it with an impulse and
 * blocks pickup until Invoke calls BecomePickable pickupDelay seconds later.
 */
using UnityEngine;

public class MaskController : MonoBehaviour
{
    [Header("Fırlatma Ayarları")]
    // Seconds after a throw or drop before the mask can be picked up again.
    public float pickupDelay = 0.25f;

    public bool isAttached;
    public bool isPickable = true;

    private Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void AttachToPlayer(Transform point)
    {
        isAttached = true;
        rb.isKinematic = true;
        rb.linearVelocity = Vector2.zero;
        transform.parent = point;
        transform.localPosition = Vector3.zero;
    }

    public void Throw(Vector2 force)
    {
        isAttached = false;
        isPickable = false;
        transform.parent = null;
        rb.isKinematic = false;
        rb.AddForce(force, ForceMode2D.Impulse);
        // Invoke finds BecomePickable by its name, so renaming that method would leave the mask
        // unpickable after a throw.
        Invoke("BecomePickable", pickupDelay);
    }

    void BecomePickable()
    {
        isPickable = true;
    }
}
