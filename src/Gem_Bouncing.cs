/*
 * Drives a pooled gem pickup. OnEnable launches it with a random velocity biased by the battle
 * direction. Update keeps its horizontal speed fixed while it falls, and switches it to homing
 * flight toward the player once it is near enough after Collect_CD has elapsed, or whenever
 * SkillIng_Suck is set. Within Min_Dis it adds gems and score scaled by combo and size, then
 * returns to the pool. Collisions with layers 8 and 9 bounce it.
 */
using UnityEngine;

public class Gem_Bouncing : MonoBehaviour
{
	public Rigidbody2D RIGID;
	Vector3 Velocity;
	Vector3 Prev_V;
	Transform My_Transform;
	Vector2 Save_Velocity;
	public SpriteRenderer SR;
	public BoxCollider2D COL;
	public Sprite[] Looks;
	public float SpeedTimes = 1;
	
	public float Distance;
	public float Draw_Force;
	public float Fly_Force;
	public float Min_Dis;
	public bool Fly;
	
	[Header("可拾取計時")]
	public float Collect_CD;
	public float Collect_CD_Full;
	
	bool DontRunInOnEnableFirst;
	public static bool SkillIng_Charge;
	public static bool SkillIng_Suck;
	
	[Header("SE")]
	public AudioClip SE_GotGem;
	
	void Awake()
	{
		My_Transform = transform;
		// The call made here only sets DontRunInOnEnableFirst and returns. The setup body
		// therefore runs from Unity's own OnEnable after Awake and on every later reactivation
		// from the pool.
		OnEnable();
	}

	void Update()
	{
		//如果寶石第一次出現就在範圍內，自動進入飛行。
		if(((My_Transform.position - Level_Manager.MinnaNoPlayerPosition).magnitude < Distance && Collect_CD >= Collect_CD_Full && !Player_Control.Player_Die && !Fly && !SkillIng_Charge) || SkillIng_Suck)
		{
			Fly = true;
			// Flight disables the collider and gravity, so the gem passes through terrain straight
			// toward the player.
			COL.enabled = false;
			RIGID.gravityScale = 0;
			RIGID.velocity = Vector3.zero;
		}
		else
		{
			//落下
			Move();
		}
		
		if(Fly)
		{
			// SpeedTimes grows by elapsed time, so homing speed rises linearly: after 2 seconds of
			// flight it is Fly_Force*3.
			SpeedTimes += Level_Manager.MinnaNoDeltaTime;
			RIGID.velocity = ( ( Level_Manager.MinnaNoPlayerPosition - My_Transform.position ).normalized * Fly_Force * SpeedTimes);
		}
		
		//增加拾取計時
		if(Collect_CD < Collect_CD_Full)
		{
			Collect_CD += Time.deltaTime;
		}
		
		//寶石獲取
		if((My_Transform.position - Level_Manager.MinnaNoPlayerPosition).magnitude < Min_Dis && Collect_CD >= Collect_CD_Full && !Player_Control.Player_Die && !SkillIng_Charge)
		{
			if(SkillIng_Suck)
			{
				// A gem with an absolute x scale of 2 is the large kind worth five times as much,
				// for example 40 instead of 8 while sucking. A combo count outside 0 to 8 adds
				// nothing, but the gem is still collected.
				Player_Status.Gem_Have += Mathf.Abs(My_Transform.localScale.x) == 2 ? 40 : 8;
				Player_Status.Score += Mathf.Abs(My_Transform.localScale.x) == 2 ? 40 : 8;
			}
			else if(Player_ComboSystem.Combo_Count >= 0 && Player_ComboSystem.Combo_Count < 4)
			{
				Player_Status.Gem_Have += Mathf.Abs(My_Transform.localScale.x) == 2 ? 10 : 2;
				Player_Status.Score += Mathf.Abs(My_Transform.localScale.x) == 2 ? 10 : 2;
			}
			else if(Player_ComboSystem.Combo_Count >= 4 && Player_ComboSystem.Combo_Count < 8)
			{
				Player_Status.Gem_Have += Mathf.Abs(My_Transform.localScale.x) == 2 ? 15 : 3;
				Player_Status.Score += Mathf.Abs(My_Transform.localScale.x) == 2 ? 15 : 3;
			}
			else if(Player_ComboSystem.Combo_Count == 8)
			{
				Player_Status.Gem_Have += Mathf.Abs(My_Transform.localScale.x) == 2 ? 20 : 4;
				Player_Status.Score += Mathf.Abs(My_Transform.localScale.x) == 2 ? 20 : 4;
			}
			
			ComponentGetter.HayUI.GemKoRe_Refresh();
			SoundManger.Instance.SE_Play(SE_GotGem);
			Player_Skill.Instance.CollectGem_FadeIn();
			
			PUT();
		}
		
		// The last velocity is kept because, by the time OnCollisionEnter2D runs, the contact has
		// already changed the body's velocity.
		Prev_V = RIGID.velocity;
	}
	
