/*
 * Picks which fruit a pickup shows, either from its own candidate list or from GameControl, and
 * applies that fruit's sprite to all its renderers. When an attack hits it, the pickup is dropped
 * loose.
 */
using UnityEngine;

public class Fruit : MonoBehaviour {

    private GameControl gc;

    private Rigidbody2D rb;
    private SpriteRenderer[] sprite;

    public SpriteRenderer disabledSprite;

    public int fruitID;

    public bool attackable;

    public int[] onlyFruitsID;

    void Awake()
    {
        gc = GameControl.control;
    }

    // Use this for initialization
    void Start () {
        sprite = GetComponentsInChildren<SpriteRenderer>();

        rb = GetComponent<Rigidbody2D>();

        if(onlyFruitsID.Length > 0)
        {
            int index = Random.Range(0, onlyFruitsID.Length);
            int fruitCount = 100;

            // On half of the starts (a roll of 1..100 that is at most 50) the pick favours fruit
            // the player lacks. The first candidate missing from gc.fruitList wins; otherwise the
            // collected one with the lowest count under 100 wins, the earlier one on ties. For
            // candidates {3, 5} with counts 7 and 2 the result is 5; if every count is 100 or
            // more, the random index stays.
            if (Random.Range(1, 101) <= 50)
            {
                for (int i = 0; i < onlyFruitsID.Length; i++)
                {
                    bool notCollected = true;

                    for (int r = 0; r < gc.fruitList.Count; r++)
                    {
                        if (onlyFruitsID[i] == gc.fruitList[r].fruitID)
                        {
                            

                            if (gc.fruitList[r].fruitCount < fruitCount)
                            {
                                fruitCount = gc.fruitList[r].fruitCount;
                                index = i;
                            }
                            notCollected = false;
                            break;
                        }
                    }
                    if(notCollected)
                    {
                        index = i;
                        break;
                    }
                }
            }

            fruitID = onlyFruitsID[index];
        }
        else
        {
            // FruitID must run first, as whatFruit is read right after it.
            gc.FruitID();
            fruitID = gc.whatFruit;
        }

        for (int i = 0; i < sprite.Length; i++)
        {
            sprite[i].sprite = gc.fruitsSprite[fruitID];
        }

        if(disabledSprite != null)
        {
            disabledSprite.sprite = gc.fruitsSprite[fruitID];
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Utok" || coll.gameObject.tag == "UtokUp" || coll.gameObject.tag == "UtokDown")
        {
            if(attackable)
            {
                // Cleared first so a second hit does nothing; the fruit is then detached, moved to
                // z -9 and pushed up and left by physics.
                attackable = false;

                transform.SetParent(null);
                
                transform.position = new Vector3(transform.position.x, transform.position.y, -9f);

                rb.isKinematic = false;
                rb.AddForce(new Vector2(-50f, 50f));
                
                GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }
}
