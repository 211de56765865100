/*
 * Fills the scenery around this spawner in three bands (trees, foreground objects and flowers),
 * each six slots wide and driven by its own GameControl flag. Each physics tick advances every
 * requested band by one slot. An empty slot returns at once, so the bands after it wait until the
 * next tick. A band that runs out resets to six and clears its flag, and the first tick with all
 * three flags clear moves the spawner 8 units left and requests all three bands.
 */
using UnityEngine;

public class SpawnScenery : MonoBehaviour
{
    private GameControl gc;

    public GameObject[] trees;
    public GameObject[] foreobjects;
    public GameObject[] flowers;


    private int treesLeft = 6;
    private int foreobjectsLeft = 6;
    private int flowersLeft = 6;

    private bool once = true;

    void Start()
    {
        gc = GameControl.control;
    }
    
    void FixedUpdate()
    {
        #region Trees & Foreobjects & Flowers

        // Trees: 1 in 3 slots are empty, x and y scale get up to ±0.5 of jitter, and the x offset
        // is 1.5 * treesLeft - 6.5, from 2.5 at slot 6 to -5 at slot 1. Depth is 7 plus a small
        // random amount so trees differ in depth.
        if (gc.spawnTrees)
        {
            if (treesLeft > 0)
            {
                int randomTrees = Random.Range(0, 3);

                if (randomTrees == 0)
                {
                    treesLeft--;
                    return;
                }
                else
                {
                    randomTrees = Random.Range(0, 4);


                    GameObject go = Instantiate(trees[randomTrees], transform.position, transform.rotation);

                    float randomZ = Random.Range(-0.5f, 0.5f);
                    go.transform.localScale = new Vector3(go.transform.localScale.x + randomZ, go.transform.localScale.y + randomZ, 1f);
                    randomZ = Random.Range(0.01f, 0.09f);

                    go.transform.position = new Vector3(go.transform.position.x + (treesLeft * 1.5f - 6.5f), go.transform.position.y, 7f + randomZ);
                    treesLeft--;
                }

            }
            else
            {
                treesLeft = 6;
                gc.spawnTrees = false;
            }

        }

        // Foreground: half the slots are empty and scale is divided by 1 to 1.5. The x offset runs
        // from 2 at slot 6 to -5.5 at slot 1, at z -7, in front of the trees.
        if (gc.spawnForeobjects)
        {
            if (foreobjectsLeft > 0)
            {
                int randomFores = Random.Range(0, 2);

                if (randomFores == 0)
                {
                    foreobjectsLeft--;
                    return;
                }
                else
                {
                    randomFores = Random.Range(0, 7);

                    float randomZ = Random.Range(1f, 1.5f);
                    GameObject go = Instantiate(foreobjects[randomFores], transform.position, transform.rotation);
                    go.transform.localScale = new Vector3(go.transform.localScale.x / randomZ, go.transform.localScale.y / randomZ, 1f);
                    go.transform.position = new Vector3(go.transform.position.x + (foreobjectsLeft * 1.5f - 7f), go.transform.position.y, -7f);


                    foreobjectsLeft--;
                }

            }
            else
            {
                foreobjectsLeft = 6;
                gc.spawnForeobjects = false;
            }
        }

        // Flowers: 1 in 4 slots are empty, and the x offset runs from 2.5 down to -5 plus up to
        // 0.5 of jitter, at depth 6.
        if (gc.spawnFlowers)
        {
            if (flowersLeft > 0)
            {
                int randomFlowers = Random.Range(0, 4);

                if (randomFlowers == 0)
                {
                    flowersLeft--;
                    return;
                }
                else
                {

                    randomFlowers = Random.Range(0, 11);
                    GameObject go = Instantiate(flowers[randomFlowers], transform.position, transform.rotation);
                    go.transform.position = new Vector3(go.transform.position.x + (flowersLeft * 1.5f - 6.5f) + Random.Range(0f, 0.5f), go.transform.position.y, 6f);
                    flowersLeft--;
                }

            }
            else
            {
                flowersLeft = 6;
                gc.spawnFlowers = false;
            }
        }
        #endregion


        // Runs once; assigning a Vector2 sets the spawner's z to 0.
        if (once && !gc.spawnFlowers && !gc.spawnForeobjects && !gc.spawnTrees)
        {
            once = false;

            //start tree & flower spawn
            transform.position = new Vector2(transform.position.x - 8f, transform.position.y);
            gc.spawnTrees = true;
            gc.spawnFlowers = true;
            gc.spawnForeobjects = true;
        }
    }
}
