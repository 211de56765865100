/*
 * Moves ground pieces that touch this trigger by a fixed x offset.
 */
using UnityEngine;

public class Looper : MonoBehaviour {

    public float scenery = -19.9f;

    void OnTriggerEnter2D (Collider2D collider) {

        if (collider.tag == "Ground") {

            // Ulozi si vychozi pozici
            Vector3 respawnPosition = collider.transform.position;

            // With the default offset, a piece at x = 10 moves to x = -9.9.
            respawnPosition.x += scenery;

            collider.transform.position = respawnPosition;
        }
    }
} 
