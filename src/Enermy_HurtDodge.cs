/*
 * Chases the player with a force and caps its speed at Speed_Max times Speed_Times. The first
 * damage knocks the helmet off, throws the enemy away from the player, and multiplies both its
 * pull and its speed cap by 10 until Draw resets them. Death pays out bullets, combo, skill power,
 * kill counts and item effects, then returns the object to pool slot 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enermy_HurtDodge : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	public float Speed_Max;
	[Header("Special")]
	public bool Is_Dodged;
	public float Dodge_Force;
	public float Speed_Times;
	public Sprite WithHelmet;
	public Sprite NoHelmet;
	[Header("SE")]
	public AudioClip SE_Dodge;
	public Rigidbody2D RIGID;
	public SpriteRenderer SR;
	Vector3  Velocity;
	bool DontRunInOnEnableFirst;
	void Start () {
		My_Transform = transform;
		Draw();
	}
	void Update () {
		Face();
		Move();
	}
	public override void Draw()
	{
		// The first call, from Start, only sets the flag. Later calls restore HP, the helmet
		// sprite and normal speed.
		if(!DontRunInOnEnableFirst){DontRunInOnEnableFirst = true;return;}
		HP = HP_Full;
		if(EndlessModeManager.Is_EndlessMode)
		{
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
		}
		Is_Dodged = false;
		Speed_Times = 1;
		SR.sprite = WithHelmet;
	}
	void Move()
	{
		if(RIGID.velocity.magnitude > Speed_Max)
		{
			// After a dodge this cap becomes 10 times Speed_Max.
			RIGID.velocity = RIGID.velocity.normalized * Speed_Max * Speed_Times;
		}else
		{
			RIGID.AddForce((Level_Manager.MinnaNoPlayerPosition - My_Transform.position).normalized * Speed * Level_Manager.MinnaNoDeltaTime * Speed_Times);
		}
	}
	void Face()
	{
		My_Transform.localScale = new Vector3(Mathf.Sign(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x),My_Transform.localScale.y,1);
	}
	void Dodge()
	{
		// Velocity points straight away from the player at Dodge_Force, and Translate also shifts
		// the object by 1.1 times that unit vector.
		RIGID.velocity = (My_Transform.position - Level_Manager.MinnaNoPlayerPosition).normalized * Dodge_Force;
		My_Transform.Translate(((My_Transform.position - Level_Manager.MinnaNoPlayerPosition).normalized) * 1.1f);
		if(ComponentGetter.CF.gameObject.activeSelf)
		{
			SoundManger.Instance.SE_Play(SE_Dodge);
		}
	}
	public override void Make_Damage(int Damage)
	{
		HP -= Damage;
		// Runs even when this same hit is lethal, because the HP check comes after it.
		if(!Is_Dodged)
		{
			ComponentGetter.Pool_Cropse.GetOne(My_Transform.position ,My_Transform.rotation ,new Vector3 (1,1,15));
			SR.sprite = NoHelmet;
			Dodge();
			Is_Dodged = true;
			Speed_Times = 10;
		}
		if(HP <= 0)
		{
			if(Player_Control.Bullet_Count < Player_Control.Bullet_Max)
			{
				Player_Control.Bullet_Count ++;
				ComponentGetter.HayUI.AttackTime_Refresh();
			}
			ComponentGetter.Pool_Cropse.GetOne(My_Transform.position ,My_Transform.rotation ,new Vector3 (1,1,Cropse_NO));
			Dropping_Gem(Drop_Gem);
			ComponentGetter.Pool_BluExplo1.GetOne(My_Transform.position, Quaternion.Euler(0,0,Random.Range(0 , 360)), Vector3.one);
			ComponentGetter.Pool_BluExplo2.GetOne(My_Transform.position, Quaternion.Euler(0,0,Random.Range(0 , 360)), Vector3.one);
			// Rewards count only when the overkill is under 10. HP 2 hit for 5 ends at -3 and
			// counts. Hit for 15, it ends at -13 and gives no combo, skill or kill credit.
			if(HP > -10)
			{
				Player_ComboSystem.Combo_Count += 1;
				Player_ComboSystem.Stop_Count = true;
				if(Player_Skill.SkillPow_Full > Player_Skill.SkillPow)
				{
					Player_Skill.SkillPow ++;
					ComponentGetter.HayUI.Skill_Refresh();
				}
				Player_Status.Kill ++;
				if(Level_Manager.Selled_Item[9])
				{
					Player_Status.KillHeal ++;
				}
				if(Level_Manager.Selled_Item[11])
				{
					// Offset and angle follow Level_Direction_4Battle: 1 gives (1.5, 0) at 182.5
					// degrees, 0 gives (0, -1.5) at 92.5, and any other value gives (0, 1.5) at
					// 272.5.
					ComponentGetter.Pool_CH.GetOne(My_Transform.position + new Vector3(Level_Manager.Level_Direction_4Battle == 1 ? 1.5f:0,Level_Manager.Level_Direction_4Battle == 1 ? 0:Level_Manager.Level_Direction_4Battle == 0?-1.5f:1.5f,0),Quaternion.Euler(0,0,Level_Manager.Level_Direction_4Battle == 1? 182.5f:Level_Manager.Level_Direction_4Battle == 0? 92.5f:272.5f),new Vector3(1.3f,1.3f,1f));
				}
			}
			ComponentGetter.Pool_EnermyDachi[7].PutBack(gameObject);
		}
	}
}
