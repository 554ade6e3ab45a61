/*
 * Handles contact with the player. A contact that meets the stomp condition refills bullets and
 * lets the player bounce off, and any other contact hurts the player and knocks them back. Both
 * cases share one 0.2-second cooldown.
 */
using UnityEngine;

public class Enermy_Collision : MonoBehaviour {
	Vector3 SCALE;
	Transform My_Transform;
	public GameObject Boom;
	public Vector2 KBV;
	/// <summary>
	/// Static, so every enemy shares one cooldown: a stomp or a hit resets it for all of them, and
	/// each active instance's Update adds to it.
	/// </summary>
	public static float CD;
	float CD_Full = 0.2f;
	void Start () {
		My_Transform = transform;
	}
	void Update () {
		if(CD < CD_Full)
		{
			CD += Level_Manager.MinnaNoDeltaTime;
		}
	}
	void OnCollisionStay2D(Collision2D COL)
	{
		if(Player_Control.Player_Die)
		{
			return;
		}
		if(COL.gameObject.CompareTag("Player"))
		{
			if(COL.contacts[0].normal.y < 0 && CD >= CD_Full && !Player_Muteki.Attack_ING)//腳接觸殺掉的
			{
				CD = 0;
				ComponentGetter.PC.Stepped_Monster();
				ComponentGetter.CF.Camera_Shock();
				Player_Control.Bullet_Count = Player_Control.Bullet_Max;
				ComponentGetter.PC.Rotate();
				ComponentGetter.HayUI.AttackTime_Refresh();
			}
			else if(!Player_Muteki.Muteki_ING && !Player_Muteki.Attack_ING && !Player_Control.Player_Die && CD >= CD_Full)//被撞受傷的
			{
				CD = 0;
				Player_Control.ABLE = false;
				Player_Control.Bullet_Count = Player_Control.Bullet_Max;
				// Points the knockback away from this enemy: KBV (4, 6) with the player on the
				// left becomes (-4, 6). The Abs below restores a positive x, so the next hit
				// starts from the same magnitude.
				KBV.x *= Mathf.Sign(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x);
				Player_Control.RIGID.velocity = KBV;
				Player_Control.KBV = KBV;
				KBV.x = Mathf.Abs(KBV.x);
				SCALE = Player_Control.PlayerTransform.localScale;
				// Turns the player to face this enemy.
				SCALE.x = Mathf.Sign(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x);
				Player_Control.PlayerTransform.localScale = SCALE;
				Player_Control.ANIME.SetTrigger("Hurt");
				ComponentGetter.CF.Camera_Shock();
				ComponentGetter.PC.HP_Change(-1);
				if(Level_Manager.Selled_Item[10])
				{
					Instantiate (Boom, My_Transform.position, Quaternion.identity);
				}
			}
		}
	}
}
