/*
 * Runs a final scene. At startup it spawns ghost copies in a ring. It shows two speech bubbles
 * when a Menu-tagged collider is entered and stops movement when that collider is left. On Poof it
 * swaps this object for a prince or princess that drifts away.
 */
using UnityEngine;

public class Finale : MonoBehaviour {

    public GameObject ghost;
    public GameObject prince;
    public GameObject princezna;
    public GameObject poof;
    public GameObject lastGhost;
    public GameObject questHead;

    public int ghosts = 10;

	void Start () {
        for (int i = 0; i < ghosts; i++)
        {
            // Zeroing z and renormalizing puts each ghost 15 units away in the XY plane, at a
            // random angle.
            float spawnRadius = 15f;
            Vector3 random = Random.onUnitSphere;
            random.z = 0f;
            Vector3 randomPos = random.normalized * spawnRadius;
            
            Instantiate(ghost, transform.position + randomPos, Quaternion.identity);
        }
    }

    public void  Poof()
    {

        Instantiate(poof, transform.position, transform.rotation);

        // With the default of 10 ghosts this takes the prince branch; Invoke calls by method name,
        // so renaming Prince or Princezna breaks these calls.
        if(ghosts > 8)
        {
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<Animator>().enabled = false;
            Invoke("Prince", 0.1f);
        }
        else
        {
            Invoke("Princezna", 0.1f);
        }
    }
    
    void Prince()
    {
        GameObject g = Instantiate(prince, transform.position, transform.rotation);
        // Both spawns play at a tenth of their speed and are pushed upward, the princess also to
        // the left, before this object is destroyed.
        g.GetComponent<Animator>().speed = 0.1f;
        g.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 200f));
        Destroy(gameObject);
    }

    void Princezna()
    {
        questHead.SetActive(false);

        GameObject g = Instantiate(princezna, transform.position, transform.rotation);
        g.GetComponent<Animator>().speed = 0.1f;
        g.GetComponent<Rigidbody2D>().AddForce(new Vector2(-100f, 200f));
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Menu")
        {
            if (GameControl.control.en)
            {
                GameControl.control.Bubble(-270f, 40f, "You are awsome!", false, false, false);
                GameControl.control.Bubble(-270f, 40f, "Curse is lifting!", false, false, false);
            }
            else if (GameControl.control.cz)
            {
                GameControl.control.Bubble(-270f, 40f, "Jsi uzasny!", false, false, false);
                GameControl.control.Bubble(-270f, 40f, "Kletba se zdviha!", false, false, false);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Menu")
        {
            GetComponent<Pohyb>().enabled = false;
            GetComponent<Animator>().speed = 0.1f;
        }
    }
}
