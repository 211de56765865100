using UnityEngine;

/// <summary>
/// A magic shield, child of a buffed enemy: while it is there the enemy's DamageHandler has
/// magicShield set, and the first hit breaks it.
/// </summary>
public class EffectShield : MonoBehaviour
{
    void Awake()
    {
        GetComponentInParent<DamageHandler>().magicShield = true;
    }

    public void Destroy()
    {
        GetComponentInParent<DamageHandler>().magicShield = false;
        Destroy(gameObject);
    }
}
