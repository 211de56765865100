/*
 * Forwards each trigger entry by a Hero-tagged collider to a DamageHandler, found on this object
 * or its parents if none is set.
 */
using UnityEngine;

public class SpearUp : MonoBehaviour
{
    public DamageHandler dh;

    void Start()
    {
        if(dh == null)
        {
            dh = GetComponentInParent<DamageHandler>();
        }
    }

    void OnTriggerEnter2D(Collider2D colli)
    {
        if (colli.tag == "Hero" && dh != null)
        {
            dh.SpearUp();
        }
    }
}
