using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A thing that falls off an enemy: a weapon, shield, helmet or fruit. poz is the depth DamageHandler
/// gives a dropped weapon; kolikOvoce is how many fruit it is worth. Once off its carrier (no
/// parent) it lies where it lands and goes after 5 s; a fruit (with Fruit) or a key is collected
/// when the player reaches it.
/// </summary>
public class WeaponFallOff : MonoBehaviour
{
    public float poz = -9f;
    public int kolikOvoce = 1;

    Hrac hrac;
    Rigidbody2D rb;
    bool dropped;

    void Start()
    {
        hrac = GameObject.FindGameObjectWithTag("Player").GetComponent<Hrac>();
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (transform.parent != null)
        {
            return;
        }
        if (!dropped)
        {
            dropped = true;
            Destroy(gameObject, 5f);
        }
        Fruit fruit = GetComponent<Fruit>();
        if (Vector2.Distance(transform.position, hrac.transform.position) < 0.7f)
        {
            if (fruit != null)
            {
                Collect(fruit.fruitID);
            }
            else if (name == "Key(Clone)")
            {
                // A key opens one locked chest (DamageHandler).
                GameControl.control.keys++;
                enabled = false;
                Destroy(gameObject);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground" && rb != null)
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }

    /// <summary>
    /// Adds the fruit to fruitList (a new entry named after its sprite), to fruits, and to the "Get"
    /// quest counter fruit2 when the kind matches.
    /// </summary>
    void Collect(int id)
    {
        GameControl gc = GameControl.control;
        enabled = false;
        bool found = false;
        for (int i = 0; i < gc.fruitList.Count; i++)
        {
            if (gc.fruitList[i].fruitID == id)
            {
                gc.fruitList[i].fruitCount += kolikOvoce;
                found = true;
            }
        }
        if (!found)
        {
            gc.fruitList.Add(new FruitsList(gc.fruitsSprite[id].name, id, kolikOvoce));
        }
        gc.fruits += kolikOvoce;
        if (gc.fruit2[0] == id)
        {
            gc.fruit2[1] += kolikOvoce;
        }
        hrac.TextCanvasWide();
        gc.textCanvas.GetComponentInChildren<Text>().text = "+" + kolikOvoce;
        Destroy(gameObject);
    }
}
