/*
 * Runs a standing shooter that faces the player and checks for ground or wall between its two
 * checker points. Every Shoot_CD_Full seconds it fires a horizontal damage ball, if it is
 * standing, Distance is under 10 and the player is within 5 units on both axes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enermy_StandShoot : EnermyExtend {
	[Header("敵人基本體質")]
	[Header("Special")]
	public Transform Shoot_Point;
	public float Shoot_Speed;
	public float Shoot_CD;
	public float Shoot_CD_Full;
	public bool IS_LAND;
	public float Distance;
	public Transform[] Ground_Checker;
	[Header("SE")]
	public AudioClip SE_Shoot;
	public Animator ANIME;
	void Start () {
		My_Transform = transform;
		Draw();
	}
	void Update () {
		Face();
		// True when any Ground or Wall collider overlaps the box spanned by the two checker
		// points.
		IS_LAND = (Physics2D.OverlapArea(Ground_Checker[0].position,Ground_Checker[1].position,LayerMask.GetMask(new string[]{"Ground"}))
		         || Physics2D.OverlapArea(Ground_Checker[0].position,Ground_Checker[1].position,LayerMask.GetMask(new string[]{"Wall"})));
		if(Shoot_CD <= Shoot_CD_Full){Shoot_CD += Time.deltaTime;}
		if(Shoot_CD > Shoot_CD_Full)
		{
			Shoot_CD = 0;
			// Distance is refreshed after this check, so the test uses last frame's value. Any
			// negative value also passes.
			if(IS_LAND && Distance < 10)
			{
				Shoot();
			}
		}
		// Distance is the player's offset along the level direction: for 0, how far the player is
		// below, for 1 how far right, for 2 how far above. Direction 3 leaves it unchanged.
		if(Level_Manager.Level_Direction == 0)
		{
			Distance = ((My_Transform.position) - Level_Manager.MinnaNoPlayerPosition).y;
		}else if(Level_Manager.Level_Direction == 1)
		{
			Distance = (Level_Manager.MinnaNoPlayerPosition - (My_Transform.position)).x;
		}else if(Level_Manager.Level_Direction == 2)
		{
			Distance = (Level_Manager.MinnaNoPlayerPosition - (My_Transform.position)).y;
		}
	}
	void Face()
	{
		My_Transform.localScale = new Vector3(Mathf.Sign(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x),My_Transform.localScale.y,1);
	}
	void Shoot()
	{
        if(!ComponentGetter.CF.gameObject.activeSelf 
        || Mathf.Abs(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 5
        || Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) > 5
        || Player_Control.Player_Die)
        {
            return;
        }

		// Face makes scale.x +1 when the player is to the left, giving 90 degrees, which turns
		// local up to point left. A scale.x of -1 gives -90 and points right.
		ComponentGetter.Pool_DmgBall.GetOne(Shoot_Point.position ,Quaternion.Euler(0,0,90 * My_Transform.localScale.x) ,new Vector3 (0.4f,0.4f,Shoot_Speed));
		SoundManger.Instance.SE_Play(SE_Shoot);
		ANIME.Play("Enermy_StandShoot_Shoot");
	}
}
