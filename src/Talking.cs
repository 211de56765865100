/*
 * When there is at least one golden ghost and every one held is new, shows a speech bubble in
 * English or Czech urging the player to catch more.
 */
using UnityEngine;

public class Talking : MonoBehaviour
{
    GameControl gc;

    void Start()
    {
        gc = GameControl.control;
        if (gc.goldenGhostsNew > 0 && (gc.goldenGhosts - gc.goldenGhostsNew) == 0)
        {
            if (gc.en)
            {
                gc.Bubble(-240, 40, "This is a powerful ghost..\nGet just a few more!", false, false, false);
            }
            else if (gc.cz)
            {
                gc.Bubble(-240, 40, "Tohle je velmi mocna duse..\nChyt jich este nekolik!", false, false, false);
            }
        }
    }
}
