/*
 * Drives one character in a finale cutscene, with the prince and end flags choosing its role. The
 * first contact with the Hero either spawns a love object and later sends the character running,
 * or, in the end scene, flips a non-prince or freezes the prince and shows a speech bubble. The
 * prince's path then runs Victory, Hunger and Finished through timed Invoke calls; Finished resets
 * GameControl progress, saves and reloads the main scene. Leaving a Menu trigger as the prince
 * instead fades out and loads the village scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class FinaleRun : MonoBehaviour {

    public GameObject love;
    public bool prince;
    GameObject fade;
    public bool end;
    /// <summary>
    /// Cleared on the first Hero contact and never set again, so the collision reaction happens
    /// only once.
    /// </summary>
    bool once = true;

    void Start () {
        // Hunger and OnTriggerExit2D both use this shared fade object, so they rely on Start
        // having run first.
        fade = GameControl.control.startingFade;

        if (end && !prince) {
            GetComponent<Animator>().speed = 10;
            // Invoke looks methods up by name string, so renaming Stop or the other invoked
            // methods breaks these calls without a compile error.
            Invoke("Stop", 2.1f);
        }
	}

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Hero" && once) {
            once = false;
            if (!end) {
                if (!prince) {
                    GameObject loving = Instantiate(love, transform.position, transform.rotation);
                    // Example: from a position of (5, 2), the love object is moved to (4.7, 2.5).
                    loving.transform.position = new Vector2(transform.position.x - .3f, transform.position.y + .5f);
                }
                Invoke("RunToVillage", 2.4f);
            }
            else {
                if (prince) {
                    GetComponent<Pohyb>().enabled = false;
                    GetComponent<Animator>().speed = .1f;
                    if (GameControl.control.en) {
                        GameControl.control.Bubble(-120f, 40f, "Where is everyone?!", false, false, false);
                    }
                    else if (GameControl.control.cz) {
                        GameControl.control.Bubble(-120f, 40f, "Kde jsou vsichni?!", false, false, false);
                    }
                    Invoke("Victory", 3f);
                }
                else {
                    TurnAround();
                }
            }
        }
    }

    void Victory () {
        GameControl.control.hungerGO.SetActive(true);
        // Example: a hungerMax of 100 gives a hungerMin of 70.
        GameControl.control.hungerMin = GameControl.control.hungerMax * .7f;
        GameControl.control.hungerGO.GetComponentInChildren<Animator>().SetBool("Finale", true);
        Invoke("Hunger", .05f);
        Invoke("Finished", 5);
    }

    void Stop () {
        GetComponent<Pohyb>().enabled = false;
        GetComponent<Animator>().speed = 1;
    }

    void Hunger () {
        // Runs 0.05 s after Victory, so 70 becomes 70 - 99999 = -99929.
        GameControl.control.hungerMin = GameControl.control.hungerMin - 99999;

        fade.GetComponent<FadeInOut>().fadein = true;
        fade.GetComponent<FadeInOut>().fadeout = false;
        fade.SetActive(true);
    }

    void RunToVillage () {
        if (prince) {
            GetComponent<Animator>().speed = 1;
            TurnAround();
        }
        else {
            GetComponent<Animator>().speed = 10;
        }
        GetComponent<Pohyb>().enabled = true;
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.tag == "Menu" && prince) {
            fade.GetComponent<FadeInOut>().fadein = true;
            fade.GetComponent<FadeInOut>().fadeout = false;
            fade.SetActive(true);
            Invoke("ToVillage", 1.5f);
        }
    }

    void TurnAround () {
        Vector3 newScale = transform.localScale;
        // Negating x mirrors the sprite, and a second call restores the original facing.
        newScale.x = newScale.x * -1;
        transform.localScale = newScale;
    }

    void ToVillage () {
        SceneManager.LoadScene("FinaleVillage");
    }

    void Finished() {
        GameControl.control.finale = false;
        GameControl.control.finished = true;
        GameControl.control.firstFinish = true;
        // Both golden ghost counters are zeroed before Save, so the saved state holds zero.
        GameControl.control.goldenGhosts = 0;
        GameControl.control.goldenGhostsNew = 0;
        GameControl.control.Save();
        SceneManager.LoadScene("Scena");
    }
}
