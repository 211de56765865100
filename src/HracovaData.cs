using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so the whole player state can be saved and loaded as one object; adding fields
/// keeps older saves readable, which is what version is kept for.
/// </summary>
[System.Serializable]
class HracovaData
{
    //Data pro další update a budoucí kompatibilitu
    public int version;

    //Jazyk      
    public bool en;
    /// <summary>
    /// en and cz are checked in that order wherever text is built, so if both are true English wins
    /// and if neither is, localized text is left unchanged.
    /// </summary>
    public bool cz;

    //Tutoriály
    public bool tutorial;
    public bool tutorial2;

    //Stav hráče
    public bool firstDefeat; //hrac prohral poprve
    public bool firstFinish; //hrac vyhral poprve
    public bool win; //jedno z prozatimnich vyhru
    public bool finale; //po ufounu
    public bool finished; //po ulovu 10 dusi

    //Skilly
    public List<int> skillsOpened; //otevreni skilly predpokladove
    public List<int> skillsNew; //dalsi dostupne skilly

    public int skill1; //Fond skillů 1 jsou vždy základní
    public int skill2; //Skupiny skillu 2 mohou mít levely
    public int skill3; //Skill 3 mohou mít levely

    public bool skill2evolved;
    public bool skill3evolved;

    //Duchove
    public float ghostsMax; //Fill Amount
    /// <summary>
    /// ghostsMax is a fill fraction, while ghosts counts how many times it has filled.
    /// </summary>
    public int ghosts; //kolikrát co se zaplní
    public int ghostStorage;

    //GoldGhostes
    public int goldenGhosts;
    /// <summary>
    /// goldenGhostsNew holds souls caught in the current run and is already included in
    /// goldenGhosts; the jar shows goldenGhosts minus goldenGhostsNew before animating them in.
    /// </summary>
    public int goldenGhostsNew;

    //Ovoce
    public int fruits; //pocitadlo ovoce
    public int renown;
    public int maxRenown;

    //quest do before wake up
    public List<QuestList> questList;
    public int mainQuest;

    //seznam ovoce k sehnani
    public List<FruitsList> fruitList;

    //Hunger
    public float hungerMax; //Fill Amount;

    //Odemcene typy nesti
    public int heroesT1Unlocked;
    public int heroesT2Unlocked;
    public int heroesT3Unlocked;
    public int heroesT4Unlocked;
    public int heroesUnlockCap;
    public int shieldsUnlocked;

    //skilly zobrazeni a vlastnosti    
    public List<SkillList> skillsList;
    public int[] evolve2;
    public int[] fruit2;

    //Nastaveni zvuku apod.
    public float hudbaVol;
    public float soundsVol;
    public int lastGhostColor;

    //Keys
    public int keys;

    //Achievmenty
    public int highScore;
    public float casNaRate;
    public bool rated;
}
