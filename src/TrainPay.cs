/*
 * Pay button for training: Awake caches the Button and hides the object, TrainPayWhat enables it
 * only when ghostStorage covers payCost1, and a click either pays for the training or, with
 * gc.free set, shows the premium panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TrainPay : MonoBehaviour, IPointerClickHandler
{
    private GameControl gc;
    private Button button;
    public UseThisSkill closeAsX;
    public CanvasGroup getPremium;

    void Awake()
    {
        gc = GameControl.control;
        button = GetComponent<Button>();
        gameObject.SetActive(false);
    }

    public void TrainPayWhat()
    {
        // Must run before the button is shown, since clicks on a non-interactable button are
        // ignored.
        if (gc.ghostStorage >= gc.payCost1)
        {
            button.interactable = true;
        }
        else
        {
            button.interactable = false;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (button.interactable)
        {
            if (!gc.free)
            {
                gc.sourceSound.PlayOneShot(gc.sounds[5], 0.2f * gc.soundsVol);
                // The cost is checked again because storage may have changed since TrainPayWhat;
                // the panel closes whether or not the payment went through.
                if (gc.ghostStorage >= gc.payCost1)
                {
                    gc.ghostStorage -= gc.payCost1;
                    gc.Reward(-1, 3, -1, gc.trainThis);
                }
                gc.showJar = true;
                // The jar is shown again only once the game is finished or a golden ghost is held.
                if (gc.finished || gc.goldenGhosts > 0)
                {
                    gc.jar.SetActive(true);
                }
                closeAsX.Hide();

                gc.trainPay.SetActive(false);
            }
            else
            {
                // Shows and enables the premium panel instead of paying.
                getPremium.alpha = 1f;
                getPremium.blocksRaycasts = true;
                getPremium.interactable = true;
            }

        }
    }
}
