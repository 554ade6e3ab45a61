/*
 * Leaving this animator state gives player control back, undoing what Rest and Hurt switch off.
 */
using UnityEngine;

public class PlayerSM_StandUp : StateMachineBehaviour {
    public override void OnStateExit(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        Player_Control.ABLE = true;
    }
}
