using UnityEngine;

/// <summary>
/// An enemy projectile (arrow, fireball, magic). casting while its caster still holds it; Shoot
/// sends it straight at the player. With Deflect, the player's attack arms projectileRelfected, and
/// a deflectable one (the same kinds Hrac deflects) that reaches the armed player turns back; a
/// reflected projectile hurts the hero it reaches through that hero's DamageHandler.
/// </summary>
public class EffectArrow : MonoBehaviour
{
    public bool casting;
    public bool reflected;
    public float speed = 3f;
    public float lifeTime = 6f;

    Hrac hrac;
    Vector2 smer;
    bool glued;

    void Awake()
    {
        hrac = GameObject.FindGameObjectWithTag("Player").GetComponent<Hrac>();
    }

    public void Shoot()
    {
        casting = false;
        transform.SetParent(null);
        smer = ((Vector2)(hrac.transform.position - transform.position)).normalized;
        Destroy(gameObject, lifeTime);
    }

    public void CancelCasting()
    {
        casting = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Sticks into the player and goes a second later.
    /// </summary>
    public void ArrowGlue()
    {
        Stop();
        transform.SetParent(hrac.transform);
    }

    void Stop()
    {
        glued = true;
        GetComponent<Collider2D>().enabled = false;
        Destroy(gameObject, 1f);
    }

    void FixedUpdate()
    {
        if (!casting && !glued)
        {
            transform.position += (Vector3)(smer * speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (casting || glued)
        {
            return;
        }
        if (!reflected)
        {
            // The player's attack arms Deflect; the projectile turns back as it reaches the player,
            // where Hrac counts the deflect.
            if ((coll.tag == "Utok" || coll.tag == "UtokUp" || coll.tag == "UtokDown") && Deflectable())
            {
                hrac.projectileRelfected = true;
            }
            else if (coll.tag == "Player" && hrac.projectileRelfected && Deflectable())
            {
                reflected = true;
                smer = -smer;
            }
        }
        else if (coll.tag == "Hero" && coll.GetComponent<DamageHandler>() != null && !coll.GetComponent<DamageHandler>().dead)
        {
            DamageHandler dh = coll.GetComponent<DamageHandler>();
            dh.projectile = true;
            dh.coll = GetComponent<Collider2D>();
            dh.StartTriggerDelay();
            Stop();
        }
    }

    /// <summary>
    /// The kinds Hrac's Deflect turns: arrows always, magic and fireballs at 60 without the upgrade.
    /// </summary>
    bool Deflectable()
    {
        SkillList deflect = GameControl.control.skillsList[6];
        if (!deflect.skillActive)
        {
            return false;
        }
        return name == "Arrow(Clone)" || ((name == "Magic(Clone)" || name == "Fireball(Clone)") && deflect.skillF >= 60 && !deflect.skillUpgrade);
    }
}
