/*
 * Each test sets up a game through Start or through Saved, whose lambda edits the game before it
 * counts, then calls one GameControl method directly or sends host commands through Do, and checks
 * fields and screen text afterwards. Save and load are checked by reflection over every
 * HracovaData field. SkillAdds, TrainingTable, Reward, quest counting and Pay are checked as
 * theories, where each row is one input and its expected result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the village jobs rest on: saving, training, rewards, quest progress, paying.
/// </summary>
public class VillageRuleTests : GameTest
{
	[Fact]
	public void SaveAndLoad_KeepEverySavedField()
	{
		Start();
		Do("wait 1");
		GameControl before = gc;
		// Apart from these three names, every public HracovaData field must also be a public field
		// on GameControl with the same name; otherwise GetField returns null at the GetValue call
		// and the test throws.
		string[] skip = { "version", "casNaRate", "rated" };
		FieldInfo[] saved = typeof(GameControl).Assembly.GetType("HracovaData").GetFields().Where(f => !skip.Contains(f.Name)).ToArray();
		foreach (FieldInfo d in saved)
		{
			FieldInfo f = typeof(GameControl).GetField(d.Name);
			object v = f.GetValue(gc);
			// Bools are flipped, ints raised by 3 and floats by 0.5, so every scalar moves away
			// from its default (an int 0 becomes 3). Fields of other types pass through untouched
			// and get their values from the lines below.
			if (v is bool b) { f.SetValue(gc, !b); }
			else if (v is int i) { f.SetValue(gc, i + 3); }
			else if (v is float x) { f.SetValue(gc, x + 0.5f); }
		}
		gc.skillsOpened.Add(7);
		gc.skillsNew.Add(7);
		gc.skillsList[7].skillF = 44.5f;
		gc.questList[1] = new QuestList("Kill", 1, 2, 4, "4 villagers", 2, true, false);
		gc.fruitList.Add(new FruitsList("Pear", 3, 6));
		gc.evolve2[1] = 2;
		gc.fruit2 = new int[] { 2, 1 };
		gc.Save();

		Start();
		// The reload must build a new GameControl, so the comparison below checks values read back
		// from the file and not one object compared with itself.
		Assert.NotSame(before, gc);
		foreach (FieldInfo d in saved)
		{
			FieldInfo f = typeof(GameControl).GetField(d.Name);
			// With strict set to true, Assert.Equivalent compares collections element by element
			// and also fails when the loaded value has members that the saved value lacks.
			Assert.Equivalent(f.GetValue(before), f.GetValue(gc), true);
		}

		// An older save with fewer skill records gets the missing ones.
		gc.skillsList.RemoveRange(10, gc.skillsList.Count - 10);
		gc.Save();
		Start();
		// After the reload the list is as long as the UI skillList again, entry 7 (below the cut)
		// keeps 44.5, and the rebuilt entry 16 carries its index as skillID.
		Assert.Equal(gc.skillList.Length, gc.skillsList.Count);
		Assert.Equal(44.5f, gc.skillsList[7].skillF);
		Assert.Equal(16, gc.skillsList[16].skillID);
	}

	/// <summary>
	/// Rows: 10+5 with cap 30 gives 15 and no flag. 28+5 stops at the cap of 30 and sets
	/// skillUpgrade, shown as "!". 55+10 stops at 60 with the flag. 98+5 stops at 100 but sets no
	/// flag.
	/// </summary>
	[Theory]
	[InlineData(10f, 30, 5f, 15f, false)]
	[InlineData(28f, 30, 5f, 30f, true)]
	[InlineData(55f, 60, 10f, 60f, true)]
	[InlineData(98f, 100, 5f, 100f, false)]
	public void SkillAdds_RaisesUpToTheCap(float from, int cap, float amount, float to, bool upgrade)
	{
		Saved(g => { g.skillsOpened.Add(7); g.skillsList[7].skillF = from; g.skillsList[7].skillCap = cap; });
		gc.SkillAdds(7, amount);
		Assert.Equal(to, gc.skillsList[7].skillF);
		Assert.Equal(upgrade, gc.skillsList[7].skillUpgrade);
		Assert.Equal(upgrade ? "!" : "", gc.skillList[7].GetComponent<Text>().text);
	}

	[Theory]
	[InlineData(0f, 1f, 4f)]
	[InlineData(20f, 1f, 3f)]
	[InlineData(30f, 0.5f, 2f)]
	[InlineData(60f, 0.2f, 1f)]
	public void TrainingTable_StepShrinksWithLevel(float level, float lo, float hi)
	{
		Start();
		List<float> steps = new List<float>();
		// Forty draws per level. The smallest must lie in the lowest quarter of [lo, hi] and the
		// largest in the top quarter, so at level 20 the minimum falls in 1–1.5 and the maximum in
		// 2.5–3.
		for (int i = 0; i < 40; i++)
		{
			gc.TrainingTable(level);
			steps.Add(gc.randomfortraining);
		}
		Assert.InRange(steps.Min(), lo, lo + (hi - lo) / 4);
		Assert.InRange(steps.Max(), hi - (hi - lo) / 4, hi);
	}

	[Theory]
	[InlineData(-1, -1, -1, 2, "Successfully learned")]
	[InlineData(1, 2, -1, 1, "NEW SCROLL")]
	[InlineData(0, 3, -1, 0, "Successfully learned")]
	[InlineData(0, -1, 3, 0, "Successfully learned")]
	public void Reward_GivesFruitScrollOrTraining(int fruit, int skill, int train, int fruits, string line)
	{
		Saved(g => { g.skillsOpened.Add(3); g.skillsList[3].skillF = 10; g.skillsList[3].skillCap = 30; });
		// The quest's reward is set to 2 so that the fruit-only row can be read as exactly 2
		// fruit.
		gc.questList[0].reward = 2;
		gc.Reward(0, fruit, skill, train);
		string s = screen.ToString();
		Assert.Equal(fruits, gc.fruits);
		Assert.Equal(fruits, gc.fruitList.Sum(f => f.fruitCount));
		Assert.Contains("NewScroll: " + line, s);
		Assert.Equal(skill == 2, gc.skillsOpened.Contains(2));
		// Every row except the one that opens skill 2 expects skill 3 to be trained above 10, the
		// all -1 row included.
		Assert.Equal(skill != 2, gc.skillsList[3].skillF > 10);
		Assert.Equal(-1, gc.boughtSkill);
		Assert.Equal(-1, gc.trainThisSkill);
	}

	[Theory]
	[InlineData("Kill", 1, "heroesKilled", true)]
	[InlineData("Zabij", 2, "villagersKilled", true)]
	[InlineData("Kill", 3, "animalsKilled", true)]
	[InlineData("Destroy", 4, "junkDestroyed", true)]
	[InlineData("Kill", 5, "upKills", true)]
	[InlineData("Znic", 6, "downKills", true)]
	[InlineData("Use", 8, "used", true)]
	[InlineData("Vytrenuj", 3, "skillF", true)]
	[InlineData("Get", 2, "fruit2", true)]
	[InlineData("Dostan", 1, "fruit2", false)]
	public void Quest_CountsProgressOfEachKind(string kind, int what, string counter, bool done)
	{
		Saved(g =>
		{
			g.skillsOpened.Add(3);
			g.questList[0] = new QuestList(kind, 0, what, 3, "x", 1, false, false);
			g.questList[1] = new QuestList("Kill", 1, 1, 99, "99 heroes", 1, false, false);
			g.questList[2] = new QuestList("Kill", 2, 3, 99, "99 animals", 1, false, false);
		});
		// The counters live in different places: the used count or skillF of one skill, the fruit2
		// array, or a plain GameControl int reached by name.
		if (counter == "used") { gc.skillsList[what].used = 3; }
		else if (counter == "skillF") { gc.skillsList[what].skillF = 3.5f; }
		else if (counter == "fruit2") { gc.fruit2 = new int[] { 2, 3 }; }
		else { typeof(GameControl).GetField(counter).SetValue(gc, 3); }
		// Completion is read only after 60 frames have run. Through the same fruit2 array, the
		// "Get" row with 2 completes and the "Dostan" row with 1 does not.
		Do("wait 60");
		Assert.Equal(done, gc.questList[0].completed);
		Assert.Equal(done, gc.q123opened[0].GetComponent<Text>().text.StartsWith("COMPLETED"));
		Assert.Equal(done, gc.newQuest.activeSelf);
		Assert.False(gc.questList[1].completed || gc.questList[2].completed);
	}

	/// <summary>
	/// payWhat1 is always fruit 0 at cost 2. Row 1 charges only that: 5−2 = 3 coconuts and the cap
	/// goes to 60. Row 2 also takes 3 bananas (5−3 = 2). Row 3 asks for 6 of 5 bananas: nothing is
	/// taken, the cap stays 30 and the panel stays open.
	/// </summary>
	[Theory]
	[InlineData(-1, 0, 3, 5, 60)]
	[InlineData(1, 3, 3, 2, 60)]
	[InlineData(1, 6, 5, 5, 30)]
	public void Pay_DeductsOneOrBothFruits(int what2, int cost2, int left0, int left1, int cap)
	{
		Saved(g =>
		{
			g.skillsOpened.Add(3);
			g.skillsList[3].skillCap = 30;
			g.skillsList[3].skillUpgrade = true;
			g.fruitList.Add(new FruitsList("Coconut", 0, 5));
			g.fruitList.Add(new FruitsList("Banana", 1, 5));
		});
		gc.activeSkillNumber = 3;
		gc.payWhat1 = 0;
		gc.payCost1 = 2;
		gc.payWhat2 = what2;
		gc.payCost2 = cost2;
		gc.pay.SetActive(true);
		// PayWhat runs on the opened panel before the click, after the four pay fields are set.
		gc.pay.GetComponent<Pay>().PayWhat();
		Do("click Pay");
		Assert.Equal(left0, gc.fruitList[0].fruitCount);
		Assert.Equal(left1, gc.fruitList[1].fruitCount);
		Assert.Equal(cap, gc.skillsList[3].skillCap);
		Assert.Equal(cap == 30, gc.pay.activeSelf);
	}
}
