using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Makes an enemy or villager stop, then run, fly, or turn and fight after being hit by the
/// player's aura.
/// </summary>
public class RunAway : MonoBehaviour
{

    //(Optional) Insert X, X z's are same (-7.9f) and Insert Y 
    public float dropZ = -7.9f;

    Animator animator;
    GameObject hrac;
    Hrac player;

    Pohyb pohyb;
    public GameObject drop;
    public bool villager;
    public bool huntress;
    public bool turnOffAttack;
    public bool runAwayFaster;
    public bool stopRuning;
    public bool blocade;
    bool isAura;
    float origSpeed;
    DamageHandler dh;
    EnemyUtok eu;
    Rigidbody2D rb;
    public bool heroToScena;

    public bool doNotTurn;

    public bool flyable;
    bool flying;

    //v4021 - make monkey to run turn run turn run
    public bool turnedAnimal;

    //To increase the chanse of spawning heroes
    int random;

    //To make stonedoor face hero
    public bool forceTurn;
    bool firstTurnDont;

    //To make bear not run right into the circle of fear
    Animation anim;


    //To set how fast will the enemy run away (when stopRunning is off) - default = -1
    public float runSpeed = -1f;

    //3022 - will turn around and attack hero
    public bool turnAroundAndAttack;
    bool turnAndAttack;

    //3026
    public bool justrunningaway;

    //To make enemy run away after certain amount of time had passed
    public float runAwayIn = 0.5f;

    //To set how far the enemy will run away from the hero - default = 5
    public float howFarRunAway = 5f;

    //When the stopRunning is on, and the enemy ran away more than this value, than he will start go back and attack - default = 5
    public float howFarAttack = 5f;

    bool once = true;

    float cd = 0.2f;
    public bool dropOnce = true;



    string help = "Help!!";

    bool forceTurnOnce = true;
    bool turnOnce = true;
    string colize = "";
    bool oneTurnover = true;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        pohyb = GetComponent<Pohyb>();
        hrac = GameObject.FindGameObjectWithTag("Player");
        player = hrac.GetComponent<Hrac>();
        dh = GetComponent<DamageHandler>();
        eu = GetComponent<EnemyUtok>();

        // Holds the speed to restore when the run starts, since pohyb.speed is set to 0 while
        // stunned.
        origSpeed = runSpeed;

