/*
 * Handles one of the three equip-slot buttons, where activeSkillNumber 0, 1 or 2 selects
 * gc.skill1, skill2 or skill3. On Start it passes that slot's skill to gc.SkillNames. A click
 * stores the slot in gc.selectedSkill, hides and shows the given panels, and shows the slot's
 * showX marker only when the slot holds a non-zero skill.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillEquip : MonoBehaviour, IPointerClickHandler{ 
	public GameObject[] hideThis;
	public GameObject[] showThis;
	public GameObject[] showX;
	public int activeSkillNumber = 1;
	public Text text;
	GameControl gc;
	int skill;

	void Awake(){
		gc = GameControl.control;
	}

    void Start()
    {
		text = GetComponentInChildren<Text> ();
		SkillName ();
    }

	public void SkillName(){

		if (activeSkillNumber == 0 && gc != null){
			skill = gc.skill1;
			gc.SkillNames (skill);
		}
		if (activeSkillNumber == 1){
			skill = gc.skill2;
			gc.SkillNames (skill);
		}
		if (activeSkillNumber == 2){
			skill = gc.skill3;
			gc.SkillNames (skill);
		}
	}

    public void OnPointerClick(PointerEventData eventData)
    {
		gc.selectedSkill = activeSkillNumber;
		for (int x = 0; x < hideThis.Length; x++){
			if (hideThis[x] != null){
				hideThis [x].SetActive (false);
			}
		}
		for (int x = 0; x < showThis.Length; x++){
			showThis [x].SetActive (true);
		}
		for (int x = 0; x < showX.Length; x++){
			if (activeSkillNumber == x){
				// Only the entry whose index equals activeSkillNumber is ever considered.
				if (x == 0 && gc.skill1 != 0 || x == 1 && gc.skill2 != 0 || x == 2 && gc.skill3 != 0){
					showX [x].SetActive (true);
				}
			}
		}
    }




	
}
