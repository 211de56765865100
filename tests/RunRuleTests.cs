using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunRuleTests : RunGame
{
	/// <summary>
	/// A copy of one of the spawner's heroes, standing right in front of the running player.
	/// </summary>
	DamageHandler Facing(string name)
	{
		GameObject prefab = gc.spawnEnemies.heroesT1.Concat(gc.spawnEnemies.villagers).First(g => g.name == name);
		Vector3 p = gc.player.transform.position;
		GameObject go = Object.Instantiate(prefab, new Vector3(p.x - 0.75f, 0.4f, 0), Quaternion.identity);
		return go.GetComponent<DamageHandler>();
	}

	[Theory]
	[InlineData("ShieldBearer", 0f, false, "Shielded", 2, false)]
	[InlineData("ShieldBearer", 29f, false, "Shielded", 2, false)]
	[InlineData("ShieldBearer", 30f, false, "Bashed", 1, true)]
	[InlineData("ShieldBearer", 35f, true, "Shielded", 2, false)]
	[InlineData("ShieldBearer", 40f, true, "Bashed", 1, true)]
	[InlineData("Mage", 59f, false, null, 3, false)]
	[InlineData("Mage", 60f, false, "Bashed", 2, true)]
	[InlineData("Mage", 60f, true, null, 3, false)]
	public void ShieldHelmetAndBash(string enemy, float bash, bool upgraded, string shown, int health, bool through)
	{
		Saved();
		Do("click Start", "wait 50");
		Skill(7, bash, upgraded);
		// No training meanwhile: it could raise the skill to its cap.
		gc.logSpamPrevent = true;
		DamageHandler dh = Facing(enemy);
		Do("wait 2");
		dh.shieldHP = 2;
		GameObject gear = dh.shield ?? dh.helmet;
		string said = Do("down Attack", "up Attack", "wait 20");

		Assert.Equal(health, dh.health);
		if (shown != null)
		{
			Assert.Contains("Popup: " + shown, said);
		}
		Assert.Equal(through, gear.transform.parent == null);
		Assert.False(dh.magicShield && through);
	}

	/// <summary>
	/// A deflected arrow knocks the mage's helmet off (Bash breaks his magic shield); Fear meets him later.
	/// </summary>
	[Fact]
	public void FearAfterTheHelmetIsGone()
	{
		Saved();
		Do("click Start", "wait 50");
		Skill(6, 10);
		Skill(7, 60);
		Skill(9, 200);
		gc.logSpamPrevent = true;
		Vector3 p = gc.player.transform.position;
		DamageHandler mage = Facing("Mage");
		mage.transform.position += new Vector3(-2.75f, 0, 0);
		GameObject helmet = mage.helmet;
		EffectArrow arrow = Object.Instantiate(gc.spawnEnemies.heroesT1.First(g => g.name == "Archer").GetComponent<EnemyUtok>().ranged, new Vector3(p.x - 2, 0.4f, 0), Quaternion.identity).GetComponent<EffectArrow>();
		arrow.Shoot();
		Assert.True(Until(() => arrow.transform.position.x > gc.player.transform.position.x - 0.8f, 50));
		Do("down Attack", "up Attack");
		Assert.True(Until(() => helmet.transform.parent == null, 60));
		Assert.Equal(2, mage.health);
		string said = Do("wait 60");

		Assert.Contains("Popup: Feared", said);
		Assert.DoesNotContain("Exception", said);
		Assert.Equal(1, mage.health);
	}

	/// <summary>
	/// Deflect breaks a spear that the player's attack meets: at 30 without the upgrade, 40 at any state.
	/// </summary>
	[Theory]
	[InlineData(30f, false, true)]
	[InlineData(29f, false, false)]
	[InlineData(35f, true, false)]
	[InlineData(40f, true, true)]
	public void DeflectSpear(float deflect, bool upgraded, bool broken)
	{
		Saved(g => gc.skillsList[3].skillF = 22);
		// An attack into the air first: its end disarms Deflect.
		Do("click Start", "wait 50", "down Attack", "up Attack", "wait 30");
		Skill(6, deflect, upgraded);
		gc.logSpamPrevent = true;
		DamageHandler dh = Facing("SpearBearer");
		dh.transform.position += new Vector3(-1, 0, 0);
		Transform tip = dh.staticAttack.transform;
		Assert.True(Until(() => tip.position.x > gc.player.transform.position.x - 0.8f, 200));
		string said = Do("down Attack", "up Attack", "wait 30");

		Assert.Equal(broken, said.Contains("Popup: Broken"));
		Assert.Equal(broken, dh.reflectedSpear);
		Assert.Equal(broken ? 3 : 2, gc.player.health);
	}

	/// <summary>
	/// A landing on top of a crate counts as ground: the player jumps off it again.
	/// </summary>
	[Fact]
	public void JumpOffACrate()
	{
		Saved();
		Do("click Start", "wait 50", "down Jump", "up Jump", "wait 20");
		GameObject crate = gc.spawnEnemies.blockade.First(g => g.name == "Crate");
		Object.Instantiate(crate, new Vector3(gc.player.transform.position.x - 0.85f, 0.3f, 0), Quaternion.identity);
		Assert.True(Until(() => gc.player.grounded, 100));
		float y = gc.player.transform.position.y;
		Assert.True(y > 0.7f);
		Do("wait 15", "down Jump", "up Jump", "wait 10");
		Assert.True(gc.player.jumping);
		Assert.True(gc.player.transform.position.y > y + 0.2f);
	}

	/// <summary>
	/// The trigger that raises the spear goes with it: a hero that meets a bearer who dropped it does nothing.
	/// </summary>
	[Fact]
	public void DroppedSpearIsNotRaised()
	{
		Saved();
		Do("click Start", "wait 50");
		DamageHandler dh = Facing("SpearBearer");
		Do("wait 2");
		dh.DropSpear();
		GameObject sword = gc.spawnEnemies.heroesT1.First(g => g.name == "Swordsman");
		Object.Instantiate(sword, dh.transform.position + new Vector3(0.8f, 0, 0), Quaternion.identity);
		string said = Do("wait 5");

		Assert.DoesNotContain("Exception", said);
		Assert.False(dh.isSpearUp);
	}

	[Theory]
	[InlineData(0, 13, 9, 9, 8, new[] { 1 })]
	[InlineData(4, 13, 0, 9, 8, new[] { 1 })]
	[InlineData(4, 13, 9, 9, 8, new[] { 1, 2 })]
	[InlineData(7, 13, 9, 9, 0, new[] { 1, 2, 3 })]
	[InlineData(10, 13, 9, 9, 8, new[] { 1, 2, 3, 4 })]
	[InlineData(20, 13, 9, 9, 8, new[] { 2, 3, 4 })]
	[InlineData(7, 13, 9, 1, 8, new[] { 1, 2, 3 })]
	public void HeroTierByRenown(int renown, int t1, int t2, int t3, int t4, int[] tiers)
	{
		Saved();
		gc.renown = renown;
		gc.heroesT1Unlocked = t1;
		gc.heroesT2Unlocked = t2;
		gc.heroesT3Unlocked = t3;
		gc.heroesT4Unlocked = t4;
		SpawnEnemies se = gc.spawnEnemies;
		MethodInfo pools = typeof(SpawnEnemies).GetMethod("HeroesOrder", BindingFlags.NonPublic | BindingFlags.Instance);
		MethodInfo pick = typeof(SpawnEnemies).GetMethod("Heroes", BindingFlags.NonPublic | BindingFlags.Instance);
		var seen = new System.Collections.Generic.SortedSet<int>();
		// Groups of five picks: a tier whose pool runs out in a group gives a tier-1 hero instead.
		for (int i = 0; i < 200; i++)
		{
			if (i % 5 == 0)
			{
				pools.Invoke(se, null);
			}
			pick.Invoke(se, null);
			seen.Add(se.tier);
		}
		Assert.Equal(tiers, seen.ToArray());
	}

	/// <summary>
	/// A swordsman strikes the player; what the player's skills and buttons make of it.
	/// </summary>
	[Theory]
	[InlineData(true, 0f, 0f, "Blocked", 3, 6f)]
	[InlineData(true, 0f, 1f, "Blocked", 3, 3.6f)]
	[InlineData(true, 0f, 30f, "Blocked", 3, 1.2f)]
	[InlineData(true, 0f, 60f, "Blocked", 3, 0f)]
	[InlineData(false, 200f, 0f, "Dodged", 3, 0f)]
	[InlineData(false, 0f, -1f, null, 2, 0f)]
	public void BlockDodgeOrHurt(bool block, float dodge, float blockSkill, string shown, int health, float hunger)
	{
		Saved(g => gc.skillsList[3].skillF = 22);
		Do("click Start", "wait 50");
		if (dodge > 0)
		{
			Skill(1, dodge);
		}
		gc.skillsList[8].skillF = System.Math.Max(blockSkill, 0);
		DamageHandler dh = Facing("Swordsman");
		Do("wait 2");
		float hungerBefore = gc.hungerMin;
		if (block)
		{
			Do("down Attack", "down Jump", "wait 3");
		}
		dh.GetComponent<EnemyUtok>().enabled = true;
		string said = Do("wait 60");

		Assert.Equal(health, gc.player.health);
		if (shown != null)
		{
			Assert.Contains("Popup: " + shown, said);
		}
		Assert.Equal(hunger, gc.hungerMin - hungerBefore, 3);
	}

	[Theory]
	[InlineData(true, 100f, false, true)]
	[InlineData(true, 100f, true, false)]
	[InlineData(false, 100f, false, false)]
	public void Revive(bool active, float f, bool revivedBefore, bool revives)
	{
		Saved();
		Do("click Start", "wait 50");
		gc.skillsList[13].skillActive = active;
		gc.skillsList[13].skillF = f;
		gc.skillsList[13].skillUpgrade = true;
		gc.revived = revivedBefore;
		Facing("Swordsman").GetComponent<EnemyUtok>().enabled = true;
		Assert.True(Until(() => gc.player.dead, 200));
		string said = Do("wait 220");

		Assert.Equal(revives ? 1 : 0, gc.skillsList[13].used);
		Assert.Equal(revives, said.Contains("Popup: Revived"));
		Assert.Equal(!revives, said.Contains("VictoryText: Defeated"));
	}

	/// <summary>
	/// Main quest 0 (eat 2 villagers): the second villager always trains Health, the first never.
	/// </summary>
	[Fact]
	public void SecondVillagerTrainsHealth()
	{
		Saved();
		Do("click Start", "wait 50");
		Skill(3, 10);
		gc.skillsList[3].skillCap = 30;
		DamageHandler first = Facing("Villager");
		Assert.True(FightUntil(() => first.dead));
		Assert.Equal(10f, gc.skillsList[3].skillF);
		Do("wait 100");
		DamageHandler second = Facing("Villager");
		Assert.True(FightUntil(() => second.dead));
		Assert.True(gc.skillsList[3].skillF > 10);
	}

	/// <summary>
	/// The last unlock batch (cap 10) still shows on defeat; after it a defeat goes straight home.
	/// </summary>
	[Fact]
	public void LastUnlockBatch()
	{
		Saved(g => g.heroesUnlockCap = 10);
		Do("click Start", "wait 50");
		Facing("Swordsman").GetComponent<EnemyUtok>().enabled = true;
		Assert.True(Until(() => gc.player.dead, 200));
		Assert.Contains("HeroName: None", Do("wait 220"));
		Assert.Equal(11, gc.heroesUnlockCap);
	}

	/// <summary>
	/// A locked chest without a key stays shut; a dropped key is picked up and opens the next one.
	/// </summary>
	[Fact]
	public void KeyOpensChest()
	{
		Saved();
		Do("click Start", "wait 50");
		GameObject chest = gc.spawnEnemies.blockade.First(g => g.name == "Chest");
		DamageHandler first = Object.Instantiate(chest, gc.player.transform.position + new Vector3(-0.75f, 0, 0), Quaternion.identity).GetComponent<DamageHandler>();
		Assert.True(FightUntil(() => first.dead));
		Assert.Contains("Locked", screen.ToString());
		Assert.Equal(0, gc.fruits);

		GameObject key = Object.Instantiate(gc.spawnEnemies.heroesT1[0].GetComponent<DamageHandler>().keyGo, gc.player.transform.position + new Vector3(-1f, 0, 0), Quaternion.identity);
		key.GetComponent<Rigidbody2D>().isKinematic = false;
		Assert.True(Until(() => gc.keys == 1, 200));
		DamageHandler second = Object.Instantiate(chest, gc.player.transform.position + new Vector3(-0.75f, 0, 0), Quaternion.identity).GetComponent<DamageHandler>();
		Assert.True(FightUntil(() => second.dead));
		Assert.Equal(0, gc.keys);
		Assert.True(Until(() => gc.fruits == second.kolikOvoce, 300));
	}

	/// <summary>
	/// The last ghost flies into her (a Finale with fewer than nine ghosts): the princess comes, the quest giver goes.
	/// </summary>
	[Fact]
	public void LastGhostMakesThePrincess()
	{
		Saved(g => { gc.goldenGhosts = 10; gc.finale = true; });
		Assert.True(Until(() => GameObject.Find("Princess(Clone)") != null, 900));
		Assert.Null(GameObject.Find("Hracka"));
		Assert.False(gc.newQuest.activeSelf);
	}

	[Theory]
	[InlineData(8f, "StomachFull")]
	[InlineData(8.2f, "StomachMid")]
	[InlineData(14f, "StomachMid")]
	[InlineData(14.2f, "StomachEmpty")]
	public void StomachMeter(float hunger, string sprite)
	{
		Saved();
		Do("click Start", "wait 1");
		gc.hungerMin = hunger;
		Do("wait 400");
		Assert.Equal(sprite, gc.hungerGO.GetComponent<UnityEngine.UI.Image>().sprite.name);
		float fill = gc.hungerGO.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount;
		float pct = hunger / gc.hungerMax;
		Assert.InRange(fill, 0.9f - pct - 0.01f, 1 - pct + 0.01f);
	}
}
