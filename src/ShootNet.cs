/*
 * Spawns a net at the player when the player jumps within distance. Regular enemies fire only
 * while standing still; bosses, which need more than 1 health, stop their movement and slow their
 * animation before firing. The once flag allows one shot until it is re-armed, which needs
 * continuesShoting: regular enemies re-arm when the player is out of range, and bosses when the
 * player lands within range.
 */
using UnityEngine;

public class ShootNet : MonoBehaviour
{

    Transform player;
    Hrac hrac;
    DamageHandler dh;
    public GameObject net;
    Pohyb pohyb;
    public bool boss;
    public float distance = 3f;
    bool once = true;
    public bool continuesShoting = true;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        hrac = player.GetComponent<Hrac>();
        dh = GetComponent<DamageHandler>();
        pohyb = GetComponent<Pohyb>();
        
    }

    void FixedUpdate()
    {

        if(!boss)
        {
            if (Vector3.Distance(transform.position, player.position) < distance && dh.health > 0)
            {

                if (once && pohyb.speed == 0 && hrac.jumping && dh.inScreen)
                {
                    once = false;
                    ShootNow();
                }

            }
            else if(continuesShoting)
            {
                once = true;
            }
        }
        else
        {
            if (Vector3.Distance(transform.position, player.position) < distance && dh.health > 1)
            {

                if (once && hrac.jumping && dh.inScreen && !dh.inPlayerBack)
                {
                    once = false;

                    // Nothing in this class turns movement back on or restores the animation
                    // speed.
                    dh.pohyb.enabled = false;
                    dh.animace.speed = 0.1f;

                    ShootNow();
                }

                if (hrac.grounded && continuesShoting)
                {
                once = true;
                }

            }

        }


    }

    void ShootNow()
    {
        GameObject netShot = Instantiate(net, transform.position, Quaternion.identity);
        netShot.transform.position = new Vector3(netShot.transform.position.x + 0.1f, netShot.transform.position.y, netShot.transform.position.z - 5f);
        // The force is fixed up and to the right, whichever way the shooter faces.
        netShot.GetComponent<Rigidbody2D>().AddForce(new Vector2(200, 300));


        // Within 2.3 units, the net's Trap gets netForce set.
        if (Vector3.Distance(transform.position, player.position) < 2.3f)
        {
            netShot.GetComponent<Trap>().netForce = true;
        }
    }

}
