/*
 * Health, brief invulnerability and death effects for a boss whose movement is handled by
 * Boss_Action. Make_Damage drains Boss_HP_Part. Each time it empties, Boss_HP drops by 10, the
 * part refills to 20, and the collider and light switch off while Boss_Action backs off. Update
 * turns them back on once invis_Time reaches invis_Time_Full. After death, Update spawns random
 * explosions and sounds, and once End_CD passes End_CD_Full it fires the victory UI a single time.
 */
using UnityEngine;

public class Boss_Core : MonoBehaviour {

	Transform My_T;
	public int Boss_HP, Boss_HP_Part;
	public Animator ANIME;
	public Boss Boss_Action;
	public float invis_Time, invis_Time_Full;
	public BoxCollider2D COLLIDER;
	public Light Light;
	public float Boom_CD, Boom_CD_Full = 0.05f, Sound_CD, Sound_CD_Full;
	public float End_CD, End_CD_Full = 10;
	public bool Ded;
	public int Drop_Gem;

	[Header("SE")]
	public AudioClip []SE_ExploS;
	public AudioClip SE_Hurt;
	void Start () {
		My_T = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (Ded) {
			if (End_CD <= End_CD_Full)
				End_CD += Level_Manager.MinnaNoDeltaTime;
			// Setting End_CD to 100 marks the victory as done. The < 50 checks then block a second
			// victory and stop the explosion sounds, though the visual explosions continue. This
			// relies on End_CD_Full staying below 50.
			if (End_CD > End_CD_Full && End_CD < 50) {
				End_CD = 100;
				ComponentGetter.HayUI.Victory();
				// Needs a scene object named "Canvas" with a child "StartANIME" that has an
				// Animator; if either is missing, this line throws.
				GameObject.Find ("Canvas").transform.FindChild ("StartANIME").gameObject.GetComponent<Animator>().SetTrigger("Victory");
            }
			if (Boom_CD <= Boom_CD_Full)
				Boom_CD += Level_Manager.MinnaNoDeltaTime;
			if (Boom_CD > Boom_CD_Full) {
				ComponentGetter.Pool_BluExplo1.GetOne (My_T.position + new Vector3 (Random.Range (-5f, 5f), Random.Range (-5f, 5f), 0), Quaternion.Euler (0, 0, Random.Range (0, 360)), new Vector3(2,2,2));
				ComponentGetter.Pool_BluExplo2.GetOne (My_T.position + new Vector3 (Random.Range (-5f, 5f), Random.Range (-5f, 5f), 0), Quaternion.Euler (0, 0, Random.Range (0, 360)), new Vector3(2,2,2));
				Boom_CD = 0;
			}
			if (Sound_CD <= Sound_CD_Full)
				Sound_CD += Level_Manager.MinnaNoDeltaTime;
			if (Sound_CD > Sound_CD_Full && End_CD < 50) {
				Sound_CD = 0;
				SoundManger.Instance.SE_Play(SE_ExploS[Random.Range(0,SE_ExploS.Length)]);
			}
		}
		if (invis_Time <= invis_Time_Full)
			invis_Time += Level_Manager.MinnaNoDeltaTime;
		// The !Ded check keeps the collider and light off after death, even though the
		// invulnerability timer keeps finishing.
		if (invis_Time >= invis_Time_Full && !Ded) {
			COLLIDER.enabled = true;
			Light.enabled = true;
		}
	}

	void Make_Damage(int Damage){
		Boss_HP_Part -= Damage;
		// Death needs Boss_HP already at 0 or below when a part empties. With Boss_HP 20, the
		// first emptying takes it to 10, the second to 0, and the third kills.
		if (Boss_HP <= 0 && Boss_HP_Part <=0)
			Die ();
		else if (Boss_HP_Part <= 0) {
			Boss_HP -= 10;
			Boss_HP_Part = 20;
			ANIME.SetTrigger ("Hurt");
			// Turning the collider off blocks further hits until the Update timer above turns it
			// back on.
			COLLIDER.enabled = false;
			Light.enabled = false;
			invis_Time = 0;
			Boss_Action.Back ();
            // Each emptied part gives 4 skill power, as long as the player is still below full.
            if (Player_Skill.SkillPow_Full > Player_Skill.SkillPow)
            {
                Player_Skill.SkillPow += 4;
                ComponentGetter.HayUI.Skill_Refresh();
            }
        }
	}

	void Die(){
		ANIME.SetTrigger ("Die");
		Dropping_Gem (Drop_Gem);
		COLLIDER.enabled = false;
		Light.enabled = false;
		Boss_Action.Back ();
		Ded = true;
		SoundManger.Instance.BGM_FadeOut();
		SoundManger.Instance.SE_Play(SE_Hurt);
	}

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
