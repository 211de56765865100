/*
 * Spawns obstacles, heroes, bosses with their village buildings, villagers, animals and flying
 * creatures at this object's position, driven by request flags on the shared GameControl. Each
 * FixedUpdate first settles a clash between a blockade request and a hero request. It then
 * advances each group that is still requested by at most one slot; each group keeps its own
 * countdown and clears its flag when done. Blocade, Heroes and Boss return their pick through the
 * shared random field, which the caller reads right after the call. HeroesOrder refills the
 * per-tier index pools at the start of each hero group, and Heroes drains them so pool picks don't
 * repeat within a group.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnEnemies : MonoBehaviour
{

    private GameControl gc;
    public GameObject[] blockade; //objekt koho chceme generovat
    public GameObject[] zviratka;
    public GameObject[] flying;
    public GameObject[] villagers;
    public GameObject[] heroesT1;
    public GameObject[] heroesT2;
    public GameObject[] heroesT3;
    public GameObject[] heroesT4;
    /// <summary>
    /// Tier of the last hero chosen by Heroes; FixedUpdate reads it to pick which heroesT array to
    /// instantiate from.
    /// </summary>
    public int tier = 1;

    /// <summary>
    /// Line-up for the current hero group, filled at index heroesLeft - 1, so the first hero lands
    /// in slot 4; HeroLineUp hands it to GameControl and starts a new array.
    /// </summary>
    public GameObject[] heroesOrder = new GameObject[5];
    /// <summary>
    /// Set when a hero group rolls a boss; while set, FixedUpdate runs Village once per tick and
    /// clears the flag when hutLeft reaches 0.
    /// </summary>
    private bool boss;
    public GameObject[] bosses;

    public GameObject[] buildings;

    /// <summary>
    /// True until the first blockade group finishes; that group uses the fixed starting placement
    /// and ignores the villager skip rule.
    /// </summary>
    private bool blocadeStart = true;
   private GameObject go;
    /// <summary>
    /// Set by Boss so the first non-empty Village tick spawns buildings[1] instead of a hut.
    /// </summary>
    private bool wall;
    public bool bossNow;
    /// <summary>
    /// Index 4 sets it, Blocade refuses index 4 while it is set, and the end of a blockade group
    /// clears it.
    /// </summary>
    private bool web;

    /// <summary>
    /// Set on every blockade tick that spawns something or ends the group; while set, clashes with
    /// a hero request are forced to drop the blockade, for onlyBlocadeCountDown clashes.
    /// </summary>
    private bool onlyBlocade;

    /// <summary>
    /// Slots in the next blockade group: 2 for the first group, 6 for every later one, since the
    /// end of each group resets it to 6.
    /// </summary>
    private int blockadeLeft = 2;
    private int heroesLeft = 5;
    /// <summary>
    /// Animal slots for the current request; reset to 1 or 2 when a request ends, or to 1 when a
    /// clash enables animals.
    /// </summary>
    private int animalsLeft = 1;
    private int villagersLeft = 1;
    /// <summary>
    /// Village slots left for the current boss; Boss sets it to 3.
    /// </summary>
    private int hutLeft = 3;
    private int onlyBlocadeCountDown = 4;
    /// <summary>
    /// Shared scratch value: Blocade, Heroes and Boss leave their chosen prefab index here, and
    /// FixedUpdate indexes the prefab arrays with it straight after the call.
    /// </summary>
    private int random;
    /// <summary>
    /// Id of the previous boss, so Boss never picks the same one twice in a row; -1 lets any boss
    /// come first.
    /// </summary>
    private int lastBossId = -1;
    /// <summary>
    /// Depth of the hero or blockade piece being placed; reset to -1 on each hero slot and also
    /// used by Boss.
    /// </summary>
    private float zPoz = -1;

    /// <summary>
    /// Refers to whichever tier list Heroes chose, so removals made through the tier lists are seen
    /// here too.
    /// </summary>
    public List<int> spawnThis;
    /// <summary>
    /// Indices per tier still allowed in this hero group, refilled by HeroesOrder.
    /// </summary>
    private List<int> spawnThisT1;
    private List<int> spawnThisT2;
    private List<int> spawnThisT3;
    private List<int> spawnThisT4;
    /// <summary>
    /// Per-group quotas for lower-tier picks in the mixed tier branches of Heroes; each starts at
    /// 2.
    /// </summary>
    private int howManyFromT1;
    private int howManyFromT2;
    private int howManyFromT3;
    /// <summary>
    /// The tier-3 branch of Heroes decrements coolT3 and sets coolT4 to 1; the tier-4 branch
    /// decrements coolT4. So at renown 9 to 15 picks alternate between the tier-4 and tier-3
    /// branches, and without tier 4 unlocked they alternate between the tier-3 and tier-2 branches.
    /// </summary>
    private int coolT3 = 1;
    private int coolT4 = 1;
    /// <summary>
    /// Set by Heroes when tier-2 index 5 is picked; FixedUpdate uses it in the same tick to place
    /// that hero at the last-slot position.
    /// </summary>
    private bool stopSpawn;
    /// <summary>
    /// Whether the chest (blockade index 5) has been chosen since HeroesOrder last cleared it;
    /// Blocade allows one per reset.
    /// </summary>
    private bool truhla;

    void Start()//zacne vykonovat prikaz
    {
        gc = GameControl.control;
        HeroLineUp();
    }

    void HeroLineUp()
    {
        gc.heroesOrder = new GameObject[5];
        // GameControl takes a reference to the array this spawner just filled; the fresh array on
        // the next line keeps the next group from writing into it.
        gc.heroesOrder = heroesOrder;
        heroesOrder = new GameObject[5];
    }

    void HeroesOrder()
    {
        // Pools are rebuilt as 0 to unlocked - 1, so heroesT2Unlocked 3 gives {0,1,2}; called at
        // the start of each non-boss hero group.
        spawnThisT1 = new List<int>();
        spawnThisT2 = new List<int>();
        spawnThisT3 = new List<int>();
        spawnThisT4 = new List<int>();
        
        for (int i = 0; i < gc.heroesT1Unlocked; i++)
        {
            spawnThisT1.Add(i);
        }
        for (int i = 0; i < gc.heroesT2Unlocked; i++)
        {
            spawnThisT2.Add(i);
        }
        for (int i = 0; i < gc.heroesT3Unlocked; i++)
        {
            spawnThisT3.Add(i);
        }
        for (int i = 0; i < gc.heroesT4Unlocked; i++)
        {
            spawnThisT4.Add(i);
        }

        howManyFromT1 = 2;
        howManyFromT2 = 2;
        howManyFromT3 = 2;

        // These four entries form one linked set that Heroes also removes together when any of
        // them is picked; with isHuntress none of them can spawn.
        if (gc.isHuntress)
        {
            spawnThisT1.Remove(5);
            spawnThisT2.Remove(3);
            spawnThisT2.Remove(4);
            spawnThisT4.Remove(3);
        }

        truhla = false;
    }

    void FixedUpdate()
    {

        #region Boss
        // While a boss is active, the village advances one slot per physics tick, and the boss
        // flag clears only after every hut slot is used.
        if (boss)
        {
            if (hutLeft > 0)
            {
                Village();
            }
            else
            {
                wall = false;
                boss = false;
            }
        }
        #endregion //generuj boss

        #region GameControl
        // A blockade and a hero group can't run together: whichOne 0 drops the blockade, villager
        // and animal requests and keeps the heroes, while 1 drops the heroes. Before any villager
        // kill this block is skipped, and the hero branch below also waits for a kill.
        if (gc.spawnBlocade && gc.spawnHeroes && gc.villagersKilled > 0)
        {
            int whichOne = Random.Range(0, 2);
            
            // Right after a blockade tick the clash always drops the blockade; each such clash
            // counts down, and at zero the flag clears and the count is re-rolled to 3, 4 or 5.
            if (onlyBlocade)
            {
                onlyBlocadeCountDown--;
                if (onlyBlocadeCountDown == 0)
                {
                    onlyBlocade = false;
                    onlyBlocadeCountDown = Random.Range(3, 6);
                }
                whichOne = 0;
            }

            if (whichOne == 0)
            {
                gc.spawnBlocade = false;
                gc.spawnAnimals = false;
                gc.spawnVillagers = false;
                whichOne = Random.Range(0, 5);
                // One chance in five to replace the dropped requests with a single animal.
                if (whichOne<1)
                {
                    gc.spawnAnimals = true;
                    animalsLeft = 1;
                }
            }
            else
            {
                gc.spawnHeroes = false;
            }

        }

        if (gc.spawnBlocade)
        {
            
            if (blockadeLeft > 0)
            {
                // 6 is the reset value, so this is the first tick of every group after the opening
                // one.
                if (blockadeLeft == 6)
                {
                    HeroLineUp();
                }
                
                random = Random.Range(0, 2);
                // A coin flip leaves the slot empty; later groups also leave it empty while
                // gc.isVillager is set and no villager has been killed. The return ends this
                // FixedUpdate, so heroes, villagers, animals and flyers wait a tick.
                if (random == 0 || (gc.isVillager && gc.villagersKilled < 1 && !blocadeStart))
                {
                    blockadeLeft--;
                    return;
                }
                else
                {
                    Blocade();
                    GameObject go = Instantiate(blockade[random], transform.position, transform.rotation);
                    gc.isBlockade = true;

                    // Depth 5 puts the piece behind; index 3 gets -7 instead.
                    float zFixed = 5f;
                    if (random == 3)
                    {
                        zFixed = -7f;
                    }

                    if (!blocadeStart)//nezacina
                    {
                        // The x offset is 3 - 0.75 * blockadeLeft: slot 6 sits at -1.5 and slot 1
                        // at 2.25, so pieces step right as the count drops.
                        go.transform.position = new Vector3(go.transform.position.x + (blockadeLeft * 0.25f - blockadeLeft) + 3f, go.transform.position.y, zFixed);
                    }
                    else
                    {
                        // The opening group keeps its two slots apart: the first (blockadeLeft 2)
                        // rolls 4 to 6, giving an offset of 0 to -1.5, and the second rolls 1 to
                        // 3, giving 2.25 to 0.75.
                        int randomStart = Random.Range(1, 4);
                        if (blockadeLeft == 2)
                        {
                            randomStart = Random.Range(4, 7);
                        }
                        go.transform.position = new Vector3(go.transform.position.x + (randomStart * 0.25f - randomStart) + 3f, go.transform.position.y, zFixed);
                    }
                   
                    if (random == 4)//web
                    {
                        web = true;
                    }

                    blockadeLeft--;
                }
            }
            else
            {
                // Group finished: later groups get 6 slots and a fresh web allowance.
                blocadeStart = false;
                web = false;
                blockadeLeft = 6;
                gc.spawnBlocade = false;
            }

            onlyBlocade = true;

        }//spawn blockade skup
        
        
        if (gc.spawnHeroes && gc.villagersKilled > 0)
        {
            if (heroesLeft > 0)
            {
                // First slot of a group: hand over the line-up and decide on a boss.
                if (heroesLeft == 5)
                {
                    HeroLineUp();
                    //zajisteni pouze jenoho bossa
                    if (bossNow || (gc.renown >= 6 && gc.heroesT3Unlocked > 0))
                    {
                        // A boss flag still set at the start of a group is cleared instead of
                        // rolled, so this group runs as a normal one.
                        if (boss)
                        {
                            boss = false;
                        }
                        else
                        {
                            // Boss odds are 1 in 4 with renown 9+ and tier 4 unlocked, otherwise 1
                            // in 8; bossNow forces a boss.
                            if (gc.renown >= 9 && gc.heroesT4Unlocked > 0)
                            {
                                random = Random.Range(0, 4);
                            }
                            else
                            {
                                random = Random.Range(0, 8);
                            }
                            if (bossNow)
                            {
                                random = 0;
                            }
                            if (random == 0)
                            {
                                boss = true;
                            }
                        }
                    }
                    
                    if (!boss)
                    {
                        HeroesOrder();
                    }
                }

                zPoz = -1;

                if (!boss)
                {
                    random = Random.Range(0, 4);
             
                    // With three or fewer tier-1 heroes unlocked, slots 2 and 1 are always empty,
                    // so such groups hold at most three entries.
                    if (gc.heroesT1Unlocked <= 3 && heroesLeft < 3)
                    {
                        random = 0;
                    }

                    if (random == 0)//empty
                    {
                        heroesLeft--;
                        return;
                    }
                    else
                    {
                        random = Random.Range(0, 2);
                        // Half of the filled slots become a blockade piece; Blocade then
                        // overwrites random with the piece index tested below.
                        if (random == 0)//blockade
                        {
                            Blocade();
                            go = Instantiate(blockade[random], transform.position, transform.rotation);
                            zPoz = 5f;

                            if (random == 3)
                            {
                                zPoz = -7f;
                            }

                            if (random == 4)//web
                            {
                                web = true;
                            }
                        }
                        else//hero
                        {
                            Heroes();
                            if (tier == 1)
                            {
                                // Tier-1 index 1 stands at a z of about -1.2 to -1.3, and half the
                                // time it is swapped for index 0 while keeping that depth; index 0
                                // picked directly stands at z 2.
                                if (random == 1)
                                {
                                    float randomZ = Random.Range(0.0001f, 0.0999f);
                                    zPoz = -1.2f - randomZ;
                                    int randomOne = Random.Range(0, 2);
                                    if (randomOne > 0)
                                    {
                                        random = 0;//archer
                                    }
                                }
                                else if (random == 0)
                                {
                                    zPoz = 2f;
                                }
                                go = Instantiate(heroesT1[random], transform.position, transform.rotation);
                            }
                            else if (tier == 2)
                            {
                                go = Instantiate(heroesT2[random], transform.position, transform.rotation);
                            }
                            else if (tier == 3)
                            {
                                go = Instantiate(heroesT3[random], transform.position, transform.rotation);
                            }
                            else if (tier == 4)
                            {

                                go = Instantiate(heroesT4[random], transform.position, transform.rotation);
                            }
                            
                            gc.isHero = true;


                            // Tier-1 indices 0 and 1 stay out of the line-up; every other hero
                            // fills slot heroesLeft - 1.
                            if ((tier == 1 && random > 1) || tier > 1)
                            {
                                heroesOrder[heroesLeft - 1] = go;
                            }
                        }

                        // With stopSpawn the hero is placed as if in the last slot, giving an
                        // offset of 2 - 0.75 = 1.25, then the real count is restored.
                        int heroesLeftBefore = heroesLeft;
                        if (stopSpawn)
                        {
                            stopSpawn = false;
                            heroesLeft = 1;
                        }

                        // The x offset is 2 - 0.75 * heroesLeft: slot 5 at -1.75, slot 1 at 1.25.
                        go.transform.position = new Vector3(go.transform.position.x + (heroesLeft * 0.25f - heroesLeft) + 2f, go.transform.position.y, zPoz);
                        heroesLeft = heroesLeftBefore;
                    }
                    heroesLeft--;
                }
                else
                {
                    // Boss sets heroesLeft to 0, so the next tick ends the group.
                    Boss();
                }
                
               
            }
            else
            {
                heroesLeft = 5;
                gc.spawnHeroes = false;
            }
            
        }//spawn hero
        
        
        if (gc.spawnVillagers)
        {
            Villagers();
        }//spawn villager
        
        if (gc.spawnAnimals)
        {
            Animals();
        }//spawn animal

        if (gc.spawnFlying)
        {
            Flying();
        }//spawn flying
        #endregion
        
        
    }//kazdy frame call

    //pokud lastBossId == random take generate znova, jinak generuj boss dle randomId
    private void Boss()
    {
        // Rolls again recursively until the pick differs from the previous boss.
        random = Random.Range(0, bosses.Length);
        if (lastBossId == random)
        {
            Boss();
        }
        else
        {
            lastBossId = random;
            // Three village slots plus one wall for this boss.
            hutLeft = 3;
            wall = true;
            float randomZ = 0;
            if (random == 0)
            {
                randomZ = 2;
            }
            if (random == 1)
            {
                randomZ = -1.1f;
            }
            go = Instantiate(bosses[random], transform.position, transform.rotation);
            // With heroesLeft at 5 the base offset is -0.75; boss 0 adds 2 (giving 1.25) and boss
            // 1 adds -1.1 (giving -1.85). The boss fills line-up slot 4 and ends the hero group.
            go.transform.position = new Vector3(go.transform.position.x + (heroesLeft * 0.25f - heroesLeft) + 3f + randomZ, go.transform.position.y, zPoz);
            heroesOrder[heroesLeft - 1] = go;
            heroesLeft = 0;
        }
    }

    //generate building
    private void Village()
    {
        // On each tick, 1 in 3 leaves a hut slot empty; otherwise the wall comes first without
        // using a slot, then the huts.
        random = Random.Range(0, 3);
        if (random == 0)
        {
            hutLeft--;
        }
        else if (!wall)
        {
            GameObject go = Instantiate(buildings[0], transform.position, transform.rotation);
            // Huts step left by 2.5 as hutLeft drops: 3 gives +2.5, 2 gives 0 and 1 gives -2.5.
            go.transform.position = new Vector3(go.transform.position.x + hutLeft * 2.5f - 5f, go.transform.position.y - 0.72f, 5.4f);
            hutLeft--;
        }
        else
        {
            wall = false;
            GameObject go = Instantiate(buildings[1], transform.position, transform.rotation);
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, 5.5f);
        }
    }

    private void Blocade()
    {
        // Luck scales the chest threshold: skillF 10 gives 1.017, and an active skill adds 0.03
        // and calls gc.Loot for each piece rolled.
        float luck = 1 + (gc.skillsList[15].skillF * 0.17f/ 100);
        if (gc.skillsList[15].skillActive)
        {
            luck = luck + 0.03f;
            gc.Loot();
        }

        // Roll 1 to 100: up to 70 gives basic pieces 0 or 1, then the chest (5), up to 90 piece 2,
        // up to 95 piece 3, and above that the web (4). With luck 1 the chest takes rolls 71 to
        // 75; once it is taken, those rolls give piece 2. Before any villager kill every roll
        // gives 0 or 1.
        random = Random.Range(1, 101);
        int from = 0;
        int till = blockade.Length;
        if (random <= 70 || gc.villagersKilled < 1)
        {
            from = 0;
            till = 2;
        }
        else if (random <= 75*luck && !truhla)
        {
            truhla = true;
            from = 5;
            till = 6;
        }
        else if (random <= 90)
        {
            from = 2;
            till = 3;
        }
        else if (random <= 95)
        {
            // Piece 3 needs heroesUnlockCap 3 or more; otherwise 0 to 2.
            if (gc.heroesUnlockCap >= 3)
            {
                from = 3;
                till = 4;
            }
            else
            {
                from = 0;
                till = 3;
            }
        }
        else if (random <= 100)
        {
            // The web is allowed only where the running count is 4 or less and web is clear. That
            // rules out the first two slots of a 6-slot blockade group and the first slot of a
            // hero group.
            int whichOne = 0;
            if (gc.spawnBlocade)
            {
                whichOne = blockadeLeft;
            }
            else if (gc.spawnHeroes)
            {
                whichOne = heroesLeft;
            }

            if (!web && whichOne <= 4)
            {
                from = 4;
                till = 5;
            }
            else
            {
                from = 0;
                till = 3;
            }
        }

        // Integer Random.Range excludes the upper bound, so a span of one returns exactly from.
        random = Random.Range(from, till);
    }

    private void Heroes()
    {
        // percent falls by 1.5 per renown point to a floor of 5: renown 0 gives 30, renown 4 gives
        // 24. A basic hero is possible only below renown 6.
        random = Random.Range(1, 101);
        bool basicHero = false;
        tier = 1;
        float percent = 30 - gc.renown * 1.5f;
        if (percent < 5)
        {
            percent = 5;
        }

        if (random <= percent && gc.renown < 6)
        {
            basicHero = true;
        }
        else if (gc.renown < 3 || gc.heroesT2Unlocked < 1)
        {
            tier = 1;
            spawnThis = spawnThisT1;
        }
        else if ((gc.renown >= 3 && gc.renown < 6) || gc.heroesT3Unlocked < 1 || (coolT3 == 0 && gc.heroesT4Unlocked < 1))
        {
            coolT3 = 1;
            random = Random.Range(1, 101);
            if (howManyFromT1 > 0 && random <= 50)
            {
                howManyFromT1--;
                tier = 1;
                spawnThis = spawnThisT1;
            }
            else
            {
                tier = 2;
                spawnThis = spawnThisT2;
            }
        }
        else if ((gc.renown >= 6 && gc.renown < 9) || gc.heroesT4Unlocked < 1 || (coolT4 == 0 && gc.renown < 16))
        {
            coolT3--;
            coolT4 = 1;
            random = Random.Range(1, 101);
            // 25% tier 1 while its quota is above 1, charging the tier-2 quota too; otherwise up
            // to 50% tier 2 while its quota lasts; the rest tier 3.
            if (howManyFromT1 > 1 && random <= 25)
            {
                howManyFromT1--;
                howManyFromT2--;
                tier = 1;
                spawnThis = spawnThisT1;
            }
            else if (howManyFromT2 > 0 && random <= 50)
            {
                howManyFromT2--;
                tier = 2;
                spawnThis = spawnThisT2;
            }
            else
            {
                tier = 3;
                spawnThis = spawnThisT3;
            }
        }
        else if (gc.renown >= 9)
        {
            coolT4--;
            random = Random.Range(1, 101);
            // 20% tier 2 while its quota is above 1, charging the tier-3 quota too; otherwise up
            // to 40% tier 3 while its quota lasts; the rest tier 4.
            if (howManyFromT2 > 1 && random <= 20)
            {
                howManyFromT2--;
                howManyFromT3--;
                tier = 2;
                spawnThis = spawnThisT2;
            }
            else if (howManyFromT3 > 0 && random <= 40)
            {
                howManyFromT3--;
                tier = 3;
                spawnThis = spawnThisT3;
            }
            else
            {
                tier = 4;
                spawnThis = spawnThisT4;
            }
        }

        if (basicHero || spawnThis.Count == 0)
        {
            // Index 0 or 1, bypassing the pools; also when the chosen tier's pool has run out in
            // this group, which then gets a tier-1 hero.
            tier = 1;
            random = Random.Range(0, 2); //archer i swordsman
        }
        else
        {
            // spawnThis is the pool list itself.
            random = spawnThis[Random.Range(0, spawnThis.Count)];
        }

        // The pick leaves its pool so it can't repeat this group. Tier-1 index 5, tier-2 indices 3
        // and 4 and tier-4 index 3 are removed together, so at most one of them appears per group.
        if (tier == 1)
        {
            if (random == 5)
            {
                spawnThisT1.Remove(5);
                spawnThisT2.Remove(3);
                spawnThisT2.Remove(4);
                spawnThisT4.Remove(3);
            }
            else
            {
                spawnThisT1.Remove(random);
            }
        }
        else if (tier == 2)
        {
            // Tier-2 index 5 also removes tier-2 index 0 and tells FixedUpdate to place this hero
            // at the last-slot position.
            if (random == 5)
            {
                spawnThisT2.Remove(0);
                spawnThisT2.Remove(5);
                stopSpawn = true;
            }
            else if (random == 3 || random == 4)
            {
                spawnThisT1.Remove(5);
                spawnThisT2.Remove(3);
                spawnThisT2.Remove(4);
                spawnThisT4.Remove(3);
            }
            else
            {
                spawnThisT2.Remove(random);
            }
        }
        else if (tier == 3)
        {
            spawnThisT3.Remove(random);
        }
        else if (tier == 4)
        {
            if (random == 3)
            {
                spawnThisT1.Remove(5);
                spawnThisT2.Remove(3);
                spawnThisT2.Remove(4);
                spawnThisT4.Remove(3);
            }
            else
            {
                spawnThisT4.Remove(random);
            }
        }
    }//vyber hrdina

    /// <summary>
    /// One villager per request, and only while gc.isVillager is clear. Index 0 has 3 in 4 odds (a
    /// 1 re-rolls) and index 1 has 1 in 4. The next call, or any call while a villager exists,
    /// resets the count and drops the request.
    /// </summary>
    private void Villagers()
    {
        if (villagersLeft > 0 && !gc.isVillager)
        {
            random = Random.Range(0, 2);
            if (random == 1)
            {
                random = Random.Range(0, 2);
            }

            GameObject go = Instantiate(villagers[random], transform.position, transform.rotation);
            go.transform.position = new Vector3(go.transform.position.x + Random.Range(-1f, 2.5f), go.transform.position.y, 2f);

            gc.isVillager = true;
            villagersLeft--;
        }
        else
        {
            villagersLeft = 1;
            gc.spawnVillagers = false;
        }
    }

    /// <summary>
    /// Each tick handles one slot: with 2 left the spawn chance is 1 in 4 (a hit re-rolls), with 1
    /// left it is 1 in 2. Prefab 7 is possible only after a villager kill. Once the slots are used
    /// up, the next request gets 1 or 2 slots.
    /// </summary>
    private void Animals()
    {
        if (animalsLeft > 0)
        {
            random = Random.Range(0, 2);
            if (animalsLeft > 1 && random == 1)
            {
                random = Random.Range(0, 2);
            }

            if (random == 0)
            {
                animalsLeft--;
            }
            else
            {
                if(gc.villagersKilled > 0)
                {
                    random = Random.Range(0, 8);
                }
                else
                {
                    random = Random.Range(0, 7);
                }
                
                GameObject go = Instantiate(zviratka[random], transform.position, transform.rotation);
                // The x offset is -0.75 per remaining slot plus 1 to 3.5 of jitter, at depth 4.
                go.transform.position = new Vector3(go.transform.position.x + (animalsLeft * 0.25f - animalsLeft) + Random.Range(1f, 3.5f), go.transform.position.y, 4f);
                gc.isAnimal = true;

                animalsLeft--;
            }
        }
        else
        {
            animalsLeft = Random.Range(1, 3);
            gc.spawnAnimals = false;
        }
    }

    private void Flying()
    {
        // The request is used up on the first call: after any villager kill, 2 in 10 calls spawn
        // one random flyer at the fixed height 2.35, and the rest spawn nothing.
        gc.spawnFlying = false;
        if(gc.villagersKilled > 0)
        {
            random = Random.Range(0, 10);
            if(random < 2)
            {
                random = Random.Range(0, flying.Length);
                GameObject go = Instantiate(flying[random], transform.position, transform.rotation);
                go.transform.position = new Vector3(go.transform.position.x + Random.Range(-2.7f, 1.5f), 2.35f, 4f);
            }
        }
    }
}
