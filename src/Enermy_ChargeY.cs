/*
 * Charges like the X variant, but scales the horizontal component by DeForce_X each frame. RIGID
 * is not fetched in Start, so it must be assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enermy_ChargeY : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	public float Speed_Max;
	[Header("Special")]
	public float DeForce_X;
	[Header("")]
	public Rigidbody2D RIGID;
	Vector3  Velocity;
	void Start (){
		My_Transform = transform;
	}
	void Update () {
		Move();
	}
	void Move()
	{
		if(RIGID.velocity.magnitude > Speed_Max)
		{
			Velocity = RIGID.velocity.normalized * (Speed_Max);
		}
		if(RIGID.velocity.magnitude <= Speed_Max)
		{
			RIGID.AddForce((Level_Manager.MinnaNoPlayerPosition - My_Transform.position).normalized * Speed * Time.deltaTime);
			Velocity = RIGID.velocity;
		}
		Velocity.x *= DeForce_X;
		RIGID.velocity = Velocity;
	}
}
