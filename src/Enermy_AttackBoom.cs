using UnityEngine;

public class Enermy_AttackBoom : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;

	public Rigidbody2D RIGID;
	// Use this for initialization
	void Start () {
		My_Transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		Move ();
	}

	void Move(){
		RIGID.velocity = (Level_Manager.MinnaNoPlayerPosition - My_Transform.position).normalized * Speed;
	}
}
