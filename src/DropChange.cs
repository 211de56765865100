using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One of the three equipped-skill slots (skill1, skill2 or skill3 says which). A skill dropped on
/// the empty slot is equipped there; a full slot is handled by Skill.OnDrop of the skill in it.
/// </summary>
public class DropChange : MonoBehaviour, IDropHandler
{
    public bool skill1, skill2, skill3;

    public void OnDrop(PointerEventData eventData)
    {
        GameObject item = Skill.itemBeingDragged;
        if (item == null || GetComponentInChildren<Skill>() != null)
        {
            return;
        }
        GameControl gc = GameControl.control;
        Skill skill = item.GetComponent<Skill>();

        // A skill moved from another slot leaves that slot empty (0).
        DropChange from = Skill.startParent != null ? Skill.startParent.GetComponent<DropChange>() : null;
        if (skill.active && from != null)
        {
            if (from.skill1) { gc.skill1 = 0; }
            else if (from.skill2) { gc.skill2 = 0; }
            else if (from.skill3) { gc.skill3 = 0; }
        }

        item.transform.SetParent(transform);
        skill.active = true;
        if (skill1) { gc.skill1 = skill.skillNumber; }
        else if (skill2) { gc.skill2 = skill.skillNumber; }
        else if (skill3) { gc.skill3 = skill.skillNumber; }
        gc.SkillSwitch();
    }
}
