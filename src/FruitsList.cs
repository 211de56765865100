/*
 * Serializable record of one fruit kind's ID, name and collected count; the constructor takes the
 * name before the ID.
 */
using UnityEngine;

[System.Serializable]
public class FruitsList {

    public int fruitID;
    public string fruitName;
    public int fruitCount;

    public FruitsList(string name, int id, int kolik)
    {
        fruitID = id;
        fruitName = name;
        fruitCount = kolik;
    }
}
