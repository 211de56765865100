/*
 * Drives a jar that fills as golden ghosts fly into it. Start reads the stored and new
 * golden-ghost counts from GameControl.control and sets the starting fill, label and lid.
 * FixedUpdate then spawns one ghost per physics step above the jar, and OnCollisionEnter2D counts
 * each Animal-tagged object that arrives and starts the fill. Each ghost is worth a tenth of the
 * fill amount. When the expected arrivals count down to zero, FixedUpdate closes the lid, may show
 * a bubble and zeroes goldenGhostsNew.
 */
using UnityEngine.UI;
using UnityEngine;

public class GhostFilled : MonoBehaviour
{
    Image image; //jar
    bool fillnow;

    public Animator jarGhost;
    public GameObject viko;

    /// <summary>
    /// Fill target at one tenth per ghost; the fill animation stops once image.fillAmount reaches
    /// it.
    /// </summary>
    float soucetGhostu; //pri nalezeni goldu pro prepocet poctu nalezenych ghostu
    int celkemGhostu;
    int celkemGoldGhostu;
    /// <summary>
    /// Arrivals still awaited: starts at the spawn count and drops by one on each collision.
    /// </summary>
    int koliknarazilo;

    public GameObject ghost;

    GameControl gc;

    public Text text;
    /// <summary>
    /// Ghosts that have hit the jar so far in this run.
    /// </summary>
    int pricitadlo;

    public Text neniRecord;

    void OnEnable()
    {
        jarGhost.SetBool("Golden", true);
    }

    void Start()
    {
        gc = GameControl.control;
        jarGhost.SetBool("Golden", true);
        image = GetComponentInChildren<Image>();
        celkemGoldGhostu = gc.goldenGhosts;
        soucetGhostu = gc.goldenGhosts / 10f;
        celkemGhostu = gc.goldenGhostsNew;
        koliknarazilo = celkemGhostu;
        if (!gc.finished)//aby se jar neprepsal po finishi
        {
            if (celkemGhostu == 0)
            {
                viko.SetActive(true);
            }
            // Example: goldenGhosts 7 with 3 new gives fill 0.4 and label 4, the count before this
            // run; celkemGoldGhostu then also holds 4 for the threshold check in FixedUpdate.
            image.fillAmount = soucetGhostu - gc.goldenGhostsNew / 10f;
            celkemGoldGhostu -= gc.goldenGhostsNew;
            text.text = "" + (gc.goldenGhosts - gc.goldenGhostsNew);
        }
        else
        {
            // Finished and not beaten: the jar shows the stored count, and this run's count is
            // moved to goldenGhostsNewPomocna and then zeroed, so FixedUpdate clears its spawn
            // queue instead of spawning.
            if (gc.goldenGhosts >= gc.goldenGhostsNew)//pro uplne prvni finish
            {
                if (gc.goldenGhostsNew > 0 && !gc.firstFinish)
                {
                    gc.Reward(-1, 0, -1, -1);
                    neniRecord.gameObject.SetActive(true);
                    if (gc.en)
                    {
                        string dusi = "souls";
                        // Exactly one ghost takes the singular word.
                        if (gc.goldenGhostsNew == 1)
                        {
                            dusi = "soul";
                        }
                        neniRecord.text = "You got only <color=#fff>" + gc.goldenGhostsNew + "</color> " + dusi;
                    }
                    else if (gc.cz)
                    {
                        string dusi = "duse";
                        if (gc.goldenGhostsNew == 1)
                        {
                            dusi = "dusi";
                        }
                        neniRecord.text = "Chytil si pouze <color=#fff>" + gc.goldenGhostsNew + "</color> " + dusi;
                    }
                }
                viko.SetActive(true);
                image.fillAmount = gc.goldenGhosts / 10f;
                text.text = "" + gc.goldenGhosts;
                if (gc.finished)
                {
                    gc.goldenGhostsNewPomocna = gc.goldenGhostsNew;
                    gc.goldenGhostsNew = 0;
                }
            }
            else
            {
                // A new record: the jar fills up to the run's count.
                soucetGhostu = gc.goldenGhostsNew / 10f;
                image.fillAmount = 0;
                text.text = "" + 0;
            }

        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Animal")
        {
            gc.sourceSound.PlayOneShot(gc.sounds[8], .5f * gc.soundsVol);
            pricitadlo++;
            koliknarazilo--;
            fillnow = true;
            GameObject poof = Instantiate(gc.poof);
            poof.transform.position = new Vector3(transform.position.x, transform.position.y, -9.1f);
            Destroy(coll.gameObject);
            if (!gc.finished)
            {
                text.text = "" + (gc.goldenGhosts - gc.goldenGhostsNew + pricitadlo);
            }
            else
            {
                text.text = "" + pricitadlo;
                // After finishing, the label counts from zero and the stored count takes this
                // run's value.
                gc.goldenGhosts = gc.goldenGhostsNew;
            }
        }
    }

    private void FixedUpdate()
    {
        if (celkemGhostu > 0)
        {
            if (gc.finished && gc.goldenGhosts >= gc.goldenGhostsNew)
            {
                celkemGhostu = 0;
                return;
            }
            else
            {
                celkemGhostu--;
                gc.ghostStillFlying = true;
                GameObject ghosto = Instantiate(ghost);
                // Ghosts stack 2 units apart from 6 units above the jar, so the first one spawned
                // is highest; the one spawned while one is still to come uses lastGhostColor.
                ghosto.transform.position = new Vector3(transform.position.x, transform.position.y + 6f + (2f * celkemGhostu), -9.1f);
                if (celkemGhostu == 1)
                {
                    ghosto.GetComponent<SpriteRenderer>().color = gc.colors[gc.lastGhostColor];
                }
                else
                {
                    ghosto.GetComponent<SpriteRenderer>().color = gc.colors[Random.Range(0, gc.colors.Length)];
                }
            }
        }
        if (fillnow)
        {
            if (koliknarazilo <= 0)
            {
                gc.ghostStillFlying = false;
                viko.SetActive(true);
                // The bubble shows only when the count before this run, celkemGoldGhostu, is below
                // 8 and this run alone brought 8 or more.
                if (celkemGoldGhostu < 8 && gc.goldenGhostsNew >= 8)
                {
                    if (gc.en)
                    {
                        gc.Bubble(0, 0, "Wow you collected <color=#ff9900>" + gc.goldenGhostsNew + " souls</color>\n\n<color=#00ff99>Insane!!\nI lost the bet..</color>\n\nCan you push it even further?\n", true, true, false);
                    }
                    else if (gc.cz)
                    {
                        gc.Bubble(0, 0, "Wow tys nasbiral <color=#ff9900>" + gc.goldenGhostsNew + " dusi</color>\n\n<color=#00ff99>Nemozny!!\nProhral sem sazku..</color>\n\nDokazes udelat este vic?\n", true, true, false);
                    }
                }
                gc.goldenGhostsNew = 0;
                // 999 keeps this block from running again while the fill is still animating.
                koliknarazilo = 999;
            }
            if (image.fillAmount < soucetGhostu)
            {
                // Grows by a fifth of the step time, so one ghost's tenth takes half a second and
                // a full jar five seconds; the last step can pass the target slightly.
                image.fillAmount += Time.deltaTime / 5;
            }
            else
            {
                fillnow = false;
            }
        }
    }


}
