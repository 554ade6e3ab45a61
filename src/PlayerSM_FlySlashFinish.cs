/*
 * Animator state behaviour. While this state runs, the player's ground collider object sits on
 * physics layer 17. On exit it returns to layer 16, and one pooled object is spawned at the
 * player.
 */
using UnityEngine;

public class PlayerSM_FlySlashFinish : StateMachineBehaviour {
    public override void OnStateEnter(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        ComponentGetter.PC.Collder4Ground.layer = 17;
    }
    public override void OnStateExit(Animator ANIME, AnimatorStateInfo info, int layerIndex) {
        ComponentGetter.PC.Collder4Ground.layer = 16;
        // The scale's z of 2 is not 1, so a Player_Rotating_Hitbox drawn from this pool plays its
        // CH animation rather than Stream.
        ComponentGetter.Pool_CH.GetOne(Level_Manager.MinnaNoPlayerPosition, Quaternion.identity, new Vector3(2.3f, 2.3f, 2f));
    }
}
