using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the run's tests share: a game past the tutorial, and the player's way through a run.
/// </summary>
public abstract class RunGame : GameTest
{
	/// <summary>
	/// Waits frame by frame, at most max frames, until cond holds; says whether it did.
	/// </summary>
	protected bool Until(System.Func<bool> cond, int max)
	{
		for (int i = 0; i < max && !cond(); i++)
		{
			Do("wait 1");
		}
		return cond();
	}

	protected static DamageHandler[] Alive()
	{
		return Object.FindObjectsOfType<DamageHandler>().Where(d => !d.dead).ToArray();
	}

	/// <summary>
	/// Plays on, striking whatever stands right in front, until cond holds (at most max strikes).
	/// </summary>
	protected bool FightUntil(System.Func<bool> cond, int max = 20)
	{
		for (int k = 0; k < max && !cond(); k++)
		{
			Until(() => cond() || Alive().Any(d => Mathf.Abs(d.transform.position.x - gc.player.transform.position.x) < 0.9f), 600);
			if (!cond())
			{
				Do("down Attack", "wait 2", "up Attack", "wait 30");
			}
		}
		return cond();
	}

	/// <summary>
	/// A skill as the run has it: active at level f.
	/// </summary>
	protected void Skill(int id, float f, bool upgrade = false)
	{
		gc.skillsList[id].skillActive = true;
		gc.skillsList[id].skillF = f;
		gc.skillsList[id].skillUpgrade = upgrade;
	}
}

