using UnityEngine;
using UnityEngine.EventSystems;

public class NewQuest : MonoBehaviour, IPointerClickHandler {

    public GameObject[] hideThis;
    public CanvasGroup middlePanel;
    public string[] vety;

    private GameControl gc;
    private Animator anim;
    public bool newQuest;
    public bool completed;
    private bool click;

    void Start () {

        gc = GameControl.control;
        anim = GetComponentInChildren<Animator>();
      
	}

    void FixedUpdate () {

        // click is a one-shot flag, so the animator updates once after Start and once after each
        // click, not every physics step.
        if (!click) {

            if (newQuest) {
                anim.SetBool("ExMark", false);
            } else {
                if (completed) {
                    anim.SetBool("ExMark", true);
                }
            }

            click = true;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {

        // Zvuk
        gc.sourceSound.PlayOneShot(gc.sounds[5], .2f * gc.soundsVol);

        // Clearing click makes FixedUpdate refresh the mark after this click's changes.
        click = false;

        if (newQuest) {

            // Otevre questy
            for (int i = 0; i < gc.questList.Count; i++) { // pro vsechny questy
                // "None" marks an empty quest slot. q123opened needs at least as many entries as
                // questList.
                if (gc.questList[i].quest != "None") { // kde je quest
                    gc.q123opened[i].SetActive(true); // zobraz cely quest k ziskani
                }
            }

            // Vety also clears newQuest, so this giver does not offer the same quest again.
            Vety();

        } else if (completed && !newQuest) {  // Completed
       
            // Schovej vykricnik ze ziskane dovednosti.
            gc.newSkill.GetComponent<NewSkill>().hracCircle.SetActive(false);

            middlePanel.alpha = 1;
            middlePanel.interactable = true;
            middlePanel.blocksRaycasts = true;

            middlePanel.GetComponent<QuestCompletedClaw>().CompletedClaw();

            // Kdyz nezbyl jiny nezdrojeny, vypni vykricnik.
            int q = 0;

            // Kdyz je aspon jeden X quest completed,
            for (int i = 0; i < gc.questList.Count; i++) { 
                if (gc.questList[i].completed ) {
                    q += 1;
                }
            }

            // Pokud je vubec nejaky completed, tedy 1 questy.
            if (q < 2) {             
                // With fewer than two completed quests in questList, this giver stops showing
                // completion.
                completed = false;// Neukazuj completed.
            }
        }

        // Kdyz neni na stisk, schovej. Tj: neni completed nebo nezacal novy quest.
        if (!completed && !newQuest) {
            // Hides the listed objects only when the giver has nothing left to offer. Null entries
            // are skipped.
            for (int i = 0; i < hideThis.Length; ++i) {
                if (hideThis[i] != null) {
                    hideThis[i].SetActive(false);
                }
            }
        }
    }

    public void Vety() {

        // Vypise text od stejne osoby, ktera dava quest.
        for (int i = 0; i < vety.Length; i++) {
            if (vety[i] != string.Empty) {
                gc.Bubble(-270, 40, vety[i], false, false, false);
            }

            // Each line is blanked after use, so a later call shows nothing new.
            vety[i] = string.Empty; // Vynuluje text po pouziti.
        }

        //Neukazuj stejny quest pro jistotu.
        newQuest = false;

    }
}
