/*
 * Entering this idle state gives control back to the player, but only once UI_Manager.is_Start is
 * set.
 */
using UnityEngine;

public class PlayerSM_ShopIdle : StateMachineBehaviour {
    public override void OnStateEnter(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        if (UI_Manager.is_Start) {
            Player_Control.ABLE = true;
        }
    }
}
