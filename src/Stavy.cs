/*
 * Drives the stomach meter. Start sets GameControl's hungerMin to 75% of hungerMax, or 50% when a
 * boss is forced. While hunger is set, FixedUpdate eases the liquid fill, picks sprites from the
 * hungerMin/hungerMax ratio and sets the Hunger, Victory and Dead animator states. With end set,
 * the player is never looked up or checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stavy : MonoBehaviour
{
    private GameControl gc;

    public bool hunger;
    public Sprite stomachFull;
    public Sprite stomachMid;
    public Sprite stomachEmpty;

    public Sprite stomachFullLiquid;
    public Sprite stomachMidLiquid;
    public Sprite stomachEmptyLiquid;

    private Image stomach;
    private Image stomachLiquid;
    private float hungerPct;

    private Hrac hrac;
    public bool end;
    private Animator anim;

    void Start()
    {
        stomachLiquid = GetComponent<Image>();
        gc = GameControl.control;
        stomach = gameObject.transform.parent.GetComponent<Image>();
        if (!end)
        {
            hrac = GameObject.Find("Player").GetComponent<Hrac>();
        }
        anim = GetComponentInParent<Animator>();
        if (gc.spawnEnemies != null)
        {
            if (!gc.spawnEnemies.bossNow)
            {
                gc.hungerMin = gc.hungerMax * 0.75f;
            }
            else
            {
                gc.hungerMin = gc.hungerMax * 0.5f;
            }
        }
        else
        {
            gc.hungerMin = gc.hungerMax * 0.75f;
        }
    }

    void FixedUpdate()
    {
        if (hunger)
        {
            // The fill rises while below 0.9 - ratio and falls while above 1 - ratio, at 0.2 per
            // second (deltaTime is the fixed step here). With hungerMin 75 of 100 the ratio is
            // 0.75, and the fill settles between 0.15 and 0.25.
            hungerPct = gc.hungerMin / gc.hungerMax;
            if (stomachLiquid.fillAmount < 0.9f - hungerPct)
            {
                stomachLiquid.fillAmount += Time.deltaTime / 5f;
            }
            else if (stomachLiquid.fillAmount > 1 - hungerPct)
            {
                stomachLiquid.fillAmount -= Time.deltaTime / 5f;
            }


            // Ratios up to 0.4 show the full stomach, up to 0.7 the mid one, and above that the
            // empty one.
            if (hungerPct <= 0.4f)
            {
                stomach.sprite = stomachFull;
                stomachLiquid.sprite = stomachFullLiquid;
            }
            else if (hungerPct <= 0.7f)
            {
                stomach.sprite = stomachMid;
                stomachLiquid.sprite = stomachMidLiquid;
            }
            else if (hungerPct > 0.7f)
            {
                stomach.sprite = stomachEmpty;
                stomachLiquid.sprite = stomachEmptyLiquid;
            }

            if (hungerPct == 0)
            {
                anim.SetTrigger("Victory");
            }
            else if (gc.hungerMin <= 5 || gc.hungerMax - gc.hungerMin < 5)
            {
                anim.SetBool("Hunger", true);
            }
            else
            {
                anim.SetBool("Hunger", false);
            }
            if (!end)
            {
                // A dead flag with health left counts as a win; with no health left it counts as
                // death.
                if (hrac.dead)
                {
                    if (hrac.health > 0)
                    {
                        anim.SetTrigger("Victory");
                    }
                    else if (hrac.health <= 0)
                    {
                        anim.SetBool("Dead", true);
                    }
                }
            }
        }
    }
}
