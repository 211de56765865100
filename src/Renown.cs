/*
 * Shows GameControl's current ghosts count in this object's Text, refreshed on every physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Renown : MonoBehaviour
{

    private Text text;
    private GameControl gc;

    void Start()
    {
        text = GetComponent<Text>();
        gc = GameControl.control;
    }

	void FixedUpdate ()
    {

        text.text = "" + gc.ghosts;
	}
}
