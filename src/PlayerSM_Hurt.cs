using UnityEngine;

public class PlayerSM_Hurt : StateMachineBehaviour {
    private void OnStateEnter(Animator ANIME, AnimatorStateInfo info) {
        Player_Muteki.Muteki_ING = true;
        Player_Control.ABLE = false;
        ComponentGetter.PC.Skill_Detec = false;
        ComponentGetter.HayUI.SkillCharge_Refresh();
    }
    private void OnStateExit(Animator ANIME, AnimatorStateInfo info) {
        Player_Control.ABLE = true;
    }
}
