/*
 * Plays the first clip of the music array at the saved music volume on start, unless a tutorial is
 * running. It fades the music out on request.
 */
using System.Collections;
using UnityEngine;

public class Hudba : MonoBehaviour {

    private AudioSource source;
    public AudioClip[] hudba;

    void Start () {

        source = GetComponent<AudioSource> ();

        // Syncs the music slider with the stored volume before playback begins.
        GameControl.control.hudbaSlider.value = GameControl.control.hudbaVol;

        if (!GameControl.control.tutorial) {
            TurnOn ();
        }
    }

    public void TurnOn () {

        StartCoroutine (PlayEngineSound ());
    }

    public void TurnOff () {

        StartCoroutine (TurnOffFade ());
    }
  
 
    IEnumerator PlayEngineSound () {

        // Start playing the sound
        source.volume = GameControl.control.hudbaVol;
        source.clip = hudba [0];
        source.Play ();
        yield break;
    }

    IEnumerator TurnOffFade () {

        // Lowers the volume 0.02 per frame, so a volume of 1 reaches zero after 50 frames.
        while (source.volume > 0f) {
            source.volume -= .02f;
            yield return null;
        }
        yield break;
    }

}
