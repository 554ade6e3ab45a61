/*
 * During this animator state the player is invulnerable and has no control. Entry also cancels
 * skill charging and refreshes its UI, and exit restores control.
 */
using UnityEngine;

public class PlayerSM_Hurt : StateMachineBehaviour {
    public override void OnStateEnter(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        Player_Muteki.Muteki_ING = true;
        Player_Control.ABLE = false;
        ComponentGetter.PC.Skill_Detec = false;
        ComponentGetter.HayUI.SkillCharge_Refresh();
    }
    public override void OnStateExit(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        Player_Control.ABLE = true;
    }
}
