using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code the way their scene files would set them up. Art is blank: a
/// sprite or a sound is only a name. World units: the ground's top is y = 0 and the player runs to
/// -x. The UI canvas sits at the origin with one unit a pixel, far from where anything runs.
/// Prefabs are templates under the inactive "Prefabs" object; Instantiate gives active copies.
/// </summary>
public static class Scenes
{
	// Layers, as the project's collision settings have them.
	const int Ground = 8, PlayerLayer = 9, EnemyLayer = 10, Away = 11, Drop = 1, Projectile = 15;

	static Transform P, C;
	static Sprite[] fruitSprites, heroSprites;
	static GameObject poof, popup, blood, soul, fangs, stunFx, fruit, key, love;

	public static void Register()
	{
		Engine.RegisterScene("Scena", Scena);
		Engine.RegisterScene("FinaleVillage", FinaleVillage);
	}

	// ---- small helpers, one per kind of object ----

	static GameObject Obj(string name, Transform parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static Sprite Spr(string name)
	{
		return new Sprite { name = name };
	}

	static Sprite[] Sprs(string name, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++)
		{
			s[i] = Spr(name + i);
		}
		return s;
	}

	static GameObject Pic(string name, Transform parent, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<SpriteRenderer>().sprite = Spr(name);
		return go;
	}

