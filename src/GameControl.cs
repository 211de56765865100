/*
 * Keeps both the saved progress and the state of one scene, and links scene objects for the other
 * scripts. Awake publishes the instance through control and then calls Load, which fills the saved
 * fields from the binary file (or with new-game values) and pads skillsList to one record per
 * skill id and questList to three slots. In a village Start builds the skill, quest and reward
 * panels from that state, and during a run FixedUpdate raises the spawn flags wave by wave.
 * Quests, training rolls, rewards and speech bubbles all change these fields, and Save writes them
 * back in the same order that Load reads them. Victory records the run's best values, saves, and
 * reloads the village.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game state and the scene links. One per scene; its Awake must run before the others',
/// because they read GameControl.control in their own Awake. Progress lives in the save file, so
/// every scene's GameControl loads it in Awake.
/// </summary>
public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Set to the newest instance in each Awake; other scripts, such as Damage and EffectArrow
    /// reading skillsList[6], reach all shared state through it.
    /// </summary>
    public static GameControl control;

    //Ukladane (stejna jmena jako v HracovaData)
    public bool en, cz;
    public bool tutorial, tutorial2;
    public bool firstDefeat, firstFinish, win, finale, finished;
    /// <summary>
    /// Ids of opened skills; OpenedSkills shows one skillList object per id, and Quest picks its
    /// Use and Train targets from this list.
    /// </summary>
    public List<int> skillsOpened;
    /// <summary>
    /// Ids still marked new; OpenedSkills puts "!" on them.
    /// </summary>
    public List<int> skillsNew;
    /// <summary>
    /// Skill ids in the three equipped slots, with 0 meaning empty; DropChange writes them and
    /// SkillSwitch turns them into skillActive flags.
    /// </summary>
    public int skill1, skill2, skill3;
    public bool skill2evolved, skill3evolved;
    /// <summary>
    /// Best ghost count; Victory raises it to ghosts when ghosts is higher.
    /// </summary>
    public float ghostsMax;
    public int ghosts;
    public int ghostStorage;
    public int goldenGhosts;
    public int goldenGhostsNew;
    public int fruits;
    public int renown;
    public int maxRenown;
    /// <summary>
    /// Three slots after Load; a quest field of "None" marks an empty slot that Start fills.
    /// </summary>
    public List<QuestList> questList;
    public int mainQuest;
    public List<FruitsList> fruitList;
    public float hungerMax;
    public int heroesT1Unlocked, heroesT2Unlocked, heroesT3Unlocked, heroesT4Unlocked;
    public int heroesUnlockCap;
    public int shieldsUnlocked;
    /// <summary>
    /// Indexed by skill id, since every caller reads skillsList[id]; Load appends records in id
    /// order so index and id stay equal.
    /// </summary>
    public List<SkillList> skillsList;
    public int[] evolve2;
    /// <summary>
    /// Reset to { id, 0 } whenever a Get quest is made, with the fruit kind first, and to { 0, 0 }
    /// for the coconut main quest.
    /// </summary>
    public int[] fruit2;
    public float hudbaVol, soundsVol;
    public int lastGhostColor;
    public int keys;
    public int highScore;

    // Neni obchod: zustava true (jen test ho smi prepnout).
    public bool free = true;

    //Behem jedne sceny
    public bool victory, tutorial3, revived, isBubble, showJar, ghostStillFlying, evolvable;
    /// <summary>
    /// logSpamPrevent is set by SkillTraining with its first logged rise and is checked before
    /// every later roll.
    /// </summary>
    public bool logSpamPrevent, textCanvasOnce, onlyOneOnHit, settingsAble = true, showHracCircle;
    public bool spawnNow, fadeStop, forceNewSkill, isHuntress, isVillager, isHero, isAnimal, isBlockade;
    public bool spawnBlocade, spawnHeroes, spawnVillagers, spawnAnimals, spawnFlying;
    public bool spawnTrees, spawnFlowers, spawnForeobjects;
    public int selectedSkill, activeSkillNumber;
    /// <summary>
    /// Set by Reward before the new-scroll panel opens; -1 leaves the pick to the panel.
    /// </summary>
    public int boughtSkill = -1;
    public int trainThisSkill = -1;
    public int trainThis, payCost1, payCost2, payWhat1, payWhat2, whatFruit;
    public int heroesKilled, villagersKilled, animalsKilled, junkDestroyed, upKills, downKills;
    public int ghostsCatched, goldenGhostsNewPomocna;
    public float hungerMin;
    public float rychlost = 1f;
    public float skillPower;
    public float trainPower = 1f;
    /// <summary>
    /// Renown truncates killsDone: 12.9 gives renown 12.
    /// </summary>
    public float randomfortraining, killsDone;
    public string skillName;
    public GameObject[] heroesOrder;

    //Odkazy ze sceny
    public AudioSource sourceSound;
    public AudioClip[] sounds;
    public Color[] colors;
    public Sprite[] fruitsSprite, heroSprites;
    public Sprite star;
    public GameObject prefabTextCanvas, poof, textCanvas, heroUnlock, log, jar, pay, trainPay, bossRun;
    public GameObject newSkill, newQuest, middlePanel, arrowPointer, evolveGo;
    public GameObject skill1opened, skill2opened, skill3opened, skillBasic, skillAdvanced;
    public GameObject hungerGO, startingFade, victoryFirework, rewardText;
    public GameObject[] q123opened, skillList;
    public Transform heroesUnlocker;
    public Text victoryText;
    public Text[] payCost;
    public Image[] payImage;
    public Button startButton, questButton;
    public Slider hudbaSlider;
    public Hudba hudba;
    public Hrac player;
    public SpawnEnemies spawnEnemies;

    // Prefaby, bez kterych Bubble a HeroUnlock nejdou. Bubliny se davaji pod rodice arrowPointer
    // (stejne platno, stejne anchored souradnice). Velkou bublinu zavre klik: jeji Button vola
    // jeji FadeInOut.ForceFadeout.
    public GameObject prefabBubble, prefabBoxBubble, prefabHeroUnlock;

    // Fronta bublin: kazda dostane poradi a ceka, az na ni prijde rada.
    private int bublinyPoradi, bublinaNa;
    // Vlna: kde hrac byl pri posledni vlne.
    private float posledniX;

    void Awake()
    {
        // Set before Load so that this instance is the one every later Awake and Start reads, even
        // when an earlier scene's instance is still referenced.
        control = this;
        Load();
    }

    /// <summary>
    /// Reads the save; with no file a new game starts with the values of Reset's normal branch.
    /// </summary>
    void Load()
    {
        // One fixed file under the platform's persistent data folder; Save writes to the same
        // path.
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            // The lists in the save replace the field values wholesale, so Inspector values of
            // these fields are lost when a save exists.
            HracovaData data = (HracovaData)bf.Deserialize(file);
            file.Close();

            // This copy mirrors Save field for field; a field added to one side has to be added to
            // the other and to HracovaData too.
            en = data.en;
            cz = data.cz;
            tutorial = data.tutorial;
            tutorial2 = data.tutorial2;
            firstDefeat = data.firstDefeat;
            firstFinish = data.firstFinish;
            win = data.win;
            finale = data.finale;
            finished = data.finished;
            skillsOpened = data.skillsOpened;
            skillsNew = data.skillsNew;
            skill1 = data.skill1;
            skill2 = data.skill2;
            skill3 = data.skill3;
            skill2evolved = data.skill2evolved;
            skill3evolved = data.skill3evolved;
            ghostsMax = data.ghostsMax;
            ghosts = data.ghosts;
            ghostStorage = data.ghostStorage;
            goldenGhosts = data.goldenGhosts;
            goldenGhostsNew = data.goldenGhostsNew;
            fruits = data.fruits;
            renown = data.renown;
            maxRenown = data.maxRenown;
            questList = data.questList;
            mainQuest = data.mainQuest;
            fruitList = data.fruitList;
            hungerMax = data.hungerMax;
            heroesT1Unlocked = data.heroesT1Unlocked;
            heroesT2Unlocked = data.heroesT2Unlocked;
            heroesT3Unlocked = data.heroesT3Unlocked;
            heroesT4Unlocked = data.heroesT4Unlocked;
            heroesUnlockCap = data.heroesUnlockCap;
            shieldsUnlocked = data.shieldsUnlocked;
            skillsList = data.skillsList;
            evolve2 = data.evolve2;
            fruit2 = data.fruit2;
            hudbaVol = data.hudbaVol;
            soundsVol = data.soundsVol;
            lastGhostColor = data.lastGhostColor;
            keys = data.keys;
            highScore = data.highScore;
        }
        else
        {
            //Nova hra
            en = true;
            // Fields not set in this branch, such as renown, lastGhostColor and highScore, keep
            // the values the component already has.
            cz = false;
            hudbaVol = 1f;
            soundsVol = 1f;
            questList = new List<QuestList>();
            fruitList = new List<FruitsList>();
            fruits = 0;
            // With tutorial true, Start disables the start and quest buttons and hands out no
            // quests.
            tutorial = true;
            tutorial2 = true;
            firstDefeat = true;
            // win true makes the first village start open the new-scroll panel, and with tutorial
            // true forceNewSkill stays false.
            win = true;
            finale = false;
            finished = false;
            firstFinish = false;
            skillsOpened = new List<int>();
            skillsNew = new List<int>();
            skillsList = new List<SkillList>();
            // Both arrays start zeroed; Quest later replaces fruit2 with a new array.
            evolve2 = new int[4];
            fruit2 = new int[2];
            skill1 = 0;
            skill2 = 0;
            skill3 = 0;
            ghostsMax = 1f;
            ghosts = 0;
            ghostStorage = 0;
            goldenGhosts = 0;
            goldenGhostsNew = 0;
            maxRenown = 0;
            mainQuest = 0;
            hungerMax = 20f;
            // A new game starts with three tier-1 heroes and none of the higher tiers.
            heroesT1Unlocked = 3;
            heroesT2Unlocked = 0;
            heroesT3Unlocked = 0;
            heroesT4Unlocked = 0;
            heroesUnlockCap = 1;
            shieldsUnlocked = 0;
            skill2evolved = false;
            skill3evolved = false;
            keys = 0;
        }

        // One record per skill id; Reset leaves the list empty. FinaleVillage has no skillList.
        for (int i = skillsList.Count; skillList != null && i < skillList.Length; i++)
        {
            // The loop starts at the current count, so saved records keep their values and only
            // missing ids are appended; a save with 15 records and 17 skill objects gets records
            // 15 and 16.
            skillsList.Add(new SkillList("", i, 0, 0));
            // SkillNames reads skillsList[i].skillF, so the record has to exist before this call;
            // with neither en nor cz set, skillName keeps its previous value.
            SkillNames(i);
            skillsList[i].skillName = skillName;
        }
        for (int i = questList.Count; i < 3; i++)
        {
            // Pads to three slots, so Start and Quest can index 0 to 2.
            questList.Add(new QuestList("None", i, 0, 0, "", 0, false, false));
        }
        // A deserialized save can carry null arrays here; fresh zeroed arrays take their place.
        if (evolve2 == null)
        {
            evolve2 = new int[4];
        }
        if (fruit2 == null)
        {
            fruit2 = new int[2];
        }
    }

    /// <summary>
    /// The village as the scene opens. FinaleVillage has no player, so nothing is set up there.
    /// </summary>
    void Start()
    {
        if (player == null)
        {
            return;
        }

        // Called before the evolve checks, so the skill list is on screen when evolveGo is moved
        // or hidden.
        OpenedSkills();
        if (skill2evolved)
        {
            skill2opened.SetActive(true);
            // With skill 2 evolved, the evolve button moves to a fixed anchored position; with
            // skill 3 evolved it is hidden.
            evolveGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, -365);
        }
        if (skill3evolved)
        {
            skill3opened.SetActive(true);
            evolveGo.SetActive(false);
        }

        // The jar shows once the game is finished or while any golden ghosts are held.
        jar.SetActive(finished || goldenGhosts > 0);
        startButton.interactable = !tutorial;
        questButton.interactable = !tutorial;

        // Empty slots get new quests, which the quest giver tells; the others are shown at once.
        if (!tutorial)
        {
            NewQuest nq = newQuest.GetComponent<NewQuest>();
            bool mainUz = false;
            // The first pass finds any main quest already held, so at most one main quest is
            // handed out.
            for (int i = 0; i < questList.Count; i++)
            {
                if (questList[i].main)
                {
                    mainUz = true;
                }
            }
            bool nove = false;
            for (int i = 0; i < questList.Count; i++)
            {
                if (questList[i].quest == "None")
                {
                    // A slot gets the main quest only when none is held and the chain is not done:
                    // with three empty slots and mainQuest 0, the first slot gets "Eat 2
                    // villagers" and the other two get side quests.
                    Quest(i, !mainUz && mainQuest < 4, false);
                    if (questList[i].main)
                    {
                        mainUz = true;
                    }
                    // The quest giver's line for this slot is the same text the scroll shows.
                    nq.vety[i] = QuestScrollText(i);
                    nove = true;
                }
                else
                {
                    // Quests kept from earlier runs show their panel at once, without the quest
                    // giver.
                    q123opened[i].SetActive(true);
                }
            }
            if (nove)
            {
                // The quest giver opens only when at least one slot was filled.
                nq.newQuest = true;
                newQuest.SetActive(true);
            }
        }

        // After a won run (and for a new game) the new-scroll panel opens once; during the finale
        // it waits for the village after it.
        if (win && !finale)
        {
            // During the tutorial the panel opens without forcing a new skill.
            forceNewSkill = !tutorial;
            Invoke("NewScroll", 0.5f);
        }

        if (finale)
        {
            // In the finale the Finale component on the player runs the village instead.
            player.GetComponent<Finale>().enabled = true;
        }
    }

    // win is cleared only now: a save before the panel opens keeps it for the next start.
    void NewScroll()
    {
        win = false;
        newSkill.SetActive(true);
    }

    /// <summary>
    /// A new wave each time the running player (running goes to -x) has covered 8 more units.
    /// </summary>
    void FixedUpdate()
    {
        if (player == null)
        {
            return;
        }

        // While not running (before the start, after death or victory) the mark follows the
        // player, so the first wave of a run comes 8 units after its start.
        if (player.started && !player.dead && !victory)
        {
            // The player runs toward -x, so this difference grows: starting at x = 0, waves come
            // at x = -8, -16, and so on.
            if (posledniX - player.transform.position.x >= 8f)
            {
                posledniX = player.transform.position.x;
                spawnBlocade = true;
                spawnHeroes = true;
                spawnVillagers = true;
                spawnAnimals = true;
                spawnFlying = true;
                // Each wave clears these per-wave flags together with raising the spawn flags.
                isVillager = false;
                isHero = false;
                isAnimal = false;
                isBlockade = false;
            }
        }
        else
        {
            posledniX = player.transform.position.x;
        }
    }

    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces the whole file each time.
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
        HracovaData data = new HracovaData();

        // Written as 1 on every save.
        data.version = 1;
        data.en = en;
        data.cz = cz;
        data.tutorial = tutorial;
        data.tutorial2 = tutorial2;
        data.firstDefeat = firstDefeat;
        data.firstFinish = firstFinish;
        data.win = win;
        data.finale = finale;
        data.finished = finished;
        data.skillsOpened = skillsOpened;
        data.skillsNew = skillsNew;
        data.skill1 = skill1;
        data.skill2 = skill2;
        data.skill3 = skill3;
        data.skill2evolved = skill2evolved;
        data.skill3evolved = skill3evolved;
        data.ghostsMax = ghostsMax;
        data.ghosts = ghosts;
        data.ghostStorage = ghostStorage;
        data.goldenGhosts = goldenGhosts;
        data.goldenGhostsNew = goldenGhostsNew;
        data.fruits = fruits;
        data.renown = renown;
        data.maxRenown = maxRenown;
        data.questList = questList;
        data.mainQuest = mainQuest;
        data.fruitList = fruitList;
        data.hungerMax = hungerMax;
        data.heroesT1Unlocked = heroesT1Unlocked;
        data.heroesT2Unlocked = heroesT2Unlocked;
        data.heroesT3Unlocked = heroesT3Unlocked;
        data.heroesT4Unlocked = heroesT4Unlocked;
        data.heroesUnlockCap = heroesUnlockCap;
        data.shieldsUnlocked = shieldsUnlocked;
        data.skillsList = skillsList;
        data.evolve2 = evolve2;
        data.fruit2 = fruit2;
        data.hudbaVol = hudbaVol;
        data.soundsVol = soundsVol;
        data.lastGhostColor = lastGhostColor;
        data.keys = keys;
        data.highScore = highScore;

        bf.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// Queues a speech bubble; they show one at a time. box: the big centred box, closed by a
    /// click; else the small bubble at anchored (x, y). pause: the box pauses the game while shown.
    /// circle: the player's circle shows after this bubble.
    /// </summary>
    public void Bubble(float x, float y, string text, bool box, bool pause, bool circle)
    {
        // Each call takes the next ticket number, so bubbles show in the order Bubble was called.
        StartCoroutine(BubbleQueue(bublinyPoradi++, x, y, text, box, pause, circle));
    }

    IEnumerator BubbleQueue(int poradi, float x, float y, string text, bool box, bool pause, bool circle)
    {
        // A ticket waits until it is next in line and no bubble is showing: with tickets 0, 1 and
        // 2 queued, ticket 1 shows only after bublinaNa is 1 and isBubble is false.
        while (isBubble || poradi != bublinaNa)
        {
            yield return null;
        }
        // The counter moves on and isBubble is set before anything is shown, so the next ticket
        // keeps waiting.
        bublinaNa++;
        isBubble = true;
        if (circle)
        {
            showHracCircle = true;
        }

        GameObject go;
        if (box)
        {
            go = Instantiate(prefabBoxBubble);
            // Parenting without keeping world position lets the prefab's own anchors and size
            // apply in the arrowPointer canvas.
            go.transform.SetParent(arrowPointer.transform.parent, false);
        }
        else
        {
            go = Instantiate(prefabBubble);
            go.transform.SetParent(arrowPointer.transform.parent, false);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        }
        go.GetComponentInChildren<Text>().text = text;
        go.GetComponent<FadeInOut>().bubble = true;
        // boxBubble on FadeInOut takes the pause argument, not box.
        go.GetComponent<FadeInOut>().boxBubble = pause;
    }

    public void ArrowPointer(float x, float y)
    {
        arrowPointer.SetActive(true);
        arrowPointer.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }

    /// <summary>
    /// The pay panel's label: its first Text that is not one of the prices.
    /// </summary>
    public void PayText(string s)
    {
        // Inactive Texts are included, and the pay object's own Text comes first in the returned
        // order.
        Text[] texty = pay.GetComponentsInChildren<Text>(true);
        for (int i = 0; i < texty.Length; i++)
        {
            bool cena = false;
            for (int j = 0; j < payCost.Length; j++)
            {
                if (texty[i] == payCost[j])
                {
                    cena = true;
                }
            }
            if (!cena)
            {
                texty[i].text = s;
                // Only the first Text that is not a price is changed.
                return;
            }
        }
    }

    public void Pauza()
    {
        // Toggles between paused and normal speed; any other scale, such as 0.5, goes to 0.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1f;
        }
        else
        {
            Time.timeScale = 0f;
        }
    }

    public void TextCanvas()
    {
        // The copy is made without a parent; callers such as SkillTraining and QuestFinished put
        // it under log.
        textCanvas = Instantiate(prefabTextCanvas);
    }

    public void HeroUnlock()
    {
        heroUnlock = Instantiate(prefabHeroUnlock);
    }

    public void SkillNames(int id)
    {
        // Both arrays are indexed by skill id, 0 to 16; id 6 is Deflect, the record Damage and
        // EffectArrow read.
        string[] jmena = { "Evolve", "Dodge", "Stun", "Health", "Hunger", "Scroll", "Deflect", "Bash", "Block", "Fear", "Deadly", "Lucky", "Regen", "Revive", "Devour", "Loot", "Primal" };
        string[] jmenaCZ = { "Vyvoj", "Uhnout", "Omracit", "Zivoty", "Hlad", "Svitek", "Odklonit", "Prastit", "Obrana", "Strach", "Zabijak", "Stesti", "Obnova", "Oziveni", "Hltani", "Korist", "Divokost" };
        if (en)
        {
            skillName = jmena[id];
        }
        else if (cz)
        {
            skillName = jmenaCZ[id];
        }
        // skillPower is set whatever the language flags are.
        skillPower = skillsList[id].skillF;
    }

    /// <summary>
    /// A random training step: the higher the skill, the smaller the step.
    /// </summary>
    public void TrainingTable(float skillF)
    {
        // Higher skills rise by smaller steps: skillF 25 rolls a step between 1 and 3, and skillF
        // 70 one between 0.2 and 1.
        if (skillF < 20)
        {
            randomfortraining = Random.Range(1f, 4f);
        }
        else if (skillF < 30)
        {
            randomfortraining = Random.Range(1f, 3f);
        }
        else if (skillF < 60)
        {
            randomfortraining = Random.Range(0.5f, 2f);
        }
        else
        {
            randomfortraining = Random.Range(0.2f, 1f);
        }
    }

    /// <summary>
    /// Raises skillF, never past skillCap; reaching a cap below 100 waits for the paid upgrade.
    /// </summary>
    public void SkillAdds(int id, float amount)
    {
        // A skill at cap 30 with skillF 29 that gains 2 ends at 30, is flagged for its upgrade,
        // and gets its "!" through OpenedSkills; at cap 100 the value is only clamped.
        skillsList[id].skillF += amount;
        if (skillsList[id].skillF >= skillsList[id].skillCap)
        {
            skillsList[id].skillF = skillsList[id].skillCap;
            if (skillsList[id].skillCap < 100 && !skillsList[id].skillUpgrade)
            {
                skillsList[id].skillUpgrade = true;
                OpenedSkills();
            }
        }
    }

    public void Lucky()
    {
        // Lucky is skill 11 with divisor 5: at skillF 40 the chance is (100 - 40) / 5 + 1 = 13 >
        // rnd, so rnd 1 to 12 wins, 12 of 100.
        SkillTraining(11, 5, "Lucky", "Stesti", "se zvysilo");
    }

    public void Loot()
    {
        SkillTraining(15, 6, "Loot", "Korist", "se zvysila");
    }

    public void Primal()
    {
        SkillTraining(16, 4, "Primal", "Divokost", "se zvysila");
    }

    /// <summary>
    /// The training roll the other skills use: chance (100 - skillF) / delitel + 1 of 100, then a
    /// TrainingTable step and one log line.
    /// </summary>
    void SkillTraining(int id, int delitel, string jmeno, string jmenoCZ, string zvysil)
    {
        // Random.Range with ints excludes the maximum, so rnd is 1 to 100.
        int rnd = Random.Range(1, 101);
        // No roll while the skill waits for its upgrade or while logSpamPrevent is set.
        if (!skillsList[id].skillUpgrade && (100 - skillsList[id].skillF) / delitel + 1 > rnd && logSpamPrevent == false)
        {
            TrainingTable(skillsList[id].skillF);
            SkillAdds(id, randomfortraining);
            // The rise is applied even when no log line is shown; the line shows only while
            // textCanvasOnce is clear.
            if (prefabTextCanvas != null && !textCanvasOnce)
            {
                logSpamPrevent = true;
                textCanvasOnce = true;
                TextCanvas();
                textCanvas.transform.SetParent(log.transform, false);
                // textCanvasOnce clears after the player's textCanvasWaitTime.
                Invoke("TextCanvasOnce", player.textCanvasWaitTime);
                if (en)
                {
                    // Values are shown to one decimal: a step of 2.37 shows as 2.4.
                    textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>" + jmeno + "</color> has increased by " + Mathf.Round(randomfortraining * 10) / 10 + "<b>%</b>\nIt is now " + Mathf.Round(skillsList[id].skillF * 10) / 10 + "<b>%</b>";
                }
                else if (cz)
                {
                    textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>" + jmenoCZ + "</color> " + zvysil + " o " + Mathf.Round(randomfortraining * 10) / 10 + "<b>%</b>\nA je " + Mathf.Round(skillsList[id].skillF * 10) / 10 + "<b>%</b>";
                }
            }
        }
    }

    void TextCanvasOnce()
    {
        textCanvasOnce = false;
    }

    /// <summary>
    /// Every opened skill shown; its Text marks a new skill or one waiting for its upgrade.
    /// </summary>
    public void OpenedSkills()
    {
        for (int i = 0; i < skillsOpened.Count; i++)
        {
            int id = skillsOpened[i];
            // skillList is indexed by skill id, like skillsList.
            skillList[id].SetActive(true);
            if (skillsNew.Contains(id) || skillsList[id].skillUpgrade)
            {
                // "!" marks a skill that is still new or waiting for its paid upgrade.
                skillList[id].GetComponent<Text>().text = "!";
            }
            else
            {
                skillList[id].GetComponent<Text>().text = "";
            }
        }
    }

    public void SkillSwitch()
    {
        for (int i = 0; i < skillsList.Count; i++)
        {
            int id = skillsList[i].skillID;
            // Id 0 is excluded, so an empty slot, stored as 0, never marks skill 0 active.
            skillsList[i].skillActive = id != 0 && (id == skill1 || id == skill2 || id == skill3);
        }
    }

    /// <summary>
    /// A new quest in questList[slot]: with main, the one of the main chain at mainQuest, else a
    /// random side quest. chain: the slot follows a finished quest (Quest.GetReward); the new
    /// quest is made the same way either way. whatName holds the words after the verb (the whole
    /// line for a main quest), so QuestScrollText is the verb and whatName.
    /// </summary>
    public void Quest(int slot, bool main, bool chain)
    {
        // The verbs default to Czech and switch to English with en; the stored verb is what later
        // checks, such as "Get" or "Dostan", compare against.
        string kill = "Zabij", destroy = "Znic", use = "Pouzij", train = "Vytrenuj", get = "Dostan";
        if (en)
        {
            kill = "Kill";
            destroy = "Destroy";
            use = "Use";
            train = "Train";
            get = "Get";
        }

        if (main && mainQuest < 4)
        {
            if (mainQuest == 0)
            {
                questList[slot] = new QuestList(kill, slot, 2, 2, en ? "Eat 2 villagers" : "Sezer 2 vesnicany", 1, false, true);
            }
            else if (mainQuest == 1)
            {
                // The coconut quest starts its fruit count from a fresh { 0, 0 }.
                fruit2 = new int[] { 0, 0 };
                questList[slot] = new QuestList(get, slot, 0, 1, en ? "Find a coconut" : "Najdi kokos", 1, false, true);
            }
            else if (mainQuest == 2)
            {
                questList[slot] = new QuestList(train, slot, 3, 30, en ? "Train Health to 30%" : "Vytrenuj Zivoty na 30%", 1, false, true);
            }
            else
            {
                // The target counts from skill 8's present uses, so three more Blocks complete the
                // quest.
                questList[slot] = new QuestList(use, slot, 8, skillsList[8].used + 3, en ? "Block 3 attacks" : "Zablokuj 3 utoky", 1, false, true);
            }
            return;
        }

        // Int ranges exclude the maximum: reward is 1 to 3 and druh is 0 to 4.
        int reward = Random.Range(1, 4);
        int druh = Random.Range(0, 5);

        // Use: opened skills that count their uses; Train: opened skills below their cap.
        List<int> kandidati = new List<int>();
        // Skill ids that Use quests may target.
        int[] pouzitelne = { 1, 2, 6, 7, 8, 9, 10, 12, 13, 16 };
        for (int i = 0; i < skillsOpened.Count; i++)
        {
            int id = skillsOpened[i];
            if (druh == 2)
            {
                for (int j = 0; j < pouzitelne.Length; j++)
                {
                    if (pouzitelne[j] == id)
                    {
                        kandidati.Add(id);
                    }
                }
            }
            else if (druh == 3 && !skillsList[id].skillUpgrade && (int)skillsList[id].skillF + 5 <= skillsList[id].skillCap)
            {
                kandidati.Add(id);
            }
        }
        // With no candidate skill, a Use or Train roll becomes a kill quest.
        if ((druh == 2 || druh == 3) && kandidati.Count == 0)
        {
            druh = 0;
        }
        // fruit2 counts one kind only, so one Get quest at a time.
        if (druh == 4)
        {
            for (int i = 0; i < questList.Count; i++)
            {
                // Another slot already holding a Get quest in either language turns this one into
                // a kill quest.
                if (i != slot && (questList[i].quest == "Get" || questList[i].quest == "Dostan"))
                {
                    druh = 0;
                }
            }
        }

        if (druh == 1)
        {
            // 3 to 8 obstacles.
            int kolik = Random.Range(3, 9);
            questList[slot] = new QuestList(destroy, slot, 4, kolik, kolik + (en ? " obstacles" : " prekazek"), reward, false, false);
        }
        else if (druh == 2)
        {
            int id = kandidati[Random.Range(0, kandidati.Count)];
            // The target counts from present uses: at 10 uses and kolik 4 the quest ends at 14.
            int kolik = Random.Range(3, 8);
            SkillNames(id);
            questList[slot] = new QuestList(use, slot, id, skillsList[id].used + kolik, skillName + " " + kolik + "x", reward, false, false);
        }
        else if (druh == 3)
        {
            int id = kandidati[Random.Range(0, kandidati.Count)];
            // Candidates need floor(skillF) + 5 <= skillCap, so the target never passes the cap:
            // skillF 24.3 at cap 30 gives a target of 26 to 29.
            int kolik = (int)skillsList[id].skillF + Random.Range(2, 6);
            SkillNames(id);
            questList[slot] = new QuestList(train, slot, id, kolik, skillName + (en ? " to " : " na ") + kolik + "%", reward, false, false);
        }
        else if (druh == 4)
        {
            // The fruit's name comes from its sprite's name.
            int id = Random.Range(0, fruitsSprite.Length);
            int kolik = Random.Range(1, 4);
            fruit2 = new int[] { id, 0 };
            questList[slot] = new QuestList(get, slot, id, kolik, kolik + " " + fruitsSprite[id].name, reward, false, false);
        }
        else
        {
            // The target codes and both name arrays pair up by index r.
            int[] co = { 1, 2, 3, 5, 6 };
            string[] nazvy = { " heroes", " villagers", " animals", " enemies with a jump", " enemies with a dive" };
            string[] nazvyCZ = { " hrdinu", " vesnicanu", " zvirat", " nepratel ve skoku", " nepratel strmhlav" };
            int r = Random.Range(0, co.Length);
            // 2 to 5 kills.
            int kolik = Random.Range(2, 6);
            questList[slot] = new QuestList(kill, slot, co[r], kolik, kolik + (en ? nazvy[r] : nazvyCZ[r]), reward, false, false);
        }
    }

    public string QuestScrollText(int slot)
    {
        // An empty slot yields empty text.
        if (questList[slot].quest == "None")
        {
            return "";
        }
        if (questList[slot].main)
        {
            // A main quest's whatName already holds the whole line.
            return questList[slot].whatName;
        }
        return questList[slot].quest + " " + questList[slot].whatName;
    }

    public void QuestFinished(string line)
    {
        // Shown in the log in the language set; with neither flag the canvas keeps its prefab
        // text.
        TextCanvas();
        textCanvas.transform.SetParent(log.transform, false);
        if (en)
        {
            textCanvas.GetComponentInChildren<Text>().text = "<color=#00ff99>Quest completed</color>\n" + line;
        }
        else if (cz)
        {
            textCanvas.GetComponentInChildren<Text>().text = "<color=#00ff99>Quest splnen</color>\n" + line;
        }
    }

    /// <summary>
    /// fruit: a count (-1: the quest's own reward). skill: that scroll; train: training of that
    /// skill; with neither the new-scroll panel makes its own pick.
    /// </summary>
    public void Reward(int quest, int fruit, int skill, int train)
    {
        // -1 takes the fruit count from the quest's reward, 1 to 3 for side quests.
        if (fruit == -1)
        {
            fruit = questList[quest].reward;
        }
        if (fruit > 0)
        {
            FruitReward(fruit);
        }
        // Both values are set before the panel is activated, so the panel can read them as it
        // opens.
        boughtSkill = skill;
        trainThisSkill = train;
        newSkill.SetActive(true);
    }

    public void StartRewardWait(int quest, int fruit, int skill, int train)
    {
        StartCoroutine(RewardWait(quest, fruit, skill, train));
    }

    IEnumerator RewardWait(int quest, int fruit, int skill, int train)
    {
        // Waits until every queued bubble has been shown and none is showing.
        while (isBubble || bublinaNa != bublinyPoradi)
        {
            yield return null;
        }
        Reward(quest, fruit, skill, train);
    }

    public void FruitReward(int n)
    {
        for (int i = 0; i < n; i++)
        {
            // Each fruit is rolled separately, so a reward of 3 can give three different kinds.
            FruitID();
            bool je = false;
            for (int j = 0; j < fruitList.Count; j++)
            {
                if (fruitList[j].fruitID == whatFruit)
                {
                    fruitList[j].fruitCount++;
                    je = true;
                    break;
                }
            }
            if (!je)
            {
                // The first fruit of a kind adds an entry with a count of 1.
                fruitList.Add(new FruitsList(fruitsSprite[whatFruit].name, whatFruit, 1));
            }
            fruits++;
        }
        rewardText.GetComponentInChildren<Text>(true).text = "+" + n;
        // Deactivating and then activating restarts the reward text even when it was already
        // showing.
        rewardText.SetActive(false);
        rewardText.SetActive(true);
    }

    public void FruitID()
    {
        whatFruit = Random.Range(0, fruitsSprite.Length);
    }

    public void Renown()
    {
        // Truncates toward zero.
        renown = (int)killsDone;
    }

    public void Victory()
    {
        // victory stops the wave checks in FixedUpdate.
        victory = true;
        // win opens the new-scroll panel in the next village.
        win = true;
        victoryFirework.transform.parent.gameObject.SetActive(true);
        victoryFirework.SetActive(true);
        if (en)
        {
            victoryText.text = "Victory";
        }
        else if (cz)
        {
            victoryText.text = "Vitezstvi";
        }
        if (renown > maxRenown)
        {
            maxRenown = renown;
        }
        if (ghosts > ghostsMax)
        {
            ghostsMax = ghosts;
        }
        // Saved after the best values are updated, so they survive the reload.
        Save();
        // The village scene "Scena" loads six seconds later.
        Invoke("ToVillage", 6f);
    }

    void ToVillage()
    {
        SceneManager.LoadScene("Scena");
    }
}
