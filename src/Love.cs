using UnityEngine;

public class Love : MonoBehaviour {

    private Transform player;
    private DamageHandler dh;
    public GameObject love;
    private Pohyb pohyb;

    public float distance = 3;
    private bool once = true;
    public bool continuesLoving = true; // Ze zacne dychat po odchodu a znovu se setkani.
    public bool boss = false;

    void Start () {

        // Needs an object tagged Player to exist at Start.
        player = GameObject.FindGameObjectWithTag ("Player").transform;
        dh = GetComponent<DamageHandler>();
        pohyb = GetComponent<Pohyb>();
    }

    void FixedUpdate () {

        // The player must be within distance, 3 by default, and this enemy must have health left.
        if (Vector3.Distance (transform.position, player.position) < distance && dh.health > 0) {

            if (once) {
                
                // Jen kdyz necha stat / boss
                if (pohyb.speed == 0 || boss) {

                    // Jen kdyz je na obrazovce
                    if (dh.inScreen) {
                        // Once false, no more hearts appear until the player leaves range and
                        // continuesLoving resets the flag.
                        once = false; // Neukazuj vicekrat pri setreni na jednom miste.

                        GameObject heart = Instantiate(love, transform.position, Quaternion.identity);

                        // Pro lampu
                        heart.transform.position = new Vector3(heart.transform.position.x, heart.transform.position.y + 0.4f, heart.transform.position.z - 5);

                        // The heart is raised 0.4 and moved 5 toward negative z, then parented so
                        // it follows the enemy.
                        heart.transform.SetParent(transform);

                    }
                }
            }
        } else {
            // Without continuesLoving, each enemy shows the heart only once.
            if (continuesLoving) {

                // Pokud odejde/uteče, je mozno ukazat jeste jednou.
                once = true;
            }
        }
    }
}
