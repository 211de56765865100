/*
 * Drives one quest slot, chosen by questNumber, against GameControl's questList. NewQuest shows
 * the quest's text and starts a poll that copies the matching game counter into what every two
 * seconds. FixedUpdate compares that value to howMany; when it is reached, the quest is marked
 * completed in both places and the parent Button is enabled. Pressing the button runs GetReward,
 * which hands out the reward, calls gc.Quest for the slot and refreshes it. Main quests step
 * through a fixed sequence keyed by gc.mainQuest.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quest : MonoBehaviour
{
	private Text text;
	private GameControl gc;
	public int questNumber;
	private int what;
	public bool completed;
	private string veta;
	private CanvasGroup middlePanel;
	public NewQuest newQuest;
	private bool once = true;
	public GameObject reward;

	void Start()
	{
		text = this.GetComponent<Text>();
		gc = GameControl.control;
		middlePanel = gc.middlePanel.GetComponent<CanvasGroup>();

		// A quest already completed at start shows its completed text and enables the button for
		// collecting the reward. The What poll is not started on this path; it begins once
		// GetReward calls NewQuest.
		if (gc.questList[questNumber].completed)
		{
			newQuest.completed = true;
			newQuest.gameObject.SetActive(true);
			completed = true;
			if (gc.en)
			{
				text.text = "COMPLETED\n<size=44><color=#333>" + gc.QuestScrollText(questNumber) + "</color></size>";
			}
			else if (gc.cz)
			{
				text.text = "HOTOVO\n<size=44><color=#333>" + gc.QuestScrollText(questNumber) + "</color></size>";
			}
			this.GetComponentInParent<Button>().enabled = true;
		}
		else
		{
			NewQuest();
		}
	}

	public void ClickSound()
	{
		// Plays sound 5 at a fifth of the sound volume.
		gc.sourceSound.PlayOneShot(gc.sounds[5], 0.2f * gc.soundsVol);
	}

	public void NewQuest()
	{
		// The once flag keeps the What poll from being scheduled twice, since repeated
		// InvokeRepeating calls would stack.
		if (once)
		{
			once = false;
			InvokeRepeating("What", 1f, 2f);
		}

		if (gc.questList[questNumber].quest == "None")
		{
			text.text = "";
		}
		else if (gc.questList[questNumber].main)
		{
			text.text = "" + gc.questList[questNumber].whatName;
		}
		else
		{
			text.text = gc.QuestScrollText(questNumber);
		}

		completed = false;
	}

	/// <summary>
	/// Quest types are matched by both their English and Czech verbs. Kill codes 1 to 6 map to the
	/// six kill counters, and Use and Train look up the skill whose skillID equals the code. Get
	/// counts only while fruit2[0] holds the quest's code. Any other type or code leaves what
	/// unchanged.
	/// </summary>
	void What()
	{
		if (gc.questList.Count > 0)
		{
			if (gc.questList[questNumber].quest == "Kill" || gc.questList[questNumber].quest == "Destroy" || gc.questList[questNumber].quest == "Zabij" || gc.questList[questNumber].quest == "Znic")
			{
				if (gc.questList[questNumber].what == 1)
				{
					what = gc.heroesKilled;
				}
				else if (gc.questList[questNumber].what == 2)
				{
					what = gc.villagersKilled;
				}
				else if (gc.questList[questNumber].what == 3)
				{
					what = gc.animalsKilled;
				}
				else if (gc.questList[questNumber].what == 4)
				{
					what = gc.junkDestroyed;
				}
				else if (gc.questList[questNumber].what == 5)
				{
					what = gc.upKills;
				}
				else if (gc.questList[questNumber].what == 6)
				{
					what = gc.downKills;
				}
			}
			else if (gc.questList[questNumber].quest == "Use" || gc.questList[questNumber].quest == "Pouzij")
			{
				for (int i = 0; i < GameControl.control.skillsList.Count; i++)
				{
					if (gc.questList[questNumber].what == gc.skillsList[i].skillID)
					{
						what = gc.skillsList[i].used;
					}
				}
			}
			else if (gc.questList[questNumber].quest == "Train" || gc.questList[questNumber].quest == "Vytrenuj")
			{
				for (int i = 0; i < GameControl.control.skillsList.Count; i++)
				{
					if (gc.questList[questNumber].what == gc.skillsList[i].skillID)
					{
						// Training progress is skillF truncated to an int, so 29.9 counts as 29.
						what = (int)gc.skillsList[i].skillF;
					}
				}
			}
			else if (gc.questList[questNumber].quest == "Get" || gc.questList[questNumber].quest == "Dostan")
			{
				if (gc.fruit2[0] == gc.questList[questNumber].what)
				{
					what = gc.fruit2[1];
				}
			}
		}
	}

	void FixedUpdate()
	{
		// what is refreshed only every two seconds, so completion can show up to that long after
		// the counter reaches howMany; the completed flag keeps this from firing twice.
		if (!completed && gc.questList.Count > 0 && what >= gc.questList[questNumber].howMany)
		{
			if (gc.questList[questNumber].main)
			{
				veta = "" + gc.questList[questNumber].whatName;
			}
			else
			{
				veta = gc.QuestScrollText(questNumber);
			}
			gc.QuestFinished(veta);

			completed = true;
			if (newQuest != null)
			{
				newQuest.completed = true;
				newQuest.gameObject.SetActive(true);

				if (gc.en)
				{
					text.text = "COMPLETED\n<size=44><color=#333>" + gc.QuestScrollText(questNumber) + "</color></size>";
				}
				else if (gc.cz)
				{
					text.text = "HOTOVO\n<size=44><color=#333>" + gc.QuestScrollText(questNumber) + "</color></size>";
				}
			}
			else
			{
				if (gc.en)
				{
					text.text = "COMPLETED";
				}
				else if (gc.cz)
				{
					text.text = "HOTOVO";
				}
			}

			// Storing completion in questList lets Start show the completed state when this
			// component starts again.
			gc.questList[questNumber].completed = true;
			this.GetComponentInParent<Button>().enabled = true;

		}
	}

	public void GetReward()
	{
		// Hiding the middle panel makes it invisible and lets clicks pass through it.
		middlePanel.alpha = 0;
		middlePanel.interactable = false;
		middlePanel.blocksRaycasts = false;

		if (gc.questList[questNumber].main)
		{
			// Each main-quest reward advances mainQuest by one, and the new value picks the stage;
			// past 4 no stage matches, so only the slot refresh below runs.
			gc.mainQuest += 1;
			if (gc.mainQuest == 1)
			{
				if (gc.en)
				{
					gc.Bubble(-270, 40, "Well Done\nYou look stronger", false, false, false);
					gc.Bubble(-240, 40, "Now get me some coconuts!", false, false, false);
				}
				else if (gc.cz)
				{
					gc.Bubble(-270, 40, "Parada\nVypadas silnejsi", false, false, false);
					gc.Bubble(-240, 40, "Dones mi nejaky kokosy!", false, false, false);
				}
				gc.Quest(questNumber, true, true);
				completed = false;
				// OpenQuest runs half a second later to show this slot's opened-quest object.
				Invoke("OpenQuest", 0.5f);
				gc.StartRewardWait(questNumber, 1, 2, -1);
			}
			else if (gc.mainQuest == 2)
			{
				// The coconut stage sets evolvable while gc.skill2evolved is false; otherwise it
				// grants an extra reward instead.
				if (!gc.skill2evolved)
				{
					gc.evolvable = true;
					if (gc.en)
					{
						gc.Bubble(-270, 40, "You found a coconut..\nLets evolve!", false, false, false);
						gc.Bubble(-290, 40, "Eat it..", false, false, true);
					}
					else if (gc.cz)
					{
						gc.Bubble(-270, 40, "Tys nasel kokosy..\nVyvin se!", false, false, false);
						gc.Bubble(-290, 40, "Snez je..", false, false, true);
					}
				}
				else
				{
					if (gc.en)
					{
						gc.Bubble(-270, 40, "You found a coconut..\nand already evolved..", false, false, false);
						gc.Bubble(-270, 40, "Im impressed..\ntake this extra fruit..", false, false, false);
					}
					else if (gc.cz)
					{
						gc.Bubble(-270, 40, "Tys nasel kokosy..\na uz se vyvinul..", false, false, false);
						gc.Bubble(-270, 40, "Jsem ohromena..\nvem si tohle extra ovoce..", false, false, false);
					}
					gc.StartRewardWait(questNumber, 7, -1, -1);
				}
				gc.Quest(questNumber, true, true);
				completed = false;
				Invoke("OpenQuest", 0.5f);
			}
			else if (gc.mainQuest == 3)
			{
				if (gc.en)
				{
					gc.Bubble(-240, 40, "Health scroll is surging..\nYou can upgrade it now!", false, false, false);
					gc.Bubble(-240, 45, "Did you know\nyou can use block to stop\nyour movement completely..", false, false, false);
					gc.Bubble(-240, 30, "Try to block 3 enemy attacks!", false, false, false);
				}
				else if (gc.cz)
				{
					gc.Bubble(-240, 40, "Svitek na zivoty zari..\nMuzes ho vylepsit!", false, false, false);
					gc.Bubble(-240, 45, "Vedel si ze\nmuzes pouzit obranu k\nuplnemu zastaveni..", false, false, false);
					gc.Bubble(-240, 30, "Zkus zablokovat 3 utoky!", false, false, false);
				}
				gc.StartRewardWait(questNumber, 1, 8, -1);
				gc.Quest(questNumber, true, true);
				completed = false;
				Invoke("OpenQuest", 0.5f);
			}
			else if (gc.mainQuest == 4)
			{
				if (gc.en)
				{
					gc.Bubble(-270, 40, "Good job\nHere take this..", false, false, false);
				}
				else if (gc.cz)
				{
					gc.Bubble(-270, 40, "Dobra prace\nNa vem si tohle..", false, false, false);
				}
				gc.StartRewardWait(questNumber, 1, 14, -1);
				gc.Quest(questNumber, false, false);
				completed = false;
				Invoke("OpenQuest", 0.5f);
				// The NewQuest object's sentence for this slot is refreshed from QuestScrollText
				// after gc.Quest has run.
				gc.newQuest.GetComponent<NewQuest>().vety[questNumber] = gc.QuestScrollText(questNumber);
			}
		}
		else
		{
			gc.Reward(questNumber, -1, -1, -1);
			gc.Quest(questNumber, false, false);
			completed = false;
			Invoke("OpenQuest", 0.5f);
			gc.newQuest.GetComponent<NewQuest>().vety[questNumber] = gc.QuestScrollText(questNumber);

			bool openNewQuest = true;
			// The new-quest object is shown only when no entry in questList is marked completed.
			for (int i = 0; i < gc.questList.Count; i++)
			{
				if (gc.questList[i].completed)
				{
					openNewQuest = false;
					break;
				}
			}
			if (openNewQuest)
			{
				gc.newQuest.GetComponent<NewQuest>().newQuest = true;
				gc.newQuest.SetActive(true);
			}
		}
		// Refresh what against the slot's current entry now rather than at the next poll; the
		// old quest's progress is dropped first, so a new quest that matches no counter starts at 0.
		what = 0;
		What();
		// The slot shows its new quest, and its button waits until that one is completed.
		NewQuest();
		this.GetComponentInParent<Button>().enabled = false;
	}

	void OpenQuest()
	{
		// q123opened is indexed by questNumber, one object per slot.
		gc.q123opened[questNumber].SetActive(true);
	}
}
