using UnityEngine;

public class PlayerSM_FlySlashFinish : StateMachineBehaviour {
    private void OnStateEnter(Animator ANIME, AnimatorStateInfo info) {
        ComponentGetter.PC.Collder4Ground.layer = 17;
    }
    private void OnStateExit(Animator ANIME, AnimatorStateInfo info) {
        ComponentGetter.PC.Collder4Ground.layer = 16;
        ComponentGetter.Pool_CH.GetOne(Level_Manager.MinnaNoPlayerPosition, Quaternion.identity, new Vector3(2.3f, 2.3f, 2f));
    }
}
