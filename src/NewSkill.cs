/*
 * Picks and awards a skill each time this object is enabled: either a skill not yet opened, which
 * joins GameControl's opened lists with a cap of 30, or an opened one that gets a training gain.
 * OnEnable sorts skill numbers into unopened (skillsToChoose) and opened (skillsOnMax) lists. It
 * falls back to MaxedOut when no new skill applies; MaxedOut sets alreadyOpened for training or,
 * when every opened skill is at 100, pays out fruit and disables the object. The result is written
 * to the child Text, the firework follows after fireworkIn seconds, and RollAway hides the panel a
 * second later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewSkill : MonoBehaviour
{
	public List<int> skillsToChoose;
	public List<int> skillsOnMax;
	public List<int> skillsOnMaxActive;
	private GameControl gc;
	public GameObject firework;
	public GameObject blackness;
	public float fireworkIn = 1;
	private int skill;
	private Text text;
	public bool alreadyOpened;
	public GameObject hracCircle;
	private GameObject hrac;
	private Hrac player;
	public Text newScrollText;
	private GameObject log;
	private bool maxed;

	void Awake()
	{
		gc = GameControl.control;
		log = GameObject.FindGameObjectWithTag ("Log");
		hrac = GameObject.FindGameObjectWithTag ("Player");
		player = hrac.GetComponent<Hrac> ();
		text = this.GetComponentInChildren<Text> ();
	}

	/// <summary>
	/// Removes every skill at skillF 100 or more from skillsOnMax, iterating a copy so the removals
	/// do not skip entries. From what remains it prefers skills marked active: with opened {2,5}
	/// and 5 inactive, the copy becomes {2} and 2 is picked; if both are inactive the copy empties
	/// and the pick is random from {2,5}. A pending gc.trainThisSkill overrides the pick.
	/// </summary>
	void MaxedOut()
	{
		skillsOnMaxActive = new List<int> (skillsOnMax);
		for (int o = 0; o < skillsOnMaxActive.Count; o++) 
		{
			for(int i = 0; i < gc.skillsList.Count; i++)
			{
				if (gc.skillsList [i].skillID == skillsOnMaxActive [o] && gc.skillsList[i].skillF >= 100) {
					skillsOnMax.Remove (skillsOnMaxActive [o]); 
				}
			}
		}
		if (skillsOnMax.Count > 0) {
			if (gc.trainThisSkill == -1) {
				skillsOnMaxActive = new List<int> (skillsOnMax);
				for (int o = 0; o < skillsOnMax.Count; o++) 
				{
					for(int i = 1; i < gc.skillsList.Count; i++)
					{
						if (gc.skillsList [i].skillID == skillsOnMax [o] && !gc.skillsList [i].skillActive) {
							skillsOnMaxActive.Remove (skillsOnMax [o]); 
							if (skillsOnMaxActive.Count == 0) {
								alreadyOpened = true;
								skill = skillsOnMax [UnityEngine.Random.Range (0, skillsOnMax.Count)];
								return;
							}
						}
					}
				}
				if (skillsOnMaxActive.Count > 0) {
					skill = skillsOnMaxActive [UnityEngine.Random.Range (0, skillsOnMaxActive.Count)];
				}
			} else
				skill = gc.trainThisSkill;
			alreadyOpened = true;
		}
		else {
			maxed = true;
			// With nothing left to train, the award becomes five fruit and the object turns itself
			// off; maxed stops OnEnable from showing a skill.
			gc.rewardText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-35, -3f);
			gc.FruitReward (5);
			this.gameObject.SetActive (false);
			return;
		}

	}

	void OnEnable()
	{
		skillsToChoose = new List<int> ();
		skillsOnMax = new List<int> ();

		// Skill numbers start at 1, so slot 0 of skillList is never offered; opened skills then
		// move from skillsToChoose to skillsOnMax.
		for (int i = 1; i < gc.skillList.Length; i++) 
		{
			skillsToChoose.Add (i);
		}
		for (int i = 0; i < gc.skillsOpened.Count; i++) 
		{
			skillsToChoose.Remove (gc.skillsOpened [i]);
			skillsOnMax.Add (gc.skillsOpened [i]);
		}

		alreadyOpened = false;
		maxed = false;

		if (skillsToChoose.Count > 0 || gc.tutorial) {
			if (gc.trainThisSkill == -1) {
				// A bought skill that is already opened is dropped, so the branch below only
				// grants a skill not yet opened.
				if (gc.boughtSkill != -1) {
					for (int i = 0; i < gc.skillsOpened.Count; i++) {
						if (gc.boughtSkill == gc.skillsOpened [i]) {
							gc.boughtSkill = -1;
							break;
						}
					}
				}

				if (gc.boughtSkill != -1) {
					skill = gc.boughtSkill;
					gc.boughtSkill = -1;
					skillsToChoose.Remove (skill);
					skillsOnMax.Add (skill);
				}
				else if (gc.forceNewSkill) {
					skill = skillsToChoose [UnityEngine.Random.Range (0, skillsToChoose.Count)];
					skillsToChoose.Remove (skill);
					skillsOnMax.Add (skill);
				}
				else if (gc.tutorial) {
					// The tutorial always grants skill 3 through the new-skill path.
					skill = 3;
					gc.hudba.TurnOn ();
				}else
					MaxedOut ();
			} else {
				MaxedOut ();
			}
		} else {
			MaxedOut ();
		}

		if (!maxed) {
			gc.forceNewSkill = false;
			if (!gc.tutorial)
				blackness.SetActive (true);
			gc.SkillNames (skill);
			if (!alreadyOpened) {
				gc.skillsOpened.Add (skill);
				gc.skillsNew.Add (skill);
				// skillsList is indexed here by the skill number itself.
				gc.skillsList [skill].skillCap = 30;
				gc.skillsList [skill].skillUpgrade = false;
				text.text = "<size=46>" + gc.skillName + "</size>";
				if (gc.en) 
					newScrollText.text = "NEW SCROLL";
				else if (gc.cz)
					newScrollText.text = "NOVY SVITEK";
				gc.OpenedSkills ();
				// Invoke finds methods by name, so renaming Firework or HideThis silently breaks
				// these delayed calls.
				Invoke ("Firework", fireworkIn);
			} else {
				gc.trainThisSkill = -1;
				// Gain multiplier tiers by current power: below 20 gives 1, below 30 gives 2,
				// below 60 gives 3, below 100 gives 10, and at 100 or more trainPower is left as
				// is. Power 25 with randomfortraining 0.5 gives (0.5+1)*2 = 3.
				if (gc.skillPower < 20)
					gc.trainPower = 1f;
				else if (gc.skillPower < 30)
					gc.trainPower = 2f;
				else if (gc.skillPower < 60)
					gc.trainPower = 3f;
				else if (gc.skillPower < 100)
					gc.trainPower = 10f;
				gc.TrainingTable (gc.skillPower);
				gc.SkillAdds (skill, (gc.randomfortraining + 1) * gc.trainPower);
				gc.textCanvas = Instantiate (gc.prefabTextCanvas, hrac.transform.position, hrac.transform.rotation);
				gc.textCanvas.transform.SetParent (log.transform, false);

				if (gc.en) {
					// Mathf.Round(x*10)/10 shows one decimal, so a gain of 3.14 prints as 3.1.
					gc.textCanvas.GetComponentInChildren<Text> ().text = "<color=#ff9900>" + gc.skillName + "</color> increased by " + Mathf.Round ((gc.randomfortraining + 1) * gc.trainPower * 10) / 10 + "%" +
					"\nIt is now " + Mathf.Round ((gc.skillPower + (gc.randomfortraining + 1) * gc.trainPower) * 10) / 10 + "%"; 
				} else if (gc.cz) {
					gc.textCanvas.GetComponentInChildren<Text> ().text = "Svitek <color=#ff9900>" + gc.skillName + "</color> se zvysil o " + Mathf.Round ((gc.randomfortraining + 1) * gc.trainPower * 10) / 10 + "%" +
					"\nA je " + Mathf.Round ((gc.skillPower + (gc.randomfortraining + 1) * gc.trainPower) * 10) / 10 + "%"; 
				}
				// Starting health follows the skill at index 3: skillF 45.7 truncates to 45, and
				// 45/11 is 4 by integer division, so the target is 5. When the target rises,
				// current health gains only one point.
				if (player.startingHealth < 1 + (int)gc.skillsList [3].skillF / 11) {
					player.startingHealth = 1 + (int)gc.skillsList [3].skillF / 11;
					player.health++;
				}
				if (gc.en)
					newScrollText.text = "Successfully\nlearned\n";
				else if (gc.cz)
					newScrollText.text = "Uspesne\nvytrenovano\n";
				text.text = gc.skillName + "\n<size=40>+" + Mathf.Round((gc.randomfortraining + 1) * gc.trainPower * 10) / 10 + "<b>%</b></size>";
				Invoke ("Firework", fireworkIn);
				// Reset only after the texts above have used it.
				gc.trainPower = 1f;
			}

		}
	}
	
	public void RollAway()
	{
		// Only a newly opened skill triggers the tutorial speech or the player circle; a training
		// result just hides.
		if (!alreadyOpened) {
			if (gc.tutorial) {
				if (gc.en) {
					gc.Bubble (0, 0, "<color=#00ff99>Welcome! let me show you around..</color>\n\nYOU ARE\nTWO CURSED CREATURES..\n\nIf you can find and eat <color=#ff9900>hero</color> souls\nyour curse may break!\n", true, true, false);
					gc.Bubble (-270, 40, "First.. get prepared!", false, false, true);
				} else if (gc.cz) {
					gc.Bubble (0, 0, "<color=#00ff99>Vitej! trochu ti to tu ukazu..</color>\n\nHrajes za\nDVE PROKLETE POTVORY..\n\nKdyz dokazes najit a sezrat duse <color=#ff9900>hrdinu</color>\ntve prokleti se mozna zlomi!\n", true, true, false);
					gc.Bubble (-270, 40, "Nejdrive se priprav!", false, false, true);
				}
			} else {
				hracCircle.SetActive(true);
			}
		}
		Invoke ("HideThis", 1f);
		if (gc.tutorial)
			gc.arrowPointer.SetActive (false);
	}

	void Firework()
	{
		if (firework != null)
			firework.SetActive (true);
		if (gc.tutorial)
			gc.ArrowPointer (150, 0);
	}

	void HideThis()
	{
		this.gameObject.SetActive (false);
	}
}
