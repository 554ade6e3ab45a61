/*
 * Pooled damaging projectile whose spawner encodes its size in the x and y scale and its speed in
 * z. Draw captures that scale into Scale. Each frame Update reapplies Scale times Scale_Times, and
 * unless Is_Forever is set, it moves along local up at z units per second and returns to the pool
 * after Die_CD_Full seconds. Touching the player while CD has refilled disables control, resets
 * the bullet count, knocks the player back, turns them to face the ball and takes one HP.
 */
using UnityEngine;

public class DmgBall : MonoBehaviour {

	Vector3 SCALE;
	Transform My_Transform;
	public GameObject Boom;
	public Vector3 Scale;
	public float Scale_Times;
	public float CD = 0.2f, CD_Full = 0.2f;
	public bool Is_Forever;
	public float Die_CD, Die_CD_Full;
	public Vector2 KBV;

	bool DontRunInOnEnableFirst;
	bool Forever_GetFirstTime;
	void Start () {
		My_Transform = transform;
		Draw ();
	}

	void Update(){
		My_Transform.localScale = Scale * Scale_Times;
		if (CD < CD_Full)
			CD += Level_Manager.MinnaNoDeltaTime;
		if (!Is_Forever) {
			if (Die_CD < Die_CD_Full)
				Die_CD += Time.deltaTime;
			if (Die_CD >= Die_CD_Full) {
				Die_CD = 0;
				Die ();
			}
			// A z of exactly 1 leaves the ball standing still.
			if (My_Transform.localScale.z != 1)
				My_Transform.Translate (Vector3.up * My_Transform.localScale.z * Time.deltaTime);
		}
	}

	void OnEnable(){
		Draw ();
	}
    public void Draw()
    {
        
        // The first call, from OnEnable before Start has set My_Transform, is skipped; Start's
        // call captures the scale.
        if (!DontRunInOnEnableFirst)
        {
            DontRunInOnEnableFirst = true;
            return;
        }
        // Forever balls capture their scale only once, so a later reactivation keeps the first
        // Scale and name.
        if (Is_Forever && Forever_GetFirstTime)return;
        Die_CD = 0;
		name = "DmgBall";
        Scale = My_Transform.localScale;
		Forever_GetFirstTime = true;
    }

	void OnTriggerStay2D(Collider2D COL){
		GameObject Player = COL.gameObject;
		Transform Player_T = Player.transform;
		if (Player.tag == "Player") {
			if (!Player_Muteki.Muteki_ING && !Player_Control.Player_Die && CD >= CD_Full) {
				Player_Control.ABLE = false;
				Player_Control.Bullet_Count = Player_Control.Bullet_Max;
				// The knockback points away from the ball and is then reset to positive. For
				// example, KBV (5,3) with the player to the left gives (-5,3), and x goes back to
				// 5 afterwards.
				KBV.x *= Mathf.Sign (Player_T.position.x - My_Transform.position.x);
				Player_Control.RIGID.velocity = KBV;
				Player_Control.KBV = KBV;
				KBV.x = Mathf.Abs (KBV.x);
				SCALE = Player_T.localScale;
				SCALE.x = Mathf.Sign (My_Transform.position.x - Player_T.position.x);
				Player_T.localScale = SCALE;
				Player_Control.ANIME.SetTrigger ("Hurt");
				ComponentGetter.CF.Camera_Shock ();
				ComponentGetter.PC.HP_Change (-1);
				CD = 0;
				if (Level_Manager.Selled_Item [10] && Boom != null)
					Instantiate (Boom, My_Transform.position, Quaternion.identity);
			}
		} 
	}

	void Die(){
        ComponentGetter.Pool_DmgBall.PutBack(gameObject);
	}

	/// <summary>
	/// Any damage amount removes the ball at once.
	/// </summary>
	public void Make_Damage(int Damage){
		Die ();
	}
}
