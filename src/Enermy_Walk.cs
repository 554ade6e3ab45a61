/*
 * Walks the enemy along the ground and turns it around at ledges or when blocked, using two point
 * checks under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enermy_Walk : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	public bool Is_Land_1;
	public bool Is_Land_2;
	public float Turn_CD;
	public float Turn_CD_Full;
	[Header("")]
	public Rigidbody2D RIGID;
	Vector3  Velocity;
	[Header("Special")]
	public Transform[] Ground_Checker = new Transform[2];
	void Start () {
		My_Transform = transform;
		RIGID = GetComponent<Rigidbody2D>();
	}
	void Update() {
		if(Turn_CD <= Turn_CD_Full){Turn_CD += Time.deltaTime;}
		Is_Land_1 = (Physics2D.OverlapPoint(Ground_Checker[0].position,LayerMask.GetMask(new string [] {"Ground"}))
		          || Physics2D.OverlapPoint(Ground_Checker[0].position,LayerMask.GetMask(new string [] {"Wall"})));
		Is_Land_2 = (Physics2D.OverlapPoint(Ground_Checker[1].position,LayerMask.GetMask(new string [] {"Ground"}))
		          || Physics2D.OverlapPoint(Ground_Checker[1].position,LayerMask.GetMask(new string [] {"Wall"})));
		Move();
	}
	public void Move()
	{
		Velocity = RIGID.velocity;
		if(!Is_Land_1 && !Is_Land_2 || Is_Land_1 && Is_Land_2)
		{
			// Runs only when both checkers agree. Speed is divided by Application.targetFrameRate,
			// so 120 at 60 gives 2 units per second, signed by facing.
			Velocity.x = Speed / Application.targetFrameRate * Mathf.Sign(My_Transform.localScale.x);
		}
		// One checker off the ground marks a ledge, and a horizontal speed of 0.3 or less marks a
		// block. The flip waits for Turn_CD_Full so the enemy does not turn again every frame.
		if(Is_Land_1 && !Is_Land_2 || !Is_Land_1 && Is_Land_2 || Mathf.Abs(RIGID.velocity.x) <= 0.3f)
		{
			if(Turn_CD > Turn_CD_Full)
			{
				Turn_CD = 0;
				// The flip changes the sign used next frame. This frame's Velocity is already set.
				My_Transform.localScale = new Vector3(My_Transform.localScale.x * -1,My_Transform.localScale.y,1);
			}
		}
		RIGID.velocity = Velocity;
	}
}
