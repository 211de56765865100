/*
 * Swaps this UI text for the Czech string when the game is not set to English and Czech is chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour {

    private GameControl gc;
    private Text text;
    public string CZ;

	void Start () {

        gc = GameControl.control;

        if (!gc.en) {

            // Nastaveni textu
            text = GetComponent<Text>();

            // Cesky text
            if (gc.cz) {
                // Turns each "<br>" marker in the inspector string into a real line break.
                CZ = CZ.Replace("<br>", "\n");
                text.text = "" + CZ;
            }
        }
	}	

}
