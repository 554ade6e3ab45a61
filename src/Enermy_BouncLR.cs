/*
 * Drives an enemy that bounces along one axis of the level. Update holds the speed along the
 * travel axis at Speed, signed by localScale.x, and every collision flips that sign. A hit on
 * layer 8, 9 or 10 relaunches the enemy with a diagonal kick and plays the bounce animation and
 * sound. Draw reads the level direction, turns the body 90 degrees per direction step and gives
 * the first kick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Enermy_BouncLR : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	[Header("Special")]
	public int Dir;
	[Header("SE")]
	public AudioClip SE_Bounc;
	public Rigidbody2D RIGID;
	public Animator ANIME;
	Vector3 Velocity;
	bool DontRunInOnEnableFirst;
	void Start (){
		My_Transform = transform;
		Draw();
	}
	void Update() {
		Velocity = RIGID.velocity;
		if(Dir == 0 || Dir == 2)
		{
			Velocity.x = Speed * My_Transform.localScale.x;
		}
		else
		{
			Velocity.y = Speed * My_Transform.localScale.x;
		}
		RIGID.velocity = Velocity;
	}
	public override void Draw()
	{
		// The first call, from Start, only sets the flag and returns, so HP, Dir and the first
		// kick are set only on later calls.
		if(!DontRunInOnEnableFirst){DontRunInOnEnableFirst = true;return;}
		HP = HP_Full;
		if(EndlessModeManager.Is_EndlessMode)
		{
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
		}
		Dir = Level_Manager.Level_Direction;
		My_Transform.rotation = Quaternion.Euler(0,0,90 * Dir);
		if(Dir == 0 || Dir == 2)
		{
			BouncLR();
		}else
		{
			BouncUD();
		}
	}
	void OnCollisionEnter2D(Collision2D COL)
	{
		int Layer_Number = COL.gameObject.layer;
		// Flips on any collision, before the layer check, so the next Update already drives the
		// other way.
		My_Transform.localScale = new Vector3(My_Transform.localScale.x * -1 ,My_Transform.localScale.y,1);
		if(Layer_Number == 8 || Layer_Number == 9 || Layer_Number == 10)
		{
			if(Dir == 0 || Dir == 2)
			{
				// Only side walls relaunch a horizontal bouncer. Unity compares Vector2 values
				// approximately, so a tilted surface normal fails this test.
				if(COL.contacts[0].normal == Vector2.left || COL.contacts[0].normal == Vector2.right)//Vector2.left == new Vector2(-1,0)
				{
					BouncLR();
				}
			}
			if(Dir == 1)
			{
				if(COL.contacts[0].normal == Vector2.up || COL.contacts[0].normal == Vector2.down)
				{
					BouncUD();
				}
			}
			ANIME.SetTrigger("Bounc");
			if(ComponentGetter.CF.gameObject.activeSelf)
			{
				SoundManger.Instance.SE_Play(SE_Bounc);
			}
		}
	}
	void BouncLR()
	{
		if(Dir == 0)
		{
			// Example: Speed 5 and scale.x -1 give (-5, 3). Dir 2 mirrors the vertical part to -3.
			RIGID.velocity = new Vector3(Speed * My_Transform.localScale.x,Speed * 0.6f,0);
		}else if(Dir == 2)
		{
			RIGID.velocity = new Vector3(Speed * My_Transform.localScale.x,-Speed * 0.6f,0);
		}
	}
	void BouncUD()
	{
		RIGID.velocity = new Vector3(Speed * -0.6f ,Speed * My_Transform.localScale.x,0);
	}
}
