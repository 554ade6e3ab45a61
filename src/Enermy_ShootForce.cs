/*
 * Turns the enemy each frame so its local up axis points at the player. Shoot fires a pooled
 * damage ball along that facing, but only while the player is alive and within 10 units on both
 * axes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enermy_ShootForce : EnermyExtend {
	[Header("敵人基本體質")]
	[Header("Special")]
	public float Shoot_Speed;
	[Header("SE")]
	public AudioClip SE_Shoot;
	float ShootAngleCount;
	bool DontRunInOnEnableFirst;
	void Start () {
		My_Transform = transform;
		// Multiplying by -180/π turns Atan2's radians into degrees with the sign flipped.
		ShootAngleCount = -180 / Mathf.PI;
		Draw();
	}
	void Update () {
		Face();
	}
	void Face()
	{
		// Example: with the player directly to the right, Atan2(-d, 0) = -π/2. Times -180/π that
		// is 90, plus 180 gives 270, which turns local up to point right.
		My_Transform.rotation = Quaternion.Euler(0,0,Mathf.Atan2(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x, My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) * ShootAngleCount + 180);
	}
	void Shoot()
	{
        if(!ComponentGetter.CF.gameObject.activeSelf 
        || Mathf.Abs(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 10
        || Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) > 10
        || Player_Control.Player_Die)
        {
            return;
        }
		// Shoot_Speed is passed in the z of the third argument.
		ComponentGetter.Pool_DmgBall.GetOne(My_Transform.position ,My_Transform.rotation ,new Vector3 (0.3f,0.3f,Shoot_Speed));
		SoundManger.Instance.SE_Play(SE_Shoot);
	}
	public override void Draw()
	{
		if(!DontRunInOnEnableFirst)
		{
			DontRunInOnEnableFirst = true;
			return;
		}
		HP = HP_Full;
		if(EndlessModeManager.Is_EndlessMode)
		{
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
		}
	}
}
