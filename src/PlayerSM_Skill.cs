/*
 * Shared by skill animator states and configured per state through Is_Attacking and Is_End. Entry
 * blocks attacks and grants invulnerability, and exit lifts both again.
 */
using UnityEngine;

public class PlayerSM_Skill : StateMachineBehaviour {
    public bool Is_Attacking;
    public bool Is_End;
    public override void OnStateEnter(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        Player_Control.ABLE_Attack = false;
        Player_Muteki.Muteki_ING = true;
        if (Is_Attacking) {
            Player_Muteki.Attack_ING = true;
        }
        // An end state starts the timed, flashing invulnerability instead. Its exit then leaves
        // Muteki_ING for Player_Muteki to clear.
        if (Is_End) {
            Player_Muteki.Instance.MutekiTrigger(false);
        }
    }
    public override void OnStateExit(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        Player_Control.ABLE_Attack = true;
        Player_Muteki.Attack_ING = false;
        if (!Is_End) {
            Player_Muteki.Muteki_ING = false;
        }
    }
}