        if (villager)
        {
            //z0425 speak

            random = Random.Range(0, 9);
        
            if(GameControl.control.en)
            {
                if (random == 1)
                {
                    help = "Dont eat me!";
                }
                //Eagle
                else if(random == 2)
                {
                    help = "What!?";
                }
                else if(random == 3)
                {
                    help = "Spare me..";
                }
                else if(random == 4)
                {
                    help = "Guards!";
                }
                //Elf
                else if (random == 5)
                {
                    help = "Run!";
                }
                else if(random == 6)
                {
                    help = "Huh?";
                }
                else if(random == 7)
                {
                    help = "I dont like you!";
                }
                else if(random == 8)
                {
                    help = "Help!";
                }
            }
            else if(GameControl.control.cz)
            {
                if (random == 1)
                {
                help = "Nejez me!";
                }
                //Eagle
                else if(random == 2)
                {
                help = "Co to!?";
                }
                else if(random == 3)
                {
                help = "Nech me..";
                }
                else if(random == 4)
                {
                help = "Straze!";
                }
                //Elf
                else if (random == 5)
                {
                help = "Utikejte!";
                }
                else if(random == 6)
                {
                help = "Huh?";
                }
                else if(random == 7)
                {
                help = "Nelibis se mi!";
                }
                else if(random == 8)
                {
                help = "Pomoc!";
                }
            }
            
        }
            
    }

    void FixedUpdate()
    {
        //3020 - when the enemy is close and turn and attack = true, they will attack hero
        if (turnAndAttack && Vector2.Distance(transform.position, hrac.transform.position) > 1.5f && !dh.dead)
        {

            if (oneTurnover)
            {
                oneTurnover = false;
                dh.inPlayerBack = true;
                turnAndAttack = false;
                TurnAround();
                pohyb.speed = 0f;

                if (dh.inScreen)
                {
                    eu.enabled = true;
                    eu.attackDelay = 0f;
                }
            }
        }


        //To make some enemies run away faster
        if (!isAura && !blocade && runAwayFaster && !once)
        {
            // Every 0.8 s, after the first 0.2 s, the run speed gains 0.2 toward a limit of about
            // -2.
            cd -= Time.deltaTime;

            if (cd <= 0)
            {

                cd = 0.8f;
                RunaAwayFaster();
            }
        }

        if (stopRuning)
        {
            //Enemy gets few steps from hero and stops
            if ((blocade || Vector2.Distance(transform.position, hrac.transform.position) > howFarRunAway) && !dh.dead)
            {

                if(blocade)
                {
                    stopRuning = false;
                }

                justrunningaway = false;


                once = true;


                //It will let the enemy attack from now on
                if (turnOffAttack)
                {
                    if (dh.inScreen)
                    {
                        eu.enabled = true;


                        //v4032 - enemies in caste will attack faster when paralyzed into idle attack
                        eu.attackDelay = 0;
                    }

                    //makes stone door face player
                    if (firstTurnDont)
                    {
                        if (forceTurn)
                        {
                            TurnAround();
                        }

                        //fixes for fruntress to run towards hero again
                        animator.SetBool("Run", false);
                    }

                    forceTurnOnce = true;
                    pohyb.speed = 0f;
                }

            }
            //After distance Y between enemy and player will be a certain length, the enemy will start to attack
            else if (Vector2.Distance(transform.position, hrac.transform.position) < howFarAttack
                && Vector2.Distance(transform.position, hrac.transform.position) > 2.95f
                && !dh.dead && dh.inScreen && pohyb.speed == 0 && forceTurnOnce)
            {
                forceTurnOnce = false;
                eu.enabled = true;

                //v4032 - enemies in caste will attack faster when paralyzed into idle attack
                eu.attackDelay = 0;
            }

        }
        //If turnOffAttack and stopRunning is off, enemy will attack only when he stop running away 
        else if (turnOffAttack && dh.inScreen && pohyb.speed == 0)
        {
            turnOffAttack = false;
            eu.enabled = true;


            // Blocked by the player it strikes sooner (0.5 s) than when blocked by an obstacle or
            // another creature (1.25 s).
            if (colize == "Player")
            {
                eu.attackDelay = 0.5f;
            }
            else
            {
                eu.attackDelay = 1.25f;
            }
        }

    }

    void OnTriggerEnter2D(Collider2D coll)
    {

        //When player hit and enemy angry
        if (coll.tag == "Aura" && once && !blocade)
        {
            once = false;
            isAura = true;

            if (villager)
            {
                if (player.prefabTextCanvasWide != null)
                {

                int textLoot = Random.Range(0, 10);

                //z0506
                if(textLoot <= 6)
                {
                GameObject textLooting = Instantiate(player.prefabTextCanvasWide, transform.position + new Vector3(0, 0.5f), hrac.transform.rotation);
                textLooting.GetComponentInChildren<FadeInOut>().durationOut = 0.3f;
                textLooting.GetComponentInChildren<Text>().text = help;
                }
                }

                if (pohyb != null)
                {
                    pohyb.speed = 0f;
                }

                if (animator != null)
                {
                    animator.speed = 0f;

                    if (dh.hand != null)
                    {
                        dh.hand.GetComponent<Animator>().speed = 0f;
                    }
                }
            }


            //Enemy will stop attacking
            if (turnOffAttack)
            {
                //z04012 - without this b_spider have made double shot
                if (eu.ranged == null)
                {
                    eu.enabled = false;
                }
                else
                {
                    StartCoroutine(RangedWait());
                }

            }

            //Droping item left on the place where the enemy was hit
            if (drop != null && dropOnce)
            {
                dropOnce = false;

                GameObject droppedItem = Instantiate(drop, transform.position, transform.rotation);
                // Drop keeps its x and y but takes the fixed depth dropZ.
                droppedItem.transform.position = new Vector3(droppedItem.transform.position.x, droppedItem.transform.position.y, dropZ);
            }

            // Running starts after runAwayIn seconds, letting the stun freeze show first.
            Invoke("RunningAway", runAwayIn);

        }
        else if (coll.tag == "Aura")
        {
            isAura = true;
        }

        //Waiting for hero to not jump onto spider
        if (coll.tag == "PlayerBack" && !flying)
        {
            StartCoroutine(WaitIfCasting());
        }
    }

    //3220 - shaman heal got stopped when enemy jump on back of hero
    IEnumerator WaitIfCasting()
    {
        //3233 - error for hero in front (for some I got error that dh is null here, so I check if it is null)
        if (dh != null)
        {
            if (dh.dead)
            {
                yield break;
            }

            while (dh.casting)
            {

            //3233 - quick edit in case something to let him die
            if (dh.dead)
            {
                yield break;
            }

                yield return null;
            }
        }




        // Marking blocade makes a later RunningAwayStart re-enable attacks instead of running.
        blocade = true;
        pohyb.speed = 1f;
        if (turnAroundAndAttack)
        {
            turnAndAttack = true;
        }
        if (huntress || forceTurn)
        {

            //v4021
            if (forceTurn)
            {
                TurnAround();
                turnOnce = false;
            }
            else
            {
                animator.SetBool("Run", true);
            }
            // A forced turner has turned above and skips the shared turn below; a huntress takes
            // it once.
            doNotTurn = false;
        }

        if (!doNotTurn && turnOnce)
        {
            turnOnce = false;
            TurnAround();
        }

        if (eu != null)
        {
            eu.enabled = false;
        }

        if (heroToScena)
        {
            // Layer 11 and a fast animator are set when heroToScena is on.
            gameObject.layer = 11;
            animator.speed = 10f;
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "Aura")
        {
            isAura = false;
        }

    }

    void OnCollisionEnter2D(Collision2D coll)
    {

        if (tag == "Animal" || tag == "Hero")
        {
            if (coll.gameObject.tag == "Prekazka" || coll.gameObject.tag == "Hero" || coll.gameObject.tag == "Animal" || coll.gameObject.tag == "Player")
            {
                colize = coll.gameObject.tag;
                blocade = true;
            }
        }
    }

    void RunningAway()
    {
        StartCoroutine(RunningAwayStart());
    }

    /// <summary>
    /// Disables attacks only after the current ranged shot finishes, so a shot in progress is not
    /// fired twice.
    /// </summary>
    IEnumerator RangedWait()
    {

        while (eu.rangedFire)
        {
            yield return null;
        }

        eu.enabled = false;
    }

    IEnumerator RunningAwayStart()
    {
        //z02028 - when hit in bushes, donkey died, but voilager didnt die and was running at the same time - so my solution is making villager wait to eveything finished and only than run away
        if ((dh != null) && (eu != null))
        {
            // Waits for casting and ranged fire to end so a villager does not run while still
            // acting.
            while (dh.casting || eu.rangedFire)
            {
                yield return null;
            }
        }

        //if shield reflect removed and villager is blocked and here from coroutine run again, it will get every script unblocked
        if (blocade)
        {
            eu.enabled = true;
            yield break;
        }


        //3026
        justrunningaway = true;


        firstTurnDont = true;
        forceTurnOnce = true;
        if (!heroToScena)
        {
            animator.speed = 1f;
        }

        pohyb.speed = origSpeed;

        if (villager)
        {
            animator.speed = 1.2f;

            if (dh.hand != null)
            {
                dh.hand.GetComponent<Animator>().speed = 1.2f;
            }

            // A shaken villager stays facing the same way and does not turn to flee.
            if (dh.shaken)
            {
                yield break;
            }
            TurnAround();
        }
        else
        {

            //v4021
            if (turnedAnimal)
            {
                TurnAround();
            }

            if (forceTurn)
            {
                TurnAround();
            }
            animator.SetBool("Run", true);


            if (flyable)
            {
                // Half of flyers take off at once, the rest after 1.5 to 4 s.
                random = Random.Range(0, 2);

                if (random == 0)
                {
                    FlyAway();
                }
                else if (random == 1)
                {
                    Invoke("FlyAway", Random.Range(1.5f, 4f));
                }
            }
        }

    }

    void FlyAway()
    {
        flying = true;

        // Only an immediate takeoff may reverse direction, with a 1 in 2 chance.
        if (random == 0)
        {
            random = Random.Range(0, 2);

            if (random == 1)
            {
                pohyb.speed *= -1;
                TurnAround();
            }
        }

        // Negative gravity makes the body drift upward.
        rb.gravityScale = -0.2f;

        animator.SetBool("Fly", true);
    }

    void RunaAwayFaster()
    {
        if (!blocade && !isAura)
        {
            if (pohyb.speed > -2)
            {
                pohyb.speed -= 0.2f;
            }
        }
        else if (blocade)
        {
            pohyb.speed = 0;
        }
    }

    /// <summary>
    /// Flips by negating x scale, so two calls restore the facing.
    /// </summary>
    public void TurnAround()
    {
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

}
