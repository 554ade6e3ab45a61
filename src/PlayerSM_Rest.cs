/*
 * Entering this animator state switches off player control until another state, such as StandUp,
 * turns it back on.
 */
using UnityEngine;

public class PlayerSM_Rest : StateMachineBehaviour {
    public override void OnStateEnter(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        Player_Control.ABLE = false;
    }
}
