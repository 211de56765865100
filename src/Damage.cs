using UnityEngine;

/// <summary>
/// What an "EnemyUtok" collider does to the player: damage in hearts and the knockback force
/// (hitPowerX, hitPowerY) that Hrac adds. A spear also arms the player's Deflect.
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

    /// <summary>
    /// A spear that meets the player's attack arms Deflect, as EffectArrow does for arrows, within
    /// the spear's limits in Hrac: 30 without the upgrade, 40 at any state.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        SkillList deflect = GameControl.control.skillsList[6];
        if (name == "Spear" && (coll.tag == "Utok" || coll.tag == "UtokUp" || coll.tag == "UtokDown") && deflect.skillActive && ((deflect.skillF >= 30 && !deflect.skillUpgrade) || deflect.skillF >= 40))
        {
            GameControl.control.player.projectileRelfected = true;
        }
    }
}
