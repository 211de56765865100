/*
 * A serializable record of one skill's state, held in GameControl.skillsList. It keeps the
 * progress value skillF, its cap, and flags for active, new, upgradeable and notification. It also
 * stores the two rolled fruit costs, so a skill's upgrade price stays fixed once chosen.
 */
using System;

[System.Serializable]
public class SkillList 
{
    public int skillID;
    public string skillName;
    public float skillF;
    public int skillCap;
    public bool skillActive;
    public bool skillNew;
    public bool skillUpgrade;
    public int fruitType1, fruitType2, fruitCount1, fruitCount2;
    public bool notification;
    public int used;

    /// <summary>
    /// The defaults describe a new, inactive, non-upgradeable skill with fruit types of -1, which
    /// Skill.DoThis reads as "no cost rolled yet".
    /// </summary>
    public SkillList(string name, int id, float kolik, int cap, bool active = false, bool newSkill = true, bool upgradeAble = false , int ft1 = -1, int ft2 = -1, int fc1 = 0, int fc2 = 0, bool notifikace = true, int usedX = 0)
    {
        skillID = id;
        skillName = name;
        skillF = kolik;
        skillCap = cap;
        skillActive = active;
        skillNew = newSkill;
        skillUpgrade = upgradeAble;
        fruitType1 = ft1;
        fruitType2 = ft2;
        fruitCount1 = fc1;
        fruitCount2 = fc2;
        notification = notifikace;
        used = usedX;
    }
}
