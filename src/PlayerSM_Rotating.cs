using UnityEngine;

public class PlayerSM_Rotating : StateMachineBehaviour {
    private void OnStateEnter(Animator ANIME, AnimatorStateInfo info) {
        Player_Muteki.Attack_ING = true;
        ComponentGetter.PC.AddRotatingRange();
    }
    private void OnStateExit(Animator ANIME, AnimatorStateInfo info) {
        Player_Control.Attacking = false;
        Player_Muteki.Attack_ING = false;
        if (!Player_Muteki.Flashing) {
            Player_Muteki.Muteki_ING = false;
        }
        ComponentGetter.PC.AddRotatingRange_Close();
    }
}
