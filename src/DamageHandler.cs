/*
 * Reacts to the player's attack, back and aura triggers on an enemy, villager, animal or breakable
 * object, telling these apart by tag. OnTriggerEnter2D stores an attack collider and starts
 * TriggerDelay, which a few milliseconds later applies shield and health loss, rolls the player's
 * skills for training and instant effects, and may call RunAwayHandler or Die. Collision and
 * trigger callbacks pause and resume movement and animation through Pohyb, EnemyUtok and the
 * Animator, and flip the object when the player gets behind it. Die drops loot, trains skills and
 * updates counters on the shared GameControl, then FixedUpdate pulls the corpse to the player
 * until Ghost consumes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Per-object state lives in the fields below. Many are Inspector flags that pick which branches
/// apply, while private flags such as once, onceCollect, oneVictory and oneDeadText make their
/// branch run one time per object.
/// </summary>
public class DamageHandler : MonoBehaviour {

	/// <summary>
	/// deadRotation, deadXmove and deadYmove are the torque and force Die applies to the rigidbody,
	/// so with the defaults the body spins by -5 and is pushed by (75, 100). deadZmove is the z the
	/// body gets only when collect is off, and deadLayer is the layer it moves to on death.
	/// </summary>
	public int deadRotation = -5;
	public int deadXmove = 75;
	public int deadYmove = 100;
	public int deadZmove = 9;
	public int deadLayer = 1; //1-player ; 11-nepritel

    /// <summary>
    /// Hits the shield absorbs. An UtokDown hit takes 2 and any other attack takes 1, and at 0 or
    /// below the shield is dropped. When shieldHpActive is set, Start replaces the value with 1 or
    /// 2 at random.
    /// </summary>
    public int shieldHP = 1;
    /// <summary>
    /// Cleared by DropHelm, so the helmet is thrown at most once, whether by the aura or by a
    /// damaging hit.
    /// </summary>
    private bool helmetOn = true;

    /// <summary>
    /// Speed given to Pohyb when a fleeing hero first lands. RunAwayFaster then lowers it by 0.1
    /// each second, e.g. -1.3 becomes -1.4 after four seconds and -1.5 one second later.
    /// </summary>
    public float runAwaySpeed = -1.3f;

	private GameControl gc;
	public Animator animace;

	/// <summary>
	/// When set, touching the player or another blocker slows the Animator and the hand's Animator
	/// to 0.1. When not set, ShakeEmAway instead speeds a hero's animation up to 10.
	/// </summary>
	public bool slowAnimation = true;

	/// <summary>
	/// utok, utokUp and utokDown allow damage from triggers tagged Utok, UtokUp and UtokDown. A
	/// false flag makes TriggerDelay ignore hits of that tag.
	/// </summary>
	public bool utok = true; //muze hrac utocit (dmg)
	public bool utokUp = false; //dtto
	public bool utokDown = true; //dtto
	private Rigidbody2D rb;
	public Pohyb pohyb;
	private GameObject hrac;
	/// <summary>
	/// Hits left. Each processed hit takes one, or two if the object is stunned and would be left
	/// at 1, and Die runs at 0 or below. A value of exactly 1 is also where RunAwayHandler makes a
	/// heroRunAway object flee.
	/// </summary>
	public int health = 1;
	/// <summary>
	/// Set by Die. While true, FixedUpdate stops any pending TriggerDelay and may drag the corpse
	/// toward the player.
	/// </summary>
	public bool dead = false;
	/// <summary>
	/// Seconds the player's back trigger must keep touching an object without a RunAway component
	/// before it turns. It is reset to 1 after each countdown.
	/// </summary>
	private float inBackCD = 1.0f;
	/// <summary>
	/// When true, FixedUpdate drags the corpse to the player and Ghost consumes it. When false, Die
	/// moves the body to deadZmove instead.
	/// </summary>
	public bool collect = true; //muze pruser v Update dojimat mrtvolu?
	/// <summary>
	/// Lets FixedUpdate switch gravity off just once, on the first step of the corpse pull.
	/// </summary>
	private bool onceCollect = true;
	/// <summary>
	/// When set, a hit that drops no helmet, a Deadly kill and a skill stun each set
	/// EnemyUtok.damageReset.
	/// </summary>
	public bool damageResetAttack = false;
	/// <summary>
	/// Makes Die throw the weapon through DropWeapon.
	/// </summary>
	public bool dropWeaponDead = false;
	public GameObject prefabBlood;
	/// <summary>
	/// Guards the first ground landing after fleeing, so the run-away speed and the RunAwayFaster
	/// repeat are set up one time.
	/// </summary>
	private bool once = true;
	public GameObject prefabFangs;
    public GameObject weapon;
	public GameObject helmet;
    public GameObject shield;
    /// <summary>
    /// heroRunAway lets RunAwayHandler make the object flee when its health reaches 1.
    /// heroRunningAway is then set and blocks most of the stop, resume and turn logic in the
    /// collision and trigger callbacks.
    /// </summary>
    public bool heroRunAway = false;
	public bool heroRunningAway = false;
    /// <summary>
    /// Keeps Ghost from running twice, whether the corpse is reached in FixedUpdate or through the
    /// back trigger.
    /// </summary>
    private bool eaten = false;
	/// <summary>
	/// Base amount Ghost subtracts from gc.hungerMin, before the animal bonus and the skill 4
	/// multiplier are applied.
	/// </summary>
	public int hodnotaJidla = 0;
    public bool animovatHit = true;
    /// <summary>
    /// True once the player's back trigger has held this object. It makes TurnAround set
    /// dmg.hitPowerX to 0, and it changes which way ShakeEmAway and RunAwayHandler push.
    /// </summary>
    public bool inPlayerBack = false;
    /// <summary>
    /// Records that TurnAround ran from the back trigger, so OnTriggerExit2D turns the object back
    /// exactly once.
    /// </summary>
    public bool turned = false;
    /// <summary>
    /// dmg.hitPowerX as read in Start. TurnAround restores it when the object is not behind the
    /// player.
    /// </summary>
    private int origHitPower;
    /// <summary>
    /// Scales the x of the throw force in DropWeapon and DropShield. DropSpear sets -0.5, which
    /// turns the -80..-41 range into about 20..40 and throws the weapon forward.
    /// </summary>
    private float powerMutliplier = 1.0f; //jak moc to antihrace hodi pri odhazovani veci
    /// <summary>
    /// When false, the back trigger disables EnemyUtok instead of calling TurnAround. Spear drops
    /// clear it.
    /// </summary>
    public bool turnable = true;

    /// <summary>
    /// Ghost calls player.AddHealth when this is set.
    /// </summary>
    public bool addHealth = false; //pridat ovoce player? t4 boss fight
    public GameObject ghost;
    /// <summary>
    /// Makes FixedUpdate consider a death shout one time per object after the player dies.
    /// </summary>
    private bool oneDeadText = true;
    /// <summary>
    /// Set by RunAwayHandler when the object is already on layer 11. DropWeapon then throws with a
    /// fixed (-100, 100) force and shows only the weapon's first child, and the landing does not
    /// start RunAwayFaster.
    /// </summary>
    public bool carryDrop = false; //hodit vec do pulky cesty pokud je heroRunAway a svitek je pred prekazkama
    /// <summary>
    /// Shout text. The initial value stays when the random pick lands on 0.
    /// </summary>
    private string shout = "PFF";

    /// <summary>
    /// Fruit count handed to the dropped fruit. Start spreads any value other than 1 by one either
    /// way, e.g. 3 becomes 2, 3 or 4. A value still other than 1 at death makes Die drop fruit
    /// without the 10% roll.
    /// </summary>
    public int kolikOvoce = 1;
    public Damage dmg;
    /// <summary>
    /// EnemyUtok on this object, if any. Enabling and disabling it switches the attack on and off
    /// throughout the class.
    /// </summary>
    private EnemyUtok eu;
    private RunAway ra;
    public GameObject staticAttack;

    public GameObject secondWeapon; //otoci se com na utoceni a po smrti spadne (pri utoceni zustane visible)
    /// <summary>
    /// Set by DropSpear after the second weapon is thrown. SpearUp does nothing once it is set.
    /// </summary>
    public bool swaped = false; //swapnout weapon spear na secondWeapon spear
    public bool dropKopi = false; //vyhazet jen kopi s rucickou? zachazet s nim odchazi hrac
    /// <summary>
    /// One-shot request for SpearUp. It is cleared when handled, and isSpearUp is set instead.
    /// </summary>
    public bool spearUp = false;
    /// <summary>
    /// Set after DropSpear by the player collision and by ReflectedSpear. DropSpear does nothing
    /// while it is true.
    /// </summary>
    public bool spearDropped = false;
    public bool dontMoveTurned = false; //vypne pohyb pokud se otoci potvora
    /// <summary>
    /// Set by SpearUp. While true, touching the player drops the spear.
    /// </summary>
    public bool isSpearUp = false;

    /// <summary>
    /// Set false on entering a Respawn or RespawnBack trigger and true on leaving it.
    /// </summary>
    public bool inScreen = false;
    /// <summary>
    /// Stops OnTriggerExit2D from enabling EnemyUtok when the object leaves a Respawn trigger.
    /// </summary>
    public bool dontEnableEU = false;
	/// <summary>
	/// Set when a non-projectile hit leaves more than 1 health and knocks the object back. While
	/// set, landing keeps Pohyb off and OnCollisionExit2D does not restart movement. The
	/// back-trigger countdown clears it.
	/// </summary>
	private bool hit = false;
	public GameObject stun;
	/// <summary>
	/// Toggled by Stun. While true, a hit that leaves 1 health takes one more, and the stun roll
	/// and stun training are skipped.
	/// </summary>
	public bool stunned = false;
	/// <summary>
	/// True while the object touches a blocker: the player, a Prekazka, a Hero or an Animal. While
	/// it is set, Stun re-enables only EnemyUtok, so movement stays stopped.
	/// </summary>
	private bool collision = false;
	/// <summary>
	/// Lets a fleeing hero reverse toward the player's back one time, at speed 0.7.
	/// </summary>
	private bool runAwayTurnOnce = false;
    public bool noHelm = false;
	private Hrac player;
    /// <summary>
    /// Fruit Die may spawn. With locked set, the drop needs a key.
    /// </summary>
    public GameObject prefabFruit;
    /// <summary>
    /// While true, Die uses a key from gc.keys if one is left; otherwise it shows Locked and spawns
    /// nothing. A locked object is not counted as junk destroyed.
    /// </summary>
    public bool locked = false;//2 nebo pouze jednu popukanou veci odemknout
    public GameObject hand;
    public bool reflectedSpear = false;
    public bool spearhit = false;

    /// <summary>
    /// Trigger collider of the last attack or back contact. TriggerDelay and Die read its tag after
    /// the delay, so a newer contact replaces it.
    /// </summary>
    public Collider2D coll;
    /// <summary>
    /// Set in Awake only for objects with a helmet, and cleared after the first aura contact.
    /// </summary>
    private bool isAura = false; //aura jen pro hrace jednu, s isAura se da jeden-dva krat odstartovat nejaka chovani
    /// <summary>
    /// Set when the skill 11 re-roll turns a failed roll into a success. The next popup is then
    /// prefixed with Lucky or Stastne and recoloured.
    /// </summary>
    private bool lucky = false; //pro popup text custom
    /// <summary>
    /// While set, each processed hit destroys the EffectShield child. Unless Bash is at 60 or more
    /// and not upgraded, the hit ends there with no damage.
    /// </summary>
    public bool magicShield = false;
    public bool buffed = false; //magicShield
    /// <summary>
    /// Marks the pending hit as a projectile. TriggerDelay then ignores it on Villager and Animal
    /// tags, drops it when health is under 2, bypasses gc.onlyOneOnHit, does no knockback and
    /// trains no skills. It is cleared after the hit.
    /// </summary>
    public bool projectile = false;
    /// <summary>
    /// When set together with projectile, TriggerDelay calls CancelCasting on the EffectArrow
    /// child.
    /// </summary>
    public bool casting = false; //arrow/lighting cast n destroy
    /// <summary>
    /// Sets NoRunaway in Start. RunAwayHandler clears that bool when the object starts to flee.
    /// </summary>
    public bool healthTurn = false;
    /// <summary>
    /// Keeps the rigidbody mass unchanged in Start and on landing, skips the attack-delay reset in
    /// TurnAround, and makes Ghost produce a golden ghost.
    /// </summary>
    public bool boss = false;
    /// <summary>
    /// Destroyed when a boss starts to flee.
    /// </summary>
    public BoxCollider2D bossBlock;
    /// <summary>
    /// Set by ShakeEmAway at victory. It stops RunAwayFaster from speeding the run up further.
    /// </summary>
    public bool shaken = false; 
    private AudioSource asource;
    /// <summary>
    /// Volume of the AudioSource as read in Start. AudioVol scales from this base.
    /// </summary>
    private float asourceVolume;
    public bool pohybOnGrounded = false;//pri spawnu zabrani pohybu do doby dobyti ground colizu
    /// <summary>
    /// Awake clears this unless gc.finished is set. While it is still set, Ghost produces a golden
    /// ghost.
    /// </summary>
    public bool goldenGhostT4 = false;

	public bool shieldHpActive = false;
	/// <summary>
	/// Set after a dropKopi spear drop makes the object run reversed. ShakeEmAway then leaves its
	/// speed and facing alone.
	/// </summary>
	private bool reversedRun = false;
	/// <summary>
	/// Key prefab Die may drop while gc.keys is below 1.
	/// </summary>
	public GameObject keyGo;
	/// <summary>
	/// Lets FixedUpdate run the victory shutdown one time.
	/// </summary>
	private bool oneVictory = true;

	void Awake () {
		gc = GameControl.control;
		rb = GetComponent<Rigidbody2D> ();
		animace = GetComponent<Animator> ();
		pohyb = GetComponent<Pohyb> ();
		ra = GetComponent<RunAway>();
		// The Player lookup runs once here. hrac and player are then read in most callbacks.
		hrac = GameObject.FindGameObjectWithTag ("Player"); 
		player = hrac.GetComponent<Hrac> ();
        // Only helmeted objects can react to the aura, and only until isAura is cleared.
        if(helmet != null)
        {
            isAura = true;
        }
        if(!gc.finished)
        {
        	goldenGhostT4 = false;
        }
    }

    private void Start()
    {
		// Random.Range with int bounds excludes the upper bound, so a count of 3 gives 2, 3 or 4.
		if(kolikOvoce != 1) {
			kolikOvoce = Random.Range(kolikOvoce-1, kolikOvoce+2);
		}

		// The volume is saved before AudioVol runs, so repeated calls scale from the same base.
		asource = GetComponent<AudioSource>();
		if(asource != null) {
			asourceVolume = asource.volume;
		}
		AudioVol();
        // Non-boss bodies stay heavy until their first Ground contact sets the mass back to 1.
        if (rb != null && !boss)
        {
            rb.mass = 5;
        }

        eu = GetComponent<EnemyUtok>();

        if (dmg != null)
        {
            // Saved so TurnAround can restore the push after zeroing it behind the player.
            origHitPower = dmg.hitPowerX;
        }

        if(noHelm)
        {
            animace.SetBool("NoHelm", true);
        }

        //protoze dve postavy nelze zabit
        if(healthTurn)
        {
            animace.SetBool("NoRunaway", true);
        }

        if(ra != null)
        {
                // Any huntress RunAway marks the shared state.
                if(ra.huntress)
                {
            gc.isHuntress = true;
                } 
        }

        if(shieldHpActive)
        {
            // Random.Range(1, 3) yields 1 or 2.
            shieldHP = Random.Range(1, 3);
        }
    }

    /// <summary>
    /// Sets the clip volume to its own volume at Start times the global volume, however often it
    /// is called.
    /// </summary>
    public void AudioVol()
    {
    	if(asource != null) {
			asource.volume = asourceVolume * gc.soundsVol;
		}
    }

	// Update is called once per frame
	void FixedUpdate () {
		// Stops any hit coroutine still waiting, so a dead object takes no more damage. This
		// repeats every physics step while dead.
		if(dead) {
			StartTriggerDelay(false);
		}
		// On victory each object runs the shutdown once. FixedUpdate then returns early on every
		// later step, skipping the corpse pull and the shout.
		if(gc.victory) {
			if(oneVictory) {
				oneVictory = false;
				if(staticAttack != null) {
					staticAttack.SetActive(false);
				}
				if(eu != null) {
					eu.enabled = false;
				}
				// Non-obstacles move to layer 11 and are tossed by ShakeEmAway 0.1 s later.
				// Obstacles only switch off their Trap.
				if(tag != "Prekazka") {
					gameObject.layer = 11;
					Invoke("ShakeEmAway", 0.1f);
				}
				else {
					gameObject.layer = 11;
					Trap t = GetComponent<Trap>();
					if(t != null) {
						t.enabled = false;
					}
				}
			}
			return;
		}
		else if(dead && collect) {
			

			// If the player is dead, the corpse is moved to layer 1 and gravity is turned back on.
			if(player.dead) {
				gameObject.layer = 1;
				if(rb != null) {
				rb.gravityScale = 1;
				}
			}
			// Within 0.5 units the corpse is consumed by Ghost and gravity returns. Otherwise it
			// moves 0.1 units per physics step toward the player with gravity off.
			if(!eaten && Vector3.Distance(transform.position, hrac.transform.position) < 0.5f ) {
				eaten = true;
				Ghost();
				if(rb != null) {
				rb.gravityScale = 1;
			}
			}
			else if(!eaten) {
						
			if(onceCollect) {
				onceCollect = false;
				rb.gravityScale = 0;
			}
			transform.position = Vector3.MoveTowards(transform.position, hrac.transform.position, 0.1f);
			// Within 1 unit the corpse shrinks by 5% a step, so a scale of 1 is about 0.77 after
			// five steps. The y check skips shrinking when y is not positive.
			if(transform.localScale.y > 0)
			{
				if(Vector3.Distance(transform.position, hrac.transform.position) < 1.0f) {
		transform.localScale = new Vector3(transform.localScale.x*.95f, transform.localScale.y*.95f, 1.0f);
			}
			}
			}
		}

		// When the player dies, each living Villager or Hero with a Pohyb gets one chance to
		// shout. oneDeadText is cleared before the other checks, so a failed check is not retried.
		if(player.dead && pohyb != null && oneDeadText && !dead) {
			if(tag == "Villager" || tag == "Hero") {
				oneDeadText = false;
			// A shout needs the popup prefab and stopped movement, and the 0 from Random.Range(0,
			// 2) gives a 50% chance. The second roll, 0..7, picks the text, where 0 keeps the
			// initial PFF.
			if(player.prefabTextCanvasWide != null && !pohyb.enabled) {
			int rnd = Random.Range(0, 2);
			if(rnd == 0)
			{
			rnd = Random.Range(0, 8);
				if(gc.en) {
                    if (rnd == 1)
                    {
                        shout = "DIE!";
                    }
                    else if (rnd == 2)
                    {
                        shout = "HAHA";
                    }
                    else if (rnd == 3)
                    {
                        shout = "HEHE";
                    }
                    else if (rnd == 4)
                    {
                        shout = "UFF";
                    }
                    else if (rnd == 5)
                    {
                        shout = "PCHE!";
                    }
                    else if (rnd == 6)
                    {
                        shout = "BUM";
                    }
                    else if (rnd == 7)
                    {
                        shout = "HURRAY!";
                    }
				}
				else if(gc.cz) {
                    if (rnd == 1)
                    {
                        shout = "UMRI!";
                    }
                    else if (rnd == 2)
                    {
                        shout = "HAHA";
                    }
                    else if (rnd == 3)
                    {
                        shout = "HEHE";
                    }
                    else if (rnd == 4)
                    {
                        shout = "UFF";
                    }
                    else if (rnd == 5)
                    {
                        shout = "PCHE!";
                    }
                    else if (rnd == 6)
                    {
                        shout = "BUM HO";
                    }
                    else if (rnd == 7)
                    {
                        shout = "HURA!";
                    }
				}               

			// The random delay of 0.3 to 1.3 s staggers the shouts of several characters.
			float randomDelay = Random.Range(0.3f, 1.3f);
			Invoke("HracDeadShout", randomDelay);
			}
			}
			}
		}
		}

	/// <summary>
	/// Tosses the object upward at victory and sends it away from the player. Animals with a
	/// Zviratko component are left as they are.
	/// </summary>
	private void ShakeEmAway()
	{
		if(tag == "Animal" && GetComponent<Zviratko>() != null)
        {
            return;
        }
		// shaken stops RunAwayFaster, and mass 1 lets the upward force of 200 lift the body.
		shaken = true;
		rb.mass = 1;
		rb.AddForce(new Vector2(0, 200));
		// A villager not already running away and not behind the player walks back at -0.9 and is
		// flipped.
		if(tag == "Villager" && !ra.justrunningaway && !inPlayerBack) { 
                pohyb.speed = -0.9f;
                                                 
                TurnSprite();
                }
		if(tag == "Hero" && pohyb != null && !heroRunningAway) { 
			// A huntress that is already running away keeps her current run. RunAway is switched
			// off on every hero that has one.
			var hunterlucky = false;
			if(ra != null)
			{
				if(ra.huntress && ra.justrunningaway)
				{
					hunterlucky = true;
				}
                	ra.enabled = false;

			}

                if(!slowAnimation && !hunterlucky && animace != null)
                {
                	animace.speed = 10.0f;
                }
                
                // Heroes in front of the player run at -1 and flip, unless they dropped a dropKopi
                // spear. Heroes behind the player that had turned run at 1 and flip back.
                if(!inPlayerBack && !hunterlucky && !reversedRun) { 
                pohyb.speed = -1.0f;
                if(dropKopi && spearDropped) { //jinak to hodi kopi dozadu
                    return;
                }
                TurnSprite();
                }
                else if(inPlayerBack && turned && turnable) {
                    pohyb.speed = 1.0f;
                                                     
                    TurnSprite();
                }
                

			}
	}

	private void HracDeadShout() {
		// Runs after the random delay, so the dead check covers a death in between. The text is
		// placed 0.5 above the object and fades out over 0.3 s.
		if(!dead) {
			GameObject go = Instantiate(player.prefabTextCanvasWide, transform.position+new Vector3(0.0f, 0.5f), hrac.transform.rotation);
			go.GetComponentInChildren<FadeInOut>().durationOut = 0.3f;
			go.GetComponentInChildren<Text>().text = shout;
		}
	}

    void OnCollisionEnter2D (Collision2D coll) {
    // Ground contact enables Pohyb when pohybOnGrounded is set and restores mass 1 on non-bosses.
    // While hit is set, movement stays off, so a knocked-back object lands without walking.
    if(coll.gameObject.tag == "Ground") {
        if(pohybOnGrounded) {
            pohyb.enabled = true;
        }
		if(rb != null && !boss) {
		rb.mass = 1;
		}

		if(hit) {
			if(pohyb != null){
			pohyb.enabled = false;
			}
		}
        }

    // The first landing after RunAwayHandler launched a fleeing hero turns movement back on unless
    // it is stunned. It sets the run-away speed, which RunAwayFaster lowers each second from 4 s
    // on.
    if(coll.gameObject.tag == "Ground" && once && heroRunningAway) {
        once = false;
		collision = false;

		if(!stunned) {
		pohyb.enabled = true;
		}
		if(!carryDrop && !runAwayTurnOnce) {
			pohyb.speed = runAwaySpeed;
		InvokeRepeating ("RunAwayFaster", 4.0f, 1.0f);

		}
		// A RunAway with forceTurn turns the hero around once and is then removed.
		if(ra != null) {
			if(ra.forceTurn) {
				ra.TurnAround();
				Destroy(ra);
			}
		}
    }

		// Heroes and animals that are not fleeing stop walking and slow their animations to 0.1
		// when they bump into a blocker. OnCollisionExit2D undoes this.
		if(!heroRunningAway) {
			if(tag == "Animal" || tag=="Hero") {
				if(coll.gameObject.tag=="Player" || coll.gameObject.tag=="Prekazka" || coll.gameObject.tag=="Hero" || coll.gameObject.tag=="Animal") {
					collision = true;
					if(pohyb != null) {
					pohyb.enabled = false;
					}
					if(slowAnimation && animace != null) {
					animace.speed = 0.1f;
						if(hand != null){
						hand.GetComponent<Animator>().speed = 0.1f;
						}
					}
				}
			}
		}
		// With the spear raised, touching the player drops it, hides the hand and forbids further
		// turning.
		if(coll.gameObject.tag == "Player" && isSpearUp) {
            turnable = false;
			DropSpear ();
            if(hand != null)
            {
                hand.SetActive(false);
            }
			spearDropped = true;
		}
    }


    void OnCollisionStay2D (Collision2D coll) {
		// Reapplies the stop on every physics step of contact, except at 0 health or below, while
		// fleeing, or on layer 11. Movement is also left running for objects behind the player.
		if(health > 0 && !heroRunningAway) {
			if(tag == "Animal" || tag=="Hero") {
				if(coll.gameObject.tag=="Player" || coll.gameObject.tag=="Prekazka" || coll.gameObject.tag=="Hero" || coll.gameObject.tag=="Animal") {
					if(!inPlayerBack && pohyb != null && gameObject.layer != 11) {
					pohyb.enabled = false;
					}
					if(slowAnimation && animace != null && gameObject.layer != 11) {
					animace.speed = 0.1f;
						if(hand != null){
						hand.GetComponent<Animator>().speed = 0.1f;
						}
					}
				}
			}
		}
    }

    void OnCollisionExit2D(Collision2D coll) {
	// Resumes walking and normal animation speed after leaving a blocker, unless the object is
	// hit, dead or fleeing, or gc.spawnNow is set. With ra.heroToScena, Pohyb is enabled but the
	// animation stays slowed.
	if(!hit && !dead) { //pri odrage od nepritele se nic nerozbiji
            if(tag == "Animal" || tag == "Hero") {
                if(coll.gameObject.tag == "Player" || coll.gameObject.tag == "Prekazka" || coll.gameObject.tag == "Hero" || coll.gameObject.tag == "Animal") {
			if(!gc.spawnNow && !heroRunningAway) { //ne-pastyri neodstartuji si pohyb na mistech pastyru
					collision = false;
					if(pohyb != null) {
					pohyb.enabled = true;
					}
					if(animace != null) {
                    if(ra != null && ra.heroToScena)
                    {
                        return;
                    }
					animace.speed = 1.0f;
                        if(hand != null)
                        {
                        hand.GetComponent<Animator>().speed = 1.0f;
                        }
					}
			}
                }
            }
	}
    }

	/// <summary>
	/// Invoked 0.7 s after DropHelm. It pushes the helmet to z -9, moves it to layer 1 and forgets
	/// it, so helmet != null checks fail from then on.
	/// </summary>
	private void HelmetFallOff() {
			helmet.transform.position = new Vector3 (helmet.transform.position.x, helmet.transform.position.y, -9.0f);
			
				helmet.layer = 1;
			helmet = null;
	}

	/// <summary>
	/// Repeated each second from the first landing after fleeing. Each call makes the negative run
	/// speed 0.1 larger in size until ShakeEmAway sets shaken or TurnAround cancels the repeat.
	/// </summary>
	private void RunAwayFaster()
	{
        if (!shaken)
        {
            pohyb.speed -= 0.1f;
        }
	}


	/// <summary>
	/// Toggles the stun, so calls come in pairs. The first call freezes animation at 0.1 and stops
	/// movement and attack on a living object, and the second call releases it.
	/// </summary>
	public void Stun(){
		stunned = !stunned;
		if(stunned && health > 0) {	
			if(animace != null) {
			animace.speed = 0.1f;
			}
			if(hand != null){
			hand.GetComponent<Animator>().speed = 0.1f;
			}
			if(pohyb != null){
			pohyb.enabled = false;
			}
			if(eu != null){
			eu.enabled = false;
			}
		}
		else {
			// Still touching a blocker: only the attack comes back, and movement and animation
			// stay as the collision left them.
			if(collision) {
				if(eu != null && !heroRunningAway) {
				eu.enabled = true;
				}

			}
			else {
			if(eu != null && !heroRunningAway) {
				eu.enabled = true;
				}
			if(animace != null) {
			animace.speed = 1.0f;
			}
			if(hand != null){
			hand.GetComponent<Animator>().speed = 1.0f;
			}
			if(pohyb != null){
			pohyb.enabled = true;
			}	
			}
		}
	}

	/// <summary>
	/// Same drop as touching the player with a raised spear, but it also flags reflectedSpear.
	/// spearDropped is set after DropSpear, so the drop itself still runs.
	/// </summary>
	public void ReflectedSpear()
	{
        reflectedSpear = true;
        turnable = false;
		DropSpear();
        if(hand != null)
        {
        hand.SetActive(false);
        }
		spearDropped = true; 
	}

	/// <summary>
	/// Raises the spear one time. The weapon sprite turns 50 degrees and shifts by (-0.08, -0.15),
	/// and the damage object turns 60 degrees and shifts by (0.07, 0.07). With a second weapon,
	/// that weapon and staticAttack are moved instead of weapon and dmg.
	/// </summary>
	public void SpearUp() {
		if(spearUp && !swaped) {
		spearUp = false;
		isSpearUp = true;
		if(secondWeapon != null) {
			secondWeapon.transform.Rotate(Vector3.forward*50);
            secondWeapon.transform.position = new Vector2(secondWeapon.transform.position.x-0.08f, secondWeapon.transform.position.y-0.15f);
            staticAttack.transform.Rotate(Vector3.forward*60);
            staticAttack.transform.position = new Vector2(staticAttack.transform.position.x+0.07f, staticAttack.transform.position.y+0.07f);
       }
		else {
			weapon.transform.Rotate(Vector3.forward*50);
			weapon.transform.position = new Vector2(weapon.transform.position.x-0.08f, weapon.transform.position.y-0.15f);
        	dmg.transform.Rotate(Vector3.forward*60);
			dmg.transform.position = new Vector2(dmg.transform.position.x+0.07f, dmg.transform.position.y+0.07f);
		}
	}
	}

    void OnTriggerEnter2D (Collider2D colli) {
    // Entering a Respawn or RespawnBack trigger clears inScreen and disables the attack.
    // OnTriggerExit2D reverses both.
    if(colli.tag == "Respawn" || colli.tag == "RespawnBack") {
    inScreen = false;
			if(eu != null) {
			eu.enabled = false;
			}
    }

		// The aura is handled once per helmeted object. It may train Fear (skill 9) and then rolls
		// Fear, with a second chance from skill 11.
		if(isAura && colli.tag == "Aura")
{
    if (gc.skillsList[9].skillActive)
    {
        int rnd = Random.Range(1, 101);
        // The training chance falls as the skill grows: (100 - F) / 3 + 1 must exceed a roll of
        // 1..100, so F = 40 gives 21 > rnd, a 20% chance. logSpamPrevent and textCanvasOnce keep
        // one log line on screen at a time.
        if (!gc.skillsList[9].skillUpgrade && (100 - gc.skillsList[9].skillF) / 3 + 1 > rnd && gc.logSpamPrevent == false)
        {
            gc.TrainingTable(gc.skillsList[9].skillF);
            gc.SkillAdds(9, gc.randomfortraining);

            if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
            {
                gc.logSpamPrevent = true;
                gc.textCanvasOnce = true;
                gc.TextCanvas();
                gc.textCanvas.transform.SetParent(gc.log.transform, false);
                if (gc.en)
                {
                    gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Fear</color> has increased by " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nIt is now " + Mathf.Round(gc.skillsList[9].skillF * 10) / 10 + "<b>%</b>";
                }
                else if (gc.cz)
                {
                    gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Strach</color> se zvysil o " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nA je " + Mathf.Round(gc.skillsList[9].skillF * 10) / 10 + "<b>%</b>";
                }
                // textCanvasOnce is released by TextCanvasOnce after player.textCanvasWaitTime.
                Invoke("TextCanvasOnce", player.textCanvasWaitTime);
            }
        }
        // Luck re-roll: if the Fear roll fails and skill 11 is active, a roll under the luck value
        // allows a fresh Fear roll, and lucky marks the popup if that roll succeeds. For example,
        // F = 40 needs rnd <= 20, so a first 55 fails, a passing luck roll then draws a new 8, and
        // the fear lands as lucky.
        rnd = Random.Range(1, 101);
        if (gc.skillsList[11].skillActive && gc.skillsList[9].skillF / 2 < rnd)
        {
            gc.Lucky();
            int luckrnd = Random.Range(1, 101);
            if (gc.skillsList[11].skillF >= luckrnd)
            {
                rnd = Random.Range(1, 101);
                if (gc.skillsList[9].skillF / 2 >= rnd)
                {
                    lucky = true;
                }
            }
        }

        // Success (F/2 %, e.g. F=40 gives 20%) costs one health and drops the helmet if one is still on.
        if (gc.skillsList[9].skillF / 2 >= rnd)
        {
            if (player.prefabTextCanvasWide != null)
            {
                //SUCCESS
                Social.ReportProgress(GPGS.achievement_intimidate, 100.0, (bool success) => { });

                gc.skillsList[9].used++; // inc        
                GameObject go = Instantiate(player.prefabTextCanvasWide, transform.position, hrac.transform.rotation);
                if (gc.en)
                {
                    go.GetComponentInChildren<Text>().text = "Feared";
                }
                else if (gc.cz)
                {
                    go.GetComponentInChildren<Text>().text = "Vystrasen";
                }
                go.GetComponentInChildren<Text>().color = new Color(0.5f, 0.24f, 0.5f, 1.0f);

                if (lucky)
                {
                    lucky = false;
                    if (gc.en)
                    {
                        go.GetComponentInChildren<Text>().text = "Lucky " + go.GetComponentInChildren<Text>().text;
                    }
                    else if (gc.cz)
                    {
                        go.GetComponentInChildren<Text>().text = "Stastne " + go.GetComponentInChildren<Text>().text;
                    }
                    go.GetComponentInChildren<Text>().color = new Color(1, 0, 0.6f, 1);
                }
            }
        // The health loss and Hit trigger happen on success even without the popup prefab. The
        // helmet drops at most once, since DropHelm clears helmetOn.
        health--;
        if(animace != null && animovatHit) {
        animace.SetTrigger("Hit");
        }
        if(helmetOn && helmet != null) {
        DropHelm();
        }
        }
    }
    isAura = false;
}

// Attack and back contacts are stored in coll and handled after a short delay by TriggerDelay.
if(colli.gameObject.tag == "Utok" || colli.gameObject.tag == "UtokDown" || colli.gameObject.tag == "UtokUp" || colli.tag == "PlayerBack") {
	coll = colli;
	StartTriggerDelay();
}	

    }

    /// <summary>
    /// Starts or stops TriggerDelay by name; stopping by name ends every running instance on this
    /// behaviour. FixedUpdate calls it with false on each step while the object is dead.
    /// </summary>
    public void StartTriggerDelay(bool start = true) {
    if(start) {
    StartCoroutine("TriggerDelay");
    }
    else {
    StopCoroutine ("TriggerDelay");
    }
	}

	/// <summary>
	/// Handles one contact after a 0.003 s wait, reading whatever collider coll holds at that time.
	/// An attack passes, in order, through tag and flag filters, the hit sound, blood, the magic
	/// shield, the physical shield and health loss with knockback. Heroes and villagers then go
	/// through helmet, run-away, Deadly and Stun checks before Die runs at 0 health. A back contact
	/// instead restarts a stopped hero or animal, or turns a fleeing hero toward the player.
	/// </summary>
	IEnumerator TriggerDelay() {
    yield return new WaitForSeconds(0.003f);

		if(coll.gameObject.tag == "Utok" || coll.gameObject.tag == "UtokDown" || coll.gameObject.tag == "UtokUp" || projectile) {
//VytvoreniPrefabu _blood nebo _hit

                //utok zvuk
                if(!dead) {
                // gc.onlyOneOnHit is set once a hit is processed, so later hits skip this block
                // while it stays set. Projectiles bypass the flag.
                if(!gc.onlyOneOnHit || projectile) { //oznaci se na konci fce
                if(!utok && coll.gameObject.tag=="Utok") {
                	yield break;
                }
                if(!utokDown && coll.gameObject.tag=="UtokDown") {
                	yield break;
                }
                if(!utokUp && coll.gameObject.tag=="UtokUp") {
                	yield break;
                }
                if(projectile) {
                	if(tag == "Villager" || tag == "Animal") {
                		yield break;
                	}
                }

                // Obstacles hit by a melee attack play no sound and leave the flag clear.
                if(tag != "Prekazka" || projectile) {
					gc.sourceSound.PlayOneShot(gc.sounds[0], Random.Range(0.75f, 0.9f)*gc.soundsVol);
                	gc.onlyOneOnHit = true;
                }

				// A projectile does not finish off an object with less than 2 health. The
				// projectile flag is cleared and the hit is ignored.
				if(projectile && health < 2)
				{
					projectile = false;
					yield break;
				}

                // Blood shows on obstacle hits that reach this point. On other objects it shows
                // only when health is not exactly 1 before the loss, so the killing hit on a
                // 1-health object gets no blood.
                if(prefabBlood != null) {
                	if(health != 1 || tag == "Prekazka") {
                    GameObject go = Instantiate(prefabBlood, transform.position, transform.rotation);
                    go.transform.SetParent(transform);
                    go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -9.5f);
                }
                }

				// The hit destroys the magic shield. Bash at 60 or more, not upgraded, breaks
				// through and the hit continues; otherwise the hit ends here. Projectiles do not
				// train Bash.
				if(magicShield) {
					GetComponentInChildren<EffectShield>().Destroy();
                    if(gc.skillsList[7].skillActive && !projectile)
                    {
                        int rnd = Random.Range(1, 101);
                        // Bash training uses /4, so F = 20 gives 80 / 4 + 1 = 21, a 20% chance.
                        if (!gc.skillsList[7].skillUpgrade && (100 - gc.skillsList[7].skillF) / 4 + 1 > rnd && gc.logSpamPrevent == false)
                        {
                            gc.TrainingTable(gc.skillsList[7].skillF);
                            gc.SkillAdds(7, gc.randomfortraining);

                            if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
                            {
                                gc.logSpamPrevent = true;
                                gc.textCanvasOnce = true;
                                gc.TextCanvas();
                                gc.textCanvas.transform.SetParent(gc.log.transform, false);
                                if (gc.en)
                                {
                                    gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Bash</color> has increased by " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nIt is now " + Mathf.Round(gc.skillsList[7].skillF * 10) / 10 + "<b>%</b>";
                                }
                                else if (gc.cz)
                                {
                                    gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Prastit</color> se zvysilo o " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nA je " + Mathf.Round(gc.skillsList[7].skillF * 10) / 10 + "<b>%</b>";
                                }
                                Invoke("TextCanvasOnce", player.textCanvasWaitTime);
                            }
                        }
                    }

                    if (gc.skillsList[7].skillActive && gc.skillsList[7].skillF >= 60 && !gc.skillsList[7].skillUpgrade) {
                        if (player.prefabTextCanvasWide != null)
                        {
                        	Social.ReportProgress(GPGS.achievement_breach, 100.0, (bool success) => { });

                            GameObject go = Instantiate(player.prefabTextCanvasWide, transform.position , hrac.transform.rotation);
                            if (gc.en)
                            {
                                go.GetComponentInChildren<Text>().text = "Bashed";
                            }
                            else if (gc.cz)
                            {
                                go.GetComponentInChildren<Text>().text = "Prorazeno";
                            }
                            gc.skillsList[7].used++;
                            go.GetComponentInChildren<Text>().color = new Color(0.7f, 0.3f, 0f, 1.0f);
                        }
                    }
                    else {
                    	yield break;
                    }
                } 

                // A physical shield absorbs hits until shieldHP runs out. UtokDown costs 2 and,
                // once the shield falls, continues into the damage below. Other attacks cost 1 and
                // end the hit unless Bash breaks the shield.
                if(shield != null)
                {
                    if(coll.gameObject.tag == "UtokDown")
                    {
                        shieldHP -= 2;
                        if(shieldHP <= 0)
                        {
                            DropShield();
                        }
                    }   
                    else
                    {    
                    shieldHP--;
                        if (!projectile) 
                        {
                        if(gc.skillsList[7].skillActive)
                        {
                        int rnd = Random.Range(1, 101);
                        if(!gc.skillsList[7].skillUpgrade && (100 - gc.skillsList[7].skillF)/4+1 > rnd && gc.logSpamPrevent == false)
                        {                                                   
                        gc.TrainingTable(gc.skillsList[7].skillF);
                        gc.SkillAdds(7, gc.randomfortraining);

                        if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
                        {
                            gc.logSpamPrevent = true;
                            gc.textCanvasOnce = true;
                            gc.TextCanvas();
                            gc.textCanvas.transform.SetParent(gc.log.transform, false);
                            if(gc.en) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Bash</color> has increased by "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nIt is now "+ Mathf.Round(gc.skillsList[7].skillF*10)/10+"<b>%</b>";
                            }
                            else if(gc.cz) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Prastit</color> se zvysilo o "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nA je "+ Mathf.Round(gc.skillsList[7].skillF*10)/10+"<b>%</b>";
                            }
                            Invoke("TextCanvasOnce", player.textCanvasWaitTime);
                        }   
                        }
                        }

                        bool bashed = false;
                        // Bash succeeds when the skill is active and either the shield is spent or
                        // F reaches 30 (not upgraded) or 40. With shieldHP 2 and F 35 not
                        // upgraded, shieldHP becomes 1, bashed is true, the shield drops and
                        // damage follows. With F 20 the popup says Shielded and the hit ends.
                        if(gc.skillsList[7].skillActive && shieldHP <= 0 || (gc.skillsList[7].skillActive && shieldHP >= 1 && (gc.skillsList[7].skillF >= 30 && !gc.skillsList[7].skillUpgrade || gc.skillsList[7].skillF >= 40))) {
                        bashed = true;
                        }

                        if(shieldHP <= 0 || (bashed)) {
                        DropShield();    
                        }

                        else if (player.prefabTextCanvasWide != null) {
                        
                        GameObject go = Instantiate(player.prefabTextCanvasWide, transform.position , hrac.transform.rotation);
                        if (gc.en)                                                                                       
                        {
                            go.GetComponentInChildren<Text>().text = "Shielded";
                        }
                        else if (gc.cz)
                        {
                            go.GetComponentInChildren<Text>().text = "Vykryto";
                        }
                        go.GetComponentInChildren<Text>().color = new Color(0f, 0.65f, 1f, 1f);
                        
                        }
                        
                        // Without Bash the hit ends here, even when the shield has just fallen at
                        // 0, so the shield takes the whole hit.
                        if(!bashed) {yield break;}
                        
                        if (player.prefabTextCanvasWide != null)
                        {
                        	Social.ReportProgress(GPGS.achievement_breach, 100.0, (bool success) => { });

                            GameObject go = Instantiate(player.prefabTextCanvasWide, transform.position , hrac.transform.rotation);
                            if (gc.en)
                            {
                                go.GetComponentInChildren<Text>().text = "Bashed";
                            }
                            else if (gc.cz)
                            {
                                go.GetComponentInChildren<Text>().text = "Prorazeno";
                            }
                            gc.skillsList[7].used++;
                            go.GetComponentInChildren<Text>().color = new Color(0.7f, 0.3f, 0f, 1.0f);
                        }
                        } 
                    }
                    
                } 

				// A stunned object left at 1 loses one more, so 2 becomes 0 and Die follows.
				health -- ;

                if(stunned && health == 1) { //unik stunu
                    health --;
                }

				// A non-projectile hit that leaves more than 1 health stops the object and bounces
				// it up with a force of 100. hit keeps it from walking again on landing.
				if(health > 1 && !projectile) {
				hit = true;
				if(pohyb != null) {
				pohyb.enabled = false;
				}
				rb.velocity = new Vector2(0.0f, 0.0f);
				rb.AddForce(new Vector2(0.0f, 100) );
				}

				else {
					hit = false;
				}


				// The Hit animation, the helmet and the flee logic apply to heroes and villagers
				// only. The damage-reset flag goes to EnemyUtok only when no helmet dropped.
				if(tag == "Hero" || tag == "Villager") {
				if(animace != null && animovatHit){
				animace.SetTrigger("Hit");
				}


				if(helmetOn && helmet != null) {
				DropHelm();
				}
				else if(damageResetAttack) {
                	if(eu!= null){	
					eu.damageReset = true;
					}
				}

 				RunAwayHandler();

                if(gc.skillsList[10].skillActive && !projectile)
                {
                    int rnd = Random.Range(1, 101);
                    // Deadly training uses /6, so F = 40 gives 60 / 6 + 1 = 11, a 10% chance.
                    if (!gc.skillsList[10].skillUpgrade && (100 - gc.skillsList[10].skillF) / 6 + 1 > rnd && gc.logSpamPrevent == false)
                    {
                        
                        gc.TrainingTable(gc.skillsList[10].skillF);                        
                        gc.SkillAdds(10, gc.randomfortraining);

                        if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
                        {
                            gc.logSpamPrevent = true;
                            gc.textCanvasOnce = true;
                            gc.TextCanvas();
                            gc.textCanvas.transform.SetParent(gc.log.transform, false);
                            
                            if(gc.en) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Deadly</color> has increased by "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nIt is now "+ Mathf.Round(gc.skillsList[10].skillF*10)/10+"<b>%</b>";
                            }
                            else if(gc.cz) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Zabijak</color> se zvysil o "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nA je "+ Mathf.Round(gc.skillsList[10].skillF*10)/10+"<b>%</b>";
                            }
                            
                            Invoke("TextCanvasOnce", player.textCanvasWaitTime);
                        }   
                    }
                }

                // Deadly kills at once a target that still has more than 1 health, at F/5 percent,
                // so F = 50 gives 10%. It uses the same luck re-roll as Fear.
                if(gc.skillsList[10].skillActive && health > 1) { 
				
			    int rnd = Random.Range(1, 101);
			    if (gc.skillsList[11].skillActive && gc.skillsList[10].skillF / 5 < rnd)
			    {
			        gc.Lucky();
			        int luckrnd = Random.Range(1, 101);
			        if (gc.skillsList[11].skillF >= luckrnd)
			        {
			            rnd = Random.Range(1, 101);
			            if (gc.skillsList[10].skillF / 5 >= rnd)
			            {
			                lucky = true;
			            }
			        }
			    }

					if(gc.skillsList[10].skillF / 5 >= rnd) {
						if(player.prefabTextCanvasWide != null) {
							Social.ReportProgress(GPGS.achievement_death_surprise, 100.0, (bool success) => { });
							//SUCCESS
							gc.skillsList[10].used++;

								GameObject go = Instantiate(player.prefabTextCanvasWide, transform.position , hrac.transform.rotation);
								if (gc.en)
								{
									go.GetComponentInChildren<Text>().text = "Deadly";
								}
								else if (gc.cz)
								{
									go.GetComponentInChildren<Text>().text = "Zabity";
								}
								go.GetComponentInChildren<Text>().color = new Color(0.5f, 0.24f, 0.5f, 1.0f);
							if (lucky)
							{
							    lucky = false;
							    if (gc.en)
							    {
							        go.GetComponentInChildren<Text>().text = "Lucky " + go.GetComponentInChildren<Text>().text;
							    }
							    else if (gc.cz)
							    {
							        go.GetComponentInChildren<Text>().text = "Stastne " + go.GetComponentInChildren<Text>().text;

							    }
							    go.GetComponentInChildren<Text>().color = new Color(1, 0, 0.6f, 1);
							}
						}

						if(damageResetAttack) {
                				if(eu!= null){	
									eu.damageReset = true;
								}
							}
						Die();
						yield break;
					}
				} 

                // Stun training is skipped while the object is stunned and for projectiles.
                if(gc.skillsList[2].skillActive && !stunned && !projectile)
                {
                    int rnd = Random.Range(1, 101);
                    if (!gc.skillsList[2].skillUpgrade && (100 - gc.skillsList[2].skillF) / 6 + 1 > rnd && gc.logSpamPrevent == false)
                    {
                        
                        gc.TrainingTable(gc.skillsList[2].skillF);                        
                        gc.SkillAdds(2, gc.randomfortraining);

                        if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
                        {
                            gc.logSpamPrevent = true;
                            gc.textCanvasOnce = true;
                            gc.TextCanvas();
                            gc.textCanvas.transform.SetParent(gc.log.transform, false);
                            if(gc.en) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Stun</color> has increased by "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nIt is now "+ Mathf.Round(gc.skillsList[2].skillF*10)/10+"<b>%</b>";
                            }
                            else if(gc.cz) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Omracit</color> se zvysilo o "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nA je "+ Mathf.Round(gc.skillsList[2].skillF*10)/10+"<b>%</b>";
                            }

                            Invoke("TextCanvasOnce", player.textCanvasWaitTime);
                        }   
                    }
                }

                // Stun succeeds at F/1.25 percent, so F = 50 gives 40%. Success attaches the stun
                // prefab with its destroy field set to 2.5 and calls Stun to freeze the object.
                if(gc.skillsList[2].skillActive && health > 1 && !stunned) { 
				
			    int rnd = Random.Range(1, 101);
			    if (gc.skillsList[11].skillActive && gc.skillsList[2].skillF/1.25f < rnd)
			    {
			        gc.Lucky();
			        int luckrnd = Random.Range(1, 101);
			        if (gc.skillsList[11].skillF >= luckrnd)
			        {
			            rnd = Random.Range(1, 101);
			            if (gc.skillsList[2].skillF/1.25f >= rnd)
			            {
			                lucky = true;
			            }
			        }
			    }

			    	if(gc.skillsList[2].skillF/1.25f >= rnd) {
						//SUCCESS

					   if(stun != null) {
						GameObject go = Instantiate(stun, transform.position, hrac.transform.rotation);
						go.transform.SetParent(transform);
						go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z-0.6f );
						go.GetComponent<Stun>().destroy = 2.5f;
						}
						if(player.prefabTextCanvasWide != null) {
							Social.ReportProgress(GPGS.achievement_fainted, 100.0, (bool success) => { });
							GameObject go = Instantiate(player.prefabTextCanvasWide, transform.position , hrac.transform.rotation);
							if (gc.en)
							{
							    go.GetComponentInChildren<Text>().text = "Stunned";
							}
							else if (gc.cz)
							{
							    go.GetComponentInChildren<Text>().text = "Omracen";
							}
							gc.skillsList[2].used++;
							if (lucky)
							{
							    lucky = false;
							    if (gc.en)
							    {
							        go.GetComponentInChildren<Text>().text = "Lucky " + go.GetComponentInChildren<Text>().text;
							    }
							    else if (gc.cz)
							    {
							        go.GetComponentInChildren<Text>().text = "Stastne " + go.GetComponentInChildren<Text>().text;
							    }
							    go.GetComponentInChildren<Text>().color = new Color(1, 0, 0.6f, 1);
							}
						}
						if(damageResetAttack) {
                				if(eu != null){	
									eu.damageReset = true;
								}
							}
						Stun();
					}
				} 

				}

                // A casting projectile target has its casting cancelled, and projectile is cleared
                // for the next hit.
                if(projectile && casting) {
                	casting = false;
                GetComponentInChildren<EffectArrow>().CancelCasting();
                }
				projectile = false;

                // An enabled attack shows its weapon again after the hit.
                if(eu != null && eu.enabled && !heroRunningAway) {
					eu.WeaponVisible();
				}

				if(health <= 0) {
					Die();
				}
                }
                }
                }

                // A back contact clears gc.spawnNow and lets a stopped hero or animal walk on at
                // full animation speed.
                if(coll.tag == "PlayerBack" && tag != "Prekazka") {
                gc.spawnNow = false;
                if(!dead) {
                
                    if(tag == "Hero" || tag=="Animal") {
                    if(!heroRunningAway) {
					if(pohyb != null) {
					pohyb.enabled = true;
					}
					if(animace != null) {
					animace.speed = 1.0f;
					}
					if(hand != null){
					hand.GetComponent<Animator>().speed = 1.0f;
					}
                    yield break;
                	}
					}
                }
                // A fleeing hero overtaken by the player turns toward it once at speed 0.7. The
                // Animator's transform is rotated 180 degrees about y rather than the scale being
                // flipped.
                if(!dead && tag == "Hero" && heroRunningAway && !runAwayTurnOnce) {
                	runAwayTurnOnce = true;
                	pohyb.speed = 0.7f;
                	animace.transform.Rotate(0, 180, 0);
                }
                }	
	}

		/// <summary>
		/// Runs after each damaging hit on a hero or villager. When a heroRunAway object is left at
		/// exactly 1 health, it stops fighting: the boss block is removed, NoRunaway is cleared,
		/// the shield and weapon are dropped, and the object moves to layer 11 and z 1. It is flung
		/// back by (-100, 100) unless it is behind the player. Its Pohyb stays off until the Ground
		/// landing in OnCollisionEnter2D starts the run.
		/// </summary>
		private void RunAwayHandler() {
			// A dropKopi object killed by this hit loses its static attack.
			if(dropKopi && health == 0 && staticAttack != null) { // o to stav -> <-
							staticAttack.SetActive(false);
						}
			if(heroRunAway && health == 1) {

                if(boss) {
                rb.mass = 1;
                if(bossBlock != null) {
                    Destroy(bossBlock);
                }
                }

                if(healthTurn && animace != null)  //2 postavy otoci kdyz davaji flag o utek a druhy animace("NoRunaway") je na true
                {
                        animace.SetBool("NoRunaway", false);
                }

                if(shield != null)
                {
                    DropShield();
                }

				// Already on layer 11, the weapon is thrown through the carryDrop path below
				// instead of the DropWeapon in the else branch.
				if(gameObject.layer == 11) { //hrac ho potlouknul ale hero zastavil pred hracem
                    carryDrop = true;
                    if(!stunned) {
                    pohyb.enabled = true;
                    }
				}
				else {
					if(animace != null){
					animace.speed = 1.3f;
				}
				gameObject.layer = 11;
				DropWeapon();
				}
				transform.position = new Vector3(transform.position.x, transform.position.y, 1.0f);
				if(pohyb != null) {
				pohyb.enabled = false;
				}
				// Rotation is frozen so the launch does not spin the body.
				rb.constraints = RigidbodyConstraints2D.FreezeRotation;
				if(hand != null){
				hand.SetActive(false);
				animace.SetTrigger("NoItem");
				}
				if(!inPlayerBack) {
				rb.velocity = new Vector2(0.0f, 0.0f); //utok spamuj celkovy po enablovani pohybu v enemyutok to skocilo znova dozadu
				rb.AddForce(new Vector2(-100.0f, 100));
				}
				heroRunningAway = true;
				if(staticAttack != null) {
				staticAttack.SetActive(false);
				}
			}
			// Once carryDrop is set, every later call goes through DropWeapon, which throws no
			// further weapon after its references are nulled.
			if(carryDrop) {
				DropWeapon();
			}
			
		}


    void OnTriggerStay2D (Collider2D coll) {
    // Obstacles and fleeing heroes set inPlayerBack at once, and a fleeing hero turns toward the
    // player one time.
    if(coll.tag == "PlayerBack") {
        if(tag == "Prekazka" || (tag == "Hero" && heroRunningAway)) {
			inPlayerBack = true;
            if(!dead && tag == "Hero" && heroRunningAway && !runAwayTurnOnce) {
                runAwayTurnOnce = true;
                pohyb.speed = 0.7f;
                animace.transform.Rotate(0, 180, 0);
            }
		}
    }

    // For other villagers, heroes and off-layer-11 animals that are not fleeing, a corpse touching
    // the back is consumed. A living object without a RunAway component turns once inBackCD,
    // counted down by Time.deltaTime, reaches 0, which takes about 1 s of contact.
    if(coll.tag == "PlayerBack") {
        if(tag == "Villager" || tag == "Hero" || (tag == "Animal" && gameObject.layer != 11)) {
            if(!heroRunningAway) {
			if(dead && !eaten) {
				eaten = true;
				Ghost();
				rb.gravityScale = 1;
			}
				if (ra == null) {
					inBackCD -= Time.deltaTime;
					if(inBackCD <= 0) {
						inBackCD = 1.0f;
						inPlayerBack = true;
						hit = false; //pokud neudela damage a upne se "turn"
					// Objects that cannot turn lose their attack instead.
					if(!turned && turnable) {
						turned = true;
						TurnAround();
					}
					else if(!turnable && eu!= null) { //triggernuto jen pokud se neda otocit, jinak zabiti za zady

                        eu.enabled = false;
					}
					}
				}
			}
        }
            }
	}

    void OnTriggerExit2D (Collider2D coll) {
    // Leaving a Respawn or RespawnBack trigger sets inScreen and restarts walking. It also
    // restarts the attack unless the object is fleeing or dontEnableEU is set.
    if(coll.tag == "Respawn" || coll.tag == "RespawnBack") {
    inScreen = true;
			if(pohyb != null) {
			pohyb.enabled = true;
			}
			if(eu!= null && !heroRunningAway && !dontEnableEU) {
			eu.enabled = true;
			}
    }

    // A hero or animal the player leaves behind turns back if TurnAround had turned it.
    if(coll.tag == "PlayerBack") {
        if(tag == "Hero" || tag == "Animal") {
            if(!heroRunningAway) {      
					inPlayerBack = false;
                if(turned) {
					turned = false;
                    TurnAround();
                }
            }
                    }
		}
    }

	/// <summary>
	/// Throws the spear; it does nothing once a caller has set spearDropped. A dropKopi object
	/// throws forward with a multiplier of -0.5, hides its hand, calls pohyb.Layer() and runs
	/// reversed at speed 1. Otherwise, when the object is not fleeing, an unswapped second weapon
	/// is thrown with the normal multiplier, the main weapon is shown and the attack resumes.
	/// </summary>
	public void DropSpear() {
	if(!spearDropped) 
    {
        if (dropKopi)
        {
			if(staticAttack != null) {
            staticAttack.SetActive(false);
			}
            powerMutliplier = -0.5f;
            DropWeapon();
            if(hand != null)
            {
            hand.SetActive(false);
            }
            animace.SetBool("RunReversed", true);
			transform.position = new Vector3(transform.position.x, transform.position.y, 1.0f);
            pohyb.Layer();
            pohyb.speed = 1;
            pohyb.enabled = true;
            reversedRun = true;
        }
        else if (secondWeapon != null && !heroRunningAway) {
            powerMutliplier = 1.0f; //aby to nehodilo utocne oruzi hrace do zada
            DropWeapon();
            swaped = true;
            if(weapon != null) {
            weapon.SetActive(true);
            }
			if(staticAttack != null) {
            staticAttack.SetActive(false);
			}
            if(eu != null) {
            eu.enabled = true;
            }
        }
        }
    }

    /// <summary>
    /// Reverses the walking direction and facing. Behind the player dmg.hitPowerX is 0, and in
    /// front it goes back to the Start value. Non-boss attacks restart their delay from attackCD,
    /// and a fleeing object stops speeding up. When dropKopi is set and spearDropped is still
    /// false, only DropSpear runs.
    /// </summary>
    private void TurnAround() {
		DropSpear();
		if(dropKopi && !spearDropped) {
		return;
		}
				pohyb.speed = -pohyb.speed;
                if(dmg != null) {
				if(inPlayerBack) {
				dmg.hitPowerX = 0;
				}
				else {
                dmg.hitPowerX = origHitPower;
				}
                }
				if(eu!= null && !boss) {
				eu.attackDelay = eu.attackCD;
				}
				TurnSprite();
				if(dontMoveTurned) {
					pohyb.enabled = false;
				}
				
				if(heroRunningAway) {
				CancelInvoke("RunAwayFaster");
				}
	}

	/// <summary>
	/// Flips facing by negating scale x, so two calls restore it.
	/// </summary>
	private void TurnSprite() { 
		Vector3 theScale = transform.localScale;
    	theScale.x *= -1;
    	transform.localScale = theScale;
	}

	/// <summary>
	/// Detaches and shows the helmet and throws it with x in -120..-61 and y in 60..119, since int
	/// ranges exclude the top. It sits at z -1.25 until HelmetFallOff moves it 0.7 s later.
	/// </summary>
	private void DropHelm(){
				helmetOn = false;
                helmet.transform.parent = null;
                helmet.SetActive(true);
                helmet.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-120, -60), Random.Range(60, 120)));
                helmet.transform.position = new Vector3(helmet.transform.position.x, helmet.transform.position.y, -1.25f);
                Invoke("HelmetFallOff", 0.7f);
	}

	/// <summary>
	/// Turns a held weapon into a free physics object at the z from its WeaponFallOff.poz. An
	/// unswapped second weapon goes first, otherwise the main weapon. Each reference is nulled
	/// after its throw, so a second call throws the next weapon or none.
	/// </summary>
	private void DropWeapon() {
		// Without a second weapon, the attack shows its weapon and is switched off.
		if(eu != null && secondWeapon == null) {
		eu.WeaponVisible();
		eu.enabled = false;
		}
		if(secondWeapon != null && !swaped) { //utok oruzi co hrac vyhodil 
			secondWeapon.transform.parent = null;
			secondWeapon.transform.position = new Vector3(secondWeapon.transform.position.x, secondWeapon.transform.position.y, secondWeapon.GetComponent<WeaponFallOff>().poz);
			secondWeapon.GetComponent<CircleCollider2D>().enabled = true;
			secondWeapon.GetComponent<Rigidbody2D>().isKinematic = false;
			// With the default multiplier of 1, the force is x -80..-41 and y 150..189.
			secondWeapon.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-80, -40)*powerMutliplier, Random.Range(150, 190)));
			secondWeapon = null;
		}
		else if(weapon != null){
			//utokni kazdy
			weapon.transform.parent = null;
			weapon.transform.position = new Vector3(weapon.transform.position.x, weapon.transform.position.y, weapon.GetComponent<WeaponFallOff>().poz);
			weapon.GetComponent<CircleCollider2D>().enabled = true;
			weapon.GetComponent<Rigidbody2D>().isKinematic = false;
			// carryDrop throws with a fixed (-100, 100) and leaves only the weapon's first child
			// visible.
			if(!carryDrop) {
			weapon.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-80, -40)*powerMutliplier, Random.Range(150, 190)));
			}
			else {
			weapon.GetComponent<Rigidbody2D>().AddForce(new Vector2(-100.0f, 100));
			weapon.transform.GetChild(0).gameObject.SetActive(true);
			for(int i = 1; i < weapon.transform.childCount; i++) {
			weapon.transform.GetChild(i).gameObject.SetActive(false);
			}

			}
			weapon = null;
		}
	}

	/// <summary>
	/// Throws the shield to z -9 with x in -120..-81 scaled by powerMutliplier and y in 190..229.
	/// Nulling shield ends shield handling in TriggerDelay.
	/// </summary>
	private void DropShield(){
			shield.transform.parent = null;
			shield.transform.position = new Vector3(shield.transform.position.x, shield.transform.position.y, -9.0f);
			shield.GetComponent<CircleCollider2D>().enabled = true;
			shield.GetComponent<Rigidbody2D>().isKinematic = false;
			shield.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-120, -80)*powerMutliplier, Random.Range(190, 230)));
			shield = null;
	}


	/// <summary>
	/// Invoked after player.textCanvasWaitTime to allow the next training log line.
	/// </summary>
	private void TextCanvasOnce()
    {
        gc.textCanvasOnce = false;
    }


    /// <summary>
    /// Spawns ghosts from an opened chest 0.2 s apart. A roll of 1 in 100 gives one golden ghost:
    /// rnd 5 becomes 4 in the loop and is then set to 0, which stops it. Otherwise 30..69 ghosts
    /// are added to gc.ghosts and rnd / 10 - 1 are shown, so 47 adds 47 and shows 3.
    /// </summary>
    IEnumerator ChestGhost()
    {
        int rnd = Random.Range(1, 101);
        bool gold = false;
        if (rnd == 1)
        {
            gold = true;
            rnd = 5;
        }
        else
        {
            rnd = Random.Range(30, 70);
            gc.ghosts += rnd;
            rnd = rnd / 10;

        }

        while (rnd > 1)
        {
            rnd--;
            yield return new WaitForSeconds(0.2f);
            GameObject go = Instantiate(ghost, transform.position, hrac.transform.rotation);
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, 1f);
            if (gold)
            {
                gc.sourceSound.PlayOneShot(gc.sounds[11], 0.7f*gc.soundsVol);
                rnd = 0;
                if (!gc.finished)
                {
                    gc.goldenGhosts++;
                }
                gc.goldenGhostsNew++;
                go.transform.localScale = new Vector2(1.25f, 1.25f);
                go.GetComponent<Animator>().enabled = false;
                gc.lastGhostColor = Random.Range(0, gc.colors.Length);
                go.GetComponent<SpriteRenderer>().color = gc.colors[gc.lastGhostColor];
                // Ten golden ghosts before gc.finished trigger the finale: the count is capped at
                // 10, the game is saved and victory is declared.
                if (gc.goldenGhosts >= 10 && !gc.finished)
                {
                    gc.goldenGhosts = 10;
                    gc.finale = true;
                    gc.Save();
                    gc.Victory();
                    yield break;
                }
            }
        }
        

        yield break;
    }


    /// <summary>
    /// Consumes a corpse by hiding it at zero scale, spawning one ghost at z 1 when a ghost prefab
    /// is set, and feeding the player. A boss or golden target gives a golden ghost in a random
    /// colour from gc.colors, and reaching 10 golden ghosts ends the game and skips feeding.
    /// Otherwise gc.ghosts grows by one.
    /// </summary>
    void Ghost() {
		transform.localScale = new Vector2(0.0f, 0.0f);
		if(ghost != null) {
		GameObject go = Instantiate(ghost, transform.position, hrac.transform.rotation);
		go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, 1.0f);
        if (boss || goldenGhostT4)
        {
            Social.ReportProgress(GPGS.achievement_lightbearer, 100.0, (bool success) => { });
                if (!gc.finished)
        {
            gc.goldenGhosts ++;
        }
            gc.goldenGhostsNew++;
            

            go.transform.localScale = new Vector2(1.25f, 1.25f);
            go.GetComponent<Animator>().enabled = false;
            gc.lastGhostColor = Random.Range(0, gc.colors.Length);
            go.GetComponent<SpriteRenderer>().color = gc.colors[gc.lastGhostColor];
            if (gc.goldenGhosts >=10 && !gc.finished) {
            gc.goldenGhosts = 10;
            gc.finale = true;
            gc.Save();
            gc.Victory();
            return;
            }
        }
        else {
        gc.ghosts ++;
        }
		}
        if (addHealth) //t4 boss fight
        {
            player.AddHealth();
        }
        // Food value is hodnotaJidla, plus 2 for animals when skill 16 reaches 30 (not upgraded)
        // or 40, times F/60 + 1 for skill 4. For example 3 + 2 = 5 with F = 30 gives 5 × 1.5 = 7.5
        // off gc.hungerMin.
        float bonus = hodnotaJidla;
         if(tag == "Animal") {
            if(gc.skillsList[16].skillActive) {
             if(gc.skillsList[16].skillF >= 30 && !gc.skillsList[16].skillUpgrade || gc.skillsList[16].skillF >= 40) {
                bonus += 2;
            }
            }
        }
        if (gc.skillsList[4].skillActive) {
        bonus *= (gc.skillsList[4].skillF / 60 + 1);
        }

        gc.hungerMin -= bonus;


        // Below 0.005 the hunger is clamped to 0, the music stops and victory follows.
        if(gc.hungerMin < 0.005f) {
            gc.hungerMin = 0;
            gc.hudba.TurnOff();
            gc.sourceSound.PlayOneShot(gc.sounds[1], 0.2f*gc.soundsVol);
            gc.Victory();
        }
	}

	/// <summary>
	/// Called from TriggerDelay. It marks the object dead, plays a sound and counts up and down
	/// kills by the last attack tag, and rolls the key and fruit drops. Objects with fangs also
	/// train skills. It then breaks or freezes the object, throws the body with the dead values and
	/// updates the kill counters before gc.Renown.
	/// </summary>
	private void Die() {
        dead = true;
        if(tag != "Prekazka") {
        gc.sourceSound.PlayOneShot(gc.sounds[3], Random.Range(0.2f, 0.3f)*gc.soundsVol);

        if(coll.gameObject.tag == "UtokDown") {
            
            gc.downKills ++;
                
        }
        if(coll.gameObject.tag == "UtokUp") {
            
            gc.upKills ++;
                
            }
                }
                else {
					// Obstacles make no death sound here and only rescale their own source's
					// volume.
					AudioVol();
				}

		// A key drops only while none is held, at 5 × bonus percent, where bonus is 1 + F/100 plus
		// 0.2 when skill 15 is active. F = 50 with the skill active gives 5 × 1.7 = 8.5, so rolls
		// 1..8 win.
		if(keyGo != null && gc.keys < 1)
        {
            float bonus = 1.0f + gc.skillsList[15].skillF / 100;
            if (gc.skillsList[15].skillActive)
            {
                bonus += .2f;
                gc.Loot();
            }
            int rnd = Random.Range(1, 101);
            if(rnd <= 5 * bonus) {
            GameObject go = Instantiate(keyGo, transform.position, transform.rotation);
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, 4.5f);
            go.GetComponent<Rigidbody2D>().isKinematic = false;
            go.GetComponent<Rigidbody2D>().AddForce(new Vector2(-130f, 150f ));
            go.GetComponent<Rigidbody2D>().AddTorque(-30f);
            }
        }


        if(prefabFruit != null)
        {

			// rnd is rolled before the lock check and decides the 10% single-fruit drop.
			int rnd = Random.Range(1, 101);
			bool unlocked = false;

			// A locked drop takes a key if one is held, unlocks, and may start ChestGhost at 50 ×
			// bonus percent, 85% at bonus 1.7. Without a key it shows Locked, turns on its own
			// AudioSource and stays locked, so no fruit spawns.
			if(locked) {
				if(gc.keys > 0) {
					gc.keys--;
					locked = false;
                    unlocked = true;

                    if (ghost != null)
                    {
                        float bonus = 1.0f + gc.skillsList[15].skillF / 100;
                        if (gc.skillsList[15].skillActive)
                        {
                            bonus += .2f;
                            gc.Loot();
                        }
                        if (Random.Range(1, 101) <= 50 * bonus)
                        {
                            StartCoroutine(ChestGhost());
                        }
                    }
				}
				else if(player.prefabTextCanvasWide != null) {
					GameObject go = Instantiate(player.prefabTextCanvasWide, transform.position, hrac.transform.rotation);
                            if (gc.en)
                            {
                                go.GetComponentInChildren<Text>().text = "Locked";
                            }
                            else if (gc.cz)
                            {
                                go.GetComponentInChildren<Text>().text = "Zamceno";
                            }
                            go.GetComponentInChildren<Text>().color = new Color(1.0f, 1.0f, 0.59607846f, 1);

                    AudioVol();
                    asource.enabled = true;
				}
			}

			// Fruit needs a roll of 1..10 (10%) unless kolikOvoce is not 1, which drops without
			// the roll. The unlock sound plays when a key was just used.
			if(rnd <= 10 || kolikOvoce != 1) {

                if (!locked)
                {
                    if(unlocked) {
                        gc.sourceSound.PlayOneShot(gc.sounds[12], 1.0f*gc.soundsVol);
                    }

                    GameObject go = Instantiate(prefabFruit, transform.position, transform.rotation);
                    go.GetComponent<WeaponFallOff>().kolikOvoce = kolikOvoce;
                    go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, 4.5f);
                    go.GetComponent<Rigidbody2D>().isKinematic = false;
                    go.GetComponent<Rigidbody2D>().AddForce(new Vector2(-100f, 100f));
                }    
            }
        }


		// Fangs are parented to the player, 0.08 above it at z -3. The skill training and heals
		// below run only for objects with a fangs prefab.
		if(prefabFangs != null) {
		GameObject fangsGo = Instantiate(prefabFangs, hrac.transform.position, hrac.transform.rotation);
		fangsGo.transform.SetParent(hrac.transform);
		fangsGo.transform.position = new Vector3(fangsGo.transform.position.x, fangsGo.transform.position.y+0.08f, -3f);


                if(gc.skillsList[3].skillActive)
                {
                    int rnd = Random.Range(1, 101);
                    // In main quest 0 the second villager always trains Health; before that it
                    // never does. villagersKilled counts this one only further down.
                    if (gc.mainQuest == 0) {
                        if (gc.villagersKilled == 1)
                        {
                            rnd = 1;
                        }
                        else if (gc.villagersKilled < 1)
                        {
                            rnd = 100;
                        }
                    }
                    // Health training uses /4 and needs at least one earlier villager kill. When
                    // granted, the player's starting health rises to 1 + F/11 in whole steps, so F
                    // = 45 gives 1 + 4 = 5.
                    if (!gc.skillsList[3].skillUpgrade && (100 - gc.skillsList[3].skillF) / 4 + 1 > rnd && gc.logSpamPrevent == false && gc.villagersKilled > 0)
                    {
                        
                        gc.TrainingTable(gc.skillsList[3].skillF);                        
                        gc.SkillAdds(3, gc.randomfortraining);

                        if(player.startingHealth < 1+(int)gc.skillsList[3].skillF/11) {
                            player.startingHealth = 1+((int)gc.skillsList[3].skillF/11);
                            player.AddHealth();
                        }
                        
                        if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
                        {
                            gc.logSpamPrevent = true;
                            gc.textCanvasOnce = true;
                            gc.TextCanvas();
                            gc.textCanvas.transform.SetParent(gc.log.transform, false);
                            if(gc.en) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Health</color> has increased by "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nIt is now "+ Mathf.Round(gc.skillsList[3].skillF*10)/10+"<b>%</b>";
                            }
                            else if(gc.cz) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Zivoty</color> se zvysili o "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nA jsou "+ Mathf.Round(gc.skillsList[3].skillF*10)/10+"<b>%</b>";
                            }
                            Invoke("TextCanvasOnce", player.textCanvasWaitTime);
                        }   
                    }
                }
                
                if(gc.skillsList[4].skillActive)
                {
                    int rnd = Random.Range(1, 101);
                    // Hunger training chance is (100 - F) / 5 + 1, so F = 50 gives 11, a 10%
                    // chance.
                    if (!gc.skillsList[4].skillUpgrade && (100 - gc.skillsList[4].skillF) / 5 + 1 > rnd && gc.logSpamPrevent == false)
                    {

                        gc.TrainingTable(gc.skillsList[4].skillF);                        
                        gc.SkillAdds(4, gc.randomfortraining);
						
                        if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
                        {
                            gc.logSpamPrevent = true;
                            gc.textCanvasOnce = true;
                            gc.TextCanvas();
                            gc.textCanvas.transform.SetParent(gc.log.transform, false);
							
                            if(gc.en) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Hunger</color> has increased by "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nIt is now "+ Mathf.Round(gc.skillsList[4].skillF*10)/10+"<b>%</b>";
                            }
                            else if(gc.cz) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Hlad</color> se zvysil o "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nA je "+ Mathf.Round(gc.skillsList[4].skillF*10)/10+"<b>%</b>";
                            }

                            Invoke("TextCanvasOnce", player.textCanvasWaitTime);
                        }   
                    }
                }

                // This local once shadows the field of the same name. It blocks the skill 16 heal
                // after a Regen heal popup.
                bool once = true;
				if(gc.skillsList[12].skillActive)
				{
				    int rnd = Random.Range(1, 101);
				    // Regen training uses /6, so F = 40 gives 11, a 10% chance.
				    if (!gc.skillsList[12].skillUpgrade && (100 - gc.skillsList[12].skillF) / 6 + 1 > rnd && gc.logSpamPrevent == false)
				    {
				        gc.TrainingTable(gc.skillsList[12].skillF);
				        gc.SkillAdds(12, gc.randomfortraining);

				        if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
				        {
				            gc.logSpamPrevent = true;
				            gc.textCanvasOnce = true;
				            gc.TextCanvas();
				            gc.textCanvas.transform.SetParent(gc.log.transform, false);
				            
				            if (gc.en)
				            {
				                gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Regen</color> has increased by " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nIt is now " + Mathf.Round(gc.skillsList[12].skillF * 10) / 10 + "<b>%</b>";
				            }
				            else if (gc.cz)
				            {
				                gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Obnova</color> se zvysila o " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nA je " + Mathf.Round(gc.skillsList[12].skillF * 10) / 10 + "<b>%</b>";
				            }

				            Invoke("TextCanvasOnce", player.textCanvasWaitTime);
				        }
				    }
				    rnd = Random.Range(1, 101);
				    if (gc.skillsList[11].skillActive && gc.skillsList[12].skillF/7 < rnd)
				    {
				        gc.Lucky();
				        int luckrnd = Random.Range(1, 101);
				        if (gc.skillsList[11].skillF >= luckrnd)
				        {
				            rnd = Random.Range(1, 101);
				            if (gc.skillsList[12].skillF / 7 >= rnd)
				            {
				                lucky = true;
				            }
				        }
				 
				    }
				    // Regen heals an injured living player at F/7 percent, so F = 70 gives 10%,
				    // with the luck re-roll.
				    if (gc.skillsList[12].skillF / 7 >= rnd && player.health < player.startingHealth && !player.dead)
				    {
				        if (player.prefabTextCanvasWide != null)
				        {
							Social.ReportProgress(GPGS.achievement_death_heal, 100.0, (bool success) => { });
				            once = false;
				            gc.skillsList[12].used++;
				            GameObject go = Instantiate(player.prefabTextCanvasWide, hrac.transform.position, hrac.transform.rotation);
				            if (gc.en)
				            {
				                go.GetComponentInChildren<Text>().text = "Regenerated";
				            }
				            else if (gc.cz)
				            {
				                go.GetComponentInChildren<Text>().text = "Zregenerovan";
				            }
				            go.GetComponentInChildren<Text>().color = new Color(1, 0.39215687f, 0.39215687f, 1);
				            if (lucky)
				            {
				                lucky = false;
				                if (gc.en)
				                {
				                    go.GetComponentInChildren<Text>().text = "Lucky " + go.GetComponentInChildren<Text>().text;
				                }
				                else if (gc.cz)
				                {
				                    go.GetComponentInChildren<Text>().text = "Stastne " + go.GetComponentInChildren<Text>().text;
				                }
				                go.GetComponentInChildren<Text>().color = new Color(1, 0, 0.6f, 1);
				            }
				        }
				        player.AddHealth();
				    }
				}

				// Animals call gc.Primal. From F = 60 (not upgraded), skill 16 can also heal at
				// F/2.5 percent, which is 24% at F = 60.
				if(tag == "Animal" && gc.skillsList[16].skillActive) {
    			gc.Primal();
					if(once && gc.skillsList[16].skillF >= 60 && !gc.skillsList[16].skillUpgrade) {
					
			    int rnd = Random.Range(1, 101);
			    if (gc.skillsList[11].skillActive && gc.skillsList[16].skillF / 2.5f < rnd)
			    {
			        gc.Lucky();
			        int luckrnd = Random.Range(1, 101);
			        if (gc.skillsList[11].skillF >= luckrnd)
			        {
			            rnd = Random.Range(1, 101);
			            if (gc.skillsList[16].skillF / 2.5f >= rnd)
			            {
			                lucky = true;
			            }
			        }
			    }

				    if(gc.skillsList[16].skillF / 2.5f >= rnd && player.health < player.startingHealth && !player.dead) {
						if(player.prefabTextCanvasWide != null) {
							Social.ReportProgress(GPGS.achievement_death_heal, 100.0, (bool success) => { });
							gc.skillsList[16].used++;
            				GameObject go = Instantiate(player.prefabTextCanvasWide, hrac.transform.position, hrac.transform.rotation);
            				if (gc.en)                                                                                        
            				{
            				    go.GetComponentInChildren<Text>().text = "Regenerated";
            				}
            				else if (gc.cz)
            				{
            				    go.GetComponentInChildren<Text>().text = "Zregenerovan";
            				}
							go.GetComponentInChildren<Text>().color = new Color(0, 1, 0.47058824f, 1);
            				if (lucky)
            				{
            				    lucky = false;
            				    if (gc.en)
            				    {
            				        go.GetComponentInChildren<Text>().text = "Lucky " + go.GetComponentInChildren<Text>().text;
            				    }
            				    else if (gc.cz)
            				    {
            				        go.GetComponentInChildren<Text>().text = "Stastne " + go.GetComponentInChildren<Text>().text;
            				    }
            				    go.GetComponentInChildren<Text>().color = new Color(1, 0, 0.6f, 1);
            				}
						}
						player.AddHealth();
				}
				}
				}

                // Devour training for non-animals, with chance (100 - F) / 5 + 1.
                if(gc.skillsList[14].skillActive && tag != "Animal")
                {
                    int rnd = Random.Range(1, 101);
                    if (!gc.skillsList[14].skillUpgrade && (100 - gc.skillsList[14].skillF) / 5 + 1 > rnd && gc.logSpamPrevent == false)
                    {
                        
                        gc.TrainingTable(gc.skillsList[14].skillF);                        
                        gc.SkillAdds(14, gc.randomfortraining);

                        if (gc.prefabTextCanvas != null && !gc.textCanvasOnce)
                        {
                            gc.logSpamPrevent = true;
                            gc.textCanvasOnce = true;
                            gc.TextCanvas();
                            gc.textCanvas.transform.SetParent(gc.log.transform, false);

                            if(gc.en) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Devour</color> has increased by "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nIt is now "+ Mathf.Round(gc.skillsList[14].skillF*10)/10+"<b>%</b>";
                            }
                            else if(gc.cz) {
                            gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Hltani</color> se zvysilo o "+Mathf.Round(gc.randomfortraining * 10) / 10+"<b>%</b>\nA je "+ Mathf.Round(gc.skillsList[14].skillF*10)/10+"<b>%</b>";
                            }

                            Invoke("TextCanvasOnce", player.textCanvasWaitTime);
                        }   
                    }
                }
            }

        // Obstacles play Broken unless still locked, and other objects freeze their animation.
        if(tag == "Prekazka") {
		if(animace != null && !locked) {
		animace.SetTrigger("Broken");
		}
        }
        else {
		if(animace != null) {
		animace.speed = 0.0f;
		}
            
        }
		
		gameObject.layer = deadLayer;
        
		// With collect off, FixedUpdate does not drag the corpse, and it is placed at z deadZmove
		// instead.
		if(!collect) {
		transform.position = new Vector3(transform.position.x, transform.position.y, deadZmove);
		}

		if(gameObject.GetComponent<Pohyb>() != null) {
		gameObject.GetComponent<Pohyb>().enabled = false;
		}
		if(rb != null) {
		// Constraints are released so the torque can spin the body. Velocity is zeroed before the
		// death force of (deadXmove, deadYmove) so that force sets the launch.
		rb.constraints = RigidbodyConstraints2D.None;
		rb.AddTorque(deadRotation);
		rb.velocity = new Vector2(0f, 0f);
		rb.AddForce(new Vector2(deadXmove, deadYmove));
		
		}
		if(dropWeaponDead) {
			DropWeapon();
		}

        // Villagers count a full kill and animals 0.3 toward gc.killsDone. Locked obstacles are
        // not counted as destroyed.
        if(tag == "Villager") {
            gc.villagersKilled++;
            gc.killsDone++;
        }

        if(tag == "Hero") {
            gc.heroesKilled++;
        }

        if(tag == "Prekazka") {
            if(!locked) {
            gc.junkDestroyed++;
            }
        }
        if(tag == "Animal") {
            gc.animalsKilled++;
            gc.killsDone += 0.3f;
        }

        gc.Renown();

	}
}
