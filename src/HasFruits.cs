/*
 * On waking, gives this object a 15 percent chance to carry a small fruit child, but only once the
 * main quest has started.
 */
using UnityEngine;

public class HasFruits : MonoBehaviour
{
    int random;
    public GameObject prefabFruit;

    public int[] onlyFruitsID;
    private void Awake()
    {
        // A value from 1 to 100, so the values up to 15 give 15 chances in 100.
        random = Random.Range(1, 101);
        if (random <= 15 && GameControl.control.mainQuest>=1)//aby se nezobrazovaly pred kvestem
        {
            GameObject fruit = Instantiate(prefabFruit, transform.position, transform.rotation);
            // Moves the fruit slightly toward the camera along z, so it draws over the parent's
            // label.
            fruit.transform.position = new Vector3(fruit.transform.position.x, fruit.transform.position.y, fruit.transform.position.z - .00005f); //pokud bude prekryvat popisek
            fruit.transform.SetParent(this.transform);
            // The fruit gets one tenth of the parent's scale.
            fruit.transform.localScale = this.transform.localScale/10; //je mensi, protoze se nachazi na npc
            fruit.GetComponent<Fruit>().onlyFruitsID = onlyFruitsID;
            fruit.GetComponent<Fruit>().attackable = true;
            fruit.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0.92f);
        }
    }
}
