/*
 * Keeps the enemy's localScale.x sign pointing toward the player each frame. Hasshin launches it
 * straight at the player at Speed and plays the bite sound while ComponentGetter.CF's object is
 * active.
 */
using UnityEngine;

public class Enermy_ChaseEach : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	[Header("Special")][Header("null")]
	[Header("SE")]
	public AudioClip SE_Bite;
	public Rigidbody2D RIGID;
	Vector3 Velocity;
	void Start (){
		My_Transform = transform;
		Draw();
	}
	void Update () {
		Face();
	}
	void Hasshin()
	{
		RIGID.velocity = (Level_Manager.MinnaNoPlayerPosition - My_Transform.position).normalized * Speed;
		if(ComponentGetter.CF.gameObject.activeSelf)
		{
			SoundManger.Instance.SE_Play(SE_Bite);
		}
	}
	void Face()
	{
		// Mathf.Sign returns 1 when the x positions are equal.
		My_Transform.localScale = new Vector3(Mathf.Sign(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x),My_Transform.localScale.y,1);
	}
}
