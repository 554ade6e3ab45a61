using UnityEngine;

public class PlayerSM_ShopIdle : StateMachineBehaviour {
    private void OnStateEnter(Animator ANIME, AnimatorStateInfo info) {
        if (UI_Manager.is_Start) {
            Player_Control.ABLE = true;
        }
    }
}
