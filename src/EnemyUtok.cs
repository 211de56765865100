using System.Collections;
using UnityEngine;

/// <summary>
/// The enemy's attack. While enabled, attackDelay counts down; at 0 the enemy strikes at the player
/// in front of it (the side it faces: +x at a positive x scale, the other way once DamageHandler
/// has turned it half round). A melee enemy hides its weapon and shows its utok damage collider for
/// attackTime; a ranged one (ranged set) holds the projectile for castTime (rangedFire, and the
/// DamageHandler's casting) and then lets it fly. Then attackDelay = attackCD.
/// </summary>
public class EnemyUtok : MonoBehaviour
{
    public float attackDelay = 1f;
    public float attackCD = 2f;
    public GameObject utok;
    public float attackTime = 0.3f;
    public GameObject ranged;
    public float castTime = 0.5f;
    public bool rangedFire;
    public bool damageReset;
    public GameObject prefabEffect;

    DamageHandler dh;
    Animator animace;
    Transform hrac;
    bool weaponHidden;

    void Awake()
    {
        dh = GetComponent<DamageHandler>();
        animace = GetComponent<Animator>();
        hrac = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void FixedUpdate()
    {
        // A hit restarts the wait.
        if (damageReset)
        {
            damageReset = false;
            attackDelay = attackCD;
        }
        if (rangedFire)
        {
            return;
        }
        attackDelay -= Time.deltaTime;
        if (attackDelay <= 0 && (hrac.position.x - transform.position.x) * transform.localScale.x * (transform.rotation * new Vector3(1, 0, 0)).x > 0)
        {
            attackDelay = attackCD;
            if (animace != null)
            {
                animace.SetTrigger("Attack");
            }
            if (ranged != null)
            {
                StartCoroutine(Fire());
            }
            else
            {
                if (dh != null && dh.weapon != null && dh.weapon.activeSelf)
                {
                    dh.weapon.SetActive(false);
                    weaponHidden = true;
                }
                if (utok != null)
                {
                    utok.SetActive(true);
                }
                Invoke("WeaponVisible", attackTime);
            }
        }
    }

    /// <summary>
    /// The projectile is a child of the enemy while cast; a projectile hit (DamageHandler) or the
    /// enemy's death cancels the cast, otherwise it flies. The shot runs to its end even when the
    /// attack is disabled meanwhile.
    /// </summary>
    IEnumerator Fire()
    {
        rangedFire = true;
        GameObject go = Instantiate(ranged, transform.position, Quaternion.identity);
        go.transform.SetParent(transform);
        go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
        EffectArrow ea = go.GetComponent<EffectArrow>();
        ea.casting = true;
        if (dh != null)
        {
            dh.casting = true;
        }
        yield return new WaitForSeconds(castTime);
        if (dh != null)
        {
            dh.casting = false;
        }
        if (ea != null && ea.casting)
        {
            if (dh != null && dh.dead)
            {
                ea.CancelCasting();
            }
            else
            {
                ea.Shoot();
            }
        }
        rangedFire = false;
    }

    /// <summary>
    /// Ends a melee strike: the damage collider goes and the weapon shows again.
    /// </summary>
    public void WeaponVisible()
    {
        CancelInvoke("WeaponVisible");
        if (utok != null)
        {
            utok.SetActive(false);
        }
        if (weaponHidden && dh != null && dh.weapon != null)
        {
            dh.weapon.SetActive(true);
        }
        weaponHidden = false;
    }

    void OnDisable()
    {
        WeaponVisible();
    }
}