public class RunTests : RunGame
{
	[Fact]
	public void TheRun()
	{
		Saved(null, 6);
		Do("click Start", "wait 1");
		Assert.True(gc.player.started);
		// Heroes come once a villager has been eaten; this wave's heroes are a boss's.
		gc.villagersKilled = 1;
		gc.spawnEnemies.bossNow = true;
		string shown = Do("wait 400", "look");

		Assert.True(gc.player.transform.position.x < -8);
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.gameObject.tag == "Ground" && t.position.x < -13);
		string[] names = Object.FindObjectsOfType<Transform>().Select(t => t.name).ToArray();
		Assert.Contains(names, n => n == "Ogre(Clone)" || n == "Warlock(Clone)");
		Assert.Contains("Hut(Clone)", names);
		Assert.Contains("Tree", shown);
		DamageHandler mover = Alive().First(d => d.pohyb != null && d.pohyb.enabled && d.pohyb.speed != 0);
		float x = mover.transform.position.x;
		Do("wait 10");
		Assert.NotEqual(x, mover.transform.position.x);
	}

	[Fact]
	public void PlayerControls()
	{
		Saved();
		Do("click Start", "wait 50");
		Hrac h = gc.player;
		float y = h.transform.position.y;
		Do("down Jump", "up Jump", "wait 25");
		Assert.True(h.jumping);
		Assert.True(h.transform.position.y > y + 0.3f);
		// The spawner follows the player along x only.
		Assert.Equal(0.55f, gc.spawnEnemies.transform.position.y);
		Assert.InRange(gc.spawnEnemies.transform.position.x - h.transform.position.x, -9.1f, -8.9f);

		Do("down Jump", "up Jump", "wait 8");
		Assert.True(h.utokDown.activeSelf);
		Assert.True(h.rb.velocity.y < 0);

		Assert.True(Until(() => h.grounded && !h.jumping, 200));
		Do("wait 30", "down Attack", "up Attack", "wait 8");
		Assert.True(h.utok.activeSelf);
		Assert.True(h.attacking);

		Do("wait 30", "down Attack", "down Jump", "wait 3");
		Assert.True(h.defending);
		Do("up Attack", "up Jump", "wait 15");
		Assert.False(h.defending);
	}

	[Fact]
	public void Fighting()
	{
		Saved();
		Do("click Start");
		Assert.True(FightUntil(() => gc.villagersKilled == 1));
		DamageHandler villager = Object.FindObjectsOfType<DamageHandler>().First(d => d.tag == "Villager" && d.dead);
		Assert.True(Until(() => villager.transform.localScale.y == 0, 100));

		Assert.True(gc.junkDestroyed >= 1);
		Assert.Equal(1, gc.renown);
		Assert.Contains("Renown: 1", screen.ToString());
		Assert.Equal(1, gc.ghosts);
		Assert.Equal(15 - 3, gc.hungerMin);
	}

	[Fact]
	public void EnemiesFightBack()
	{
		Saved(g => gc.skillsList[3].skillF = 22);
		Transform hearts = gc.player.healthBar.transform;
		Assert.Equal(3, gc.player.health);
		Do("click Start", "wait 1");
		gc.villagersKilled = 1;
		Assert.True(Until(() => gc.player.health < 3, 1500));
		Do("wait 1");

		Assert.Equal(2, gc.player.health);
		Assert.True(gc.player.rb.velocity.x > 0);
		Assert.Equal(2, hearts.childCount);
		Assert.False(gc.player.dead);
	}

	[Fact]
	public void EnemyBehaviours()
	{
		Saved();
		Do("click Start");
		DamageHandler villager = null;
		Assert.True(Until(() => (villager = Alive().FirstOrDefault(d => d.tag == "Villager")) != null, 600));
		RunAway ra = villager.GetComponent<RunAway>();
		Assert.True(Until(() => Object.FindObjectsOfType<Transform>().Any(t => t.name == "Love(Clone)" && t.parent == villager.transform), 600));

		Assert.True(FightUntil(() => gc.junkDestroyed >= 1));
		Assert.True(Until(() => ra.justrunningaway, 300));
		Do("wait 20");
		Assert.True(villager.GetComponent<Rigidbody2D>().velocity.x < -0.5f);
		Assert.True(villager.transform.localScale.x < 0);

		// A huntress, met and beaten once, flees; the player runs past her: she turns and shoots from behind.
		DamageHandler huntress = Object.Instantiate(gc.spawnEnemies.heroesT1.First(g => g.name == "Huntress"), gc.player.transform.position + new Vector3(-0.75f, 0, 0), Quaternion.identity).GetComponent<DamageHandler>();
		huntress.inScreen = true;
		Assert.True(FightUntil(() => huntress.heroRunningAway));
		huntress.transform.position = gc.player.transform.position + new Vector3(0.7f, 0, 0);
		Assert.True(Until(() => huntress.GetComponentInChildren<EffectArrow>() != null, 150));
		Assert.Equal(0, huntress.GetComponent<Pohyb>().speed);
	}

	[Fact]
	public void Death()
	{
		Saved();
		Do("click Start", "wait 1");
		gc.villagersKilled = 1;
		Assert.True(Until(() => gc.player.dead, 1500));
		string shown = Do("wait 210");
		Assert.Contains("VictoryText: Defeated", shown);
		Assert.Contains("HeroName: Mace", shown);
		Assert.Contains("HeroName: Heavy Armor", shown);

		Do("wait 60", "click HeroUnlock", "wait 1");
		Assert.False(gc.player.started);
		Assert.Equal(2, gc.heroesUnlockCap);
		Assert.Equal(5, gc.heroesT1Unlocked);
		Assert.Contains("Start (", Do("look"));
	}

	[Fact]
	public void HungerAndVictory()
	{
		Saved();
		Do("click Start", "wait 1");
		gc.hungerMin = 2;
		Assert.True(FightUntil(() => gc.victory));
		Do("wait 1");
		Assert.Contains("VictoryText: Victory", screen.ToString());
		Assert.Equal(0, gc.hungerMin);

		Do("wait 200");
		Assert.True(gc.player.transform.localScale.x < 0);
		Assert.True(gc.player.rb.velocity.x > 0);

		Assert.True(Until(() => !gc.victory, 200));
		Assert.Equal(1, gc.maxRenown);
		Assert.Contains("NewScroll: NEW SCROLL", Do("wait 50"));
	}

	[Fact]
	public void GhostsAndSouls()
	{
		Saved(g => gc.ghosts = 10);
		Assert.Equal(3, gc.ghostStorage);
		Assert.Equal(3, Object.FindObjectsOfType<GhostIntoPlayer>().Length);
		Do("click Start", "wait 1");
		Assert.True(Until(() => gc.ghostsCatched == 3, 400));
		Assert.Equal(0, gc.ghosts);

		// A boss comes with the next heroes; one blow is left to give.
		gc.villagersKilled = 1;
		gc.spawnEnemies.bossNow = true;
		gc.hungerMin = 1;
		DamageHandler boss = null;
		Assert.True(Until(() => (boss = Alive().FirstOrDefault(d => d.boss)) != null, 600));
		boss.health = 1;
		Assert.True(FightUntil(() => gc.victory));
		Assert.Equal(1, gc.goldenGhosts);
		Assert.Equal(1, gc.goldenGhostsNew);

		// The village again: the jar takes the run's golden soul.
		Assert.True(Until(() => !gc.victory, 400));
		Do("wait 1");
		Assert.Equal(0, gc.jar.GetComponent<UnityEngine.UI.Image>().fillAmount);
		string shown = Do("wait 400");
		Assert.Matches("JarCount: 0(.|\\n)*JarCount: 1", screen.ToString());
		Assert.Equal(0, gc.goldenGhostsNew);
		Assert.True(gc.jar.GetComponent<UnityEngine.UI.Image>().fillAmount >= 0.1f);

		// After the finish, a run past the record: the jar fills up to the run's count.
		Saved(g => { g.finished = true; g.goldenGhosts = 2; g.goldenGhostsNew = 5; });
		Do("wait 400");
		Assert.Equal(5, gc.goldenGhosts);
		Assert.True(gc.jar.GetComponent<UnityEngine.UI.Image>().fillAmount >= 0.5f);
	}

	[Fact]
	public void Finale()
	{
		Saved(g => { gc.goldenGhosts = 10; gc.finale = true; });
		Assert.True(gc.player.GetComponent<Finale>().enabled);
		Assert.True(Until(() => GameObject.Find("Prince(Clone)") != null, 700));
		Assert.Equal(0, gc.goldenGhosts);
		Assert.Null(GameObject.Find("Player"));
		// The prince runs on his feet out of the Menu area (it ends at x -40).
		Transform prince = GameObject.Find("Prince(Clone)").transform;
		Assert.True(Until(() => prince.position.x < -40.3f || prince.position.y < 0, 3000));
		Assert.True(prince.position.y > 0);

		Assert.True(Until(() => GameObject.Find("Prince") != null, 3000));
		Assert.True(gc.finale);
		Assert.True(Until(() => GameObject.Find("Player") != null, 1000));
		Assert.Contains("Bubble: Where is everyone?!", screen.ToString());
		Assert.True(gc.finished);
		Assert.False(gc.finale);
		Start();
		Assert.True(gc.finished);
	}
}
