/*
 * Gives the hut a random sprite from the array on start.
 */
using UnityEngine;

public class Hut : MonoBehaviour {

    public Sprite[] sprite;

	void Start () {

        // Random domecek.
        GetComponent<SpriteRenderer>().sprite = sprite[Random.Range(0, sprite.Length)];	
	}
	
}
