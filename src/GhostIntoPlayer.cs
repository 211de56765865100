/*
 * Moves a ghost toward the object tagged Player and turns it to face that object. When it comes
 * within 0.1 units, it updates GameControl's ghost counts, plays a sound, spawns the hit effect
 * and destroys itself. Golden ghosts get a random colour, and the one that brings their count to
 * zero triggers the Finale component's ending.
 */
using UnityEngine;

public class GhostIntoPlayer : MonoBehaviour
{
    Transform hrac;
    GameControl gc;
    float speed;
    bool runfree = true;

    public bool golden;

    public GameObject hit;
    public float rotSpeed = 90f;

    bool once = true;
    void Start()
    {
        hrac = GameObject.FindGameObjectWithTag("Player").transform;
        gc = GameControl.control;
        // The int overload excludes the upper bound, so speed starts at 2 or 3 units per second
        // and then rises by 0.002 each physics step.
        speed = Random.Range(2, 4);//s novou kameru lepsi tyhle hodnoty 2,4, stare 0,1

        if (golden)
        {
            Color[] colors = new Color[7];
            colors[0] = new Color(.5137255f, 1f, .5686275f);
            colors[1] = new Color(1f, 0, 0);// reds
            colors[2] = new Color(1f, 1f, .5137255f);
            colors[3] = new Color(1f, .68235296f, 0);
            colors[4] = new Color(1f, 1f, 0);
            colors[5] = new Color(1f, .5137255f, .5137255f);
            colors[6] = new Color(.5137255f, .81960785f, 1f);
            GetComponentInChildren<SpriteRenderer>().color =  colors[Random.Range(0,colors.Length)];
        }
    }

    void FixedUpdate()
    {
        if (Vector3.Distance(transform.position, hrac.position) < .1f)
        {
            if (!golden)
            {
                gc.ghosts--;
                gc.ghostsCatched++;
                gc.sourceSound.PlayOneShot(gc.sounds[8], .5f * gc.soundsVol);
            }
            else
            {
                gc.goldenGhosts--;
                if (gc.goldenGhosts == 0)
                {
                    gc.goldenGhostsNew = 0;
                    hrac.GetComponent<Finale>().Poof();
                    hrac.GetComponent<Finale>().lastGhost.SetActive(true);
                    gc.sourceSound.PlayOneShot(gc.sounds[0], gc.soundsVol);
                }
                else
                {
                    gc.sourceSound.PlayOneShot(gc.sounds[1], .5f * gc.soundsVol);
                }
            }
            Instantiate(hit, hrac.position - new Vector3(0f, 0f, .1f), hrac.rotation);
            Destroy(this.gameObject);
        }
        else
        {
            if (once)
            {
                // The first step that sees goldenGhostsNew above zero pauses movement for 5
                // seconds, or 2 in the finale, until RunFreeNow ends the pause; once makes this
                // happen a single time.
                if (gc.goldenGhostsNew > 0)//aby ghosti presli na stezejni misi pouze behem levelu
                {
                    once = false;
                    runfree = false;
                    if (!gc.finale)
                    {
                        Invoke("RunFreeNow", 5f);
                    }
                    else
                    {
                        Invoke("RunFreeNow", 2f);
                    }
                }
            }
            if (runfree)
            {
                transform.position = Vector3.MoveTowards(transform.position, hrac.position, Time.deltaTime * speed);
                speed += .002f;
            }
        }

        Vector3 vectorToTarget = hrac.position - transform.position;
        vectorToTarget.Normalize();

        // Subtracting 90 degrees aims the sprite's up axis at the player, and RotateTowards limits
        // turning to rotSpeed degrees per second.
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 90f;
        Quaternion q = Quaternion.Euler(0, 0, angle);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, q, rotSpeed * Time.deltaTime);
    }

    void RunFreeNow()
    {
        runfree = true;
    }
}
