using UnityEngine;

public class QuestCompletedClaw : MonoBehaviour {

    /// <summary>
    /// The first completed quest among the first three picks the arrow row. Rows sit 115 apart at y
    /// 115, 0 and -115. Needs three entries unless an earlier one is completed.
    /// </summary>
    public void CompletedClaw() {

        // Najde na ktery quest mu svitil, coz proto, aby byla sipka podle 
        if (GameControl.control.questList[0].completed) {
            GameControl.control.ArrowPointer(244, 115);
        } else if (GameControl.control.questList[1].completed) {
            GameControl.control.ArrowPointer(244, 0);
        } else if (GameControl.control.questList[2].completed) {
            GameControl.control.ArrowPointer(244, -115);
        }

    }
}
