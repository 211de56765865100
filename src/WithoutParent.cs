using UnityEngine;
public class WithoutParent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Keeps its world position but no longer follows its former parent.
		transform.SetParent (null);
	}
}
