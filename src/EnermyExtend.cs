/*
 * Base behaviour for pooled enemies. OnEnable calls Draw to refill HP, adding the endless-mode
 * buff when that mode is on. Make_Damage subtracts damage and calls Die at zero or below. Die
 * gives back a bullet and puts Cropse_NO into the corpse's z scale, which Corpse reads as its
 * sprite index. It also drops gems and spawns explosions, grants kill rewards, then returns the
 * enemy to the pool chosen by Cropse_NO.
 */
using UnityEngine;

public class EnermyExtend : MonoBehaviour {

	public float HP_Full, HP;

	public int Drop_Gem, Cropse_NO;

	public Transform My_Transform;

	void OnEnable(){
		Draw ();
	}

	public virtual void Make_Damage (int Damage)
	{
		HP -= Damage;
		if (HP <= 0)
			Die ();
	}

	public virtual void Draw(){
		HP = HP_Full;
		if (EndlessModeManager.Is_EndlessMode)
			HP += EndlessModeManager.EndlessMode_EnermyBuff;
	}

	public virtual void Die(){
			if (Player_Control.Bullet_Count < Player_Control.Bullet_Max) {
				Player_Control.Bullet_Count++;
				ComponentGetter.HayUI.AttackTime_Refresh ();
			}
			// Corpse reads the z scale as its sprite index, so Cropse_NO must be a valid index
			// there as well as a valid pool index below.
			ComponentGetter.Pool_Cropse.GetOne (My_Transform.position, My_Transform.rotation, new Vector3(1,1,Cropse_NO));
			Dropping_Gem (Drop_Gem);
            ComponentGetter.Pool_BluExplo1.GetOne(My_Transform.position, Quaternion.Euler(0, 0, Random.Range(0, 360)), Vector3.one);
            ComponentGetter.Pool_BluExplo2.GetOne(My_Transform.position, Quaternion.Euler(0, 0, Random.Range(0, 360)), Vector3.one);
			// A killing blow that takes HP to -10 or lower skips combo, skill, kill count and item
			// effects: HP 3 hit for 13 ends at -10 and gets no rewards.
			if (HP > -10) {
				Player_ComboSystem.Combo_Count++;
				Player_ComboSystem.Stop_Count = true;
                if(Player_Skill.SkillPow_Full > Player_Skill.SkillPow)
                {
                    Player_Skill.SkillPow++;
                    ComponentGetter.HayUI.Skill_Refresh();
                }
                    Player_Status.Kill++;
				if (Level_Manager.Selled_Item [9])
					Player_Status.KillHeal++; 
				// The object spawned for item 11 sits 1.5 units to +x for direction 1, to -y for 0
				// and to +y otherwise, rotated 182.5, 92.5 or 272.5 degrees to match.
				if(Level_Manager.Selled_Item[11])
					ComponentGetter.Pool_CH.GetOne (My_Transform.position + new Vector3(Level_Manager.Level_Direction_4Battle == 1 ? 1.5f : 0,
					Level_Manager.Level_Direction_4Battle == 1 ? 0 : (Level_Manager.Level_Direction_4Battle == 0 ? -1.5f : 1.5f),0), 
						Quaternion.Euler (0, 0, Level_Manager.Level_Direction_4Battle == 1 ? 182.5f : (Level_Manager.Level_Direction_4Battle == 0 ? 92.5f : 272.5f)), new Vector3 (1.3f, 1.3f, 1f));
			}

        ComponentGetter.Pool_EnermyDachi[Cropse_NO].PutBack(gameObject);
	}

	/// <summary>
	/// Same split as the boss drops: 15 gives one large gem and 5/2 = 2 small ones.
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
