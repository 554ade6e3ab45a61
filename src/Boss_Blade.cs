/*
 * A boss hitbox that sets the player's velocity to KnockBack_Force on every physics step of
 * contact. It also takes one HP, plays the hurt animation and shakes the camera, at most once per
 * CD_Full seconds, and not while the player is invincible or dead.
 */
using UnityEngine;

public class Boss_Blade : MonoBehaviour {
	public Vector2 KnockBack_Force;
	public GameObject Boom;
	public float CD, CD_Full = 0.2f;
	// Update is called once per frame
	void Update () {
		if (CD < CD_Full)
			CD += Level_Manager.MinnaNoDeltaTime;
	}

	void OnTriggerStay2D(Collider2D COL){
		if (COL.gameObject.CompareTag ("Player")) {
			Player_Control.RIGID.velocity = KnockBack_Force;
			if (!Player_Muteki.Muteki_ING && !Player_Control.Player_Die && CD >= CD_Full) {
				CD = 0;
				ComponentGetter.PC.HP_Change (-1);
				Player_Control.ANIME.SetTrigger ("Hurt");
				ComponentGetter.CF.Camera_Shock ();
			}
		}
	}
}
