/*
 * Stuns the Hrac above this object for destroy seconds. Start flags it stunned and trapped, with a
 * red label in the active language and zero trapped velocity, then schedules Destroy. Destroy
 * hands the ending to a DamageHandler on this object or its parents if there is one, otherwise
 * clears the flags itself, and then removes the stun object.
 */
using UnityEngine;

public class Stun : MonoBehaviour
{
    private Hrac hrac;
    private DamageHandler dh;
    public float destroy = 2.0f;

    void Start()
    {
        hrac = GetComponentInParent<Hrac>();
        dh = GetComponentInParent<DamageHandler>();
        if (hrac != null)
        {
            hrac.stunned = true;
            hrac.trapped = true;
            if (GameControl.control.en)
            {
                hrac.trapText = "Stunned";
            }
            else if (GameControl.control.cz)
            {
                hrac.trapText = "Omraceny";
            }
            hrac.trapColor = new Color(1f, 0f, 0f, 1f);
            hrac.trappedVelocity = new Vector2(0f, 0f);
        }

        Invoke("Destroy", destroy);     
    }

    void Destroy()
    {
        if(dh != null)
        {
            dh.Stun();
        }
        else if (hrac != null)
        {
            hrac.stunned = false;
            hrac.trapped = false;
        }
        
        // The one-argument call resolves to Object.Destroy, not to this method.
        Destroy(this.gameObject);
    }
}
