/*
 * Pulls the enemy toward the player with a force scaled by Level_Manager.MinnaNoDeltaTime. Once
 * its speed goes over Speed_Max, the velocity is scaled back down to that limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enermy_Simple : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	public float Speed_Max;
	[Header("Special")]
	[Header("")]
	public Rigidbody2D RIGID;
	void Start (){
		My_Transform = transform;
	}
	void Update (){
		Move();
	}
	public void Move()
	{
		if(RIGID.velocity.magnitude > Speed_Max)
		{
			RIGID.velocity = RIGID.velocity.normalized * Speed_Max;
		}else
		{
			RIGID.AddForce((Level_Manager.MinnaNoPlayerPosition - My_Transform.position).normalized * Speed * Level_Manager.MinnaNoDeltaTime);
		}
	}
}
