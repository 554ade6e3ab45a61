/*
 * Paces left or right while its shot timer runs and faces the player, then triggers the shoot
 * animation. Shoot_4ANIME fires the aimed shot, restarts the timer and reverses the pacing.
 * Everything pauses while the player is dead or farther than 10 units on either axis, or while
 * ComponentGetter.CF's object is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enermy_WalkChase : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	public float Speed_Max;
	[Header("Special")]
	public float Shoot_CD;
	public float Shoot_CD_Full;
	public float Shoot_Speed;
	public float ShootAngleCount;
	public int Move_Direction;
	[Header("SE")]
	public AudioClip SE_Shoot;
	public Rigidbody2D RIGID;
	public Animator ANIME;
	Vector3 Velocity;
	void Start () {
		My_Transform = transform;
		ShootAngleCount = -180/Mathf.PI;
	}
	void Update() {
        if(!ComponentGetter.CF.gameObject.activeSelf 
        || Mathf.Abs(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 10
        || Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) > 10
        || Player_Control.Player_Die)
        {
            return;
        }
        if(Shoot_CD < Shoot_CD_Full)
        {
            Shoot_CD += Level_Manager.MinnaNoDeltaTime;
			Move();
			My_Transform.localScale = new Vector3(Mathf.Sign(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x),1,1);
        }if(Shoot_CD >= Shoot_CD_Full && Shoot_CD < 40)
        {
            Shoot();
            // 50 parks the timer, so neither branch runs again until Shoot_4ANIME resets it to 0,
            // provided Shoot_CD_Full is at most 50.
            Shoot_CD = 50;
        }
	}
	public void Move()
	{
		RIGID.AddForce(new Vector2(Speed * Level_Manager.MinnaNoDeltaTime * Move_Direction ,0));
		if(RIGID.velocity.magnitude > Speed_Max)
		{
			RIGID.velocity = RIGID.velocity.normalized * Speed_Max;
		}
	}
	public void Shoot()
	{
		ANIME.SetTrigger("Shoot");
	}
	public void Shoot_4ANIME()
	{
		// Example: with the player straight to the right, Atan2(d, 0) = π/2. Times -180/π that is
		// -90, which turns local up to point right.
		ComponentGetter.Pool_DmgBall.GetOne(My_Transform.position ,Quaternion.Euler(0,0,Mathf.Atan2(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x, Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y) * ShootAngleCount) ,new Vector3 (0.4f,0.4f,Shoot_Speed));
		SoundManger.Instance.SE_Play(SE_Shoot);
		Shoot_CD = 0;
		Move_Direction *= -1;
	}
	/// <summary>
	/// No first call is skipped here, and Start does not call Draw, so Move_Direction starts at its
	/// Inspector value.
	/// </summary>
	public override void Draw()
	{
		HP = HP_Full;
		Shoot_CD = 0;
		Move_Direction = Random.Range(0,2) == 1? 1:-1;
		if(EndlessModeManager.Is_EndlessMode)
		{
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
		}
	}
}
