/*
 * Holds a boss's health bars and its death sequence. Make_Damage drains HP_Part, and each time it
 * empties, one whole HP is removed and the bar refills, until HP drops below zero and Die runs.
 * After death, Update runs three separate timers. Two of them repeat random explosions and
 * explosion sounds. The third, when End_CD passes End_CD_full, hides the boss, spawns CP_Spawn and
 * the corpses, updates the level state, launches the player and destroys the whole hierarchy.
 */
using UnityEngine;

public class BossHoriz_Core : MonoBehaviour {

	public Animator ANIME;
	Transform My_T;

	public GameObject CP_Spawn, CP_Boss;
	public GameObject []Cropses;
	/// <summary>
	/// HP counts whole bars, and death comes on the (HP+1)th emptying: with HP 2, emptyings take it
	/// to 1, then 0, then -1, which kills.
	/// </summary>
	public int HP, HP_Part, HP_Part_Max;
	public float Boom_CD, Boom_CD_Full;
	public float Sound_CD, Sound_CD_Full;
	public float End_CD, End_CD_full;
	public bool Ded;
	public int Drop_Gem;

	public bool Is_Closing;
	public Vector2 Force_KickPlayer;

	[Header("SE")]
	public AudioClip []SE_ExploS;
	public AudioClip SE_FinalExplo;
	void Start () {
		My_T = transform;
	}
	

	void Update () {
		if (Ded) {
			if (End_CD <= End_CD_full)
				End_CD += Level_Manager.MinnaNoDeltaTime;
			if (End_CD > End_CD_full) {
				CP_Boss.SetActive (false);
				// The spawned object goes 5 units to the left of the core and is rotated 270
				// degrees.
				Instantiate (CP_Spawn, My_T.position + new Vector3 (-5, 0, 0), Quaternion.Euler (0, 0, 270));
				for (int t = 0; t < Cropses.Length; t++) {
					Instantiate (Cropses [t], My_T.position, Quaternion.identity);
				}
				Level_Manager.Level_Change = 2;
				Level_Manager.Level_Progress = 99;
				Level_Manager.BossBattle = false;
				ComponentGetter.HayUI.ScreenLight_Refresh (false);
                Player_Control.RIGID.velocity = Force_KickPlayer;
                SoundManger.Instance.SE_Play(SE_FinalExplo);
                SoundManger.Instance.BGM_FadeOut();
                // Destroy removes the root at the end of the frame, so the explosion and sound
                // timers below still run once more in this frame.
                Destroy (My_T.root.gameObject);
			}
			if (Boom_CD <= Boom_CD_Full)
				Boom_CD += Level_Manager.MinnaNoDeltaTime;
			if (Boom_CD > Boom_CD_Full) {
				Boom_CD = 0;
				ComponentGetter.Pool_BluExplo1.GetOne (My_T.position + new Vector3 (Random.Range (-3f, 3f), Random.Range (-3f, 3f), 0), Quaternion.Euler (0, 0, Random.Range (0, 360)), new Vector3(2,2,2));
				ComponentGetter.Pool_BluExplo2.GetOne (My_T.position + new Vector3 (Random.Range (-3f, 3f), Random.Range (-3f, 3f), 0), Quaternion.Euler (0, 0, Random.Range (0, 360)), new Vector3(2,2,2));
			}
			if (Sound_CD <= Sound_CD_Full)
				Sound_CD += Level_Manager.MinnaNoDeltaTime;
			if (Sound_CD > Sound_CD_Full) {
				Sound_CD = 0;
				// Int Random.Range excludes the maximum, so any clip in SE_ExploS can play; the
				// array must not be empty.
				SoundManger.Instance.SE_Play(SE_ExploS[Random.Range(0,SE_ExploS.Length)]);
			}
		}
	}

	void Make_Damage(int Damage){
		HP_Part -= Damage;
		// The !Ded check stops a second death and a second gem drop; HP_Part keeps going down
		// after death, but nothing else reacts to it.
		if (HP_Part <= 0 && !Ded) {
			HP -= 1;
			if (HP < 0)
				Die ();
			else {
			
				ANIME.SetTrigger ("Hurt");
				HP_Part = HP_Part_Max;
			}
		}
	}

	void Die(){
		Ded = true;
		Dropping_Gem (Drop_Gem);
		ANIME.SetBool ("Ded", true);
		ANIME.SetTrigger ("Hurt");
	}
	/// <summary>
	/// Large gems (scale 2) are HowMany/10, and small ones are the remainder halved: 27 gives 2
	/// large and 7/2 = 3 small.
	/// </summary>
	public void Dropping_Gem(int HowMany){
		int Coin1 = HowMany / 10;
		int Coin10 = HowMany % 10 / 2;
		for (int a = Coin1; a > 0; a--) {
			ComponentGetter.Pool_Gem.GetOne (transform.position, Quaternion.identity, new Vector3(2,2,2));
		}
		for (int i = Coin10; i > 0; i--) {
			ComponentGetter.Pool_Gem.GetOne (transform.position, Quaternion.identity, Vector3.one);
		}
	}
}
