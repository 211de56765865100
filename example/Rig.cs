using UnityEngine;

/// <summary>
/// The host scene's camera rig: it carries what sits on it along with the player on x only, at its
/// own height.
/// </summary>
public class Rig : MonoBehaviour
{
	public Transform player;
	float x;

	void Start()
	{
		x = transform.position.x - player.position.x;
	}

	void FixedUpdate()
	{
		if (player != null)
		{
			transform.position = new Vector3(player.position.x + x, transform.position.y, transform.position.z);
		}
	}
}
