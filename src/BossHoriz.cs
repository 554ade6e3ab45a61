/*
 * Drives a boss that slides right every frame at Speed_Move and picks a new move on a timer. While
 * the animator's layer-0 state is tagged "Chase" and its "Ded" bool is unset, Action_Time grows by
 * the level's delta time until it reaches Action_Time_Full. Do_What then either sets the
 * "AttackLocation" integer for the animator or spawns a Tantaccal copy near the boss. Start turns
 * on the level's boss-battle flag, seeds the shared Tantaccal_Left counter and switches the music.
 */
using UnityEngine;

public class BossHoriz : MonoBehaviour {
	public Animator ANIME;

	public GameObject Tantaccal;

	Transform My_Transform;

	public bool Is_Awaked;

	public float Action_Time, Action_Time_Full;
	public float Speed_Move;
	public int Tantaccal_Left_4Test;
	/// <summary>
	/// Static, so every instance shares one counter; Start overwrites it with this instance's
	/// Tantaccal_Left_4Test, and this class only reads it afterwards.
	/// </summary>
	public static int Tantaccal_Left;

	[Header("SE")]
	public AudioClip SE_Charge;
	public AudioClip SE_Attack, SE_Hurt;

	void Start () {
		My_Transform = transform;
		Level_Manager.BossBattle = true;
		Tantaccal_Left = Tantaccal_Left_4Test;
		SoundManger.Instance.BGM_Change (3);
	}

	void Update () {
		if (PausePatten.Is_Pausing || Player_Control.Player_Die) return;
        if (ANIME.GetCurrentAnimatorStateInfo(0).IsTag("Chase") && !ANIME.GetBool("Ded"))
		{
			if (Action_Time < Action_Time_Full)
				Action_Time += Level_Manager.MinnaNoDeltaTime;
			if (Action_Time >= Action_Time_Full)
			{
				Do_What ();
				Action_Time = 0;
			}
		}
		// Movement carries on in every animator state, including after "Ded", and stops only while
		// paused or after the player dies, because of the early return above.
		if(!PausePatten.Is_Pausing)	My_Transform.Translate (new Vector2(Speed_Move * Level_Manager.MinnaNoDeltaTime,0));
	}

	void Do_What(){
		// The difference is negative whenever the player is behind the boss, so both a player
		// behind it and one less than 3.5 units ahead get the close attack; for example, player x
		// 10 and boss x 8 gives 2, which is below 3.5.
		if ((Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x) < 3.5f) {
			ANIME.SetInteger ("AttackLocation", 2);
			Action_Time++;
		}
		else if (Tantaccal_Left > 0 && Random.Range (0, Tantaccal_Left) != 0) {
			// Offset is 6.5–11.5 units to the right and 2.8–3 units either above or below, with
			// the side picked by a coin flip.
			Vector3 Pos = new Vector3 (Random.Range (6.5f, 11.5f), Random.Range (2.8f, 3f) * (Random.Range (0, 2) == 0 ? 1 : -1), 0);
			GameObject Meteorite = Instantiate (Tantaccal, My_Transform.position + Pos, Quaternion.identity);
			// A copy placed above the boss gets its y scale negated, so it is drawn mirrored
			// compared with one placed below.
			if (Meteorite.transform.position.y > My_Transform.position.y)
				Meteorite.transform.localScale = new Vector3 (Meteorite.transform.localScale.x, Meteorite.transform.localScale.y * -1, 1);
			Action_Time++;
		} else 
			if (My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y > 0 || Random.Range (0, 4) == 0)
				ANIME.SetInteger ("AttackLocation", 0);
		    else ANIME.SetInteger ("AttackLocation", 1);		
	}

	void AttackLocation_Reset(){
		ANIME.SetInteger ("AttackLocation", 9);
	}

	void Shock(){
		ComponentGetter.CF.Camera_Shock ();
	}

	void PlaySE_Charge(){
		SoundManger.Instance.SE_Play(SE_Charge);
	}

	void PlaySE_Attack(){
		SoundManger.Instance.SE_Play(SE_Attack);
	}

    void PlaySE_Hurt()
    {
        SoundManger.Instance.SE_Play(SE_Hurt);
    }

}
