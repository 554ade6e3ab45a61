/*
 * Enemy that pushes toward the player with force and sidesteps the player's attacks. Each frame it
 * faces the player and checks whether the player is within Dodge_Des, measured in y for Dir 0 and
 * 2 and in x for Dir 1. If the player is attacking and that close, it calls Dodge; otherwise it
 * calls Move. Draw, run on every enable, resets HP, the speed multiplier, the stored dodge
 * velocity, the dodge flag and Dir from the level direction.
 */
using UnityEngine;

public class Enermy_AttackDodge : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	public float Speed_Max;


	[Header("Special")]
	public int Dir;
	public float Dodge_CD;
	public float Dodge_CD_Full, Dodge_Des, Speed_Times;
	public bool Is_Time_2_Dodge;

	[Header("SE")]
	public AudioClip SE_Scare;
	Vector3 Velocity;

	public Rigidbody2D RIGID;
	public Animator ANIME;

	void Start () {
		My_Transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// The dodge cooldown uses Time.deltaTime, not the level's delta time.
		if (Dodge_CD <= Dodge_CD_Full)
			Dodge_CD += Time.deltaTime;
		Face ();
		switch (Dir) {
		case 0:
			Is_Time_2_Dodge = Mathf.Abs (My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) < Dodge_Des;
			break;
		case 1:
			Is_Time_2_Dodge = Mathf.Abs (My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) < Dodge_Des;
			break;
		case 2:
			Is_Time_2_Dodge = Mathf.Abs (My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) < Dodge_Des;
			break;
		}

		if (Player_Control.Attacking && Is_Time_2_Dodge) {
			Dodge ();
		} else {
			Move ();
		}
	}

	void Move(){

			// Over the cap, the speed is set to Speed_Max times Speed_Times, so the cap grows with
			// each dodge. With Speed_Max 4 and Speed_Times 1.75, the body is held at 7.
			if (RIGID.velocity.magnitude > Speed_Max) {
				RIGID.velocity = RIGID.velocity.normalized * Speed_Max * Speed_Times;
			} else {
				RIGID.AddForce ((Level_Manager.MinnaNoPlayerPosition - My_Transform.position).normalized * Speed * Speed_Times * Time.deltaTime);
			}

	}

	void Face(){
		My_Transform.localScale = new Vector3 (Mathf.Sign (Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x),
		                                   My_Transform.localScale.y, 
		                                   1);
	}

	void Dodge(){
		// Dodges are refused until the cooldown has passed; while it refills, an attacking, close
		// player leaves the enemy doing nothing that frame.
		if (Dodge_CD <= Dodge_CD_Full)
			return;
		Dodge_CD = 0;
		// Each dodge raises the multiplier while it is below 3: 1, 1.75, 2.5, 3.25, then no more.
		// Only Draw resets it.
		if(Speed_Times < 3)Speed_Times += 0.75f;
		switch (Dir) {
		case 0:
			// Velocity is a field that Draw clears, so the axis a dodge does not set keeps any
			// value from an earlier dodge.
			Velocity.x = Mathf.Sign (My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) * Speed * 0.8f / Application.targetFrameRate;
			break;
		case 1:
			Velocity.y = Mathf.Sign (My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) * Speed * 0.8f / Application.targetFrameRate;
			break;
		case 2:
			Velocity.x = Mathf.Sign (My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) * Speed * 0.8f / Application.targetFrameRate;
			break;
		}
		RIGID.velocity = Velocity;
		ANIME.SetTrigger ("Dodge");
        // The sound plays only while the camera object from ComponentGetter.CF is active.
        if (ComponentGetter.CF.gameObject.activeSelf)
        {
            SoundManger.Instance.SE_Play(SE_Scare);
        }
	} 

	public override void Draw(){
		HP = HP_Full;
		if (EndlessModeManager.Is_EndlessMode)
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
		Speed_Times = 1;
		Velocity = Vector3.zero;
		Is_Time_2_Dodge = false;
		Dir = Level_Manager.Level_Direction;
	}
}
