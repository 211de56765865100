/*
 * At Start, with more than one shield unlocked, gives every listed renderer the same random
 * heroSprites entry from index 22 to 21 + shieldsUnlocked.
 */
using UnityEngine;

public class Shields : MonoBehaviour
{

    GameControl gc;
    public SpriteRenderer[] sprite;

    Sprite shieldSprite;

    void Start()
    {

        gc = GameControl.control;

        if (gc.shieldsUnlocked > 1)
        {
            
            shieldSprite = gc.heroSprites[Random.Range(0, gc.shieldsUnlocked) + 22];

            for (int i = 0; i < sprite.Length; i++)
            {
                sprite[i].sprite = shieldSprite;
            }

        }


    }

}
