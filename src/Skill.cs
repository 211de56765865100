/*
 * Runs one skill icon in the skill screen. A click, or the start of a drag, selects the skill: it
 * shows the detail panels, fills GameControl's shared payment widgets with a fruit, ghost or
 * evolve cost, and builds the tooltip. Dragging lifts the icon above the slot grids. Dropping it
 * swaps skills into or out of the three equipped slots, writes the skill number into gc.skill1,
 * skill2 or skill3, and calls gc.SkillSwitch. The static itemBeingDragged and startParent are
 * shared by every icon, so the drop target can see what is moving and where it came from.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Skill : MonoBehaviour, IPointerClickHandler, IDropHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public int skillNumber;
	public bool unlocked;
	public Text nadpis, popis, stars;
	public string codela, codela2, codela3, popisek, popisekCZ;
	public GameObject[] showThis;
	public GameObject trainPay;
	GameControl gc;
	float skillPercentage;
	public bool evolve;
	/// <summary>
	/// Static, so only one icon can be dragged at a time. OnBeginDrag refuses a new drag while this
	/// is non-null.
	/// </summary>
	public static GameObject itemBeingDragged;
	/// <summary>
	/// Set on every drag attempt, so OnDrag and OnEndDrag ignore a drag that OnBeginDrag refused.
	/// </summary>
	bool AlreadyDragging;
	public static Transform startParent;
	Transform onTop;
	public bool basic, active;
	public int skillSlot;
	Button button;
	Text[] trainText;

	void Start(){
		gc = GameControl.control;
		if (gc.cz){
			popisek = popisekCZ;
		}
		// Evolve icons are hidden during the tutorial.
		if (gc.tutorial && evolve){
			gameObject.SetActive (false);
		}
		button = GetComponent<Button>();
		// A non-evolve icon whose number matches a slot value moves into that slot's container and
		// is marked active. If several slots hold the same number, the last matching check decides
		// the parent.
		if (!evolve){
			if (gc.skill1 == skillNumber){
				gameObject.transform.SetParent (gc.skill1opened.transform);
				active = true;
			}
			if (gc.skill2 == skillNumber){
				gameObject.transform.SetParent (gc.skill2opened.transform);
				active = true;
			}
			if (gc.skill3 == skillNumber){
				gameObject.transform.SetParent (gc.skill3opened.transform);
				active = true;
			}
		}


	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		AlreadyDragging = false;
		if (itemBeingDragged != null || evolve == true || button.interactable == false){
			AlreadyDragging = true;
			return;
		}
		// The parent of the advanced grid is used as the drag layer, so the icon renders above
		// both slot grids.
		onTop = gc.skillAdvanced.transform.parent;
		itemBeingDragged = this.gameObject;
		startParent = this.gameObject.transform.parent;
		// With raycasts off, the drop event reaches whatever lies under the pointer instead of the
		// dragged icon itself.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		// Starting a drag also selects the skill, just as a click does.
		DoThis ();
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (AlreadyDragging || evolve == true  || button.interactable == false){
			return;
		}
		// The icon follows the mouse in screen coordinates.
		this.transform.position = Input.mousePosition;
		this.transform.SetParent (onTop);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (AlreadyDragging || evolve == true  || button.interactable == false){
			return;
		}
		// Cleared here so that the next OnBeginDrag on any icon can start.
		itemBeingDragged = null;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		// Dropped where no target took it: back to where the drag started.
		if (transform.parent == onTop){
			transform.SetParent (startParent);
		}
	}



	/// <summary>
	/// Called on the icon being dropped onto. There are three cases. If this icon is equipped, the
	/// dragged one takes its slot and this one returns to its home cell. If the dragged one was
	/// equipped, this one takes the vacated slot, or the slot is set to 0 when this icon is not
	/// interactable, and the dragged one goes home. Otherwise the dragged icon snaps back to
	/// startParent.
	/// </summary>
	public void OnDrop (PointerEventData eventData)
	{
		if (itemBeingDragged != null){
			if (active == true  && evolve == false){
				itemBeingDragged.transform.SetParent (this.transform.parent);
				itemBeingDragged.GetComponent<Skill>().active = true;
				// The slot field to write is picked by the DropChange flags on this slot's
				// container, and the first true flag wins.
				if (GetComponentInParent<DropChange>().skill1){
					gc.skill1 = itemBeingDragged.GetComponent<Skill> ().skillNumber;
				}
				else if (GetComponentInParent<DropChange>().skill2){
					gc.skill2 = itemBeingDragged.GetComponent<Skill> ().skillNumber;
				}
				else if (GetComponentInParent<DropChange>().skill3){
					gc.skill3 = itemBeingDragged.GetComponent<Skill> ().skillNumber;
				}
						
				gc.SkillSwitch ();

				active = false;
				if (basic == true){
					// The home cell is the child at index skillSlot of the basic or the advanced
					// grid, chosen by the basic flag.
					transform.SetParent (GameControl.control.skillBasic.transform.GetChild(GetComponent<Skill> ().skillSlot).transform);
				}
				else {
					transform.SetParent (GameControl.control.skillAdvanced.transform.GetChild(GetComponent<Skill> ().skillSlot).transform);
				}
			}
			else if (itemBeingDragged.GetComponent<Skill>().active == true && evolve == false){
				if (button.interactable == true){
					transform.SetParent (startParent);
					if (startParent.GetComponent<DropChange>().skill1){
						gc.skill1 = skillNumber;
					}
					else if (startParent.GetComponent<DropChange>().skill2){
						gc.skill2 = skillNumber;
					}
					else if (startParent.GetComponent<DropChange>().skill3){
						gc.skill3 = skillNumber;
					}
					active = true;
					itemBeingDragged.GetComponent<Skill> ().active = false;
					gc.SkillSwitch ();
				}
				else{
					// A non-interactable icon cannot be equipped, so the slot the dragged icon
					// left is set to 0.
					if (startParent.GetComponent<DropChange>().skill1){
						gc.skill1 = 0;
					}
					else if (startParent.GetComponent<DropChange>().skill2){
						gc.skill2 = 0;
					}
					else if (startParent.GetComponent<DropChange>().skill3){
						gc.skill3 = 0;
					}
				}
				if (itemBeingDragged.GetComponent<Skill> ().basic == true){
					itemBeingDragged.transform.SetParent (GameControl.control.skillBasic.transform.GetChild(itemBeingDragged.GetComponent<Skill> ().skillSlot).transform);
				}
				else {
					itemBeingDragged.transform.SetParent (GameControl.control.skillAdvanced.transform.GetChild(itemBeingDragged.GetComponent<Skill> ().skillSlot).transform);
				}
			}
			else{
				itemBeingDragged.transform.SetParent (startParent);
			}
		}
	}

	/// <summary>
	/// Searches by skillID, and the last match wins. If there is no match, skillPercentage keeps
	/// its previous value. DoThis, by contrast, indexes skillsList directly by skillNumber.
	/// </summary>
	void SkillPercentage(){
		for (int x = 0; x < gc.skillsList.Count; x++){
			if (skillNumber == gc.skillsList[x].skillID){
				skillPercentage = gc.skillsList [x].skillF;
			}
		}
	}

    public void OnPointerClick(PointerEventData eventData)
    {
		gc.sourceSound.PlayOneShot(gc.sounds[5], 0.2f * gc.soundsVol);
		DoThis ();
	}

	/// <summary>
	/// Shared by click and drag start. Non-evolve upgradeable skills get a fruit cost in the pay
	/// panel. Other non-evolve skills may get a ghost training cost in trainPay. Evolve icons get a
	/// fixed cost. Every path ends by building the tooltip.
	/// </summary>
	void DoThis(){
		if (gc.evolvable){
		gc.ArrowPointer (500, -210);
		}
		for (int x = 0; x < showThis.Length; x++){
			showThis [x].SetActive (true);
		}
		gc.activeSkillNumber = skillNumber;
		gc.SkillNames (skillNumber);
		if (unlocked == true){
			SkillPercentage ();
		} 
		else {
			// Locked skills show 0 in the tooltip title.
			skillPercentage = 0;
		}
		if (evolve == false){
			gc.payCost [1].gameObject.SetActive (true);
			gc.payImage [1].gameObject.SetActive (true);
			if (gc.skillsList[skillNumber].skillUpgrade == true){
				// A fruitType1 of -1 means no cost has been rolled yet. Once rolled, the cost is
				// stored in skillsList, so later clicks show the same price.
				if (gc.skillsList[skillNumber].fruitType1 == -1 ){
					if (gc.skillsList[skillNumber].skillCap >= 50){
						// The int Random.Range excludes its maximum, so each count here is 4 to 7.
						int random = Random.Range (4, 8);
						gc.payCost1 = random;
						gc.skillsList[skillNumber].fruitCount1 = random;
						random = Random.Range (4, 8);
						gc.payCost2 = random;
						gc.skillsList[skillNumber].fruitCount2 = random;
						// The first fruit comes from the lower half of fruitsSprite and the second
						// from the upper half. For example, with 8 sprites, type1 is 0–3 and type2
						// is 4–7. Below cap 10 the halves are swapped.
						random = Random.Range (0, gc.fruitsSprite.Length/2);
						gc.payWhat1 = random;
						gc.skillsList[skillNumber].fruitType1 = random;
						random = Random.Range (gc.fruitsSprite.Length/2 , gc.fruitsSprite.Length);
						gc.payWhat2 = random;
						gc.skillsList[skillNumber].fruitType2 = random;

					}
					else if (gc.skillsList[skillNumber].skillCap >= 10){
						// Counts of 1 to 3 for caps from 10 to 49.
						int random = Random.Range (1, 4);
						gc.payCost1 = random;
						gc.skillsList[skillNumber].fruitCount1 = random;
						random = Random.Range (1, 4);
						gc.payCost2 = random;
						gc.skillsList[skillNumber].fruitCount2 = random;
						random = Random.Range (0, gc.fruitsSprite.Length/2);
						gc.payWhat1 = random;
						gc.skillsList[skillNumber].fruitType1 = random;
						random = Random.Range (gc.fruitsSprite.Length/2 , gc.fruitsSprite.Length);
						gc.payWhat2 = random;
						gc.skillsList[skillNumber].fruitType2 = random;
					}
					else if (gc.skillsList[skillNumber].skillCap < 10){
						int random = Random.Range (1, 4);
						gc.payCost1 = random;
						gc.skillsList[skillNumber].fruitCount1 = random;
						random = Random.Range (1, 4);
						gc.payCost2 = random;
						gc.skillsList[skillNumber].fruitCount2 = random;
						random = Random.Range (gc.fruitsSprite.Length/2 , gc.fruitsSprite.Length);
						gc.payWhat1 = random;
						gc.skillsList[skillNumber].fruitType1 = random;
						random = Random.Range (0, gc.fruitsSprite.Length/2);
						gc.payWhat2 = random;
						gc.skillsList[skillNumber].fruitType2 = random;
					}
				}
				// Copying from the stored record covers both freshly rolled and previously saved
				// costs.
				gc.payCost1 = gc.skillsList[skillNumber].fruitCount1;
				gc.payCost2 = gc.skillsList[skillNumber].fruitCount2;
				gc.payWhat1 = gc.skillsList[skillNumber].fruitType1;
				gc.payWhat2 = gc.skillsList[skillNumber].fruitType2;

				if (gc.en){
					gc.PayText ("Consume");
				}
				else if (gc.cz){
					gc.PayText ("Sezer");
				}
				gc.payCost [0].text = "" + gc.payCost1;
				gc.payCost [1].text = "" + gc.payCost2;
				gc.payImage [0].sprite = gc.fruitsSprite[gc.payWhat1];
				gc.payImage [1].sprite = gc.fruitsSprite[gc.payWhat2];
				gc.pay.GetComponent<Pay> ().PayWhat ();
				gc.pay.SetActive (true);
				gc.trainPay.SetActive (false);
				gc.bossRun.SetActive (false);
			}
			else{
				// Selecting a non-upgradeable skill clears its "new" label and removes it from
				// skillsNew.
				gc.skillList [skillNumber].GetComponent<Text> ().text = "";
				gc.skillsNew.Remove (skillNumber);
				gc.pay.SetActive (false);
				gc.bossRun.SetActive (false);
				// Training is offered only when skillF is strictly between 1 and 100, outside the
				// tutorial. For example, skillF 45 falls in the second tier and costs 30.
				if (gc.skillsList[skillNumber].skillF > 1 && gc.tutorial == false && gc.skillsList[skillNumber].skillF < 100){
					gc.trainThis = skillNumber;
					gc.trainPay.SetActive (true);
					// Indices 0 and 1 depend on the order of the Text children under trainPay:
					// label first, then amount.
					trainText = gc.trainPay.GetComponentsInChildren<Text> ();
					if (gc.skillsList[skillNumber].skillF < 30){
						gc.payCost1 = 10;
						trainText [1].text = "10";
					}
					else if(gc.skillsList[skillNumber].skillF < 60){
						gc.payCost1 = 30;
						trainText [1].text = "30";
					}
					else if(gc.skillsList[skillNumber].skillF < 100){
						gc.payCost1 = 100;
						trainText [1].text = "100";
					}
					// The label reads as a buy prompt when ghostStorage covers the cost, otherwise
					// as a requirement.
					if (gc.ghostStorage >= gc.payCost1){
						if (gc.en){
							trainText [0].text = "Consume";
						}
						else if (gc.cz){
							trainText [0].text = "Sezer";
						}
					}
					else {
						if (gc.en){
							trainText [0].text = "Need";
						}
						else if (gc.cz){
							trainText [0].text = "Potreba";
						}
					}
					gc.trainPay.GetComponent<TrainPay> ().TrainPayWhat ();
				}
			}

		}
		else{
			if (trainPay != null){
			trainPay.SetActive (false);
				gc.bossRun.SetActive (false);
			}
			gc.payCost [1].gameObject.SetActive (true);
			gc.payImage [1].gameObject.SetActive (true);
			// After skill2evolved, evolving costs 3 of fruit 0 plus 3 of fruit 1. Before that, it
			// costs 1 of fruit 0 alone, marked by payWhat2 = -1.
			if (gc.skill2evolved){
				gc.payCost1 = 3;
				gc.payCost2 = 3;
				gc.payWhat1 = 0;
				gc.payWhat2 = 1;
			}

			else if (gc.skill2evolved == false){
				gc.payCost1 = 1;
				gc.payCost2 = 0;
				gc.payWhat1 = 0;
				gc.payWhat2 = -1;
			}

			if (gc.en){
				gc.PayText ("Consume");
			}
			else if (gc.cz){
				gc.PayText ("Sezer");
			}
			// -1 marks a single cost. The second widgets are hidden, and payWhat2 is reset to 0 so
			// that later use as a sprite index stays in range.
			if (gc.payWhat2 == -1){
				gc.payWhat2 = 0;
				gc.payCost [1].gameObject.SetActive (false);
				gc.payImage [1].gameObject.SetActive (false);
				gc.payCost [0].text = "" + gc.payCost1;
				gc.payImage [0].sprite = gc.fruitsSprite[gc.payWhat1];
			}
			else{
				gc.payCost [0].text = "" + gc.payCost1;
				gc.payCost [1].text = "" + gc.payCost2;
				gc.payImage [0].sprite = gc.fruitsSprite[gc.payWhat1];
				gc.payImage [1].sprite = gc.fruitsSprite[gc.payWhat2];
			}
			gc.pay.GetComponent<Pay> ().PayWhat ();
		}
		CreateTooltip ();
	}

    void CreateTooltip()
    {
		string color = "<color=#ff9900>";



		string skillName = gc.skillName;
		if (evolve){
			skillName = "Evolve";
			if (gc.cz){
				skillName = "Vyvoj";
			}
			nadpis.text = color + skillName + "</color>";

		}
		else {
			// The percentage is rounded to one decimal. For example, 12.34 becomes 123.4, then
			// 123, then 12.3.
			nadpis.text = color + skillName + "        " + Mathf.Round (skillPercentage * 10) / 10 + "</color>";
		}

		popis.text = "" + popisek + ""; 
		stars.gameObject.SetActive (true);
		// Overwrites the codela field itself, so the replacement persists for later calls.
		if (gc.cz && codela2 != ""){
			codela = codela2;
		}
		// <br> markers become real newlines for the Text component.
		codela = codela.Replace ("<br>", "\n");
		stars.text = "<i>" + codela + "</i>";
		gc.newSkill.GetComponent<NewSkill> ().hracCircle.SetActive (false);
			
    }






}
