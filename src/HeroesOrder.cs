/*
 * Detaches this object to the scene root and stores it at slot addToOrder of heroesOrder, or
 * clears slot 0 when addToOrder is -1.
 */
using UnityEngine;

public class HeroesOrder : MonoBehaviour
{
    public int addToOrder = -1;
    void Start()
    {
        transform.SetParent(null);
        if (addToOrder != -1)
        {
            GameControl.control.spawnEnemies.heroesOrder[addToOrder] = this.gameObject;
        }
        else
        {
            GameControl.control.spawnEnemies.heroesOrder[0] = null;
        }
    }
}
