/*
 * Builds the two scenes in code and registers them with Engine under the names "Scena" and
 * "FinaleVillage"; the engine calls a builder when its scene is loaded. Each builder first calls
 * Layers and Control, which set the collision matrix and recreate the shared roots P (the inactive
 * template holder) and C (the canvas). Static fields carry templates between helpers, so the order
 * of calls matters: Scena fills blood, soul, fangs, stunFx, fruit, key and love before Spawners,
 * because Foe copies whatever those fields hold when it runs. FinaleVillage builds a short scene
 * with ground, a hidden hunger meter and two runners.
 */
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
	const int Ground = 8, PlayerLayer = 9, EnemyLayer = 10, Away = 11, Drop = 1, Missile = 15;

	/// <summary>
	/// P is the inactive "Prefabs" root and C the UI canvas. Control replaces both on every build,
	/// so any helper that parents to P or C has to run after it.
	/// </summary>
	static Transform P, C;
	static Sprite[] fruitSprites, heroSprites;
	/// <summary>
	/// Templates shared between builders. Static fields keep the last build's objects until they
	/// are assigned again, and FinaleVillage assigns only love.
	/// </summary>
	static GameObject poof, popup, blood, soul, fangs, stunFx, fruit, key, love;

	/// <summary>
	/// Host.Start calls this before loading "Scena". SetLanguage reloads "Scena" by the same name,
	/// which runs the Scena builder again.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Scena", Scena);
		Engine.RegisterScene("FinaleVillage", FinaleVillage);
	}

	// ---- small helpers, one per kind of object ----

	static GameObject Obj(string name, Transform parent, float x, float y)
	{
		// Placed at the root unless a parent is given. SetParent with worldPositionStays false,
		// followed by setting localPosition, makes x and y relative to the parent; Obj("Hand",
		// spear, 0.2, 0) sits 0.2 to the spear bearer's +x.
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
		// A blank sprite that carries only a name, which Host's look prints as "sprite <name>".
		return new Sprite { name = name };
	}

	/// <summary>
	/// The names take the index with no separator: Sprs("Hero", 33) gives Hero0 through Hero32.
	/// </summary>
	static Sprite[] Sprs(string name, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++)
		{
			s[i] = Spr(name + i);
		}
		return s;
	}

	/// <summary>
	/// A passing effect (dust, poof, blood...): it shows for a moment and goes.
	/// </summary>
	static GameObject Effect(string name)
	{
		// Parented to P, so it stays an inactive template. It starts opaque (no fade-in), waits
		// 0.5, then fades out over 0.3.
		GameObject go = Pic(name, P, 0, 0);
		Fader(go, false, true, 0.5f, 0.3f);
		return go;
	}

	static GameObject Pic(string name, Transform parent, float x, float y)
	{
		// Sprite and object share a name, so look reports e.g. "Tree0 (x, y): sprite Tree0".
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

	/// <summary>
	/// The trigger flag is set for either shape. A BoxCollider2D gets w by h; a circle gets radius
	/// w/2 and h is not used, so Box&lt;CircleCollider2D&gt;(sp, 1.4f, 1.4f, true) gives radius
	/// 0.7.
	/// </summary>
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
		// The tag is set before the collider, on the area object itself, so anything that reads
		// the tag of a contact sees the area's tag.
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
		// The centre is placed at y = h/2 so the box's bottom rests on the ground's top at y = 0;
		// a 0.8-high enemy is centred at 0.4. FreezeRotation keeps the body upright when it is
		// pushed.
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
		// On the Drop layer, which Layers keeps from touching the player, enemies, Away objects
		// and other drops, but not the ground. A kinematic gear gets gravity scale 1 and a
		// disabled collider; a non-kinematic one gets gravity scale 0 and an enabled collider.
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
		// Gives the object a RectTransform, which UI components use and which the Evolve icon's
		// anchoredPosition is later set through.
		go.AddComponent<RectTransform>();
		return go;
	}

	static Text UiText(string name, Transform parent, float x, float y, string s = "")
	{
		Text t = Ui(name, parent, x, y).AddComponent<Text>();
		// Set while hidden, so the screen does not print the scene's own labels as it is built.
		t.gameObject.SetActive(false);
		t.text = s;
		t.gameObject.SetActive(true);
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
		// The Button sits on an Image whose sprite is named after it. A listener is added only
		// when one is passed; Host's click command reaches it through the Button's pointer-click
		// handler.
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
		// The group starts at alpha 0 for a fade-in and at 1 otherwise. The same duration is used
		// both ways, and fades gets an empty array rather than being left null.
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
		// A template under P. Its text child starts empty; the fader decides how long the note
		// stays.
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
		// Deactivating the root leaves every template under it inactive in the hierarchy, so
		// Host's look and lookup by name skip templates.
		P = Obj("Prefabs", null, 0, 0).transform;
		P.gameObject.SetActive(false);
		// The canvas is at the origin; the UI positions below are pixels from it.
		C = Ui("Canvas", null, 0, 0).transform;

		// Thirteen blank clips, named Sound0 through Sound12.
		gc.sounds = new AudioClip[13];
		for (int i = 0; i < gc.sounds.Length; i++)
		{
			gc.sounds[i] = new AudioClip { name = "Sound" + i };
		}
		gc.colors = new Color[] { new Color(1, 0.6f, 0), new Color(1, 0, 0), new Color(1, 1, 0.5f), new Color(0.5f, 1, 0.6f), new Color(0.5f, 0.8f, 1), new Color(1, 0.5f, 0.5f), new Color(1, 1, 0) };
		// Eight fruit sprites, in this order, from index 0 (Coconut) to 7 (Lemon).
		fruitSprites = new Sprite[] { Spr("Coconut"), Spr("Banana"), Spr("Apple"), Spr("Pear"), Spr("Cherry"), Spr("Grape"), Spr("Plum"), Spr("Lemon") };
		heroSprites = Sprs("Hero", 33);
		gc.fruitsSprite = fruitSprites;
		gc.heroSprites = heroSprites;
		gc.star = Spr("Star");

		// Set before Ghost and Scena read the poof field.
		poof = Effect("Poof");
		gc.poof = poof;
		// The log line waits 2.5 before fading; the log flag is set on its fader.
		gc.prefabTextCanvas = Note("LogLine", "Log", 2.5f, false);
		gc.prefabTextCanvas.GetComponent<FadeInOut>().log = true;
		// Bubbles fade in, then wait 2.5 and fade out.
		gc.prefabBubble = Note("Bubble", "Bubble", 2.5f, true);
		// With only-fade-in set and no wait, the box bubble stays until its Button calls
		// ForceFadeout, so it closes only on a click.
		GameObject box = Note("BoxBubble", "Box", 0, true);
		box.GetComponent<FadeInOut>().onlyfadein = true;
		box.AddComponent<Button>().onClick.AddListener(box.GetComponent<FadeInOut>().ForceFadeout);
		gc.prefabBoxBubble = box;

		gc.arrowPointer = Ui("ArrowPointer", C, 0, 0);
		UiImage("Arrow", gc.arrowPointer.transform, 0, 0).gameObject.AddComponent<Animator>();
		// Hidden until GameControl switches the pointer on.
		gc.arrowPointer.SetActive(false);

		// The fade from black as the scene opens; FinaleRun later fades back in with it.
		GameObject fade = UiImage("Fade", C, 0, 0).gameObject;
		// Starts opaque and fades out over 1 with no wait, so the scene opens from black. With
		// destroy false the object stays and can fade again.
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
		// The box is 1 high and centred at y = -0.5, so its top is at y = 0. GroundPiece(0, 40)
		// spans x from -20 to 20.
		GameObject g = Obj("Ground", null, x, -0.5f);
		g.tag = "Ground";
		g.layer = Ground;
		Box<BoxCollider2D>(g, w, 1, false);
	}

	static void Layers()
	{
		// Player and enemies pass through Away and Drop objects. Drops ignore each other and Away,
		// and Away also ignores Missile. Ground is not on this list, so a dropped gear lands on
		// it.
		Physics2D.IgnoreLayerCollision(PlayerLayer, Away);
		Physics2D.IgnoreLayerCollision(PlayerLayer, Drop);
		Physics2D.IgnoreLayerCollision(EnemyLayer, Away);
		Physics2D.IgnoreLayerCollision(EnemyLayer, Drop);
		Physics2D.IgnoreLayerCollision(Away, Away);
		Physics2D.IgnoreLayerCollision(Away, Drop);
		Physics2D.IgnoreLayerCollision(Drop, Drop);
		Physics2D.IgnoreLayerCollision(Away, Missile);
	}

	/// <summary>
	/// The hunger meter: the stomach image with its animator, the liquid inside with Stavy.
	/// </summary>
	static Stavy Hunger(GameControl gc, Transform parent, bool end)
	{
		// Stomach sits 200 above its parent, with the liquid as its child. Stavy drives the liquid
		// and gets the three stomach and three liquid sprites.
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
		// Scena reads this object's Animator right after the call; FinaleVillage hides it.
		gc.hungerGO = stomach.gameObject;
		return s;
	}

	// ---- the enemies ----

	static DamageHandler Enemy(string name, string tag, float speed, int health, int food, Transform parent = null, float x = 0)
	{
		// Parent defaults to P, which makes a template. The 0.5 by 0.8 box on EnemyLayer is
		// centred at y = 0.4.
		return Foe(Body(name, tag, parent ?? P, x, 0.5f, 0.8f, EnemyLayer), speed, health, food);
	}

	static DamageHandler Foe(GameObject go, float speed, int health, int food)
	{
		// Copies the current values of the static effect fields, so in Scena these have to be set
		// before Spawners runs.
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
		// EnemyUtok starts disabled. With no ranged prefab the attack is melee: a weapon gear and
		// an inactive trigger box, the "Utok", 0.45 to the +x side.
		EnemyUtok eu = dh.gameObject.AddComponent<EnemyUtok>();
		eu.enabled = false;
		eu.ranged = ranged;
		if (ranged == null)
		{
			dh.weapon = Gear("Weapon", dh.transform, 0.3f, 0.2f);
			GameObject u = Obj("Utok", dh.transform, 0.45f, 0);
			u.tag = "EnemyUtok";
			u.layer = EnemyLayer;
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
		// The EnemyUtok stays disabled and dontEnableEU is set, so the shy creature has the
		// component RunAway needs without attacking.
		dh.gameObject.AddComponent<EnemyUtok>().enabled = false;
		dh.dontEnableEU = true;
		return dh.gameObject.AddComponent<RunAway>();
	}

	static GameObject Projectile(string name)
	{
		// A trigger on the Missile layer with the EnemyUtok tag, hitting with a sideways power of
		// 100.
		GameObject go = Pic(name, P, 0, 0);
		go.tag = "EnemyUtok";
		go.layer = Missile;
		Box<BoxCollider2D>(go, 0.4f, 0.15f, true);
		go.AddComponent<Damage>().hitPowerX = 100;
		go.AddComponent<EffectArrow>();
		return go;
	}

	static GameObject Obstacle(string name, int health, bool trap)
	{
		// Centred at y = 0.3 with a 0.6 box, so it stands on the ground. A trap is a trigger with
		// no body; any other obstacle gets a solid box and a dynamic, non-rotating body. collect
		// is false for all.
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
		// Seven archetypes, returned in this order as indices 0 to 6, which Repeat cycles through.
		DamageHandler archer = Enemy("Archer", "Hero", 0, 1, 2);
		Attack(archer, arrow);
		archer.keyGo = key;

		DamageHandler sword = Enemy("Swordsman", "Hero", 0.5f, 2, 2);
		Attack(sword);
		sword.heroRunAway = true;
		sword.keyGo = key;

		DamageHandler shield = Enemy("ShieldBearer", "Hero", 0.4f, 2, 2);
		// Its blow stuns: the effect Hrac puts on the player (a projectile has no EnemyUtok above it).
		Attack(shield).prefabEffect = stunFx;
		// The shield gear stays kinematic; its sprite renderer is handed to Shields.
		shield.shield = Gear("Shield", shield.transform, 0.3f, 0);
		shield.shieldHpActive = true;
		shield.damageResetAttack = true;
		shield.gameObject.AddComponent<Shields>().sprite = new SpriteRenderer[] { shield.shield.GetComponent<SpriteRenderer>() };

		DamageHandler spear = Enemy("SpearBearer", "Hero", 0.5f, 2, 2);
		Attack(spear).enabled = false;
		// Besides the melee box from Attack, the spear bearer has a fixed tip trigger that
		// DamageHandler keeps as staticAttack.
		GameObject tip = Obj("Spear", spear.transform, 0.5f, 0);
		tip.tag = "EnemyUtok";
		// Hrac handles (and deflects) a spear with the projectiles, on their layer.
		tip.layer = Missile;
		Box<BoxCollider2D>(tip, 0.4f, 0.2f, true);
		spear.dmg = tip.AddComponent<Damage>();
		spear.staticAttack = tip;
		spear.dropKopi = true;
		spear.spearUp = true;
		spear.hand = Obj("Hand", spear.transform, 0.2f, 0);
		spear.hand.AddComponent<Animator>();
		Box<BoxCollider2D>(Obj("SpearUp", tip.transform, 0.3f, 0), 0.6f, 1, true).gameObject.AddComponent<SpearUp>();

		DamageHandler netter = Enemy("NetShooter", "Hero", 0, 1, 2);
		Attack(netter).enabled = false;
		netter.gameObject.AddComponent<ShootNet>().net = net;

		DamageHandler huntress = Enemy("Huntress", "Hero", 0.3f, 2, 2);
		Attack(huntress, arrow);
		RunAway hr = huntress.gameObject.AddComponent<RunAway>();
		hr.huntress = true;
		hr.turnOffAttack = true;
		hr.stopRuning = true;
		hr.turnAroundAndAttack = true;
		huntress.heroRunAway = true;

		DamageHandler mage = Enemy("Mage", "Hero", 0.3f, 3, 2);
		Attack(mage, magic);
		// Gear enables the collider of a non-kinematic gear, so it is switched off again here.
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
			// Worked example: Repeat(heroes, 9, 1) gives indices 1 to 6, then 0, 1, 2 (Swordsman
			// through Mage, Archer, Swordsman, ShieldBearer). Entries refer to the same templates
			// and are not copies.
			a[i] = kinds[(from + i) % kinds.Length];
		}
		return a;
	}

	static GameObject Boss(string name, GameObject ranged, GameObject goldenSoul)
	{
		DamageHandler boss = Enemy(name, "Hero", 0.3f, 4, 4);
		// The scale of 1.5 also enlarges the body's box and the guard parented to it.
		boss.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		Attack(boss, ranged, 2);
		boss.boss = true;
		boss.heroRunAway = true;
		boss.ghost = goldenSoul;
		Love l = boss.gameObject.AddComponent<Love>();
		l.love = love;
		l.boss = true;
		// The guard is a child of the boss, 0.7 to its -x side, and is built as part of the boss
		// template.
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
		// The trap net leaves EnemyLayer for layer 0. It gets a dynamic body, so it is moved by
		// gravity, while its collider stays a trigger.
		net.layer = 0;
		net.GetComponent<Collider2D>().isTrigger = true;
		net.AddComponent<Rigidbody2D>();

		// The rig starts at x -9 while the player is at 0, so Rig keeps an offset of -9: with the
		// player at x -20 the spawner is at -29, always at y 0.55.
		GameObject rig = Obj("SpawnEnemies", null, -9, 0.55f);
		rig.AddComponent<Rig>().player = player;
		SpawnEnemies se = rig.AddComponent<SpawnEnemies>();
		gc.spawnEnemies = se;
		GameObject chest = Obstacle("Chest", 1, false);
		DamageHandler cdh = chest.GetComponent<DamageHandler>();
		cdh.locked = true;
		cdh.prefabFruit = fruit;
		// A locked chest that yields three fruit and a soul.
		cdh.kolikOvoce = 3;
		cdh.ghost = soul;
		se.blockade = new GameObject[] { Obstacle("Crate", 1, false), Obstacle("Barrel", 2, false), Obstacle("Fence", 2, false), Obstacle("Trap", 1, true), Obstacle("Web", 1, true), chest };

		GameObject[] heroes = Heroes(arrow, magic, net);
		// Pool sizes of 13, 9, 9 and 8, each starting one archetype later than the one before.
		se.heroesT1 = Repeat(heroes, 13);
		se.heroesT2 = Repeat(heroes, 9, 1);
		se.heroesT3 = Repeat(heroes, 9, 2);
		se.heroesT4 = Repeat(heroes, 8, 3);
		GameObject goldenSoul = Pic("GoldenSoul", P, 0, 0);
		goldenSoul.AddComponent<Animator>();
		// Both bosses share the one golden soul template.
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
			// Villagers give only fruit ids 0 to 3.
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
			// Of the three animals, only the monkey is flagged as turned.
			ra.turnedAnimal = a == "Monkey";
			animals.Add(dh.gameObject);
		}
		// The spider hangs (a trigger without gravity) until it leaves the ground piece it is on.
		GameObject sp = Pic("Spider", P, 0, 0.45f);
		sp.tag = "Animal";
		sp.layer = EnemyLayer;
		sp.AddComponent<Animator>();
		Rigidbody2D srb = sp.AddComponent<Rigidbody2D>();
		// No gravity, so the spider stays at y 0.45 until something moves it.
		srb.gravityScale = 0;
		srb.constraints = RigidbodyConstraints2D.FreezeRotation;
		// Its trigger reaches down to the ground below the spawner's height.
		Box<CircleCollider2D>(sp, 1.4f, 1.4f, true);
		// Speed is negative, as it is for the flyers.
		DamageHandler spider = Foe(sp, -0.3f, 1, 2);
		sp.AddComponent<Zviratko>();
		sp.AddComponent<Spider>();
		// Repeat gives Deer, Boar, Monkey, Deer, Boar, Monkey, Deer, Boar; the last entry (index
		// 7) is then replaced by the spider.
		se.zviratka = Repeat(animals.ToArray(), 8);
		se.zviratka[7] = spider.gameObject;

		List<GameObject> flyers = new List<GameObject>();
		foreach (string a in new string[] { "Bird", "Bat" })
		{
			DamageHandler dh = Enemy(a, "Animal", -0.4f, 1, 1);
			// Flyers ignore gravity and move at speed -0.4.
			dh.GetComponent<Rigidbody2D>().gravityScale = 0;
			dh.utokUp = true;
			dh.gameObject.AddComponent<Zviratko>();
			Shy(dh).flyable = true;
			flyers.Add(dh.gameObject);
		}
		se.flying = flyers.ToArray();

		GameObject hut = Pic("Hut", P, 0, 0);
		// The hut gets three sprites, Hut0 to Hut2.
		hut.AddComponent<Hut>().sprite = Sprs("Hut", 3);
		se.buildings = new GameObject[] { hut, Pic("Wall", P, 0, 0) };

		// Scenery spawner at x -6. It is not on the rig, so it does not follow the player.
		SpawnScenery ss = Obj("SpawnScenery", null, -6, 0).AddComponent<SpawnScenery>();
		ss.trees = Pics("Tree", 4);
		ss.foreobjects = Pics("Bush", 7);
		ss.flowers = Pics("Flower", 11);
		// Bush6, the last fore object, gets a kinematic body and PohybPozadi moving at 0.3.
		Rigidbody2D cloud = ss.foreobjects[6].AddComponent<Rigidbody2D>();
		cloud.isKinematic = true;
		ss.foreobjects[6].AddComponent<PohybPozadi>().speed = 0.3f;
	}

	static GameObject Ghost(string name, bool golden)
	{
		GameObject g = Pic(name, P, 0, 0);
		g.AddComponent<Animator>();
		// golden tells the two kinds of ghost apart; both show the poof on hit.
		GhostIntoPlayer gi = g.AddComponent<GhostIntoPlayer>();
		gi.golden = golden;
		gi.hit = poof;
		return g;
	}

	/// <summary>
	/// The prince or the companion at the end: FinaleRun on a hero body.
	/// </summary>
	static GameObject Runner(string name, Transform parent, float x, bool prince, bool end, bool moving)
	{
		// Same body as the player's, 0.5 by 0.5, but on EnemyLayer and tagged Hero.
		GameObject go = Body(name, "Hero", parent, x, 0.5f, 0.5f, EnemyLayer);
		// Stands in for the ground's friction: a runner whose Pohyb stops comes to rest.
		go.GetComponent<Rigidbody2D>().drag = 5f;
		go.AddComponent<Pohyb>().enabled = moving;
		FinaleRun fr = go.AddComponent<FinaleRun>();
		fr.prince = prince;
		fr.end = end;
		fr.love = love;
		return go;
	}

	static GameObject AttackBox(string tag, Transform player, float x, float y)
	{
		// An inactive child of the player, made active only while that attack is on.
		GameObject go = Area(tag, tag, player, x, y, 0.5f, 0.5f);
		go.SetActive(false);
		return go;
	}

	static GameObject SkillIcon(string name, Transform parent, int id, Text[] tip, GameObject tooltip)
	{
		// The tooltip texts are shared by all icons. Icon 0 (Evolve) gets no stars; the others get
		// three stars at x 0, 20 and 40, 20 pixels below.
		GameObject go = Ui(name, parent, 0, 0);
		go.AddComponent<Text>();
		go.AddComponent<Button>();
		go.AddComponent<CanvasGroup>();
		Skill s = go.AddComponent<Skill>();
		s.skillNumber = id;
		s.unlocked = true;
		s.nadpis = tip[0];
		s.popis = tip[1];
		s.stars = tip[2];
		s.codela = name + " scroll";
		s.codela2 = "Svitek";
		s.popisek = name;
		s.popisekCZ = name;
		s.showThis = new GameObject[] { tooltip };
		if (id != 0)
		{
			for (int k = 0; k < 3; k++)
			{
				UiImage("Star" + (k + 1), go.transform, 20 * k, -20);
			}
		}
		return go;
	}

	static void Language(Transform button, string en, string cz)
	{
		// The English text is shown first; the Language component holds the Czech one.
		UiText(button.name + "Label", button, 0, 0, en).gameObject.AddComponent<Language>().CZ = cz;
	}

	static void SetLanguage(GameControl gc, bool en)
	{
		// en and cz are always opposites. The choice is saved before the reload rebuilds Scena.
		gc.en = en;
		gc.cz = !en;
		gc.Save();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Scena");
	}

	static CanvasGroup Hidden(GameObject go)
	{
		// Invisible, non-interactive and letting clicks through. Host's look skips a group at
		// alpha 0, and lookup by name treats such a group as letting the pointer through.
		CanvasGroup g = go.AddComponent<CanvasGroup>();
		g.alpha = 0;
		g.interactable = false;
		g.blocksRaycasts = false;
		return g;
	}

	static void Show(CanvasGroup g, bool on)
	{
		// Turns all three settings on or off together, reversing Hidden.
		g.alpha = on ? 1 : 0;
		g.interactable = on;
		g.blocksRaycasts = on;
	}

	// ---- the village and the run ----

	static void Scena()
	{
		// The effect templates are created before Spawners because Foe copies them into each
		// DamageHandler.
		Layers();
		GameControl gc = Control();
		blood = Effect("Blood");
		blood.AddComponent<HitSprite>().sprite = Sprs("Blood", 3);
		soul = Pic("Soul", P, 0, 0);
		soul.AddComponent<Animator>();
		fangs = Effect("Fangs");
		stunFx = Pic("StunEffect", P, 0, 0);
		stunFx.AddComponent<Stun>();
		fruit = Gear("Fruit", P, 0, 0);
		// Gear turns off the collider of a kinematic gear, so fruit and key turn theirs back on.
		fruit.GetComponent<Collider2D>().enabled = true;
		fruit.AddComponent<Fruit>().onlyFruitsID = new int[0];
		key = Gear("Key", P, 0, 0);
		key.GetComponent<Collider2D>().enabled = true;
		love = Effect("Love");
		popup = Note("PopupCanvas", "Popup", 0.6f, false);

		// The village: the player paces inside the Menu area until Start. The ground is a ring of
		// pieces the Looper, far behind the player, moves 75 units ahead as they pass it; it starts
		// under the whole Menu area, which the finale's runners leave on foot.
		Box<BoxCollider2D>(Obj("Menu", null, -18.5f, 0.5f), 43, 3, true).gameObject.tag = "Menu";
		for (int i = 0; i < 15; i++)
		{
			// Pieces centred at 27.3, 22.3, down to -42.7, each 5 wide, together cover x from 29.8
			// to -45.2: 15 times 5 is the 75 units the Looper moves them.
			GroundPiece(27.3f - 5 * i, 5);
		}

		// The player stands at x 0 with a 0.5 box centred at y 0.25.
		GameObject pl = Body("Player", "Player", null, 0, 0.5f, 0.5f, PlayerLayer);
		Transform pt = pl.transform;
		Hrac h = pl.AddComponent<Hrac>();
		gc.player = h;
		// Finale and Pohyb start disabled.
		Finale fin = pl.AddComponent<Finale>();
		fin.enabled = false;
		pl.AddComponent<Pohyb>().enabled = false;
		Pic("Hideable", pt, 0.3f, 0.1f);
		// Attack boxes on the -x side, the way the player runs, plus one above and one below.
		h.utok = AttackBox("Utok", pt, -0.45f, 0.05f);
		h.utokUp = AttackBox("UtokUp", pt, -0.3f, 0.45f);
		h.utokDown = AttackBox("UtokDown", pt, -0.1f, -0.3f);
		h.clawLeft = Pic("ClawLeft", pt, -0.3f, 0);
		h.clawLeft.SetActive(false);
		h.smoke = Pic("Smoke", pt, 0, 0);
		h.smoke.SetActive(false);
		h.circle = Pic("PlayerCircle", pt, 0, 0);
		h.prefabBlood = blood;
		h.prefabPoof = poof;
		h.prefabTextCanvasWide = popup;
		h.runningDust = Effect("Dust");
		h.ghost = Ghost("Ghost", false);
		Area("PlayerBack", "PlayerBack", pt, 0.6f, 0, 0.7f, 0.8f);
		Area("Aura", "Aura", pt, -0.6f, 0, 1.2f, 1.2f);
		// 60 units to the player's +x, that is behind the running player.
		Area("Looper", "Untagged", pt, 60, 0, 0.2f, 3).AddComponent<Looper>().scenery = -75;
		Area("Respawn", "Respawn", pt, -8.5f, 0.5f, 6.5f, 4);
		Area("RespawnBack", "RespawnBack", pt, 5, 0.5f, 2, 4);
		// Runs after the player exists, because Rig measures its offset from this transform.
		Spawners(gc, pt);

		GameObject music = Obj("Music", null, 0, 0);
		music.AddComponent<AudioSource>();
		gc.hudba = music.AddComponent<Hudba>();
		gc.hudba.hudba = new AudioClip[] { new AudioClip { name = "Music" } };

		// The run's screen.
		Transform hud = Ui("Hud", C, 0, 0).transform;
		// These buttons get no listeners: Host's down and up commands check that the button is
		// active, then call Hrac's Jump and Attack handlers directly.
		Btn("Jump", hud, -350, -250);
		Btn("Attack", hud, 350, -250);
		h.healthBar = Ui("Hearts", hud, -350, 250).AddComponent<Health>();
		// The heart is a template under P for Health to copy.
		h.healthBar.heart = UiImage("Heart", P, 0, 0).gameObject;
		Hunger(gc, hud, false);
		h.hungerUI = gc.hungerGO.GetComponent<Animator>();
		h.hungerUIEffects = Ui("HungerEffects", hud, 0, 200).AddComponent<Animator>();
		UiText("Renown", hud, 350, 250).gameObject.AddComponent<Renown>();
		gc.log = Ui("LogPanel", C, -300, 150);
		gc.log.tag = "Log";
		gc.rewardText = UiText("Reward", C, -35, -3).gameObject;
		gc.bossRun = Ui("BossRun", C, 0, -300);
		gc.bossRun.SetActive(false);

		// The village menu.
		Transform village = Ui("Village", C, 0, 0).transform;
		// The button starts the run and hides the whole village menu.
		gc.startButton = Btn("Start", village, 0, -150, () => { h.Started(); village.gameObject.SetActive(false); });
		Language(gc.startButton.transform, "Play", "Hrat");
		GameObject mp = Ui("QuestPanel", C, 0, 0);
		CanvasGroup mcg = Hidden(mp);
		mp.AddComponent<QuestCompletedClaw>();
		gc.middlePanel = mp;
		// Opening and closing the quest panel only switch its group between Show and Hidden.
		gc.questButton = Btn("Quests", village, -150, -150, () => Show(mcg, true));
		Language(gc.questButton.transform, "Quests", "Ukoly");
		Btn("QuestsClose", mp.transform, 300, 200, () => Show(mcg, false));
		GameObject giver = UiImage("QuestGiver", village, -250, 0).gameObject;
		giver.AddComponent<Animator>();
		NewQuest nq = giver.AddComponent<NewQuest>();
		nq.hideThis = new GameObject[] { giver };
		nq.middlePanel = mcg;
		// Unity serializes a string array with empty strings, never nulls.
		nq.vety = new string[] { "", "", "" };
		giver.SetActive(false);
		gc.newQuest = giver;
		gc.q123opened = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Three quest texts at y 115, 0 and -115, each inactive, with its reward button
			// disabled.
			Text t = UiText("Quest" + (i + 1), mp.transform, 0, 115 - 115 * i);
			Quest q = t.gameObject.AddComponent<Quest>();
			q.questNumber = i;
			q.newQuest = nq;
			Button b = t.gameObject.AddComponent<Button>();
			b.enabled = false;
			b.onClick.AddListener(q.GetReward);
			b.onClick.AddListener(q.ClickSound);
			t.gameObject.SetActive(false);
			gc.q123opened[i] = t.gameObject;
		}
		UiText("Rating", village, 0, 250).gameObject.AddComponent<Rating>();
		Reset reset = Btn("Reset", village, 300, -250).gameObject.AddComponent<Reset>();
		reset.GetComponent<Button>().onClick.AddListener(reset.HardReset);
		// The same Reset component as the reset button, with godmode set.
		Reset god = Btn("GodMode", village, 300, -200).gameObject.AddComponent<Reset>();
		god.godmode = true;
		god.GetComponent<Button>().onClick.AddListener(god.HardReset);
		UiText("God", god.transform, 0, 0, "God mode").gameObject.SetActive(false);
		gc.hudbaSlider = Ui("MusicSlider", village, 300, 0).AddComponent<Slider>();
		Btn("English", village, 300, 100, () => SetLanguage(gc, true));
		Btn("Czech", village, 300, 50, () => SetLanguage(gc, false));

		Image jarImage = UiImage("Jar", village, 350, 150);
		GameObject jar = jarImage.gameObject;
		// A 2 by 2 box on the jar, in canvas units.
		Box<BoxCollider2D>(jar, 2, 2, false);
		GhostFilled gf = jar.AddComponent<GhostFilled>();
		gf.jarGhost = Ui("JarGhost", jar.transform, 0, 0).AddComponent<Animator>();
		gf.viko = UiImage("Lid", jar.transform, 0, 1).gameObject;
		gf.viko.SetActive(false);
		gf.text = UiText("JarCount", jar.transform, 0, -2);
		gf.neniRecord = UiText("NoRecord", jar.transform, 0, -3);
		gf.neniRecord.gameObject.SetActive(false);
		gf.ghost = Pic("JarSoul", P, 0, 0);
		gf.ghost.tag = "Animal";
		// The jar soul template is tagged Animal and given a dynamic body and a solid box.
		gf.ghost.AddComponent<Rigidbody2D>();
		Box<BoxCollider2D>(gf.ghost, 0.5f, 0.5f, false);
		jar.AddComponent<Talking>();
		jar.SetActive(false);
		gc.jar = jar;

		// The skill menu: the scrolls in their grids, the three slots, the tooltip, fruit and X.
		GameObject menu = Ui("SkillMenu", C, 0, 0);
		GameObject tip = Ui("Tooltip", menu.transform, 0, -250);
		Text[] tipTexts = { UiText("TooltipTitle", tip.transform, 0, 40), UiText("TooltipText", tip.transform, 0, 0), UiText("TooltipStars", tip.transform, 0, -40) };
		tip.SetActive(false);
		gc.skillBasic = Ui("SkillsBasic", menu.transform, -200, 0);
		gc.skillAdvanced = Ui("SkillsAdvanced", menu.transform, 200, 0);
		string[] names = { "Evolve", "Dodge", "Stun", "Health", "Hunger", "Scroll", "Deflect", "Bash", "Block", "Fear", "Deadly", "Lucky", "Regen", "Revive", "Devour", "Loot", "Primal" };
		gc.skillList = new GameObject[names.Length];
		int basics = 0, advanced = 0;
		for (int id = 1; id < names.Length; id++)
		{
			// Ids 1 to 4 and 6 to 8 are basic (seven icons); 5 and 9 to 16 are advanced (nine). Id
			// 0 is left for Evolve, built below.
			bool basic = id <= 8 && id != 5;
			int slot = basic ? basics++ : advanced++;
			// Three columns, 60 apart: basic slot 4 lands at (60, -60), since 4 % 3 is 1 and 4 / 3
			// is 1.
			Transform cell = Ui("Cell", (basic ? gc.skillBasic : gc.skillAdvanced).transform, 60 * (slot % 3), -60 * (slot / 3)).transform;
			GameObject icon = SkillIcon(names[id], cell, id, tipTexts, tip);
			icon.GetComponent<Skill>().basic = basic;
			icon.GetComponent<Skill>().skillSlot = slot;
			icon.SetActive(false);
			gc.skillList[id] = icon;
		}
		GameObject[] slots = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			slots[i] = UiImage("Slot" + (i + 1), menu.transform, -100 + 100 * i, 150).gameObject;
			DropChange dc = slots[i].AddComponent<DropChange>();
			dc.skill1 = i == 0;
			dc.skill2 = i == 1;
			dc.skill3 = i == 2;
			SkillEquip eq = slots[i].AddComponent<SkillEquip>();
			eq.activeSkillNumber = i;
			eq.hideThis = new GameObject[0];
			eq.showThis = new GameObject[0];
			eq.showX = new GameObject[0];
		}
		gc.skill1opened = slots[0];
		gc.skill2opened = slots[1];
		gc.skill3opened = slots[2];
		// Only the first of the three slots starts open.
		slots[1].SetActive(false);
		slots[2].SetActive(false);
		GameObject fruitPanel = Ui("FruitPanel", menu.transform, 0, -150);
		FruitCount fc = Ui("Fruits", fruitPanel.transform, 0, 0).AddComponent<FruitCount>();
		// The count row is a template under P, holding an icon and a text.
		fc.fruitCount = Ui("FruitCount", P, 0, 0);
		UiImage("FruitIcon", fc.fruitCount.transform, 0, 0);
		UiText("Count", fc.fruitCount.transform, 20, 0);
		fc.ghostinjar = Ui("GhostJar", fruitPanel.transform, 150, 0);
		UiText("GhostStorage", fc.ghostinjar.transform, 0, 0);
		fc.ghostinjar.SetActive(false);
		// The X button closes the menu; its hide list is filled once the pay panels exist.
		UseThisSkill x = Btn("X", menu.transform, 300, 250).gameObject.AddComponent<UseThisSkill>();
		x.isX = true;
		x.showThis = new GameObject[0];

		GameObject skills = Btn("Skills", village, 150, -150).gameObject;
		UseThisSkill su = skills.AddComponent<UseThisSkill>();
		su.ghostJar = true;
		su.showThis = new GameObject[] { menu };
		su.hideThis = new GameObject[0];
		Language(skills.transform, "Scrolls", "Svitky");
		GameObject circle = UiImage("Circle", skills.transform, 0, 0).gameObject;
		circle.SetActive(false);

		// Paying: fruit for upgrades and evolving, ghosts for training (the premium prompt here).
		GameObject pay = Btn("Pay", C, 250, -250).gameObject;
		UiText("PayLabel", pay.transform, 0, 30);
		gc.payCost = new Text[] { UiText("PayCost1", pay.transform, -30, 0), UiText("PayCost2", pay.transform, 30, 0) };
		gc.payImage = new Image[] { UiImage("PayFruit1", pay.transform, -30, -30), UiImage("PayFruit2", pay.transform, 30, -30) };
		Pay pc = pay.AddComponent<Pay>();
		pc.showThis = new GameObject[] { fc.gameObject };
		pc.closeAsX = x;
		gc.pay = pay;
		GameObject trainPay = Btn("TrainPay", C, 250, -250).gameObject;
		UiText("TrainLabel", trainPay.transform, 0, 30);
		UiText("TrainCost", trainPay.transform, 0, 0);
		TrainPay tp = trainPay.AddComponent<TrainPay>();
		tp.closeAsX = x;
		// A click closes the premium prompt again.
		GameObject premium = Btn("Premium", C, 0, 0, () => Show(tp.getPremium, false)).gameObject;
		tp.getPremium = Hidden(premium);
		UiText("PremiumText", premium.transform, 0, 0, "Training with ghosts comes with the full version");
		gc.trainPay = trainPay;
		x.hideThis = new GameObject[] { menu, tip, pay, trainPay };

		GameObject evolve = SkillIcon("Evolve", menu.transform, 0, tipTexts, tip);
		// Placed above the grids; the RectTransform from Ui carries the anchored position.
		evolve.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 220);
		evolve.GetComponent<Skill>().evolve = true;
		evolve.GetComponent<Skill>().trainPay = trainPay;
		// Evolving is paid on the pay panel, which the click shows (Skill shows it only for upgrades).
		evolve.GetComponent<Skill>().showThis = new GameObject[] { tip, pay };
		gc.evolveGo = evolve;
		// Evolve takes slot 0 of the skill list, which the loop above left empty.
		gc.skillList[0] = evolve;
		menu.SetActive(false);

		// The new scroll panel, opened after a won run (and for a new game); a click rolls it away.
		GameObject blackness = UiImage("Blackness", C, 0, 0).gameObject;
		// Fades in, waits 1.5, fades out, and runs again each time it is enabled.
		FadeInOut bf = Fader(blackness, true, true, 1.5f, 0.5f);
		bf.onEnable = true;
		bf.destroy = false;
		bf.startThisafterFadeOut = blackness;
		bf.stopThisafterFadeOut = true;
		blackness.SetActive(false);
		GameObject ns = Btn("NewSkill", C, 0, 0).gameObject;
		UiText("Scroll", ns.transform, 0, 0);
		NewSkill n = ns.AddComponent<NewSkill>();
		n.newScrollText = UiText("NewScroll", ns.transform, 0, 60);
		n.firework = Ui("ScrollFirework", ns.transform, 0, 0);
		n.firework.SetActive(false);
		n.blackness = blackness;
		n.hracCircle = circle;
		ns.GetComponent<Button>().onClick.AddListener(n.RollAway);
		ns.SetActive(false);
		gc.newSkill = ns;

		// After a defeat: the heroes unlocked; a click goes back to the village.
		Button unlock = Btn("HeroUnlock", C, 0, 0, h.Restart);
		// The Button starts disabled, so clicks do not restart until something enables it.
		unlock.enabled = false;
		GameObject unlocker = Ui("HeroesUnlocker", unlock.transform, 0, 0);
		unlocker.AddComponent<VerticalLayoutGroup>();
		gc.heroesUnlocker = unlocker.transform;
		unlock.gameObject.SetActive(false);
		// A hero tile template under P, which GameControl copies into the unlocker list.
		GameObject tile = UiImage("HeroTile", P, 0, 0).gameObject;
		tile.AddComponent<VerticalLayoutGroup>();
		UiImage("HeroPicture", tile.transform, 0, 0);
		UiText("HeroName", tile.transform, 0, -30);
		gc.prefabHeroUnlock = tile;

		GameObject victory = Ui("VictoryPanel", C, 0, 0);
		gc.victoryFirework = Ui("Firework", victory.transform, 0, 50);
		gc.victoryText = UiText("VictoryText", victory.transform, 0, 0);
		victory.SetActive(false);

		// The finale, played here when ten golden souls are caught.
		fin.ghost = Ghost("GoldenGhost", true);
		// Prince and princess are templates under P, each with a companion 0.45 to its -x side
		// that has WithoutParent.
		fin.prince = Runner("Prince", P, 0, true, false, false);
		Runner("Companion", fin.prince.transform, -0.45f, false, false, false).AddComponent<WithoutParent>();
		fin.princezna = Runner("Princess", P, 0, true, false, false);
		Runner("Companion", fin.princezna.transform, -0.45f, false, false, false).AddComponent<WithoutParent>();
		fin.poof = poof;
		fin.questHead = giver;
		// At the root and 3 above the ground, inactive until the finale activates it.
		GameObject lg = Pic("LastGhost", null, 0, 3);
		LastGhost last = lg.AddComponent<LastGhost>();
		last.hracka = Hracka(fin).transform;
		last.hit = poof;
		lg.SetActive(false);
		fin.lastGhost = lg;
	}

	/// <summary>
	/// The one the last ghost flies into: her Finale, with fewer than nine ghosts, makes the princess.
	/// </summary>
	static GameObject Hracka(Finale fin)
	{
		// Stands at x -4; her own Finale starts disabled with zero ghosts and shares the princess,
		// poof and quest giver with the player's.
		GameObject go = Pic("Hracka", null, -4, 0.25f);
		go.AddComponent<Animator>();
		Finale her = go.AddComponent<Finale>();
		her.enabled = false;
		her.ghosts = 0;
		her.princezna = fin.princezna;
		her.poof = fin.poof;
		her.questHead = fin.questHead;
		return go;
	}

	// ---- the village after the finale ----

	static void FinaleVillage()
	{
		Layers();
		GameControl gc = Control();
		// Here love is a plain picture without a fader, set before the runners copy it.
		love = Pic("Love", P, 0, 0);
		GroundPiece(0, 40);
		// end is set on this meter, which starts hidden.
		Hunger(gc, C, true);
		gc.hungerGO.SetActive(false);
		// Both runners are at the root, with end set and Pohyb enabled, at x 2 and 6 on the
		// 40-wide ground.
		Runner("Companion", null, 2, false, true, true);
		Runner("Prince", null, 6, true, true, true);
	}
}
