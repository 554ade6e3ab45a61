using UnityEngine;

public class PlayerSM_Rest : StateMachineBehaviour {
    private void OnStateEnter(Animator ANIME, AnimatorStateInfo info) {
        Player_Control.ABLE = false;
    }
}
