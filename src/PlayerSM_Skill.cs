using UnityEngine;

public class PlayerSM_Skill : StateMachineBehaviour {
    public bool Is_Attacking;
    public bool Is_End;
    private void OnStateEnter(Animator ANIME, AnimatorStateInfo info) {
        Player_Control.ABLE_Attack = false;
        Player_Muteki.Muteki_ING = true;
        if (Is_Attacking) {
            Player_Muteki.Attack_ING = true;
        }
        if (Is_End) {
            Player_Muteki.Instance.MutekiTrigger(false);
        }
    }
    private void OnStateExit(Animator ANIME, AnimatorStateInfo info) {
        Player_Control.ABLE_Attack = true;
        Player_Muteki.Attack_ING = false;
        if (!Is_End) {
            Player_Muteki.Muteki_ING = false;
        }
    }
}
