using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Pay : MonoBehaviour, IPointerClickHandler {

    private GameControl gc;
    private Button button;
    public GameObject[] showThis; // Levou a pravou vetev v G5, po uplate ukaz.
    public UseThisSkill closeAsX;

    void Awake () {

        gc = GameControl.control;
        button = GetComponent<Button>();

        // GameControl.control must already be set when this Awake runs. The panel starts hidden.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Enables the button when fruit payWhat1 has at least payCost1 and, unless payWhat2 is -1,
    /// fruit payWhat2 has at least payCost2. For example, a cost of 3 with 5 held passes.
    /// </summary>
    public void PayWhat () {

        for (int i = 0; i < gc.fruitList.Count; i++) {

            // Zlevua plati
            if (gc.fruitList[i].fruitID == gc.payWhat1 && gc.fruitList[i].fruitCount >= gc.payCost1) {

                // Mohlo by to byt zlevua plati. Nesmi mit co platit.
                if (gc.payWhat2 == -1) {
                    button.interactable = true; // Povol stisk
                    // Returning skips the disable and the "Need" text below.
                    return; // Vrat se a ukonci funkci.
                } else { // Kdyz je kam platit, pokracuj.
                    // I pravou kdyz mas a je dostatek
                    for (int j = 0; j < gc.fruitList.Count; j++) {
                        if (gc.fruitList[j].fruitID == gc.payWhat2 && gc.fruitList[j].fruitCount >= gc.payCost2) {
                            button.interactable = true; // Povol stisk
                            return; // Vrat se a ukonci funkci.
                        }
                    }
                }
            }
        }

        // Na obou stranach si neco zaplatil, neni to konec, dej vedet hraci.
        button.interactable = false;

        // Ukaz text, ze mozno prolacit.
        if (gc.en) {
            // Reached only when the price can't be paid. With neither en nor cz set, no text is
            // shown.
            gc.PayText("Need");
        }else if (gc.cz) {
            gc.PayText("Potreba");
        }
    } // paywhat

    public void OnPointerClick (PointerEventData eventData) {

        // Counts are checked again here before anything is deducted.
        if (button.interactable) {

            // Zvuk
            gc.sourceSound.PlayOneShot(gc.sounds[5], .2f * gc.soundsVol);

            for (int i = 0; i < gc.fruitList.Count; i++) {

                // Zlevua plati
                if (gc.fruitList[i].fruitID == gc.payWhat1 && gc.fruitList[i].fruitCount >= gc.payCost1) {

                    // Pouze platis za levou. Nenastane pokud Reward(-1, ..
                    if (gc.payWhat2 == -1) {  // Zmeneno z 0 na -1. Poud jako leve plati, nema se ode nic odecitat.

                        // Odecti to, co plati. payCost1, coz je plusova Minusova vlastnost zmizae fruitCounu'
                        gc.fruitList[i].fruitCount -= gc.payCost1;

                    } else{ // Kdyz zaplatis obema, plati i prava strana.

                        // With a second fruit, both costs are deducted only when that fruit is
                        // also affordable.
                        for (int j = 0; j < gc.fruitList.Count; j++) {
                            if (gc.fruitList[j].fruitID == gc.payWhat2 && gc.fruitList[j].fruitCount >= gc.payCost2) {

                                // Odecti to, co plati. payCost1, coz je plusova Minusova vlastnost zmizae fruitCounu'
                                gc.fruitList[i].fruitCount -= gc.payCost1;

                                // + Zaplat i Prave chces-li.
                                gc.fruitList[j].fruitCount -= gc.payCost2;

                            }
                        }
                    }

                }

            }

            // Ukaz nove cast stromu
            for (int i = 0; i < showThis.Length; ++i) { // G5
                // Each pair of calls runs OnDisable and then OnEnable on their scripts.
                showThis[i].SetActive(false); // Musim schovat a ukazat, aby se updatl hrac a boble objekt.
                showThis[i].SetActive(true);
            }

            // Do vedlejsi funkce extras pro tlacitko v G3
            Extras();

        } // interactable

    } // pointer

    /// <summary>
    /// A nonzero activeSkillNumber upgrades that skill. Zero moves through the evolve chain
    /// instead: skill2 first, then skill3, each once.
    /// </summary>
    private void Extras () {

        // Schovej nabidku platby
        gc.pay.SetActive(false);
        

        // Tento nekup uz nebudeme propagovat. Fuj.
        if (gc.activeSkillNumber != 0) {

            // Ponechej dovednost neaktivni. Bez piskacku a kladu. Notif true vypne blikajici inet stranu.
            gc.skillsList[gc.activeSkillNumber].skillUpgrade = false;
            gc.skillsList[gc.activeSkillNumber].notification = true;
            

            // Vymaz vypocitane ceny pro never tento upgrade
            gc.skillList[gc.activeSkillNumber].GetComponent<Text>().text = "";
            // -1 marks the skill as having no price.
            gc.skillsList[gc.activeSkillNumber].fruitType1 = -1;

            // Cap ujpgraded dovednosti.
            if (gc.skillsList[gc.activeSkillNumber].skillCap >= 50) {

                // Cap tiers: a cap of 20 becomes 60, and a later purchase at 60 becomes 100. Below
                // 10, Reward runs instead. The Image indices include the object's own Image first,
                // then its children in hierarchy order.
                gc.skillsList[gc.activeSkillNumber].skillCap = 100;

                gc.skillList[gc.activeSkillNumber].GetComponentsInChildren<Image>()[2].sprite = gc.star;

            }else if (gc.skillsList[gc.activeSkillNumber].skillCap >= 10) { // Skill 1 a 2. 10 - 49.

                gc.skillsList[gc.activeSkillNumber].skillCap = 60;
                
                gc.skillList[gc.activeSkillNumber].GetComponentsInChildren<Image>()[1].sprite = gc.star;

            } else if (gc.skillsList[gc.activeSkillNumber].skillCap < 10) {

                // Jen Skill 0 dostane.
                gc.Reward(-1, 1, gc.activeSkillNumber, -1);

                // Vlastni PayAsX zavira
                closeAsX.Hide();
            }


            // pullUpStand ukaze dolu uzky stand.
            gc.OpenedSkills();   // Vynecha nenakoupitelne dovednosti s vysetrenim notif a vypisem.



        } else if(!gc.skill2evolved){ // Restart P) Vynech po vylepseni.

            // First evolve stage. The button moves to the anchored position (110, -365) for the
            // next stage.
            gc.evolvable = false; // Odstran sipku zpatky neni toto hodne spravne. Je to tapak

            // Odstran jak sipku, tak tento stand
            gc.arrowPointer.SetActive(false);
            gc.skill2evolved = true;

            // Zobraz vyvojovy stand s dovednosti skacam.
            gc.skill2opened.SetActive(true);
            gc.evolveGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, -365);

        } else if (!gc.skill3evolved) {

            gc.skill3evolved = true;

            // Zobraz vyvojovy stand s troetim evolve
            gc.skill3opened.SetActive(true);
            // After the third stage the evolve button is hidden, so this branch runs only once.
            gc.evolveGo.SetActive(false);
        }
    }
}
