using UnityEngine;

/// <summary>
/// What an "EnemyUtok" collider does to the player: damage in hearts and the knockback force
/// (hitPowerX, hitPowerY) that Hrac adds.
/// </summary>
public class Damage : MonoBehaviour
{
    public int damage = 1;
    public int hitPowerX = 150;
    // Enough to lift the player off the ground: landing again ends the knockback (Hrac).
    public int hitPowerY = 300;
    public bool reflected;

    /// <summary>
    /// Called by Hrac when a spear strikes the player for the first time; marks the spear as met, so
    /// later touches of the same spear do not call it again.
    /// </summary>
    public void SpearLike()
    {
        reflected = true;
    }
}
