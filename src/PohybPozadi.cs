/*
 * Pushes its Rigidbody2D horizontally at speed every physics step, leaving vertical velocity
 * untouched.
 */
using UnityEngine;

public class PohybPozadi : MonoBehaviour {

	private Rigidbody2D rb;
	private Rigidbody2D hrac;
	public float speed;

	// Use this for initialization
	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate()
	{
		rb.velocity = new Vector2(speed, rb.velocity.y);
	}
}
