using UnityEngine;

/// <summary>
/// A net or trap: the player who touches it is trapped (held at trappedVelocity, the trap text
/// shown) until the trap's DamageHandler is broken. A net (with a Rigidbody2D) sticks to the caught
/// player, and one shot from close by (netForce) drags the player back; a net that misses lies on
/// the ground as a trap. Disabled on victory, which frees the player.
/// </summary>
public class Trap : MonoBehaviour
{
    public bool netForce;

    Hrac hrac;
    DamageHandler dh;
    Rigidbody2D rb;
    bool caught;

    void Awake()
    {
        hrac = GameObject.FindGameObjectWithTag("Player").GetComponent<Hrac>();
        dh = GetComponent<DamageHandler>();
        rb = GetComponent<Rigidbody2D>();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (caught || (dh != null && dh.dead))
        {
            return;
        }
        if (coll.tag == "Ground" && rb != null && rb.velocity.y < 0)
        {
            rb.velocity = new Vector2(0, 0);
            rb.isKinematic = true;
        }
        if (coll.tag == "Player" && !hrac.dead)
        {
            caught = true;
            hrac.trapped = true;
            hrac.trappedVelocity = netForce ? new Vector2(0.3f, 0) : new Vector2(0, 0);
            // A stun leaves its own text behind (Stun), so the trap sets its text each time.
            hrac.trapText = GameControl.control.cz ? "Lapeny" : "Trapped";
            if (rb != null)
            {
                rb.velocity = new Vector2(0, 0);
                rb.isKinematic = true;
                transform.SetParent(hrac.transform);
            }
        }
    }

    void FixedUpdate()
    {
        if (caught && dh != null && dh.dead)
        {
            Free();
        }
    }

    void OnDisable()
    {
        if (caught)
        {
            Free();
        }
    }

    void Free()
    {
        caught = false;
        hrac.trapped = false;
        if (rb != null)
        {
            transform.SetParent(null);
            Destroy(gameObject, 1f);
        }
    }
}
