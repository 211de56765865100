/*
 * Resets GameControl's progress through the public HardReset, then restores normal time, saves and
 * reloads the Scena scene. With godmode off, one call wipes everything back to a fresh start. With
 * godmode on, calls are counted down and the eighth applies an unlocked setup instead, with every
 * skill after index 0 opened at 100 and most hero and shield counts raised.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Reset : MonoBehaviour
{
    private GameControl gc;
    private Hrac hrac;
    public bool godmode;
    /// <summary>
    /// Counts HardReset calls in godmode: the seventh brings it to 0 and shows the first child, the
    /// eighth brings it to -1 and runs the unlocked reset, and later calls only go lower.
    /// </summary>
    private int click7forgod = 7;


    void Start()
    {
        gc = GameControl.control;
        hrac = GameObject.FindGameObjectWithTag("Player").GetComponent<Hrac>();
    }

    //Hard resetting the game
    public void HardReset()
    {


        //Will enable godmode and reset true
        if (godmode)
        {

            click7forgod--;

            if (click7forgod <= 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);

                if (click7forgod == -1)
                {

                    //Reseting all
                    gc.questList = new List<QuestList>();

                    gc.fruitList = new List<FruitsList>();
                    for (int i = 0; i < gc.fruitsSprite.Length; i++)
                    {
                        // Each fruit sprite gets an entry with its name, its index and 95.
                        gc.fruitList.Add(new FruitsList(gc.fruitsSprite[i].name, i, 95));
                    }

                    gc.fruits = 0;

                    gc.tutorial = false;
                    gc.tutorial2 = false;
                    gc.firstDefeat = false;

                    gc.win = true;
                    gc.finale = false;
                    gc.finished = false;

                    gc.skillsOpened.Clear();
                    // The loop starts at 1, so skill index 0 is never opened.
                    for (int i = 1; i < gc.skillList.Length; i++)
                    {
                        gc.skillsOpened.Add(i);
                    }

                    for (int i = 0; i < gc.skillsOpened.Count; i++)
                    {
                        gc.skillList[gc.skillsOpened[i]].SetActive(true);
                        gc.skillsList[gc.skillsOpened[i]].skillF = 100;
                        gc.skillsList[gc.skillsOpened[i]].skillCap = 100;
                        gc.skillsList[gc.skillsOpened[i]].skillUpgrade = false;
                    }

                    gc.skillsNew.Clear();
                    // This runs after the loop above, so when skillList has more than three
                    // entries, skill 3 is already 100 and health is 1 + 100 / 11 = 10 in integer
                    // division.
                    hrac.health = 1 + (int)gc.skillsList[3].skillF / 11;

                    gc.skill1 = 0;
                    gc.skill2 = 0;
                    gc.skill3 = 0;

                    gc.ghostsMax = 1f;
                    gc.ghosts = 0;
                    gc.goldenGhosts = 0;
                    gc.goldenGhostsNew = 0;
                    gc.maxRenown = 0;
                    gc.mainQuest = 2;
                    gc.hungerMax = 20f;
                    gc.heroesT1Unlocked = 12;
                    gc.heroesT2Unlocked = 8;
                    gc.heroesT3Unlocked = 7;
                    gc.heroesT4Unlocked = 7;
                    gc.heroesUnlockCap = 9;
                    gc.shieldsUnlocked = 9;

                    //z0421
                    gc.skill2evolved = true;
                    gc.skill3evolved = true;

                    Time.timeScale = 1f;

                    //Saving
                    gc.Save();

                    // Single mode unloads the current scene, this object included.
                    SceneManager.LoadScene("Scena", LoadSceneMode.Single);
                }
            }
        }
        //Will do normal reset
        else
        {

            // Opened skill objects are hidden while skillsOpened still holds their indexes,
            // because that list is cleared further down.
            for (int i = 0; i < gc.skillsOpened.Count; i++)
            {
                gc.skillList[gc.skillsOpened[i]].SetActive(false);
            }

            gc.questList = new List<QuestList>();

            gc.fruitList = new List<FruitsList>();

            gc.fruits = 0;

            gc.tutorial = true;
            gc.tutorial2 = true;
            gc.firstDefeat = true;

            gc.win = true;
            gc.finale = false;
            gc.finished = false;
            gc.firstFinish = false;

            gc.skillsOpened.Clear();
            gc.skillsNew.Clear();

            // This must read skillsList[3] before the list is replaced below, where index 3 of the
            // empty list would throw; a skillF of 50 gives 1 + 50 / 11 = 5.
            hrac.health = 1 + (int)gc.skillsList[3].skillF / 11;

            gc.skillsList = new List<SkillList>();

            gc.evolve2 = new int[4];

            //v4023
            gc.fruit2 = new int[2];

            gc.skill1 = 0;
            gc.skill2 = 0;
            gc.skill3 = 0;

            gc.ghostsMax = 1f;
            gc.ghosts = 0;
            gc.ghostStorage = 0;
            gc.goldenGhosts = 0;
            gc.goldenGhostsNew = 0;
            gc.maxRenown = 0;
            gc.mainQuest = 0;
            gc.hungerMax = 20f;
            gc.heroesT1Unlocked = 3;
            gc.heroesT2Unlocked = 0;
            gc.heroesT3Unlocked = 0;
            gc.heroesT4Unlocked = 0;
            gc.heroesUnlockCap = 1;
            gc.shieldsUnlocked = 0;

            //z0421
            gc.skill2evolved = false;
            gc.skill3evolved = false;
            gc.keys = 0;

            // Restores normal speed in case the reset is called while time is slowed or paused.
            Time.timeScale = 1f;

            //Saving
            gc.Save();

            SceneManager.LoadScene("Scena", LoadSceneMode.Single);


        }


    }



}
