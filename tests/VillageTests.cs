/*
 * Each village job is driven through Do commands such as click, drag, wait and look; the text Do
 * returns is what the screen showed during those frames, and it is checked with Contains. Setups
 * either start a new game with Start or use Saved, whose lambda prepares the game, often with the
 * Open helper for a skill's level and cap. Several tests save, call Start again and compare, so
 * state has to survive the save file at SaveFile. The tests cover the tutorial, saving, the skill
 * menu, rewards, upgrade and training costs, quests, reset, god mode, scores, language, audio and
 * the randomised looks of spawned prefabs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The village jobs, each played through the host's commands.
/// </summary>
public class VillageTests : GameTest
{
	/// <summary>
	/// Several tests check for this file or delete it to get a new game again.
	/// </summary>
	protected string SaveFile { get { return Application.persistentDataPath + "/playerInfo.dat"; } }

	protected static T Find<T>(string name) where T : Component
	{
		// GameObject.Find sees only active objects; a missing or inactive name gives null, and
		// then GetComponent throws.
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static void Open(GameControl g, int id, float f, int cap)
	{
		// Open is called inside Saved lambdas, so the skill is already open with level f and cap
		// cap when the game is used.
		g.skillsOpened.Add(id);
		g.skillsList[id].skillF = f;
		g.skillsList[id].skillCap = cap;
	}

	[Fact]
	public void NewGameAndTutorial()
	{
		Start();
		Assert.False(File.Exists(SaveFile));
		string s = Do("wait 90");
		Assert.Contains("Scroll: <size=46>Health</size>", s);
		Assert.Contains("NewScroll: NEW SCROLL", s);
		Assert.Equal(new[] { 3 }, gc.skillsOpened);
		Assert.True(gc.arrowPointer.activeSelf);
		Assert.Contains("Arrow (", Do("look"));
		// Both buttons stay locked for the whole tutorial and unlock together at its end.
		Assert.False(gc.startButton.interactable || gc.questButton.interactable);

		s = Do("click NewSkill", "wait 100");
		Assert.Contains("Box: <color=#00ff99>Welcome!", s);
		Assert.False(gc.arrowPointer.activeSelf);
		Assert.Contains("Bubble: First.. get prepared!", Do("click Box", "wait 200"));
		Assert.Contains("now activate <color=#ff9900>Health", Do("click Skills", "wait 60", "click Box", "wait 60"));
		Assert.Equal(new Vector2(0, 242), gc.arrowPointer.GetComponent<RectTransform>().anchoredPosition);

		s = Do("drag Health Slot1", "click X", "wait 5");
		Assert.Contains("Bubble: Let's eat some villagers!", s);
		Assert.Equal(new Vector2(-300, -50), gc.arrowPointer.GetComponent<RectTransform>().anchoredPosition);
		Assert.False(gc.tutorial);
		Assert.True(gc.startButton.interactable && gc.questButton.interactable);
		Assert.True(File.Exists(SaveFile));
	}

	[Fact]
	public void SaveAndLoad()
	{
		Start();
		GameControl first = gc;
		gc.tutorial = false;
		gc.win = false;
		gc.keys = 4;
		Open(gc, 7, 12.5f, 30);
		gc.fruitList.Add(new FruitsList("Banana", 1, 3));
		// Clicking English makes the village reload: after the wait, gc is a new instance that
		// must carry the values set above. The second pass repeats the checks after another Start,
		// so the loaded values also survive a second load.
		Do("click English");
		for (int i = 0; i < 2; i++)
		{
			Do("wait 2");
			Assert.NotSame(first, gc);
			Assert.Equal(4, gc.keys);
			Assert.Equal(12.5f, gc.skillsList[7].skillF);
			Assert.Equal(3, gc.fruitList.Single().fruitCount);
			Assert.True(gc.skillList[7].activeSelf);
			Assert.True(gc.startButton.interactable);
			Start();
		}
	}

	[Fact]
	public void SkillMenu()
	{
		Saved(g => { Open(g, 3, 10, 30); Open(g, 1, 5, 30); g.skill2evolved = true; g.goldenGhosts = 1; g.fruitList.Add(new FruitsList("Banana", 1, 2)); });
		string s = Do("wait 2", "click Skills", "wait 1");
		Assert.True(GameObject.Find("SkillMenu") != null);
		Assert.False(gc.jar.activeSelf);
		Assert.Contains("Count: 2", s);
		Assert.Equal("Banana", Find<Image>("FruitIcon").sprite.name);
		Assert.Equal("Star", Find<Image>("Star1").sprite.name);

		Assert.Contains("TooltipTitle: <color=#ff9900>Health        10</color>", Do("click Health"));
		Do("drag Health Slot1");
		Assert.Equal(3, gc.skill1);
		Assert.True(gc.skillsList[3].skillActive);
		// Dropping Dodge onto Health in Slot1 swaps them: skill 1 takes Slot1 and becomes skill1,
		// while Health returns to its Cell and is no longer active.
		Do("drag Dodge Health");
		Assert.Equal(1, gc.skill1);
		Assert.Equal("Slot1", gc.skillList[1].transform.parent.name);
		Assert.False(gc.skillsList[3].skillActive);
		Assert.Equal("Cell", gc.skillList[3].transform.parent.name);
		Do("drag Health Slot2");
		Assert.Equal(3, gc.skill2);
		// Dropped where nothing takes it: back in its slot.
		Do("drag Health FruitPanel");
		Assert.Equal("Slot2", gc.skillList[3].transform.parent.name);
		Do("click Slot2");
		Assert.Equal(1, gc.selectedSkill);

		Assert.True(gc.trainPay.activeSelf);
		Do("click X");
		Assert.Null(GameObject.Find("SkillMenu"));
		Assert.False(gc.pay.activeSelf || gc.trainPay.activeSelf);
		Assert.True(gc.jar.activeSelf);
	}

	[Fact]
	public void NewScrollTrainingAndFruit()
	{
		// A won run with one scroll left: that scroll.
		Saved(g => { for (int i = 1; i < 16; i++) { Open(g, i, 100, 100); } g.win = true; });
		string s = Do("wait 60");
		Assert.Contains("Scroll: <size=46>Primal</size>", s);
		Assert.Contains(16, gc.skillsOpened);
		// The last scroll handed out opens with a cap of 30.
		Assert.Equal(30, gc.skillsList[16].skillCap);

		// All scrolls open: training of the one below 100.
		gc.win = true;
		// win is set again before each save so that the next load hands out another reward.
		gc.Save();
		Start();
		s = Do("wait 60");
		Assert.Contains("NewScroll: Successfully learned ", s);
		Assert.Contains("Primal</color> increased by", s);
		Assert.InRange(gc.skillsList[16].skillF, 2f, 5f);

		// All maxed: five fruit instead.
		gc.skillsList[16].skillF = 100;
		gc.win = true;
		gc.Save();
		Start();
		s = Do("wait 60");
		Assert.Contains("Reward: +5", s);
		Assert.Equal(5, gc.fruits);
		// A fruit reward leaves the new-skill panel hidden.
		Assert.False(gc.newSkill.activeSelf);

		// A new game maxed by a side quest's reward; the main quest's scroll still comes after it.
		File.Delete(SaveFile);
		Saved(g =>
		{
			Open(g, 3, 100, 100);
			g.Quest(0, true, false);
			g.questList[1] = new QuestList("Kill", 1, 1, 1, "1 heroes", 1, false, false);
			g.questList[2] = new QuestList("Kill", 2, 3, 99, "99 animals", 1, false, false);
		});
		// Two villagers and one hero meet the main quest and the side quest in slot 1 (target 1).
		// Quest2 is collected first for +5 fruit, and Quest1 still opens scroll 2 afterwards.
		gc.villagersKilled = 2;
		gc.heroesKilled = 1;
		Assert.Contains("Reward: +5", Do("wait 120", "click Quests", "click Quest2", "wait 60"));
		s = Do("click Quests", "click Quest1", "wait 350");
		Assert.Contains("NewScroll: NEW SCROLL", s);
		Assert.Contains(2, gc.skillsOpened);
	}

	[Fact]
	public void UpgradeEvolveAndTrainWithGhosts()
	{
		Saved(g =>
		{
			Open(g, 3, 30, 30);
			g.skillsList[3].skillUpgrade = true;
			g.ghostStorage = 50;
			g.goldenGhosts = 1;
			for (int i = 0; i < 8; i++) { g.fruitList.Add(new FruitsList("F" + i, i, 5)); }
		});
		Do("wait 2", "click Skills", "wait 1", "click Health");
		Assert.True(gc.pay.activeSelf);
		// The fruit and cost are read only after the click, since the panel picks them; the check
		// then expects 5 minus that cost.
		int what1 = gc.payWhat1, cost1 = gc.payCost1;
		Do("click Pay");
		Assert.Equal(5 - cost1, gc.fruitList[what1].fruitCount);
		Assert.Equal(60, gc.skillsList[3].skillCap);
		Assert.Equal("Star", Find<Image>("Star2").sprite.name);

		int coconuts = gc.fruitList[0].fruitCount;
		// Evolving costs one of fruit 0, counted from whatever the upgrade left.
		Do("click Evolve", "click Pay");
		Assert.True(gc.skill2evolved);
		Assert.True(gc.skill2opened.activeSelf);
		Assert.Equal(coconuts - 1, gc.fruitList[0].fruitCount);

		string s = Do("click Health");
		Assert.Contains("TrainCost: 30", s);
		// The first TrainPay shows the premium panel and spends no ghosts; gc.free is cleared
		// before the second TrainPay, which then takes 30.
		Do("click TrainPay");
		CanvasGroup premium = gc.trainPay.GetComponent<TrainPay>().getPremium;
		Assert.Equal(1f, premium.alpha);
		Assert.Equal(50, gc.ghostStorage);
		Do("click Premium");
		Assert.False(premium.alpha > 0 || premium.blocksRaycasts);

		gc.free = false;
		s = Do("click TrainPay", "wait 2");
		Assert.Equal(20, gc.ghostStorage);
		Assert.True(gc.jar.activeSelf);
		Assert.Contains("Health</color> increased by", s);
		Assert.True(gc.skillsList[3].skillF > 30);
	}

	[Fact]
	public void Quests()
	{
		Saved(g => { Open(g, 3, 10, 30); Open(g, 2, 10, 30); g.Quest(1, false, false); g.Quest(2, false, false); });
		Do("wait 2");
		Assert.Equal("Eat 2 villagers", gc.questList[0].whatName);
		string s = Do("click QuestGiver", "wait 1");
		Assert.Contains("Bubble: Eat 2 villagers", s);
		Assert.True(gc.q123opened.All(q => q.activeSelf));

		// Two villagers meet "Eat 2 villagers"; the 120 frames let the completion text show.
		gc.villagersKilled = 2;
		s = Do("wait 120");
		Assert.Contains("Quest completed</color> Eat 2 villagers", s);
		Assert.StartsWith("COMPLETED", gc.q123opened[0].GetComponent<Text>().text);
		Do("click QuestGiver");
		Assert.Equal(new Vector2(244, 115), gc.arrowPointer.GetComponent<RectTransform>().anchoredPosition);

		// Collecting moves mainQuest from 0 to 1, puts the next quest in slot 0 and pays one
		// fruit.
		s = Do("click Quest1", "wait 350");
		Assert.Contains("Bubble: Well Done", s);
		Assert.Equal(1, gc.mainQuest);
		Assert.Equal("Find a coconut", gc.questList[0].whatName);
		Assert.Contains("Reward: +1", s);
		Assert.Equal(1, gc.fruits);
		// The slot shows the new quest, which is not done: a second click gives nothing.
		Assert.Equal("Find a coconut", gc.q123opened[0].GetComponent<Text>().text);
		Do("click Quests", "click Quest1", "wait 350");
		Assert.Equal(1, gc.mainQuest);
		Assert.Equal(1, gc.fruits);
	}

	[Fact]
	public void ResetAndGodMode()
	{
		Saved(g => { Open(g, 3, 40, 60); Open(g, 7, 10, 30); g.keys = 3; g.mainQuest = 2; });
		// Reset brings back new-game state: the tutorial, 0 keys, mainQuest 0 and only skill 3
		// open.
		string s = Do("wait 2", "click Reset", "wait 90");
		Assert.True(gc.tutorial);
		Assert.Equal(0, gc.keys);
		Assert.Equal(0, gc.mainQuest);
		Assert.Equal(new[] { 3 }, gc.skillsOpened);
		Assert.Contains("Scroll: <size=46>Health</size>", s);

		// Seven clicks show the God object while the tutorial stays on; the eighth opens 16 skills
		// at 100, gives each fruit 95 and sets mainQuest to 2.
		for (int i = 0; i < 7; i++) { Do("click GodMode"); }
		Assert.NotNull(GameObject.Find("God"));
		Assert.True(gc.tutorial);
		Do("click GodMode", "wait 1");
		Assert.False(gc.tutorial);
		Assert.Equal(16, gc.skillsOpened.Count);
		Assert.All(gc.skillsOpened, id => Assert.Equal(100f, gc.skillsList[id].skillF));
		Assert.All(gc.fruitList, f => Assert.Equal(95, f.fruitCount));
		Assert.Equal(2, gc.mainQuest);
	}

	[Fact]
	public void RatingAndAchievements()
	{
		// The stored highScore of 3 is raised to 12 by this run's 12.
		string s = Saved(g => { g.finished = true; g.goldenGhosts = 12; g.goldenGhostsNew = 12; g.highScore = 3; });
		Assert.Contains("Your best catch 12</color><size=25> Impressive score - Last run 12</size>", s);
		Assert.Equal(12, gc.highScore);
		Assert.DoesNotContain("Exception", s);

		gc.goldenGhostsNew = 4;
		gc.Save();
		Start();
		// A later run of 4 changes only "Last run"; the best catch stays 12.
		Assert.Contains("Your best catch 12</color><size=25> Impressive score - Last run 4</size>", Do("wait 1"));
	}

	[Fact]
	public void Language()
	{
		// A new game's first click: the village is saved and loaded again, the first scroll still comes.
		Start();
		// The first language click in a new game must switch every label and scroll text to Czech
		// and still hand out the first scroll.
		string s = Do("wait 5", "click Czech", "wait 60");
		Assert.True(gc.cz && !gc.en);
		Assert.Equal("Hrat", Find<Text>("StartLabel").text);
		Assert.Equal("Ukoly", Find<Text>("QuestsLabel").text);
		Assert.Contains("Muzes soutezit", s);
		Assert.Contains("Scroll: <size=46>Zivoty</size>", s);
		Assert.Contains("NewScroll: NOVY SVITEK", s);
		Assert.Contains("Box: <color=#00ff99>Vitej!", Do("click NewSkill", "wait 60"));

		s = Do("click Box", "wait 20", "click English", "wait 2");
		Assert.True(gc.en);
		Assert.Equal("Play", Find<Text>("StartLabel").text);
		Assert.Contains("You can compete", s);
	}

	[Fact]
	public void MusicAndSounds()
	{
		Saved(g => { g.hudbaVol = 0.4f; g.soundsVol = 0.5f; g.villagersKilled = 1; });
		Do("wait 2");
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.Equal(0.4f, gc.hudbaSlider.value);
		Assert.Equal(0.4f, music.volume);
		Assert.Equal("Music", music.clip.name);

		Do("click Start", "wait 300");
		DamageHandler[] foes = UnityEngine.Object.FindObjectsOfType<DamageHandler>().Where(d => d.name.EndsWith("(Clone)")).ToArray();
		Assert.NotEmpty(foes);
		Assert.All(foes, d => Assert.Equal(0.5f, d.GetComponent<AudioSource>().volume));
		Do("down Attack", "wait 6", "up Attack");
		Assert.Equal(gc.sounds[7], gc.sourceSound.oneShotClip);
		Assert.Equal(0.5f, gc.sourceSound.oneShotVolume);

		// Falling off the world ends the run: the music fades to nothing.
		gc.player.transform.position = new Vector3(gc.player.transform.position.x, -6, 0);
		Do("wait 10");
		// Ten frames after the fall the volume lies between full and zero; twenty more frames
		// bring it to 0.
		Assert.InRange(music.volume, 0.01f, 0.35f);
		Do("wait 20");
		Assert.Equal(0f, music.volume);
	}

	[Fact]
	public void SmallParts()
	{
		// The text is what Saved returned plus one more frame, so messages from loading count too.
		string s = Saved(g => { Open(g, 3, 22, 30); g.goldenGhosts = 1; g.goldenGhostsNew = 1; g.shieldsUnlocked = 9; g.mainQuest = 1; }) + Do("wait 1");
		Assert.Equal(3, GameObject.Find("Hearts").transform.childCount);
		Assert.Contains("Bubble: This is a powerful ghost..", s);
		gc.ghosts = 7;
		Assert.Contains("Renown: 7", Do("wait 1"));
		CanvasGroup bubble = GameObject.Find("Bubble(Clone)").GetComponent<CanvasGroup>();
		// The bubble fades in, reaching full alpha within 30 frames. It is destroyed after 200
		// more, and Unity's overloaded == then reports the destroyed reference as null.
		Assert.True(bubble.alpha < 0.5f);
		Do("wait 30");
		Assert.Equal(1f, bubble.alpha);
		Do("wait 200");
		Assert.True(bubble == null);
		Assert.False(gc.isBubble);

		// What the spawners and the finale put in the run, made from the scene's own prefabs.
		SpawnEnemies se = gc.spawnEnemies;
		Vector3 far = new Vector3(500, 5, 0);
		GameObject hut = UnityEngine.Object.Instantiate(se.buildings[0], far, Quaternion.identity);
		GameObject blood = UnityEngine.Object.Instantiate(se.villagers[0].GetComponent<DamageHandler>().prefabBlood, far, Quaternion.identity);
		GameObject shield = UnityEngine.Object.Instantiate(se.heroesT1[2], far, Quaternion.identity);
		UnityEngine.Object.Instantiate(se.bosses[0], far, Quaternion.identity);
		UnityEngine.Object.Instantiate(gc.player.GetComponent<Finale>().prince, far, Quaternion.identity);
		// Twenty villagers are made. Afterwards at least one Fruit must exist, and every Fruit
		// must be attackable and sit under a Villager(Clone).
		for (int i = 0; i < 20; i++)
		{
			UnityEngine.Object.Instantiate(se.villagers[0], far, Quaternion.identity);
		}
		// One frame lets the new objects pick their sprites before the names are checked.
		Do("wait 1");
		Assert.Matches("^Hut[0-2]$", hut.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Matches("^Blood[0-2]$", blood.GetComponent<SpriteRenderer>().sprite.name);
		// A shield hero's first sprite must be one of Hero22 to Hero30.
		Assert.Matches("^Hero(2[2-9]|30)$", shield.GetComponent<Shields>().sprite[0].sprite.name);
		Assert.Equal("BossGuard", se.heroesOrder[3].name);
		Assert.Null(se.heroesOrder[3].transform.parent);
		// heroesOrder[3] is BossGuard with no parent, and every WithoutParent object must also
		// have no parent.
		Assert.All(UnityEngine.Object.FindObjectsOfType<WithoutParent>(), w => Assert.Null(w.transform.parent));
		Fruit[] fruit = UnityEngine.Object.FindObjectsOfType<Fruit>();
		Assert.NotEmpty(fruit);
		Assert.All(fruit, f => Assert.Contains(f.GetComponent<SpriteRenderer>().sprite.name, new[] { "Coconut", "Banana", "Apple", "Pear" }));
		Assert.All(fruit, f => Assert.True(f.attackable && f.transform.parent.name == "Villager(Clone)"));
	}
}
