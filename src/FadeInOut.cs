/*
 * Fades a UI panel's CanvasGroup in and out in a coroutine, then optionally turns other objects on
 * or off, destroys objects and updates shared GameControl flags. A run starts from Start or
 * OnEnable, chosen by onEnable, when play is set. A run also starts from Fade, which this instance
 * calls on each entry of fades when spoust is set. ForceFadeout interrupts a run and jumps
 * straight to the fade-out. The once, canceled, forced and ofiOn fields carry state between these
 * calls and the coroutine, and are reset when a fade-out finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FadeInOut : MonoBehaviour {

    public float durationIn = 2f;
    public float durationOut = 2f;

    public bool destroy = true;
    public bool fadein;
    public bool onlyfadein;
    /// <summary>
    /// Remembers that onlyfadein was set while ForceFadeout has cleared it, so the end of the
    /// fade-out can restore it.
    /// </summary>
    private bool ofiOn;
    public float fadeinWaitTime;
    public bool fadeout;
    public float fadeoutWaitTime;
    public bool play;

    private GameControl gc;

    public bool spoust;
    public FadeInOut[] fades;

    private CanvasGroup canvasGroup;
    private bool canceled;

    public GameObject startThisafterFadeIn;
    public GameObject startThisafterFadeOut;
    public bool stopThisafterFadeOut;
    public bool newSkillFadeOut;
    public GameObject fadeoutDestroy;
    public bool bubble;
    public bool boxBubble;

    /// <summary>
    /// Lets Fade start only one run; Fade clears it and a finished fade-out sets it again, so calls
    /// in between are ignored.
    /// </summary>
    private bool once = true;

    private bool forced;
    public bool onEnable;
    public bool log;


    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        gc = GameControl.control;
    }

    void Start () {
        // Startup happens either here or in OnEnable, never both, depending on onEnable.
        if (!onEnable)
        {
            if (play)
            {
                StartCoroutine(FadeInOrOut());
            }

            if (spoust)
            {
                for (int i = 0; i < fades.Length; i++)
                {
                    fades[i].Fade();
                }
            }
        }
    }

    void OnEnable()
    {
        if (onEnable)
        {
            if (play)
            {
                StartCoroutine(FadeInOrOut());
            }

            if (spoust)
            {
                for (int i = 0; i < fades.Length; i++)
                {
                    fades[i].Fade();
                }
            }
        }
    }

    public void Fade()
    {
        // Unless onlyfadein is set, this also turns on the fade-out, so a panel with fadein set
        // fades in, waits, then fades out.
        if (once)
        {
            once = false;

            if (!onlyfadein)
            {
                fadeout = true;
            }
            StartCoroutine(FadeInOrOut());
        }
    }

    public void ForceFadeout()
    {
        // Makes a running fade-in loop stop at its next frame.
        canceled = true;

        // nastaveni ofiOn na true pokud je zapuzezaro fadein animace
        if(onlyfadein)
        {
            ofiOn = true;
            onlyfadein = false;
        }

        forced = true;

        // Cleared, so the panel skips straight to the fade-out.
        fadein = false;
        // With fadein cleared and no wait, the new run starts the fade-out at once; the forced
        // branch at the end of the fade-out restores fadein and clears fadeout.
        fadeout = true;
        fadeoutWaitTime = 0f;

        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        StartCoroutine(FadeInOrOut());
    }

    private IEnumerator FadeInOrOut()
    {
        if (fadein)
        {
            yield return new WaitForSeconds(fadeinWaitTime);
            
            // Alpha rises by deltaTime/durationIn per frame: with durationIn 2 at 60 fps each
            // frame adds about 0.0083, reaching 0.95 after about 1.9 s, and the value is then
            // snapped to 1.
            while (canvasGroup.alpha <0.95f && !canceled) {
                canvasGroup.alpha += Time.deltaTime / durationIn;
                yield return null;
            }

            canvasGroup.alpha = 1f;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;

            // boxBubble panels call gc.Pauza and disable settings while shown; the fade-out calls
            // Pauza again and re-enables settings.
            if(boxBubble)
            {
                gc.Pauza();
                gc.settingsAble = false;
            }

            if (startThisafterFadeIn != null && !gc.tutorial)
            {
                startThisafterFadeIn.SetActive(true);
            }
        }
        
        if(!onlyfadein)
        {
            if (fadeout)
            {
                yield return new WaitForSeconds(fadeoutWaitTime);

                if (boxBubble)
                {
                    gc.Pauza();

                    if(gc.player.started)
                    {
                        // tutorial3 is checked before tutorial2, so a step from tutorial2 to
                        // tutorial3 is not cleared again in the same pass.
                        if(gc.tutorial3)
                        {
                            gc.tutorial3 = false;
                        }
                        if(gc.tutorial2)
                        {
                            gc.tutorial2 = false;
                            gc.tutorial3 = true;
                        }
                    }
                }

                // Stops once alpha is 0.1 or less; the value is then snapped to 0.
                while (canvasGroup.alpha > 0.1)
                {
                    canvasGroup.alpha -= Time.deltaTime / durationOut;
                    yield return null;
                }

                if(boxBubble)
                {
                    gc.settingsAble = true;
                }

                canvasGroup.alpha = 0f;

                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;

                if (startThisafterFadeOut != null || newSkillFadeOut)
                {
                    // newSkillFadeOut replaces any assigned object with gc.newSkill;
                    // stopThisafterFadeOut decides whether the target is turned on or off.
                    if (newSkillFadeOut)
                    {
                        startThisafterFadeOut = gc.newSkill;
                    }

                    if (!stopThisafterFadeOut)
                    {
                        startThisafterFadeOut.SetActive(true);
                    }
                    else
                    {
                        startThisafterFadeOut.SetActive(false);
                    }
                    
                }

                if (fadeoutDestroy != null)
                {
                    Destroy(fadeoutDestroy);
                }

                if(bubble && gc != null)
                {
                    gc.isBubble = false;
                }

                once = true;
                canceled = false;

                // A forced run restores what ForceFadeout changed; because fadeout becomes false,
                // the destroy step below is skipped after a forced fade-out.
                if(forced)
                {
                    fadein = true;
                    forced = false;
                    fadeout = false;

                    // nastaveni ofiOn na false jakmile je animace dokoncena, vraceni onlyfadein na true
                    if (!onlyfadein && ofiOn)
                    {
                        ofiOn = false;
                        onlyfadein = true;
                    }
                }

                if (gc != null && gc.showHracCircle)
                {
                    gc.showHracCircle = false;
                    gc.newSkill.GetComponent<NewSkill>().hracCircle.SetActive(true);
                }

                yield return null;
            }
            // With destroy set, the object is deactivated at once and removed by Destroy at the
            // end of the frame.
            if(destroy && fadeout)
            {
                if(log && gc != null)
                {
                    gc.logSpamPrevent = false;
                }

                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
    }
}
