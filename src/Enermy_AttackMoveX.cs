/*
 * Enemy that drifts along the level direction and fires pairs of DmgBalls in a zigzag. Update
 * counts Shoot_CD up and calls Shoot once it is full. Shoot returns without resetting the timer
 * while the player is more than 10 units away, dead, or the camera object is off, so it retries
 * every frame. Each shot also gives the body a sideways velocity and flips Shoot_Dir, so the enemy
 * weaves from side to side. Draw sets HP, Dir, facing and the first zigzag side on each enable.
 */
using UnityEngine;

public class Enermy_AttackMoveX : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;

	[Header("Special")]
	public int Dir;

	public int Shoot_Dir;
	public float Shoot_Speed;
	public Transform Shoot_Point;
	public float Shoot_CD;
	public float Shoot_CD_Full;
	Vector3 Velocity;

	[Header("SE")]
	public AudioClip SE_Shoot;

	public Rigidbody2D RIGID;
	bool DontRunInOnEnableFirst;

	void Start () {
		My_Transform = transform;
		Draw ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Shoot_CD < Shoot_CD_Full)
			Shoot_CD += Time.deltaTime;
		if (Shoot_CD >= Shoot_CD_Full)
			Shoot ();
		Move ();
	}

	public void Move(){

		Velocity = RIGID.velocity;
		// Only the axis along Dir is overwritten (Dir 0 up, 1 left, 2 down), so the sideways push
		// set by Shoot carries over between frames.
		switch (Dir) {
		case 0: 
			Velocity.y = Speed;
			break;
		case 1: 
			Velocity.x = -Speed;
			break;

		case 2: 
			Velocity.y = -Speed;
			break;
		}
		RIGID.velocity = Velocity;
	}

	void Shoot(){
		if (!ComponentGetter.CF.gameObject.activeSelf || Mathf.Abs (My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 10 ||
            Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) >10 || Player_Control.Player_Die)
            return;
        Shoot_CD = 0;
		Velocity = RIGID.velocity;
		if (Dir == 0) {
			// With Dir 0 and Shoot_Dir 1, balls fly at 30 and 50 degrees and x becomes 2×Speed.
			// The next shot uses -30 and -50 degrees with x at -2×Speed.
			Velocity.x = Speed * Shoot_Dir * 2;
			// The z scale carries Shoot_Speed, which DmgBall uses as its travel speed.
			ComponentGetter.Pool_DmgBall.GetOne (Shoot_Point.position, Quaternion.Euler(0,0,30 * Shoot_Dir), new Vector3(0.3f,0.3f,Shoot_Speed));
			ComponentGetter.Pool_DmgBall.GetOne (Shoot_Point.position, Quaternion.Euler(0,0,50 * Shoot_Dir), new Vector3(0.3f,0.3f,Shoot_Speed));
			Shoot_Dir *= -1;
		} else if (Dir == 1) {
			Velocity.y = Speed * Shoot_Dir * 2;
			ComponentGetter.Pool_DmgBall.GetOne (Shoot_Point.position, Quaternion.Euler(0,0,-270 + 30 * Shoot_Dir), new Vector3(0.3f,0.3f,Shoot_Speed));
			ComponentGetter.Pool_DmgBall.GetOne (Shoot_Point.position, Quaternion.Euler(0,0,-270 + 50 * Shoot_Dir), new Vector3(0.3f,0.3f,Shoot_Speed));
			Shoot_Dir *= -1;
		} else if (Dir == 2) {
			Velocity.x = Speed * Shoot_Dir * 2;
			ComponentGetter.Pool_DmgBall.GetOne (Shoot_Point.position, Quaternion.Euler(0,0,140 * Shoot_Dir), new Vector3(0.3f,0.3f,Shoot_Speed));
			ComponentGetter.Pool_DmgBall.GetOne (Shoot_Point.position, Quaternion.Euler(0,0,120 * Shoot_Dir), new Vector3(0.3f,0.3f,Shoot_Speed));
			Shoot_Dir *= -1;
		}
		RIGID.velocity = Velocity;
		SoundManger.Instance.SE_Play(SE_Shoot);
    }

	public override void Draw(){
        // The first call, from OnEnable before Start has set My_Transform, is skipped, and Start
        // then runs Draw itself.
        if (!DontRunInOnEnableFirst){ DontRunInOnEnableFirst = true; return; }

        HP = HP_Full;
		if (EndlessModeManager.Is_EndlessMode)
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
		Dir = Level_Manager.Level_Direction;
		// The body is rotated 90 degrees per Dir step, so it lines up with its direction of
		// travel.
		My_Transform.rotation = Quaternion.Euler (0, 0, 90 * Dir);
		// The starting zigzag side is random, so enemies do not all weave in step.
		Shoot_Dir = Random.Range (0, 2) == 0 ? 1 : -1;
	}
}
