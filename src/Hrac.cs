/*
 * Controls the player character of an auto-running side-scroller that runs left on its own once
 * started. The public JumpTrue/JumpFalse/AttackTrue/AttackFalse calls only set button flags, and
 * Update turns them into an attack, a jump or down-attack, or a block when both buttons arrive
 * within 0.1 s. FixedUpdate keeps the running speed near -1.4 on Ground and handles traps, block
 * braking and the slow victory walk, while the collision callbacks keep the grounded and moveable
 * flags current. Enemy hits come in through OnTriggerEnter2D and a short coroutine that tries
 * deflect, dodge, block or invulnerability in that order, and otherwise knocks back and damages.
 * Damage can lead to Die, then Revive, and finally Restart; skill values, sounds, popups and
 * cross-object flags all live on the shared GameControl.control instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Hrac : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Awake from skill 3. Damage lowers it by the stored hit damage and calls Die
    /// at 0 or less; AddHealth raises it by one.
    /// </summary>
    public int health = 2;
    public Health healthBar;
    /// <summary>
    /// Cached in Awake; every sound, skill value, text popup and cross-object flag below is read or
    /// written through it.
    /// </summary>
    GameControl gc;
    public bool grounded = true;
    public Rigidbody2D rb;
    Animator animace;
    public bool jumping = false;
    public bool attacking;
    /// <summary>
    /// False while pressed against a Hero, Prekazka or Animal that is not inPlayerBack; it gates
    /// normal running, the attack lunge and the trapped velocity.
    /// </summary>
    bool moveable = true;
    bool attack;
    /// <summary>
    /// Flipped on each attack and each ground jump to choose the animation side; when false, an
    /// attack also shows clawLeft.
    /// </summary>
    bool attackRorL = true;
    bool attackButton;
    bool jumpButton;
    /// <summary>
    /// Set by Attack and cleared by AttackStop 0.3 s later, so only one swing runs at a time.
    /// </summary>
    bool attackingOnce;
    public bool defending;
    /// <summary>
    /// True during a down-attack; FixedUpdate ends it once attackDownCD has counted 0.4 s.
    /// </summary>
    bool attackingDownOnce;
    float attackDownCD = 0.4f;
    bool jump;
    bool forcefullyHit;
    public bool dead;
    /// <summary>
    /// Set by knockback and cleared only on landing on Ground; while set, attack, jump and normal
    /// running are held off.
    /// </summary>
    bool rangedHit;
    public bool trapped;
    /// <summary>
    /// Rearmed whenever the player is not trapped, so the trap popup appears once per trap.
    /// </summary>
    bool trappedOnce;
    /// <summary>
    /// Used as the body's velocity on each step while trapped and free to move; (0, 0) by default.
    /// </summary>
    public Vector2 trappedVelocity = new Vector2(0, 0);
    public string trapText = "Trapped";
    public Color trapColor = new Color(1f, 0.0f, 0.0f, 1f);
    /// <summary>
    /// Restarted at 0.1 by every press. Update reads its sign to tell a two-button block from a
    /// single attack or jump.
    /// </summary>
    float buttonCD;
    /// <summary>
    /// How long a block lasts after both buttons are released; reset to 0.2 when the block ends.
    /// </summary>
    float defenseCD = 0.2f;
    float runningDustCD = 1f;
    float jumpDelay = 0.2f;
    int hitPowerX;
    int hitPowerY;
    public Animator hungerUI, hungerUIEffects;
    public int hungerJump = 1, hungerAttack = 1;
    /// <summary>
    /// Stays true until a hit lands during a trap. While true, a trapped physics step stops after
    /// pinning the body.
    /// </summary>
    bool forcePass = true;
    public GameObject prefabBlood;
    public GameObject utok;
    public GameObject utokUp;
    public GameObject utokDown;
    public GameObject smoke;
    public float attackCD = 0.5f;
    float attackDelay;
    private int damage = 1;
    public GameObject prefabPoof;
    /// <summary>
    /// Makes the victory setup in FixedUpdate run once. TurnAround also reads it to keep turned
    /// true after the victory has begun.
    /// </summary>
    private bool oneVictory = true;
    public GameObject prefabTextCanvasWide;
    public float textCanvasWaitTime = 0.5f;
    public GameObject runningDust;
    public bool invulnerability;
    /// <summary>
    /// Set true only by OnCollisionStay2D with Ground after the start, and cleared on leaving
    /// Ground. It gates all running logic.
    /// </summary>
    bool pohyblivost;
    public bool started = false;
    /// <summary>
    /// Tracks facing while pacing before the start. After victory, a true value makes FixedUpdate
    /// walk the player to the right.
    /// </summary>
    bool turned = false;
    /// <summary>
    /// Reduced by a flat 0.1 per running step rather than by time, so it reaches 0 on the first
    /// step.
    /// </summary>
    float forcefullyhitCD = 0.1f;
    public GameObject clawLeft;
    EnemyUtok eu;
    public bool stunned;
    bool lucky;
    public bool projectileRelfected = true;
    public GameObject ghost;
    public int startingHealth;
    public GameObject circle;
    /// <summary>
    /// StartTriggerDelay(true) always passes this field's current value, so an outside call re-runs
    /// the check against the latest enemy trigger.
    /// </summary>
    public Collider2D coll;
    /// <summary>
    /// Ensures a fall off the level starts only one restart. It also decides whether Restart shows
    /// the unlock screen or reloads.
    /// </summary>
    bool restarted;
    /// <summary>
    /// Recomputed for each hit in TriggerDelay; a glued big fireball sets it, letting the hit
    /// through a block.
    /// </summary>
    bool unblockable;

    void Awake()
    {
        gc = GameControl.control;

        // Only the trap label is localised here; the other texts pick between gc.en and gc.cz
        // where they are set.
        if (gc.cz)
        {
            trapText = "Lapeny";
        }

        rb = GetComponent<Rigidbody2D>();
        animace = GetComponent<Animator>();
        // The first attack is held back for a full attackCD after spawning.
        attackDelay = attackCD;
        // The player starts walking left at 0.8; TurnAround reverses this while the menu is shown.
        rb.velocity = new Vector2(-0.8f, rb.velocity.y);
        // The cast applies before the division, so skillF 35.7 gives 35 / 11 = 3 and health 4; any
        // skillF below 11 gives 1.
        health = 1 + (int)gc.skillsList[3].skillF / 11;
        startingHealth = health;
        // Spawns one wide text canvas without storing it in gc.textCanvas, unlike TextCanvasWide.
        Instantiate(prefabTextCanvasWide, transform.position, transform.rotation);

        // Ghosts are spawned at start in every run except the finale.
        if (!gc.finale)
        {
            Ghosts();
        }
    }

    /// <summary>
    /// With kolik 0 the count comes from gc.ghosts, possibly scaled down; a non-zero kolik replaces
    /// the count outright.
    /// </summary>
    public void Ghosts(int kolik = 0)
    {
        // The scaling applies only while skill 14 is not active and no count was passed.
        if (!gc.skillsList[14].skillActive && kolik == 0)
        {
            if (gc.skillsList[14].skillF >= 1)
            {
                // Keeps (skillF × 0.5 + 50) percent: skillF 40 keeps 70%, so 10 ghosts become 7,
                // and 9 become 6.3, truncated to 6.
                gc.ghosts = (int)(gc.ghosts * ((gc.skillsList[14].skillF * .5f + 50) / 100));
            }
            else
            {
                // Below skillF 1 only 30% remain: 10 ghosts become 3.
                gc.ghosts = (int)(gc.ghosts * 0.3f);
            }
        }

        if (kolik != 0)
        {
            gc.ghosts = kolik;
        }

        // The running total grows by the final count on every call, including calls that pass a
        // count.
        gc.ghostStorage += gc.ghosts;

        for (int i = 0; i < gc.ghosts; i++)
        {
            float radius = 10f;
            // Dropping z and rescaling gives a random direction in the XY plane, so each ghost
            // appears 10 units from the player.
            var v = Random.onUnitSphere;
            v.z = 0;
            v = v.normalized * radius;
            Instantiate(ghost, transform.position + v, Quaternion.identity);
        }
    }

    void Update()
    {
        // A block holds while either button is down. Once both are up it lasts 0.2 s more, then
        // ends.
        if (defending && attackButton == false && jumpButton == false)
        {
            defenseCD -= Time.deltaTime;
            if (defenseCD <= 0)
            {
                defenseCD = 0.2f;
                defending = false;
                animace.SetBool("Defend", false);
            }
        }
        else if (attack == true || jump == true || attackButton == true || jumpButton == true)
        {
            // Holding both buttons while this is still non-negative starts a block. A lone attack
            // or jump waits until it goes negative, which gives the second button 0.1 s to arrive.
            buttonCD -= Time.deltaTime;

            if (dead == false && attackButton == true && jumpButton == true && buttonCD >= 0)
            {
                animace.SetBool("Defend", true);
                defending = true;
            }
            else if (attack == true && dead == false && defending == false && buttonCD < 0)
            {
                // A stunned or knocked-back player drops the queued attack rather than keeping it.
                // The return also skips the jump check for this frame.
                if (stunned == true || forcefullyHit == true || rangedHit == true)
                {
                    AttackFalse();
                    attack = false;
                    return;
                }
                Attack();
            }
            else if (jump == true && dead == false && defending == false && buttonCD < 0)
            {
                // Trapped or knocked-back players lose the queued jump the same way.
                if (trapped == true || forcefullyHit == true || rangedHit == true)
                {
                    JumpFalse();
                    jump = false;
                    return;
                }
                Jump();
            }
        }
    }

    void FixedUpdate()
    {
        // Nothing here runs before Started, so the menu walk is left to TurnAround's velocity.
        if (started == true)
        {
            if(gc.victory == true)
            {
                if (oneVictory == true)
                {
                    // Runs once: it hides every child named Hideable, schedules TurnAround after
                    // 2.75 s and fires the Victory trigger.
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        if (transform.GetChild(i).gameObject.name == "Hideable")
                        {
                            transform.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                    oneVictory = false;
                    Invoke("TurnAround", 2.75f);
                    animace.SetTrigger("Victory");
                }

                // Before the turn, leftward speed eases toward 0 by 0.01 per step and any
                // rightward speed is zeroed. After TurnAround sets turned, speed climbs by 0.05
                // per step to about 1 rightward.
                if (rb.velocity.x < 1 && turned == true)
                {
                    rb.velocity = new Vector2(rb.velocity.x + 0.05f, rb.velocity.y);
                }
                else if (rb.velocity.x < 0 && turned == false)
                {
                    rb.velocity = new Vector2(rb.velocity.x + 0.01f, rb.velocity.y);
                }
                else if (rb.velocity.x > 0 && turned == false)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }

                // Animation speed follows horizontal speed: at -1.4 it is 1.4 × 0.7 + 0.5 = 1.48,
                // and standing still gives 0.5.
                animace.speed = Mathf.Abs(rb.velocity.x) * 0.7f + 0.5f;
            }
            else
            {
                // A fall below y -5 counts as a loss once. restarted is set before Restart runs 4
                // s later, so that call skips the unlock screen and saves and reloads at once.
                if (transform.position.y < -5f && restarted == false)
                {
                    gc.win = false;
                    restarted = true;
                    gc.hudba.TurnOff();
                    gc.sourceSound.PlayOneShot(gc.sounds[2], 0.2f * gc.soundsVol);
                    Invoke("Restart", 4f);
                }

                // Any downward motion hides the upward hitbox. Below -1 the fall animation
                // replaces the jump one, except during a down-attack.
                if (rb.velocity.y < 0)
                {
                    utokUp.SetActive(false);
                    if (rb.velocity.y < -1 && attackingDownOnce == false)
                    {
                        animace.SetBool("Jump", false);
                        animace.SetBool("Fall", true);
                    }
                }

                // During an attack the animator runs at normal speed, whatever the running speed.
                if (attacking == false)
                {
                    animace.speed = Mathf.Abs(rb.velocity.x) * 0.7f + 0.5f;
                }
                else
                {
                    animace.speed = 1f;
                }

                // Inside FixedUpdate, Time.deltaTime is the fixed step, so these cooldowns count
                // physics seconds. jumpDelay only counts down while grounded.
                attackDelay -= Time.deltaTime;

                if (grounded == true)
                {
                    jumpDelay -= Time.deltaTime;
                }

                // After 0.4 s the down-attack ends: its hitbox goes off, the fall animation
                // returns and gc.onlyOneOnHit is cleared.
                if (attackingDownOnce == true)
                {
                    attackDownCD -= Time.deltaTime;
                    if (attackDownCD <= 0)
                    {
                        attackDownCD = 0.4f;
                        attackingDownOnce = false;
                        utokDown.SetActive(false);
                        animace.SetBool("Fall", true);
                        jumping = false;
                        gc.onlyOneOnHit = false;
                    }
                }

                if (pohyblivost == true)
                {
                    // While trapped the body is pinned at trappedVelocity, or stopped when blocked
                    // by something in front.
                    if (trapped == true)
                    {
                        if (moveable == true)
                        {
                            rb.velocity = trappedVelocity;
                        }
                        else
                        {
                            rb.velocity = new Vector2(0, 0);
                        }
                        if (trappedOnce == true)
                        {
                            rb.velocity = new Vector2(0, 0);
                            rb.mass = 1f;
                            trappedOnce = false;
                            animace.SetBool("Hit", false);
                            TextCanvasWide();
                            gc.textCanvas.GetComponentInChildren<Text>().color = trapColor;
                            gc.textCanvas.GetComponentInChildren<Text>().text = trapText;
                        }
                        // Until a hit arrives, a trapped step ends here. Once one arrives,
                        // forcePass stays false for the rest of the trap, so every later step
                        // continues below.
                        if (forcefullyHit == true || rangedHit == true || forcePass == false)
                        {
                            forcePass = false;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        forcePass = true;
                        trappedOnce = true;
                    }

                    // && binds tighter than ||, so this means dead, or blocking while already
                    // stopped horizontally.
                    if (dead == true || defending == true && rb.velocity.x == 0)
                    {
                        rb.velocity = new Vector2(0, rb.velocity.y);
                    }
                    else if (defending == true && rb.velocity.x < 0)
                    {
                        // A block brakes by 0.05 per step toward 0 and clamps at 0 instead of
                        // overshooting; from -1.4 it stops after about 28 steps.
                        rb.velocity = new Vector2(rb.velocity.x + 0.05f, rb.velocity.y);
                        if (rb.velocity.x >= 0)
                        {
                            rb.velocity = new Vector2(0, rb.velocity.y);
                        }
                    }
                    else if (defending == true && rb.velocity.x > 0)
                    {
                        rb.velocity = new Vector2(rb.velocity.x - 0.05f, rb.velocity.y);
                        if (rb.velocity.x <= 0)
                        {
                            rb.velocity = new Vector2(0, rb.velocity.y);
                        }
                    }
                    else if (jumping == false && moveable == true && attacking == false && rangedHit == false && gc.fadeStop == false)
                    {
                        // A trapped player reaches this only with forcePass false, after a hit;
                        // normal running then overrides the trap velocity set above.
                        if (trapped == false || forcePass == false)
                        {
                            animace.SetBool("Hit", false);
                            animace.SetBool("Grounded", true);

                            // OnCollisionStay2D sets this to 0 while something blocks the player;
                            // running sets it back to 1.
                            gc.rychlost = 1f;

                            // Subtracting a flat 0.1 gives 0.1 - 0.1 = 0 on the first running
                            // step, so forcefullyHit clears as soon as normal running resumes.
                            forcefullyhitCD -= 0.1f;
                            if (forcefullyhitCD <= 0)
                            {
                                forcefullyhitCD = 0.1f;
                                forcefullyHit = false;
                            }

                            // Restores the mass of 5 that ground jumps and knockback set.
                            rb.mass = 1f;

                            runningDustCD -= Time.deltaTime;
                            // Speed is steered toward -1.4: 0.08 is taken away above it and 0.1
                            // added below it. From standing it reaches about -1.44 in 18 steps,
                            // then swings around -1.4.
                            if (rb.velocity.x > -1.4f)
                            {
                                rb.velocity = new Vector2(rb.velocity.x - 0.08f, rb.velocity.y);
                            }
                            else if (rb.velocity.x < -1.4f)
                            {
                                rb.velocity = new Vector2(rb.velocity.x + 0.1f, rb.velocity.y);
                            }

                            // Running faster than 1.2 leftward drops dust every 0.4 s, 0.4 below
                            // the player and 1 further back in z.
                            if (rb.velocity.x < -1.2f && runningDustCD <= 0)
                            {
                                runningDustCD = 0.4f;
                                GameObject go = Instantiate(runningDust, transform.position, transform.rotation);
                                go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y - 0.4f, go.transform.position.z + 1f);
                            }
                        }
                    }
                }
            }
        }
    }

    public void JumpTrue()
    {
        // None of the four button entry points react before Started. A press sets the held flag
        // and a queued request, and restarts buttonCD at 0.1 s.
        if (started == true)
        {
            jumpButton = true;
            jump = true;
            buttonCD = 0.1f;
        }
    }

    public void JumpFalse()
    {
        if (started == true)
        {
            jumpButton = false;
            // Release clears only the held flag, so a quick tap still fires once buttonCD runs
            // out. The queued jump is dropped only when the release comes during a block.
            if (defending == true)
            {
                jump = false;
            }
        }
    }

    public void AttackTrue()
    {
        if (started == true)
        {
            attackButton = true;
            attack = true;
            buttonCD = 0.1f;
        }
    }

    /// <summary>
    /// Same rule as JumpFalse: a released tap still attacks unless the player is blocking.
    /// </summary>
    public void AttackFalse()
    {
        if (started == true)
        {
            attackButton = false;
            if (defending == true)
            {
                attack = false;
            }
        }
    }

    void Attack()
    {
        // attackDelay (attackCD, 0.5 s by default) and attackingOnce hold back a new swing. A
        // failed check leaves attack set, so Update retries it each frame until it can fire.
        if (attackingOnce == false && attackDelay <= 0f && forcefullyHit == false && rangedHit == false)
        {
            gc.sourceSound.PlayOneShot(gc.sounds[7], gc.soundsVol);
            // Cleared here as on each jump, down-attack and damage.
            gc.onlyOneOnHit = false;
            attack = false;
            Poof();
            attackDelay = attackCD;
            // Sides alternate. The first attack flips attackRorL from true to false, so it uses
            // the left side and shows clawLeft, which ClawStop hides 0.2 s later.
            attackRorL = !attackRorL;
            if (attackRorL == true)
            {
                animace.SetBool("AttackRorL", true);
            }
            else
            {
                animace.SetBool("AttackRorL", false);
                clawLeft.SetActive(true);
            }
            animace.SetTrigger("Attack");
            utok.SetActive(true);
            // Unless trapped, a swing made in the air or while free to move sets velocity to
            // (-1.3, 0), which also cancels vertical speed.
            if (jumping == true && attackingOnce == false && trapped == false)
            {
                rb.velocity = new Vector2(-1.3f, 0);
            }
            else if (moveable == true && attackingOnce == false && trapped == false)
            {
                rb.velocity = new Vector2(-1.3f, 0);
            }
            jumping = false;
            attacking = true;
            attackingOnce = true;
            // The main hitbox stays on for 0.3 s, and AttackStop then ends the attacking state.
            Invoke("ClawStop", 0.2f);
            Invoke("AttackStop", 0.3f);
        }
    }

    void Jump()
    {
        if (trapped == false && forcefullyHit == false && rangedHit == false && attacking == false)
        {
            jump = false;
            // A second press in the air, with vertical speed between -3.2 and 3, becomes a
            // down-attack. The body is stopped, sent left at 1 and pushed down by -500 while
            // utokDown is active.
            if (attackingDownOnce == false && jumping == true && rb.velocity.y < 3f && rb.velocity.y > -3.2f)
            {
                gc.sourceSound.PlayOneShot(gc.sounds[7], gc.soundsVol);
                Poof();
                utokUp.SetActive(false);
                gc.onlyOneOnHit = false;
                utokDown.SetActive(true);
                animace.SetBool("Fall", false);
                animace.SetBool("Jump", false);
                animace.SetBool("DoubleJump", true);
                animace.SetBool("Grounded", false);
                // The two assignments leave (-1, 0): the first zeroes y and the second keeps that
                // y.
                rb.velocity = new Vector2(0, 0);
                rb.velocity = new Vector2(-1, rb.velocity.y);
                rb.AddForce(new Vector2(0, -500));
                attackingDownOnce = true;
            }
            else if (jumpDelay <= 0f && grounded == true)
            {
                // A ground jump also needs jumpDelay, which restarts at 0.2 s here and counts down
                // only while grounded.
                gc.sourceSound.PlayOneShot(gc.sounds[7], gc.soundsVol);
                grounded = false;
                gc.onlyOneOnHit = false;
                jumpDelay = 0.2f;
                Poof();
                attackRorL = !attackRorL;
                if (attackRorL == true)
                {
                    animace.SetBool("AttackRorL", true);
                }
                else
                {
                    animace.SetBool("AttackRorL", false);
                }
                utokDown.SetActive(false);
                animace.SetBool("DoubleJump", false);
                animace.SetBool("Grounded", false);
                animace.SetBool("Fall", false);
                animace.SetBool("Jump", true);
                utokUp.SetActive(true);
                rb.velocity = new Vector2(0, 0);
                rb.velocity = new Vector2(-1, rb.velocity.y);
                // The upward force of 1500 is applied at mass 5; the running code sets the mass
                // back to 1 after landing.
                rb.mass = 5f;
                rb.AddForce(new Vector2(0, 1500));
                jumping = true;
            }
        }
    }

    void ClawStop()
    {
        clawLeft.SetActive(false);
    }

    /// <summary>
    /// Called 0.5 s after Damage; it ends the grace period and hides the smoke.
    /// </summary>
    void InvulnerabilityStop()
    {
        invulnerability = false;
        smoke.SetActive(false);
    }

    void AttackStop()
    {
        attackingOnce = false;
        attacking = false;
        utok.SetActive(false);
        // TriggerDelay reads this flag. While it is false, arrows and fireballs get ArrowGlue and
        // the deflect attempt is skipped.
        projectileRelfected = false;
    }

    void Poof()
    {
        GameObject go = Instantiate(prefabPoof, transform.position, Quaternion.identity);
        // The puff sits 0.2 to the right, 0.2 below and 1 nearer in z than the player.
        go.transform.position = new Vector3(go.transform.position.x + 0.2f, go.transform.position.y - 0.2f, transform.position.z - 1f);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Landing on Ground resets the jump animation and flags. It also clears rangedHit and sets
        // moveable, so knockback ends only on landing.
        if (coll.gameObject.tag == "Ground" && started == true)
        {
            if (animace != null)
            {
                animace.SetBool("Jump", false);
                animace.SetBool("Hit", false);
                animace.SetBool("Grounded", true);
            }
            grounded = true;

            // Dust marks a landing from a jump, not a step onto Ground while running.
            if (jumping == true)
            {
                GameObject go = Instantiate(runningDust, transform.position, transform.rotation);
                go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y - 0.3f, go.transform.position.z - 1f);
            }

            jumping = false;
            rangedHit = false;
            moveable = true;
        }

        // Falling onto a Hero, Prekazka or Animal shows the grounded animation, but only Prekazka
        // also counts as ground for the next jump.
        if (coll.gameObject.tag == "Hero" || coll.gameObject.tag == "Prekazka" || coll.gameObject.tag == "Animal")
        {
            if (rb.velocity.y < 0 && animace != null)
            {
                animace.SetBool("Jump", false);
                animace.SetBool("Hit", false);
                animace.SetBool("Grounded", true);
            }
        }

        if (coll.gameObject.tag == "Prekazka")
        {
            if (rb.velocity.y < 0)
            {
                grounded = true;
                jumping = false;
            }
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground" && started == true)
        {
            pohyblivost = true;
        }

        if (coll.gameObject.tag == "Hero" || coll.gameObject.tag == "Prekazka" || coll.gameObject.tag == "Animal")
        {
            // Contact with one of these not marked inPlayerBack stops the run: moveable goes false
            // and gc.rychlost to 0 until the contact ends.
            if (coll.gameObject.GetComponent<DamageHandler>().inPlayerBack == false)
            {
                moveable = false;
                gc.rychlost = 0f;
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            pohyblivost = false;
        }

        // A dead player stays unmovable after the blocker leaves.
        if (dead == false)
        {
            if (coll.gameObject.tag == "Hero" || coll.gameObject.tag == "Prekazka" || coll.gameObject.tag == "Animal")
            {
                moveable = true;
            }
        }
    }

    public void TextCanvasWide()
    {
        // Each call makes a new canvas and replaces gc.textCanvas. Callers write text and colour
        // through gc.textCanvas, so it must be called first.
        gc.textCanvas = Instantiate(prefabTextCanvasWide, transform.position, transform.rotation);
    }

    void TextCanvasOnce()
    {
        // Invoked textCanvasWaitTime after a training message so the next one can show.
        // gc.logSpamPrevent is set with it but is not cleared here.
        gc.textCanvasOnce = false;
    }

    /// <summary>
    /// The last EnemyUtok trigger entered is stored in coll and handed to the delayed check, so a
    /// second trigger within the delay does not take the place of the first.
    /// </summary>
    void OnTriggerEnter2D(Collider2D colli)
    {
        if (colli.tag == "EnemyUtok")
        {
            coll = colli;
            StartTriggerDelay();
        }
    }

    public void StartTriggerDelay(bool start = true)
    {
        if (start == true)
        {
            // The coroutine is started by name, which is what lets the false branch stop it with
            // StopCoroutine and the same name.
            StartCoroutine("TriggerDelay", coll);
        }
        else
        {
            StopCoroutine("TriggerDelay");
        }
    }

    IEnumerator TriggerDelay(Collider2D coll)
    {
        // The outcome is deferred to a later frame. A collider destroyed in between compares equal
        // to null under Unity's object equality, and the hit is dropped.
        yield return new WaitForSeconds(0.001f);

        if (coll == null)
        {
            yield break;
        }

        // Checks run in a fixed order, and each success ends the coroutine: deflect, dodge, then
        // block or invulnerability, and only then damage. Nothing happens after victory.
        if (coll.tag == "EnemyUtok" && !gc.victory)
        {
            unblockable = false;

            // The deflect path applies only to colliders on layer 15.
            if (coll.gameObject.layer == 15)
            {
                // An arrow that is still casting is ignored outright.
                if (coll.GetComponent<EffectArrow>() != null && coll.GetComponent<EffectArrow>().casting == true)
                {
                    yield break;
                }
                if (coll.gameObject.name == "Arrow(Clone)" || coll.gameObject.name == "Fireball(Clone)" || coll.gameObject.name == "FireballBig(Clone)")
                {
                    // With projectileRelfected false, an unreflected arrow or fireball is glued
                    // and the check goes on. One already reflected ends the check.
                    if (projectileRelfected == false)
                    {
                        if (coll.gameObject.GetComponent<EffectArrow>().reflected == true)
                        {
                            yield break;
                        }
                        coll.gameObject.GetComponent<EffectArrow>().ArrowGlue();

                        if(coll.gameObject.name == "FireballBig(Clone)")
                        {
                            // Only a glued big fireball becomes unblockable, which lets it through
                            // a block further down.
                            unblockable = true;
                        }
                    }
                }
                if (coll.gameObject.name == "Spear")
                {
                    // A spear not yet reflected is switched with SpearLike.
                    if (coll.gameObject.GetComponent<Damage>().reflected == false)
                    {
                        coll.gameObject.GetComponent<Damage>().SpearLike();
                    }
                }
                // The deflect attempt uses up projectileRelfected, so no further projectile gets
                // one until the flag is true again. FireballBig is not among the names below and
                // is never deflected.
                if (gc.skillsList[6].skillActive == true && projectileRelfected == true)
                {
                    projectileRelfected = false;
                    if (coll.gameObject.name == "Arrow(Clone)" || coll.gameObject.name == "Magic(Clone)" || coll.gameObject.name == "Fireball(Clone)" || coll.gameObject.name == "Spear")
                    {
                        int random = Random.Range(1, 101);
                        // Training roll: skillF 20 gives (100 - 20) / 4 + 1 = 21, so random 1 to
                        // 20 raises the skill, a 20% chance. Upgraded skills never train, and
                        // logSpamPrevent blocks the roll.
                        if (gc.skillsList[6].skillUpgrade == false && ((100 - gc.skillsList[6].skillF) / 4) + 1 > random && gc.logSpamPrevent == false)
                        {
                            gc.TrainingTable(gc.skillsList[6].skillF);
                            gc.SkillAdds(6, gc.randomfortraining);

                            // Only one training message shows at a time; textCanvasOnce is cleared
                            // after textCanvasWaitTime.
                            if (gc.textCanvasOnce == false)
                            {
                                gc.logSpamPrevent = true;
                                gc.textCanvasOnce = true;
                                gc.TextCanvas();
                                gc.textCanvas.transform.SetParent(gc.log.transform, false);
                                if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Deflect</color> has increased by " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nIt is now " + Mathf.Round(gc.skillsList[6].skillF * 10) / 10 + "<b>%</b>"; }
                                else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Odklonit</color> se zvysil o " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nA je " + Mathf.Round(gc.skillsList[6].skillF * 10) / 10 + "<b>%</b>"; }
                                Invoke("TextCanvasOnce", textCanvasWaitTime);
                            }
                        }

                        // Deflect thresholds on skillF: arrows at any value, magic and fireball
                        // from 60 only while not upgraded, and spears from 30 while not upgraded
                        // or from 40 in any case.
                        if ((gc.skillsList[6].skillF >= 0 && coll.gameObject.name == "Arrow(Clone)") || (gc.skillsList[6].skillF >= 60 && (coll.gameObject.name == "Magic(Clone)" || coll.gameObject.name == "Fireball(Clone)") && !gc.skillsList[6].skillUpgrade) || ((gc.skillsList[6].skillF >= 30 && coll.gameObject.name == "Spear") && !gc.skillsList[6].skillUpgrade) || (gc.skillsList[6].skillF >= 40 && coll.gameObject.name == "Spear"))
                        {
                            gc.sourceSound.PlayOneShot(gc.sounds[10], 0.5f * gc.soundsVol);
                            TextCanvasWide();
                            gc.textCanvas.GetComponentInChildren<Text>().color = new Color(1f, 1f, 0.72f, 1f);
                            gc.skillsList[6].used++;
                            
                            // The prefix is added only when the player was blocking, and that case
                            // also counts a block use and costs hunger.
                            string pridej = string.Empty;

                            if (defending == true)
                            {
                                pridej = "Block\n";
                                if (gc.cz)
                                {
                                    pridej = "Blokem\n";
                                }
                                gc.skillsList[8].used++;
                                BlockHungerAdds();
                            }

                            if (coll.gameObject.name == "Spear")
                            {
                                // A deflected spear is handed to its parent DamageHandler, flagged
                                // and passed to ReflectedSpear.
                                coll.GetComponentInParent<DamageHandler>().spearhit = true;
                                coll.GetComponentInParent<DamageHandler>().ReflectedSpear();
                                if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = pridej + "Broken"; }
                                else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = pridej + "Zlomeno"; }
                            }
                            else if (coll.gameObject.name == "Arrow(Clone)")
                            {
                                // Reports achievement progress at 100 when an arrow is deflected;
                                // the callback ignores the result.
                                Social.ReportProgress("ACHIEVEMENT_ID_1", 100, (bool success) => { });
                                if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = pridej + "Deflected"; }
                                else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = pridej + "Odrazeno"; }
                            }
                            else
                            {
                                if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = pridej + "Reflected"; }
                                else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = pridej + "Otoceno"; }
                            }
                            // A deflect ends the hit: no dodge roll, no block and no damage.
                            yield break;
                        }
                    }
                }
            }
            if (gc.skillsList[1].skillActive == true)
            {
                int random = Random.Range(1, 101);
                // Training roll for the skill shown as Dodge: skillF 40 gives (60 / 6) + 1 = 11, a
                // 10% chance.
                if (gc.skillsList[1].skillUpgrade == false && ((100 - gc.skillsList[1].skillF) / 6) + 1 > random && gc.logSpamPrevent == false)
                {
                    gc.TrainingTable(gc.skillsList[1].skillF);
                    gc.SkillAdds(1, gc.randomfortraining);

                    if (gc.textCanvasOnce == false)
                    {
                        gc.logSpamPrevent = true;
                        gc.textCanvasOnce = true;
                        gc.TextCanvas();
                        gc.textCanvas.transform.SetParent(gc.log.transform, false);
                        if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Dodge</color> has increased by " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nIt is now " + Mathf.Round(gc.skillsList[1].skillF * 10) / 10 + "<b>%</b>"; }
                        else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Uhnout</color> se zvysilo o " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nA je " + Mathf.Round(gc.skillsList[1].skillF * 10) / 10 + "<b>%</b>"; }
                        Invoke("TextCanvasOnce", textCanvasWaitTime);
                    }
                }
                // The dodge chance is skillF / 2 percent, so skillF 40 dodges when random is 20 or
                // less.
                random = Random.Range(1, 101);

                // After a failed dodge roll with skill 11 active, gc.Lucky() runs. With skill 11's
                // skillF as a percent chance, the dodge is rolled once more; lucky only marks that
                // this reroll won, for the label.
                if (gc.skillsList[11].skillActive == true && gc.skillsList[1].skillF / 2 < random)
                {
                    gc.Lucky();
                    int luckrnd = Random.Range(1, 101);
                    if (gc.skillsList[11].skillF >= luckrnd)
                    {
                        random = Random.Range(1, 101);
                        if (gc.skillsList[1].skillF / 2 >= random)
                        {
                            lucky = true;
                        }
                    }
                }

                // random may now hold the reroll, so a lucky success passes this check.
                if (gc.skillsList[1].skillF / 2 >= random)
                {                    
                    Social.ReportProgress("ACHIEVEMENT_ID_2", 100, (bool success) => { });
                    gc.sourceSound.PlayOneShot(gc.sounds[10], 0.5f * gc.soundsVol);
                    TextCanvasWide();
                    if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "Dodged"; }
                    else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "Uhnuto"; }
                    gc.skillsList[1].used++;

                    if (lucky == true)
                    {
                        lucky = false;
                        if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "Lucky " + gc.textCanvas.GetComponentInChildren<Text>().text; }
                        else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "Stastne " + gc.textCanvas.GetComponentInChildren<Text>().text; }
                        gc.textCanvas.GetComponentInChildren<Text>().color = new Color(1f, 0f, 0.6f, 1f);
                    }
                    yield break;
                }
            }
            // A block needs defending and not unblockable. Invulnerability alone swallows the hit
            // with no popup, hunger cost or training.
            if ((defending == true && unblockable == false) || invulnerability == true)
            {
                if (defending == true)
                {
                    gc.sourceSound.PlayOneShot(gc.sounds[9], 0.7f * gc.soundsVol);
                    TextCanvasWide();
                    gc.textCanvas.GetComponentInChildren<Text>().color = new Color(0f, 0.65f, 1f, 1f);
                    if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "Blocked"; }
                    else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "Zablokovano"; }
                    gc.skillsList[8].used++;
                    BlockHungerAdds();

                    if (gc.skillsList[8].skillActive == true)
                    {
                        int random = Random.Range(1, 101);
                        // Block training bound is (100 - skillF) / 3 + 1: skillF 40 gives 21, a
                        // 20% chance.
                        if (gc.skillsList[8].skillUpgrade == false && ((100 - gc.skillsList[8].skillF) / 3) + 1 > random && gc.logSpamPrevent == false)
                        {
                            gc.TrainingTable(gc.skillsList[8].skillF);
                            gc.SkillAdds(8, gc.randomfortraining);

                            if (gc.textCanvasOnce == false)
                            {
                                gc.logSpamPrevent = true;
                                gc.textCanvasOnce = true;
                                gc.TextCanvas();
                                gc.textCanvas.transform.SetParent(gc.log.transform, false);
                                if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Block</color> has increased by " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nIt is now " + Mathf.Round(gc.skillsList[8].skillF * 10) / 10 + "<b>%</b>"; }
                                else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Obrana</color> se zvysila o " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nA je " + Mathf.Round(gc.skillsList[8].skillF * 10) / 10 + "<b>%</b>"; }
                                Invoke("TextCanvasOnce", textCanvasWaitTime);
                            }
                        }
                    }
                }
            }
            else
            {
                // Unblocked hit: the Hit animation plays and all three attack hitboxes go off
                // before damage is applied.
                animace.SetBool("Hit", true);
                utok.SetActive(false);
                utokUp.SetActive(false);
                utokDown.SetActive(false);
                // Damage and hit powers come from the collider's Damage component and stay in the
                // fields for Damage() to use.
                damage = coll.GetComponent<Damage>().damage;
                Damage enemyUtok = coll.gameObject.GetComponent<Damage>();
                if (enemyUtok != null)
                {
                    hitPowerX = coll.gameObject.GetComponent<Damage>().hitPowerX;
                    hitPowerY = coll.gameObject.GetComponent<Damage>().hitPowerY;
                }
                // Knockback happens only when not blocking or the hit is unblockable, and only if
                // the two powers do not sum to 0. It zeroes velocity, sets mass 5 and pushes by
                // (hitPowerX, hitPowerY).
                if (defending == false || unblockable == true)
                {
                    if ((hitPowerX + hitPowerY) != 0)
                    {
                        // gc.spawnNow is set only for hits from colliders off layer 15.
                        if (coll.gameObject.layer != 15)
                        {
                            gc.spawnNow = true;
                        }
                        // These flags hold off attack, jump and normal running until landing and
                        // the next running step.
                        rangedHit = true;
                        forcefullyHit = true;
                        rb.velocity = new Vector2(0, 0);
                        rb.mass = 5f;
                        rb.AddForce(new Vector2(hitPowerX, hitPowerY));
                    }
                }
                // A blocked unblockable hit still damages and also shows its own popup.
                if (unblockable == true && defending == true)
                {
                    unblockable = false;
                    TextCanvasWide();
                    if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "Unblockable"; }
                    else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "Neblokovatelne"; }
                    gc.textCanvas.GetComponentInChildren<Text>().color = new Color(0.5f, 0.24f, 0.5f, 1f);
                }
                // An EnemyUtok parent may supply an effect prefab, which is attached to the player
                // just in front of it in z.
                eu = coll.gameObject.GetComponentInParent<EnemyUtok>();
                if (eu != null && eu.prefabEffect != null)
                {
                    GameObject go = Instantiate(eu.prefabEffect, transform.position, transform.rotation);
                    go.transform.SetParent(transform);
                    go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.6f);
                }
                Damage();
            }
        }
    }

    void BlockHungerAdds()
    {
        // Each block adds to gc.hungerMin, scaled by 1 + hungerMax / 100. Not upgraded: skillF 60
        // and up costs nothing, 30 up costs 1, 1 up costs 3, below that 5. Upgraded: 40 up costs
        // 1, 15 up costs 3, below that 5.
        if (gc.skillsList[8].skillF >= 60 && gc.skillsList[8].skillUpgrade == false)
        {
            //nepridat
        }
        else if ((gc.skillsList[8].skillF >= 30 && gc.skillsList[8].skillUpgrade == false || gc.skillsList[8].skillF >= 40))
        {
            // Example: hungerMax 100 doubles each cost, so skillF 20 without the upgrade adds 3 ×
            // 2 = 6.
            gc.hungerMin += 1f * (1f + gc.hungerMax / 100);
        }
        else if ((gc.skillsList[8].skillF >= 1 && gc.skillsList[8].skillUpgrade == false) || gc.skillsList[8].skillF >= 15)
        {
            gc.hungerMin += 3f * (1f + gc.hungerMax / 100);
        }
        else
        {
            gc.hungerMin += 5f * (1f + gc.hungerMax / 100);
        }

        // Reaching hungerMax ends the block and kills the player.
        if (gc.hungerMin >= gc.hungerMax)
        {
            defending = false;
            animace.SetBool("Defend", false);
            Die();
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        // Before Started, leaving a Menu trigger turns the player around, so the character paces
        // back and forth.
        if (coll.tag == "Menu" && started != true)
        {
            TurnAround();
        }
    }

    public void TurnAround()
    {
        // Mirrors the sprite by negating scale x, and the circle object too when one is set.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;

        if (circle != null)
        {
            Vector3 theScale2 = circle.transform.localScale;
            theScale2.x *= -1;
            circle.transform.localScale = theScale2;
        }

        // Before the start, each turn also switches the walking velocity between -0.8 and 0.8, and
        // turned records the direction.
        if (started == false)
        {
            if (turned == false)
            {
                turned = true;
                rb.velocity = new Vector2(0.8f, rb.velocity.y);
            }
            else
            {
                turned = false;
                rb.velocity = new Vector2(-0.8f, rb.velocity.y);
            }
        }
        // Once victory has begun, any turn leaves turned true, which the victory walk reads as
        // heading right.
        if (oneVictory == false)
        {
            turned = true;
        }
    }

    public void Started()
    {
        // Renown is reset for the run. started is set before the TurnAround below, so that call
        // only flips the sprite back to face left and leaves the velocity alone.
        gc.renown = 0;
        started = true;
        if (turned == true)
        {
            turned = false;
            TurnAround();
        }
    }

    public void Damage()
    {
        // Sound, UI hit effects and heart removal all use the damage stored by the last hit, which
        // starts at 1 for calls made without one.
        gc.sourceSound.PlayOneShot(gc.sounds[4], 0.9f * gc.soundsVol);
        gc.onlyOneOnHit = false;
        smoke.SetActive(true);
        hungerUI.SetTrigger("Hit");
        hungerUIEffects.SetTrigger("Hit");
        health -= damage;
        healthBar.DestroyHeart(damage);

        if (prefabBlood != null)
        {
            GameObject go = Instantiate(prefabBlood, transform.position, transform.rotation);
            go.transform.SetParent(transform);
            // Blood is parented to the player at z -9.5, or -0.5 when this hit is fatal.
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -9.5f);
            if (health <= 0)
            {
                go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -0.5f);
            }
        }

        // Every hit grants 0.5 s of invulnerability, shown by smoke, and TriggerDelay ignores hits
        // while it lasts.
        invulnerability = true;
        Invoke("InvulnerabilityStop", 0.5f);

        if (health <= 0)
        {
            Die();
        }
    }

    public void AddHealth()
    {
        // Revive relies on this single heart to bring the player back.
        health++;
        healthBar.AddHeart();
    }
    public void Die()
    {
        dead = true;
        // Children named Hideable are hidden, and the player moves to layer 11 and stops before
        // Revive decides between revival and defeat.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.name == "Hideable")
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        gameObject.layer = 11;
        animace.SetBool("Revived", false);
        animace.SetBool("Dead", true);
        rb.velocity = new Vector2(0, 0);
        gc.hudba.TurnOff();
        gc.sourceSound.PlayOneShot(gc.sounds[2], 0.2f * gc.soundsVol);
        // Revive waits and decides on its own, so the death animation and sound play first.
        StartCoroutine(Revive());
    }

    IEnumerator Revive()
    {
        int random;

        // The revive training roll happens at death, before the wait: skillF 20 gives (80 / 4) + 1
        // = 21, a 20% chance.
        if (gc.skillsList[13].skillActive == true)
        {
            random = Random.Range(1, 101);
            if (gc.skillsList[13].skillUpgrade == false && ((100 - gc.skillsList[13].skillF) / 4) + 1 > random && gc.logSpamPrevent == false)
            {
                gc.TrainingTable(gc.skillsList[13].skillF);
                gc.SkillAdds(13, gc.randomfortraining);

                if (gc.textCanvasOnce == false)
                {
                    gc.logSpamPrevent = true;
                    gc.textCanvasOnce = true;
                    gc.TextCanvas();
                    gc.textCanvas.transform.SetParent(gc.log.transform, false);
                    if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Revive</color> has increased by " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nIt is now " + Mathf.Round(gc.skillsList[13].skillF * 10) / 10 + "<b>%</b>"; }
                    else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "<color=#ff9900>Oziveni</color> se zvysilo o " + Mathf.Round(gc.randomfortraining * 10) / 10 + "<b>%</b>\nA je " + Mathf.Round(gc.skillsList[13].skillF * 10) / 10 + "<b>%</b>"; }
                    Invoke("TextCanvasOnce", textCanvasWaitTime);
                }
            }
        }

        yield return new WaitForSeconds(4f);

        // A revival is possible only while gc.revived is false. The chance is skillF × 0.5 + 50
        // percent, so skillF 20 revives on random 60 or less.
        if (gc.skillsList[13].skillActive == true && gc.revived == false)
        {
            float revive = gc.skillsList[13].skillF * .5f + 50;
            random = Random.Range(1, 101);
            // Same lucky reroll as the dodge: one more try after a failed roll, with skill 11's
            // skillF as the chance.
            if (gc.skillsList[11].skillActive == true && revive < random)
            {
                gc.Lucky();
                int luckrnd = Random.Range(1, 101);
                if (gc.skillsList[11].skillF >= luckrnd)
                {
                    random = Random.Range(1, 101);
                    if (revive >= random)
                    {
                        lucky = true;
                    }
                }
            }

            if (revive >= random)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_3", 100, (bool success) => { });
                gc.revived = true;
                gc.sourceSound.PlayOneShot(gc.sounds[11], 0.7f * gc.soundsVol);
                TextCanvasWide();
                if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "Revived"; }
                else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "Oziven"; }
                gc.textCanvas.GetComponentInChildren<Text>().color = new Color(1f, 0.6431373f, 0f, 1f);
                gc.skillsList[13].used++;

                if (lucky == true)
                {
                    lucky = false;
                    if (gc.en) { gc.textCanvas.GetComponentInChildren<Text>().text = "Lucky " + gc.textCanvas.GetComponentInChildren<Text>().text; }
                    else if (gc.cz) { gc.textCanvas.GetComponentInChildren<Text>().text = "Stastne " + gc.textCanvas.GetComponentInChildren<Text>().text; }
                    gc.textCanvas.GetComponentInChildren<Text>().color = new Color(1f, 0f, 0.6f, 1f);
                }
                
                // Back to playing: one heart, Hideable children shown again, layer 9, the Revived
                // animation and a poof.
                AddHealth();
                dead = false;
                hungerUI.SetBool("Dead", false);
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).gameObject.name == "Hideable")
                    {
                        transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
                gameObject.layer = 9;
                animace.SetBool("Dead", false);
                animace.SetBool("Revived", true);
                Instantiate(gc.poof, transform.position, transform.rotation);
                yield break;
            }
        }

        // Best renown and ghost counts are kept before the defeat screen.
        if (gc.renown > gc.maxRenown)
        {
            gc.maxRenown = gc.renown;
        }
        if (gc.ghosts > gc.ghostsMax)
        {
            gc.ghostsMax = gc.ghosts;
        }

        // The defeat panel shows, and Restart's first call shows the unlock screen; its button
        // calls Restart again to save and reload the scene.
        gc.win = false;
        Defeated();

        Restart();
    }

    /// <summary>
    /// The victory panel is reused: the firework is hidden, its parent shown and the title set to
    /// the defeat word in grey.
    /// </summary>
    void Defeated()
    {
        gc.victoryFirework.SetActive(false);
        gc.victoryFirework.transform.parent.gameObject.SetActive(true);
        if (gc.en) { gc.victoryText.text = "Defeated"; }
        else if (gc.cz) { gc.victoryText.text = "Porazen"; }
        gc.victoryText.color = new Color(0.7f, 0.7f, 0.7f, 1f);
    }

    /// <summary>
    /// While restarted is false, the first call shows the next unlock batch and advances
    /// heroesUnlockCap. Any later call, or a cap past 10, saves and reloads the scene.
    /// </summary>
    public void Restart()
    {
        if (restarted == false && gc.heroesUnlockCap <= 10)
        {
            restarted = true;
            // Shows the unlocker panel. PreventDoubleClick enables its Button only after 1 s.
            gc.heroesUnlocker.parent.gameObject.SetActive(true);
            StartCoroutine(PreventDoubleClick(1f));

            // Each cap value from 1 to 10 adds a fixed batch of cards and raises the matching
            // unlock counters. The English and Czech branches use the same sprite indices and
            // padding, and with neither language set no cards appear, though the cap still
            // advances.
            if (gc.en)
            {
                if (gc.heroesUnlockCap == 1)
                {
                    HeroesUnlocking(1, "Mace");
                    HeroesUnlocking(7, "Light Armor");
                    HeroesUnlocking(20, "Sword", -65);
                    HeroesUnlocking(8, "Heavy Armor");
                    gc.heroesT1Unlocked += 2;
                }
                else if (gc.heroesUnlockCap == 2)
                {
                    HeroesUnlocking(31, "Axe", -60);
                    HeroesUnlocking(19, "Trap");
                    HeroesUnlocking(5, "Bow");
                    HeroesUnlocking(21, "Scimitar");
                    gc.heroesT1Unlocked += 3;
                }
                else if (gc.heroesUnlockCap == 3)
                {
                    HeroesUnlocking(4, "Spear", -70);
                    HeroesUnlocking(22, "Shield");
                    HeroesUnlocking(17, "Net");
                    gc.shieldsUnlocked += 1;
                    gc.heroesT2Unlocked += 6;
                }
                else if (gc.heroesUnlockCap == 4)
                {
                    HeroesUnlocking(6, "Wand");
                    HeroesUnlocking(9, "Fire Magic", -15);
                    HeroesUnlocking(3, "Club");
                    HeroesUnlocking(10, "Protective Magic");
                    gc.heroesT1Unlocked += 2;
                }
                else if (gc.heroesUnlockCap == 5)
                {
                    HeroesUnlocking(16, "Helmet");
                    HeroesUnlocking(2, "Sword", -65);
                    HeroesUnlocking(23, "Shield");
                    HeroesUnlocking(11, "Druid Magic");
                    gc.shieldsUnlocked += 1;
                    gc.heroesT1Unlocked += 2;
                    gc.heroesT2Unlocked += 3;
                    gc.heroesT3Unlocked += 4;
                }
                else if (gc.heroesUnlockCap == 6)
                {
                    HeroesUnlocking(32, "Circlet", -50);
                    HeroesUnlocking(18, "Axe");
                    HeroesUnlocking(15, "Helmet");
                    HeroesUnlocking(24, "Shield", -35);
                    gc.shieldsUnlocked += 1;
                    gc.heroesT1Unlocked += 1;
                    gc.heroesT3Unlocked += 5;
                    gc.heroesT4Unlocked += 8;
                }
                else if (gc.heroesUnlockCap == 7)
                {
                    HeroesUnlocking(25, "Shield", -35);
                    HeroesUnlocking(26, "Shield");
                    HeroesUnlocking(27, "Shield");
                    gc.shieldsUnlocked += 3;
                }
                else if (gc.heroesUnlockCap == 8)
                {
                    HeroesUnlocking(28, "Shield", -30);
                    HeroesUnlocking(29, "Shield");
                    gc.shieldsUnlocked += 2;
                }
                else if (gc.heroesUnlockCap == 9)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_4", 100, (bool success) => { });
                    HeroesUnlocking(30, "Shield", -30);
                    gc.shieldsUnlocked += 1;
                }
                else if (gc.heroesUnlockCap == 10)
                {
                    // The last batch shows sprite 0 with a bottom padding of 25.
                    HeroesUnlocking(0, "None", 25);
                }
            }
            else if (gc.cz)
            {
                if (gc.heroesUnlockCap == 1)
                {
                    HeroesUnlocking(1, "Palcat");
                    HeroesUnlocking(7, "Lehka Zbroj");
                    HeroesUnlocking(20, "Mec", -65);
                    HeroesUnlocking(8, "Tezka Zbroj");
                    gc.heroesT1Unlocked += 2;
                }
                else if (gc.heroesUnlockCap == 2)
                {
                    HeroesUnlocking(31, "Sekyra", -60);
                    HeroesUnlocking(19, "Past");
                    HeroesUnlocking(5, "Luk");
                    HeroesUnlocking(21, "Savle");
                    gc.heroesT1Unlocked += 3;
                }
                else if (gc.heroesUnlockCap == 3)
                {
                    HeroesUnlocking(4, "Kopi", -70);
                    HeroesUnlocking(22, "Stit");
                    HeroesUnlocking(17, "Sit");
                    gc.shieldsUnlocked += 1;
                    gc.heroesT2Unlocked += 6;
                }
                else if (gc.heroesUnlockCap == 4)
                {
                    HeroesUnlocking(6, "Hulka");
                    HeroesUnlocking(9, "Ohniva Magie", -15);
                    HeroesUnlocking(3, "Kyj");
                    HeroesUnlocking(10, "Ochranna Magie");
                    gc.heroesT1Unlocked += 2;
                }
                else if (gc.heroesUnlockCap == 5)
                {
                    HeroesUnlocking(16, "Helma");
                    HeroesUnlocking(2, "Mec", -65);
                    HeroesUnlocking(23, "Stit");
                    HeroesUnlocking(11, "Prirodni Magie");
                    gc.shieldsUnlocked += 1;
                    gc.heroesT1Unlocked += 2;
                    gc.heroesT2Unlocked += 3;
                    gc.heroesT3Unlocked += 4;
                }
                else if (gc.heroesUnlockCap == 6)
                {
                    HeroesUnlocking(32, "Celenka", -50);
                    HeroesUnlocking(18, "Sekyra");
                    HeroesUnlocking(15, "Helma");
                    HeroesUnlocking(24, "Stit", -35);
                    gc.shieldsUnlocked += 1;
                    gc.heroesT1Unlocked += 1;
                    gc.heroesT3Unlocked += 5;
                    gc.heroesT4Unlocked += 8;
                }
                else if (gc.heroesUnlockCap == 7)
                {
                    HeroesUnlocking(25, "Stit", -35);
                    HeroesUnlocking(26, "Stit");
                    HeroesUnlocking(27, "Stit");
                    gc.shieldsUnlocked += 3;
                }
                else if (gc.heroesUnlockCap == 8)
                {
                    HeroesUnlocking(28, "Stit", -30);
                    HeroesUnlocking(29, "Stit");
                    gc.shieldsUnlocked += 2;
                }
                else if (gc.heroesUnlockCap == 9)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_4", 100, (bool success) => { });
                    HeroesUnlocking(30, "Stit", -30);
                    gc.shieldsUnlocked += 1;
                }
                else if (gc.heroesUnlockCap == 10)
                {
                    HeroesUnlocking(0, "Nic", 25);
                }
            }
            // Each defeat shows the next batch. After batch 10 the cap is 11, and every later
            // Restart reloads directly.
            gc.heroesUnlockCap++;
        }
        else
        {
            // Saves before loading Scena, which replaces the current scene.
            gc.Save();
            SceneManager.LoadScene("Scena", LoadSceneMode.Single);
        }
    }

    IEnumerator PreventDoubleClick(float wait)
    {
        yield return new WaitForSeconds(wait);
        // Only now does the Button on the unlocker's parent become enabled.
        gc.heroesUnlocker.parent.gameObject.GetComponent<Button>().enabled = true;
        yield break;
    }

    void HeroesUnlocking(int number, string text, int bottom = -50)
    {
        // Reads gc.heroUnlock right after gc.HeroUnlock() and parents it under gc.heroesUnlocker,
        // keeping its local layout because worldPositionStays is false.
        gc.HeroUnlock();
        gc.heroUnlock.transform.SetParent(gc.heroesUnlocker.transform, false);
        // The card's own Image, if it has one, comes first in this array; the sprite goes to the
        // second Image found.
        Image[] im = gc.heroUnlock.GetComponentsInChildren<Image>();
        im[1].sprite = gc.heroSprites[number];
        // -50 is the default and leaves the prefab's padding as it is. Other values override the
        // bottom padding, for example -65 for the sword cards.
        if(bottom != -50)
        {
            gc.heroUnlock.GetComponentInChildren<VerticalLayoutGroup>().padding.bottom = bottom;
        }
        // The label is the language-specific name passed in by Restart.
        gc.heroUnlock.GetComponentInChildren<Text>().text = "" + text;
    }
}
