/*
 * Keeps a spider as a trigger until it lands, then makes it a solid, gravity-driven walker that
 * faces the same way as the player, at depth -1.5 and speed 0.4.
 */
using UnityEngine;

public class Spider : MonoBehaviour
{
    private Animator anim;
    private Rigidbody2D rb;
    private CircleCollider2D ck;
    private Pohyb pohyb;
    private GameObject hrac;
    private bool obstacle;

    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        rb = GetComponent<Rigidbody2D>();
        ck = GetComponent<CircleCollider2D>();
        pohyb = GetComponent<Pohyb>();
        hrac = GameObject.FindGameObjectWithTag("Player");
        //avoid destroy on objects before abroid;
        GetComponent<DamageHandler>().inScreen = true;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Hero" || coll.tag == "Prekazka")
        {
            //pokud je prekazka v novo instaciovane oblasti, jinak zivotni cyklus spidera konci po opusteni land
            obstacle = true;
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        // Once a hero or obstacle has been touched, obstacle stays set, so leaving the ground no
        // longer lands the spider; only leaving a hero or obstacle does.
        if(coll.tag == "Ground" &&!obstacle)
        {
            OnGround();
        }
        else if(coll.tag == "Hero" || coll.tag == "Prekazka")
        {
            OnGround();
        }
    }

    private void OnGround()
    {
        anim.SetTrigger("Grounded");
        transform.rotation = hrac.transform.rotation;
        rb.gravityScale = 1;
        ck.isTrigger = false;
        pohyb.speed = 0.4f;
        transform.position = new Vector3(transform.position.x, transform.position.y, -1.5f);
    }
}
