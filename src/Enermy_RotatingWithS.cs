/*
 * Spins the enemy about z at Speed degrees per second. Draw, after its skipped first call from
 * Start, sets a random starting angle and resets HP with any endless-mode bonus.
 */
using UnityEngine;

public class Enermy_RotatingWithS : EnermyExtend {
	[Header("敵人基本體質")]
	public float Speed;
	public bool DontRunOnFirstTime;
	void Start () {
		My_Transform = transform;
		Draw();
	}
	void Update () {
		Rotate();
	}
	public override void Draw()
	{
		if(!DontRunOnFirstTime){DontRunOnFirstTime = true;return;}
		My_Transform.rotation = Quaternion.Euler(new Vector3(0,0,Random.value * 360));
		HP = HP_Full;
		if(EndlessModeManager.Is_EndlessMode)
		{
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
		}
	}
	 void Rotate()
	{
		My_Transform.Rotate(new Vector3(0,0,Speed * Time.deltaTime));
	}
}