	static GameObject[] Pics(string name, int n)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			a[i] = Pic(name + i, P, 0, 0);
		}
		return a;
	}

	static T Box<T>(GameObject go, float w, float h, bool trigger) where T : Collider2D
	{
		T c = go.AddComponent<T>();
		c.isTrigger = trigger;
		if (c is BoxCollider2D b)
		{
			b.size = new Vector2(w, h);
		}
		else
		{
			(c as CircleCollider2D).radius = w / 2;
		}
		return c;
	}

	/// <summary>
	/// A trigger area with its own kinematic body, so its contacts are its own and not its parent's.
	/// </summary>
	static GameObject Area(string name, string tag, Transform parent, float x, float y, float w, float h)
	{
		GameObject go = Obj(name, parent, x, y);
		go.tag = tag;
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		Box<BoxCollider2D>(go, w, h, true);
		return go;
	}

	/// <summary>
	/// A dynamic body standing on the ground: sprite, animator, body and box.
	/// </summary>
	static GameObject Body(string name, string tag, Transform parent, float x, float w, float h, int layer)
	{
		GameObject go = Pic(name, parent, x, h / 2);
		go.tag = tag;
		go.layer = layer;
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		Box<BoxCollider2D>(go, w, h, false);
		return go;
	}

	/// <summary>
	/// A thing an enemy can lose: it rides along still and falls once dropped.
	/// </summary>
	static GameObject Gear(string name, Transform parent, float x, float y, bool kinematic = true)
	{
		GameObject go = Pic(name, parent, x, y);
		go.layer = Drop;
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.isKinematic = kinematic;
		rb.gravityScale = kinematic ? 1 : 0;
		Box<CircleCollider2D>(go, 0.3f, 0.3f, false).enabled = !kinematic;
		go.AddComponent<WeaponFallOff>();
		return go;
	}

	static GameObject Ui(string name, Transform parent, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<RectTransform>();
		return go;
	}

	static Text UiText(string name, Transform parent, float x, float y, string s = "")
	{
		Text t = Ui(name, parent, x, y).AddComponent<Text>();
		t.text = s;
		return t;
	}

	static Image UiImage(string name, Transform parent, float x, float y)
	{
		Image i = Ui(name, parent, x, y).AddComponent<Image>();
		i.sprite = Spr(name);
		return i;
	}

	static Button Btn(string name, Transform parent, float x, float y, UnityAction click = null)
	{
		Button b = UiImage(name, parent, x, y).gameObject.AddComponent<Button>();
		if (click != null)
		{
			b.onClick.AddListener(click);
		}
		return b;
	}

	/// <summary>
	/// A fading panel (FadeInOut needs its CanvasGroup); it starts transparent when it fades in.
	/// </summary>
	static FadeInOut Fader(GameObject go, bool fadein, bool fadeout, float wait, float duration)
	{
		go.AddComponent<CanvasGroup>().alpha = fadein ? 0 : 1;
		FadeInOut f = go.AddComponent<FadeInOut>();
		f.play = true;
		f.fadein = fadein;
		f.fadeout = fadeout;
		f.fadeoutWaitTime = wait;
		f.durationIn = duration;
		f.durationOut = duration;
		f.fades = new FadeInOut[0];
		return f;
	}

	/// <summary>
	/// A text that shows for a moment and goes (log lines, pop-up words, bubbles).
	/// </summary>
	static GameObject Note(string name, string textName, float wait, bool fadein)
	{
		GameObject go = Ui(name, P, 0, 0);
		Fader(go, fadein, true, wait, 0.3f);
		UiText(textName, go.transform, 0, 0);
		return go;
	}

	// ---- what both scenes have ----

	static GameControl Control()
	{
		GameObject go = Obj("GameControl", null, 0, 0);
		GameControl gc = go.AddComponent<GameControl>();
		gc.sourceSound = go.AddComponent<AudioSource>();
		P = Obj("Prefabs", null, 0, -1000).transform;
		P.gameObject.SetActive(false);
		C = Ui("Canvas", null, 0, 0).transform;

		gc.sounds = new AudioClip[13];
		for (int i = 0; i < gc.sounds.Length; i++)
		{
			gc.sounds[i] = new AudioClip { name = "Sound" + i };
		}
		gc.colors = new Color[] { new Color(1, 0.6f, 0), new Color(1, 0, 0), new Color(1, 1, 0.5f), new Color(0.5f, 1, 0.6f), new Color(0.5f, 0.8f, 1), new Color(1, 0.5f, 0.5f), new Color(1, 1, 0) };
		fruitSprites = new Sprite[] { Spr("Coconut"), Spr("Banana"), Spr("Apple"), Spr("Pear"), Spr("Cherry"), Spr("Grape"), Spr("Plum"), Spr("Lemon") };
		heroSprites = Sprs("Hero", 33);
		gc.fruitsSprite = fruitSprites;
		gc.heroSprites = heroSprites;
		gc.star = Spr("Star");

		poof = Pic("Poof", P, 0, 0);
		gc.poof = poof;
		gc.prefabTextCanvas = Note("LogLine", "Log", 2.5f, false);
		gc.prefabTextCanvas.GetComponent<FadeInOut>().log = true;
		gc.prefabBubble = Note("Bubble", "Bubble", 2.5f, true);
		GameObject box = Note("BoxBubble", "Box", 0, true);
		box.GetComponent<FadeInOut>().onlyfadein = true;
		box.AddComponent<Button>().onClick.AddListener(box.GetComponent<FadeInOut>().ForceFadeout);
		gc.prefabBoxBubble = box;

		gc.arrowPointer = Ui("ArrowPointer", C, 0, 0);
		Obj("Arrow", gc.arrowPointer.transform, 0, 0).AddComponent<Animator>();
		gc.arrowPointer.SetActive(false);

		// The fade from black as the scene opens; FinaleRun later fades back in with it.
		GameObject fade = UiImage("Fade", C, 0, 0).gameObject;
		FadeInOut f = Fader(fade, false, true, 0, 1);
		f.onEnable = true;
		f.destroy = false;
		f.startThisafterFadeOut = fade;
		f.stopThisafterFadeOut = true;
		gc.startingFade = fade;
		return gc;
	}

	static void GroundPiece(float x, float w)
	{
		GameObject g = Obj("Ground", null, x, -0.5f);
		g.tag = "Ground";
		g.layer = Ground;
		Box<BoxCollider2D>(g, w, 1, false);
	}

	static void Layers()
	{
		Physics2D.IgnoreLayerCollision(PlayerLayer, Away);
		Physics2D.IgnoreLayerCollision(PlayerLayer, Drop);
		Physics2D.IgnoreLayerCollision(EnemyLayer, Away);
		Physics2D.IgnoreLayerCollision(EnemyLayer, Drop);
		Physics2D.IgnoreLayerCollision(Away, Away);
		Physics2D.IgnoreLayerCollision(Away, Drop);
		Physics2D.IgnoreLayerCollision(Drop, Drop);
	}

	/// <summary>
	/// The hunger meter: the stomach image with its animator, the liquid inside with Stavy.
	/// </summary>
	static Stavy Hunger(GameControl gc, Transform parent, bool end)
	{
		Image stomach = UiImage("Hunger", parent, 0, 200);
		stomach.gameObject.AddComponent<Animator>();
		Image liquid = UiImage("Stomach", stomach.transform, 0, 0);
		Stavy s = liquid.gameObject.AddComponent<Stavy>();
		s.hunger = true;
		s.end = end;
		s.stomachFull = Spr("StomachFull");
		s.stomachMid = Spr("StomachMid");
		s.stomachEmpty = Spr("StomachEmpty");
		s.stomachFullLiquid = Spr("LiquidFull");
		s.stomachMidLiquid = Spr("LiquidMid");
		s.stomachEmptyLiquid = Spr("LiquidEmpty");
		gc.hungerGO = stomach.gameObject;
		return s;
	}

	// ---- the enemies ----

	static DamageHandler Enemy(string name, string tag, float speed, int health, int food, Transform parent = null, float x = 0)
	{
		return Foe(Body(name, tag, parent ?? P, x, 0.5f, 0.8f, EnemyLayer), speed, health, food);
	}

	static DamageHandler Foe(GameObject go, float speed, int health, int food)
	{
		go.AddComponent<AudioSource>();
		go.AddComponent<Pohyb>().speed = speed;
		DamageHandler dh = go.AddComponent<DamageHandler>();
		dh.health = health;
		dh.hodnotaJidla = food;
		dh.prefabBlood = blood;
		dh.ghost = soul;
		dh.prefabFangs = fangs;
		dh.stun = stunFx;
		dh.prefabFruit = fruit;
		return dh;
	}

	/// <summary>
	/// The attack: melee shows a damage box in front (+x, towards the player), ranged fires prefab.
	/// </summary>
	static EnemyUtok Attack(DamageHandler dh, GameObject ranged = null, int damage = 1)
	{
		EnemyUtok eu = dh.gameObject.AddComponent<EnemyUtok>();
		eu.enabled = false;
		eu.ranged = ranged;
		if (ranged == null)
		{
			dh.weapon = Gear("Weapon", dh.transform, 0.3f, 0.2f);
			GameObject u = Obj("Utok", dh.transform, 0.45f, 0);
			u.tag = "EnemyUtok";
			Box<BoxCollider2D>(u, 0.5f, 0.6f, true);
			dh.dmg = u.AddComponent<Damage>();
			dh.dmg.damage = damage;
			eu.utok = u;
			u.SetActive(false);
		}
		return eu;
	}

	/// <summary>
	/// Villagers and animals: they never attack, but RunAway wants an EnemyUtok to switch.
	/// </summary>
	static RunAway Shy(DamageHandler dh)
	{
		dh.gameObject.AddComponent<EnemyUtok>().enabled = false;
		dh.dontEnableEU = true;
		return dh.gameObject.AddComponent<RunAway>();
	}

	static GameObject Projectile(string name)
	{
		GameObject go = Pic(name, P, 0, 0);
		go.tag = "EnemyUtok";
		go.layer = Projectile;
		Box<BoxCollider2D>(go, 0.4f, 0.15f, true);
		go.AddComponent<Damage>().hitPowerX = 100;
		go.AddComponent<EffectArrow>();
		return go;
	}

	static GameObject Obstacle(string name, int health, bool trap)
	{
		GameObject go = Pic(name, P, 0, 0.3f);
		go.tag = "Prekazka";
		go.layer = EnemyLayer;
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		if (trap)
		{
			Box<BoxCollider2D>(go, 0.6f, 0.6f, true);
			go.AddComponent<Trap>();
		}
		else
		{
			go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
			Box<BoxCollider2D>(go, 0.6f, 0.6f, false);
		}
		DamageHandler dh = go.AddComponent<DamageHandler>();
		dh.health = health;
		dh.collect = false;
		dh.prefabBlood = blood;
		return go;
	}

	static GameObject[] Heroes(GameObject arrow, GameObject magic, GameObject net)
	{
		DamageHandler archer = Enemy("Archer", "Hero", 0, 1, 2);
		Attack(archer, arrow);
		archer.keyGo = key;

		DamageHandler sword = Enemy("Swordsman", "Hero", 0.5f, 2, 2);
		Attack(sword);
		sword.heroRunAway = true;
		sword.keyGo = key;

		DamageHandler shield = Enemy("ShieldBearer", "Hero", 0.4f, 2, 2);
		Attack(shield);
		shield.shield = Gear("Shield", shield.transform, 0.3f, 0);
		shield.shieldHpActive = true;
		shield.damageResetAttack = true;
		shield.gameObject.AddComponent<Shields>().sprite = new SpriteRenderer[] { shield.shield.GetComponent<SpriteRenderer>() };

		DamageHandler spear = Enemy("SpearBearer", "Hero", 0.5f, 2, 2);
		Attack(spear).enabled = false;
		GameObject tip = Obj("Spear", spear.transform, 0.5f, 0);
		tip.tag = "EnemyUtok";
		Box<BoxCollider2D>(tip, 0.4f, 0.2f, true);
		spear.dmg = tip.AddComponent<Damage>();
		spear.staticAttack = tip;
		spear.dropKopi = true;
		spear.spearUp = true;
		spear.hand = Obj("Hand", spear.transform, 0.2f, 0);
		spear.hand.AddComponent<Animator>();
		Box<BoxCollider2D>(Obj("SpearUp", spear.transform, 0.8f, 0), 0.6f, 1, true).gameObject.AddComponent<SpearUp>();

		DamageHandler netter = Enemy("NetShooter", "Hero", 0, 1, 2);
		Attack(netter).enabled = false;
		netter.gameObject.AddComponent<ShootNet>().net = net;

		DamageHandler huntress = Enemy("Huntress", "Hero", 0.3f, 2, 2);
		Attack(huntress, arrow);
		RunAway hr = huntress.gameObject.AddComponent<RunAway>();
		hr.huntress = true;
		hr.turnOffAttack = true;
		hr.stopRuning = true;
		huntress.heroRunAway = true;

		DamageHandler mage = Enemy("Mage", "Hero", 0.3f, 3, 2);
		Attack(mage, magic).prefabEffect = stunFx;
		mage.helmet = Gear("Helmet", mage.transform, 0, 0.45f, false);
		mage.helmet.GetComponent<Collider2D>().enabled = false;
		Pic("MagicShield", mage.transform, 0, 0).AddComponent<EffectShield>();
		mage.heroRunAway = true;
		mage.gameObject.AddComponent<Love>().love = love;

		return new GameObject[] { archer.gameObject, sword.gameObject, shield.gameObject, spear.gameObject, netter.gameObject, huntress.gameObject, mage.gameObject };
	}

	/// <summary>
	/// An array of n entries made by repeating the archetypes in order.
	/// </summary>
	static GameObject[] Repeat(GameObject[] kinds, int n, int from = 0)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			a[i] = kinds[(from + i) % kinds.Length];
		}
		return a;
	}

	static GameObject Boss(string name, GameObject ranged, GameObject goldenSoul)
	{
		DamageHandler boss = Enemy(name, "Hero", 0.3f, 4, 4);
		boss.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		Attack(boss, ranged, 2);
		boss.boss = true;
		boss.heroRunAway = true;
		boss.ghost = goldenSoul;
		Love l = boss.gameObject.AddComponent<Love>();
		l.love = love;
		l.boss = true;
		DamageHandler guard = Enemy("BossGuard", "Hero", 0.5f, 2, 2, boss.transform, -0.7f);
		Attack(guard);
		guard.gameObject.AddComponent<HeroesOrder>().addToOrder = 3;
		return boss.gameObject;
	}

	static void Spawners(GameControl gc, Transform player)
	{
		GameObject arrow = Projectile("Arrow");
		GameObject magic = Projectile("Magic");
		GameObject net = Obstacle("Net", 1, true);
		net.layer = 0;
		net.GetComponent<Collider2D>().isTrigger = true;
		net.AddComponent<Rigidbody2D>();

		SpawnEnemies se = Obj("SpawnEnemies", player, -9, 0.3f).AddComponent<SpawnEnemies>();
		gc.spawnEnemies = se;
		GameObject chest = Obstacle("Chest", 1, false);
		DamageHandler cdh = chest.GetComponent<DamageHandler>();
		cdh.locked = true;
		cdh.prefabFruit = fruit;
		cdh.kolikOvoce = 3;
		cdh.ghost = soul;
		se.blockade = new GameObject[] { Obstacle("Crate", 1, false), Obstacle("Barrel", 2, false), Obstacle("Fence", 2, false), Obstacle("Trap", 1, true), Obstacle("Web", 1, true), chest };

		GameObject[] heroes = Heroes(arrow, magic, net);
		se.heroesT1 = Repeat(heroes, 13);
		se.heroesT2 = Repeat(heroes, 9, 1);
		se.heroesT3 = Repeat(heroes, 9, 2);
		se.heroesT4 = Repeat(heroes, 8, 3);
		GameObject goldenSoul = Pic("GoldenSoul", P, 0, 0);
		goldenSoul.AddComponent<Animator>();
		se.bosses = new GameObject[] { Boss("Ogre", null, goldenSoul), Boss("Warlock", magic, goldenSoul) };

		DamageHandler villager = Enemy("Villager", "Villager", 0, 1, 3);
		Shy(villager).villager = true;
		villager.gameObject.AddComponent<Love>().love = love;
		DamageHandler farmer = Enemy("Farmer", "Villager", 0.3f, 1, 3);
		Shy(farmer).villager = true;
		foreach (DamageHandler v in new DamageHandler[] { villager, farmer })
		{
			HasFruits hf = v.gameObject.AddComponent<HasFruits>();
			hf.prefabFruit = fruit;
			hf.onlyFruitsID = new int[] { 0, 1, 2, 3 };
		}
		se.villagers = new GameObject[] { villager.gameObject, farmer.gameObject };

		List<GameObject> animals = new List<GameObject>();
		foreach (string a in new string[] { "Deer", "Boar", "Monkey" })
		{
			DamageHandler dh = Enemy(a, "Animal", 0.3f, 1, 2);
			dh.gameObject.AddComponent<Zviratko>();
			RunAway ra = Shy(dh);
			ra.runAwayFaster = true;
			ra.turnedAnimal = a == "Monkey";
			animals.Add(dh.gameObject);
		}
		// The spider hangs (a trigger without gravity) until it leaves the ground piece it is on.
		GameObject sp = Pic("Spider", P, 0, 0.45f);
		sp.tag = "Animal";
		sp.layer = EnemyLayer;
		sp.AddComponent<Animator>();
		Rigidbody2D srb = sp.AddComponent<Rigidbody2D>();
		srb.gravityScale = 0;
		srb.constraints = RigidbodyConstraints2D.FreezeRotation;
		Box<CircleCollider2D>(sp, 0.5f, 0.5f, true);
		DamageHandler spider = Foe(sp, -0.3f, 1, 2);
		sp.AddComponent<Zviratko>();
		sp.AddComponent<Spider>();
		se.zviratka = Repeat(animals.ToArray(), 8);
		se.zviratka[7] = spider.gameObject;

		List<GameObject> flyers = new List<GameObject>();
		foreach (string a in new string[] { "Bird", "Bat" })
		{
			DamageHandler dh = Enemy(a, "Animal", -0.4f, 1, 1);
			dh.GetComponent<Rigidbody2D>().gravityScale = 0;
			dh.utokUp = true;
			dh.gameObject.AddComponent<Zviratko>();
			Shy(dh).flyable = true;
			flyers.Add(dh.gameObject);
		}
		se.flying = flyers.ToArray();

		GameObject hut = Pic("Hut", P, 0, 0);
		hut.AddComponent<Hut>().sprite = Sprs("Hut", 3);
		se.buildings = new GameObject[] { hut, Pic("Wall", P, 0, 0) };

		SpawnScenery ss = Obj("SpawnScenery", null, -6, 0).AddComponent<SpawnScenery>();
		ss.trees = Pics("Tree", 4);
		ss.foreobjects = Pics("Bush", 7);
		ss.flowers = Pics("Flower", 11);
		Rigidbody2D cloud = ss.foreobjects[6].AddComponent<Rigidbody2D>();
		cloud.isKinematic = true;
		ss.foreobjects[6].AddComponent<PohybPozadi>().speed = 0.3f;
	}
}
