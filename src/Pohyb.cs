/*
 * Drives a Rigidbody2D sideways at a fixed speed, keeping its vertical velocity so gravity still
 * applies.
 */
using UnityEngine;

public class Pohyb : MonoBehaviour
{

	private Rigidbody2D rb;
	public float speed = -1;
	public bool moveable = true;
	public int layer = 11;

	// Use this for initialization
	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate()
	{
		if (moveable)
		{
			rb.velocity = new Vector2(speed, rb.velocity.y);
		}
		else
		{
			// Bodies that are not moveable scale by the global rychlost factor.
			rb.velocity = new Vector2(speed * GameControl.control.rychlost, rb.velocity.y);
		}
	}

	public void Layer()
	{
		this.gameObject.layer = layer;
	}
}
