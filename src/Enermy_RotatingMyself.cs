/*
 * Moves the enemy along the level's travel axis with a capped force and weaves it from side to
 * side, reversing the sideways push every Turn_CD_Full seconds. Draw takes the axis from
 * Level_Manager.Level_Direction, rotates the body to match and picks a random first weave
 * direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enermy_RotatingMyself : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	public float SpeedMax;
	[Header("Special")]
	public int Dir;
	public float Turn_CD;
	public float Turn_CD_Full;
	public int De_Dir;
	[Header("")]
	public Rigidbody2D RIGID;
	Vector3  Velocity;
	bool DontRunInOnEnableFirst;
	void Start () {
		My_Transform = transform;
		Draw();
	}
	void Update () {
		Move();
		Turn();
	}
	public override void Draw()
	{
	    // Only the first call, the one from Start, is skipped.
	    if(!DontRunInOnEnableFirst){DontRunInOnEnableFirst = true;return;}
		HP = HP_Full;
		if(EndlessModeManager.Is_EndlessMode)
		{
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
		}
		Dir = Level_Manager.Level_Direction;
		My_Transform.rotation = Quaternion.Euler(0,0,90*Dir);
		De_Dir = Random.Range(0,2) == 1? 1:-1;
	}
	void Move()
	{
		Velocity = RIGID.velocity;
		// First caps the sideways axis: x for directions 0 and 2, y for 1.
		if(Dir == 0 || Dir == 2)
		{
			if(Mathf.Abs(Velocity.x) >= SpeedMax)
			{
				Velocity.x = SpeedMax * Mathf.Sign(Velocity.x);
				RIGID.velocity = Velocity;
			}
		}else if(Dir == 1)
		{
			if(Mathf.Abs(Velocity.y) >= SpeedMax)
			{
				Velocity.y = SpeedMax * Mathf.Sign(Velocity.y);
				RIGID.velocity = Velocity;
			}
		}
		// Then pushes along the travel axis, +y for 0, -x for 1 and -y for 2, until that component
		// reaches SpeedMax. Direction 3 gets neither step.
		if(Dir == 0)
		{
			if(Velocity.y >= SpeedMax)
			{
				Velocity.y = SpeedMax;
				RIGID.velocity = Velocity;
			}else
			{
				RIGID.AddForce(new Vector2(0,Speed) * Time.deltaTime);
			}
		}else if(Dir == 1)
		{
			if(-Velocity.x >= SpeedMax)
			{
				Velocity.x = -SpeedMax;
				RIGID.velocity = Velocity;
			}else
			{
				RIGID.AddForce(new Vector2(-Speed,0) * Time.deltaTime);
			}
		}else if(Dir == 2)
		{
			if(-Velocity.y >= SpeedMax)
			{
				Velocity.y = -SpeedMax;
				RIGID.velocity = Velocity;
			}else
			{
				RIGID.AddForce(new Vector2(0,-Speed) * Time.deltaTime);
			}
		}
	}
	void Turn()
	{
		// Turn_CD counts up while at or below Turn_CD_Full, so the flip comes on the first frame
		// it passes the limit.
		if(Turn_CD <= Turn_CD_Full){Turn_CD += Time.deltaTime;}
		if(Turn_CD > Turn_CD_Full)
		{
			Turn_CD = 0;
			De_Dir *= -1;
		}
		Velocity = RIGID.velocity;
		if(Dir == 0 || Dir == 2)
		{
			RIGID.AddForce(new Vector2(Speed * De_Dir,0) * Time.deltaTime);
		}else if(Dir == 1)
		{
			RIGID.AddForce(new Vector2(0,Speed * De_Dir) * Time.deltaTime);
		}
	}
}
