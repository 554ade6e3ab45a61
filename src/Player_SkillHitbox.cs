/*
 * Hitbox behaviour for spawned skill objects. When Is_Slash is set, Start launches the object at
 * Fly_Speed along the battle direction and turns it to match, and Update then slows it in steps.
 * While overlapping an object tagged Enermy, OnTriggerStay2D deals Damage at most once per
 * Attack_CD_Full, stopping the target, placing a pooled slash effect angled toward it and calling
 * Camera_Shock. One cooldown covers every target the hitbox touches.
 */
using UnityEngine;

public class Player_SkillHitbox : MonoBehaviour
{
    public Rigidbody2D RIGID;
    public float Fly_Speed;
	public int Damage;

    public bool Is_Slash;
    public float Attack_CD;              //攻擊CD時間
    public float Attack_CD_Full;         //攻擊CDFull時間
    public float ForSlash_Slow_CD;       //給行光斬用的減速器
    public float ForSlash_Slow_CD_Full;  //上面的Full
    private Transform My_Transform;      //自己Transform

    /// <summary>
    /// Set in Start to -360/(2π) ≈ -57.3, turning a radian angle into degrees with the sign
    /// reversed.
    /// </summary>
    private float SlashAngleCount;       //用於算角度

    void Start()
    {
        My_Transform = transform;
        SlashAngleCount = -360 / (2.0f * Mathf.PI);

        #region 依照是一般攻擊來給予方向
        // Non-slash hitboxes get no velocity or rotation here.
        if (Is_Slash)
        {
			// Example: direction 1 in a boss battle gives velocity (-Fly_Speed, 0) and rotation
			// -90; direction 2 ignores BossBattle.
			switch (Level_Manager.Level_Direction_4Battle)
            {
                case 0:
                    if (Level_Manager.BossBattle)                       //往上
                    {
                        RIGID.velocity = new Vector2(0, Fly_Speed);
                    }
                    else                                                //往下
                    {
                        RIGID.velocity = new Vector2(0, -Fly_Speed);
                    }
                    break;
                case 1:
                    if (Level_Manager.BossBattle)                       //往左
                    {
                        RIGID.velocity = new Vector2(-Fly_Speed, 0);
                    }
                    else                                                //往右
                    {
                        RIGID.velocity = new Vector2(Fly_Speed, 0);
                    }
                    break;
                case 2:                                                 //往上
                    RIGID.velocity = new Vector2(0, Fly_Speed);
                    break;
            }

			switch(Level_Manager.Level_Direction_4Battle)
			{
                case 0:
                    if (Level_Manager.BossBattle)                       //往上
                    {
                        My_Transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    }
                    else                                                //往下
                    {
				        My_Transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    }
                    break;
                case 1:
                    if (Level_Manager.BossBattle)                       //往左
                    {
                        My_Transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                    }
                    else                                                //往右
                    {
                        My_Transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    }
                    break;
                case 2:                                                 //往上
                    My_Transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
				    break;
			}
        }
        #endregion
    }

    void Update()
    {
        #region 傷害CD
        // Stops at Attack_CD_Full; OnTriggerStay2D resets it to 0 after a hit, so its starting
        // inspector value decides whether the first contact can hit at once.
        if (Attack_CD < Attack_CD_Full)
        {
            Attack_CD += Level_Manager.MinnaNoDeltaTime;
        }
        #endregion

        #region 行光斬專用的減速器
        if (Is_Slash)
        {
            if (ForSlash_Slow_CD < ForSlash_Slow_CD_Full)
            {
                ForSlash_Slow_CD += Level_Manager.MinnaNoDeltaTime;
            }
            // Every ForSlash_Slow_CD_Full seconds the speed along the travel axis drops to 80% and
            // the cross component is zeroed. Example: Fly_Speed 10 becomes 8, then 6.4, then 5.12;
            // it never reaches exactly 0.
            if (ForSlash_Slow_CD >= ForSlash_Slow_CD_Full)
            {
                switch (Level_Manager.Level_Direction_4Battle)
                {
                    case 0:
                        RIGID.velocity = new Vector2(0, RIGID.velocity.y * 0.8f);
                        break;
                    case 1:
                        RIGID.velocity = new Vector2(RIGID.velocity.x * 0.8f, 0);
                        break;
                    case 2:
                        RIGID.velocity = new Vector2(0, RIGID.velocity.y * 0.8f);
                        break;
                }

                ForSlash_Slow_CD = 0;
            }
        }
        #endregion
    }



    /// <summary>
    /// Called for each overlapping collider every physics step; because Attack_CD is a single
    /// field, only the first enemy handled after the cooldown is hit and the others wait for the
    /// next cycle.
    /// </summary>
    void OnTriggerStay2D(Collider2D COL)
    {
        if (Attack_CD < Attack_CD_Full)     //傷害CD中 快跳出
        {
            return;
        }

        GameObject Collider_Obj = COL.gameObject;
        
        if (Collider_Obj.tag == "Enermy" && Attack_CD >= Attack_CD_Full)
        {
            if (Collider_Obj.name != "Boss_Core")               //貓核心不啦 因為它沒有移動系
            {
                // Boss_Core is matched by exact object name; any other tagged object needs a
                // Rigidbody2D here.
                Collider_Obj.GetComponent<Rigidbody2D>().velocity = Vector3.zero;   //怪物先停止
            }                

            if (Collider_Obj.activeSelf)
            {
                // SendMessage calls Make_Damage, with Damage as its argument, on every component
                // of the target that defines it.
                Collider_Obj.SendMessage("Make_Damage", Damage);    //怪物扣血
            }

            // Atan2 takes the x difference first, so the angle is measured from the +y axis; after
            // scaling by SlashAngleCount and adding 5, an enemy straight below gives 5 degrees and
            // one directly to the left gives -85.
            Quaternion Ezez = Quaternion.Euler(0, 0, Mathf.Atan2(My_Transform.position.x - Collider_Obj.transform.position.x,
                My_Transform.position.y - Collider_Obj.transform.position.y) * SlashAngleCount + 5);

            // The effect sits 0.55 units from the hitbox toward the enemy's position.
            ComponentGetter.Pool_EffectSlash.GetOne((My_Transform.position) + ((Collider_Obj.transform.position - My_Transform.position).normalized * 0.55f), Ezez, Vector3.one);     //生成效果

            ComponentGetter.CF.Camera_Shock();      //相機震動

            Attack_CD = 0;      //傷害CD
        }
        

    }
}
