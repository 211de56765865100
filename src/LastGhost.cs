using UnityEngine;

public class LastGhost : MonoBehaviour {

    public Transform hracka;

    float speed;
    public float rotSpeed = 90f;

    public GameObject hit;
    GameControl gc;

    void Start () {

        gc = GameControl.control;
        

        // Integer Random.Range returns only 2 or 3, never a value in between.
        speed = Random.Range(2, 4);

        // Pohle, jak budu zule.
        gc.lastGhostColor = Random.Range(0, gc.colors.Length);
        GetComponentInChildren<SpriteRenderer>().color = gc.colors[gc.lastGhostColor];
	}


    void FixedUpdate () {

        // Umre korektne pri dostatecne bliskem cili.
        if (Vector3.Distance (transform.position, hracka.position) < .1f) {
            // Within 0.1 units of the target it triggers Poof, spawns the effect, plays the sound
            // and removes itself. Destroy takes effect at the end of the frame, so the rotation
            // below still runs once.
            hracka.GetComponent<Finale>().Poof();
            Instantiate(hit, hracka.position, hracka.rotation); // Vytvori efekt poripani animovaneho ducha na sprite
            gc.sourceSound.PlayOneShot(gc.sounds[0], gc.soundsVol); // Zdrozi zvuk
            Destroy(gameObject);
        } else {
            transform.position = Vector3.MoveTowards(transform.position, hracka.position, Time.deltaTime * speed);
            // In FixedUpdate deltaTime is the fixed step, so speed grows by 0.1 units/s every
            // second at 50 steps a second.
            speed += 0.002f; // Pokazde je o trosku rychlejsi.
        }

        // Je liny otaceni.

        Vector3 vectorToTarget = hracka.position - transform.position;
        vectorToTarget.Normalize();
        // The sprite faces up its local y axis, while Atan2 measures from the x axis.
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 90; // Odecti 90, protoze curak je vertikal na z ose.
        Quaternion q = Quaternion.Euler(0, 0, angle);
        // Turns at most rotSpeed degrees a second, 90 by default.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, q, rotSpeed * Time.deltaTime);
    }
}