	void OnEnable()
	{
		if(DontRunInOnEnableFirst == false)
		{
			DontRunInOnEnableFirst = true;
			return;
		}
		
		if(Level_Manager.Selled_Item[2])
		{
			Distance = 4f;
		}
		else
		{
			Distance = 1.5f;
		}
		Fly = false;
		Collect_CD = 0;
		COL.enabled = true;
		RIGID.gravityScale = 1;
		SpeedTimes = 1;
		// Randomly mirrors the gem horizontally on each spawn.
		My_Transform.localScale = new Vector3(My_Transform.localScale.x * (Random.Range(0, 2) == 0 ? 1 : -1), My_Transform.localScale.y, 1f);
		
		float X = Random.Range(-1f, 1f);
		float Y = Random.Range(-0.8f, 0.8f);
		switch(Level_Manager.Level_Direction_4Battle)
		{
			case 0:
				// Direction 0 biases downward (Y-0.75), 2 biases upward, and 1 biases rightward
				// with x shrunk by 0.3. The vector is normalized and then scaled by Draw_Force
				// times 0.5 to 1.
				Save_Velocity =  ( new Vector3(X, Y - 0.75f).normalized * Draw_Force * Random.Range(0.5f, 1f) );
				break;
			case 1:
				Save_Velocity =  ( new Vector3((X + 0.75f) * 0.3f, Y).normalized * Draw_Force * Random.Range(0.5f, 1f) );
				break;
			case 2:
				Save_Velocity =  ( new Vector3(X, Y + 0.75f).normalized * Draw_Force * Random.Range(0.5f, 1f) );
				break;
		}
		
		RIGID.velocity = Save_Velocity;
		SR.sprite = Looks[UnityEngine.Random.Range(0, Looks.Length)];
	}
	
	void Move()
	{
		if(Fly)
		{
			return;
		}
		
		Velocity = RIGID.velocity;
		// Only y is left to gravity; x is pinned to Save_Velocity.x, which changes only when the
		// gem bounces off a wall.
		Velocity.x = Save_Velocity.x;
		RIGID.velocity = Velocity;
	}
	
	void PUT()
	{
		if(SkillIng_Charge == false)
		{
			// While the charge skill is active the gem stays out of the pool.
			ComponentGetter.Pool_Gem.PutBack(gameObject);
		}
	}
	
	void OnCollisionEnter2D(Collision2D COL)
	{
		int Layer = COL.gameObject.layer;
		
		if(Layer == 8 || Layer == 9)
		{
			if(COL.contacts[0].normal == Vector2.left || COL.contacts[0].normal == Vector2.right)
			{
				// A wall hit reverses horizontal speed and keeps 80% of it.
				Save_Velocity.x *= -0.8f;
			}
			
			if(COL.contacts[0].normal == Vector2.up)
			{
				// On a floor hit, a fall faster than 8 bounces up at 8, a fall slower than 3
				// bounces up at 3, and anything between is reversed at 0.9, so -5 becomes 4.5.
				if(Prev_V.y < - 8)
				{
					Prev_V.y = 8;
				}
				else if(Prev_V.y > - 3)
				{
					Prev_V.y = 3;
				}
				else
				{
					Prev_V.y *= - 0.9f;
				}
				RIGID.velocity = Prev_V;
			}
		}
	}
}
