/*
 * Keeps a chasing platform a set Distance behind the player, and pushes back and hurts the player
 * on contact. Start takes the level direction and starts Hasshin, a once-a-second loop. For
 * directions 1 and 2, the loop snaps the platform to Distance behind the player when it is outrun
 * or when the follow camera's object is inactive, and destroys it when the two drift more than 100
 * units apart on the other axis. OnCollisionStay2D sets the player's velocity, and unless Save or
 * invincibility applies, it takes one HP no more than once per CD_Full seconds. Update advances
 * CD.
 */
using UnityEngine;
using System.Collections;

public class Chase_Platform : MonoBehaviour
{
    private Transform My_Transform;
    public int Dir; //与Ruins相反，该方向永远是玩家应当前进的方向！竖版的话0 是下，1 是上！横板永远是1
    public float Distance;
    public float Pon_Force; //弹跳力度

    public float Pon_Force_X; //刚体弹力往后X
    public bool Save; //是否安全并且在背后，是的话不扣血
    public bool Go_Die;

    public float CD;       //自身的 CD 计数器
    public float CD_Full = 0.2f; //自身的 CD 上限

    // Use this for initialization
    void Start()
    {

        My_Transform = transform;
        // This overwrites any Inspector value of Dir with the level direction.
        Dir = Level_Manager.Level_Direction;

        // The loop keeps running until Player_Control.Player_Die becomes true.
        StartCoroutine("Hasshin");
    }

    void Update()
    {
        // CD stops rising once past CD_Full. Damage needs CD strictly above CD_Full, so with 0.2,
        // contact must last over 0.2 s of MinnaNoDeltaTime before the next hit.
        if (CD <= CD_Full)
        {
            CD += Level_Manager.MinnaNoDeltaTime;
        }
    }

    void OnCollisionStay2D(Collision2D COL)
    {

        GameObject G = COL.gameObject;

        //如果是Player
        if (G.tag == "Player")
        {
            //如果是竖板
            if (Dir == 1)
            {
                // Direction 1 pushes along x by Pon_Force, negated when Save, plus 0.3 × Pon_Force
                // upward. Pon_Force 10 gives (10, 3), or (-10, 3) when Save.
                Player_Control.RIGID.velocity = new Vector3(Pon_Force * (Save ? -1 : 1), Pon_Force * 0.3f, 0);
            }
            //如果是横板（大板或者小板）
            else if (Dir == 0 || Dir == 2)
            {
                // Directions 0 and 2 use Pon_Force_X for x and the full Pon_Force upward.
                Player_Control.RIGID.velocity = new Vector3(Pon_Force_X, Pon_Force, 0);
            }

            //判断是否已经过了安全区域
            if (!Player_Muteki.Muteki_ING && !Save)
            {
                //扣血

                if (CD > CD_Full)
                {
                    // The CD gate limits hits to one per CD_Full seconds, but the velocity above
                    // is set on every stay callback.
                    ComponentGetter.PC.HP_Change(-1);
                    Player_Control.ANIME.SetTrigger("Hurt");
                    ComponentGetter.CF.Camera_Shock();
                    CD = 0;
                }
            }
        }

    }


    //拍死
    IEnumerator Hasshin()
    {
        while (!Player_Control.Player_Die)
        {
            //缩小
            if (Dir == 1)
            {
                //如果Camera关闭，说明进入了安全区域，需要把它的坐标刷出来
                if (!ComponentGetter.CF.gameObject.activeSelf)
                {
                    // Only x changes, to Distance left of the player, while y and z are kept.
                    My_Transform.position = new Vector3(Level_Manager.MinnaNoPlayerPosition.x - Distance,
                                                    My_Transform.position.y, My_Transform.position.z);
                }

                // The platform is pulled up only when the player is more than Distance ahead on x
                // and within 6 units vertically. With Distance 8, platform x 0, and player x 9,
                // the platform moves to x 1.
                if (Level_Manager.MinnaNoPlayerPosition.x > My_Transform.position.x + Distance)
                {
                    if (Level_Manager.MinnaNoPlayerPosition.y > My_Transform.position.y - 6 && Level_Manager.MinnaNoPlayerPosition.y < My_Transform.position.y + 6)
                    {
                        My_Transform.position = new Vector3(Level_Manager.MinnaNoPlayerPosition.x - Distance,
                                                        My_Transform.position.y, My_Transform.position.z);
                    }
                }

                if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y) > 100)
                {
                    Destroy(gameObject);
                }
            }
            else if (Dir == 2)
            {
                //如果Camera关闭，说明进入了安全区域，需要把它的坐标刷出来
                if (!ComponentGetter.CF.gameObject.activeSelf)
                {
                    My_Transform.position = new Vector3(My_Transform.position.x,
                                                    Level_Manager.MinnaNoPlayerPosition.y - Distance, My_Transform.position.z);
                }

                if (Level_Manager.MinnaNoPlayerPosition.y > My_Transform.position.y + Distance)
                {
                    if (Level_Manager.MinnaNoPlayerPosition.x > My_Transform.position.x - 6 && Level_Manager.MinnaNoPlayerPosition.x < My_Transform.position.x + 6)
                    {
                        My_Transform.position = new Vector3(My_Transform.position.x,
                                                        Level_Manager.MinnaNoPlayerPosition.y - Distance, My_Transform.position.z);
                    }
                }

                //下面是消灭机制
                if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x) > 100)
                {
                    Destroy(gameObject);
                }

            }

            // Go_Die platforms are removed only during the level 2 boss battle, and this is
            // checked once per pass.
            if (Go_Die)
            {
                if (Level_Manager.BossBattle && Level_Manager.Level == 2)
                {
                    Destroy(gameObject);
                }
            }


            // Checks run once per second, so the platform can lag up to a second before it snaps.
            yield return new WaitForSeconds(1);
        }


    }
}
