/*
 * Brackets the spin attack state. Entry flags an attack and sets up the hitbox range. Exit clears
 * both attack flags and hides the range. It also ends invulnerability, unless post-hit flashing
 * still owns it.
 */
using UnityEngine;

public class PlayerSM_Rotating : StateMachineBehaviour {
    public override void OnStateEnter(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        Player_Muteki.Attack_ING = true;
        ComponentGetter.PC.AddRotatingRange();
    }
    public override void OnStateExit(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        Player_Control.Attacking = false;
        Player_Muteki.Attack_ING = false;
        if (!Player_Muteki.Flashing) {
            Player_Muteki.Muteki_ING = false;
        }
        ComponentGetter.PC.AddRotatingRange_Close();
    }
}
