/*
 * Bounces the player upward when they land on this object while falling and alive. It resets
 * Bullet_Count to Bullet_Max, plays the spin animation and a sound, and hides the object if
 * Is_Platform is set.
 */
using UnityEngine;

public class Bouncing : MonoBehaviour
{

    public float Bounc_Force;
    public bool Is_Platform;

    void OnCollisionEnter2D(Collision2D COL)
    {

        if(COL.gameObject.tag == "Player")
        {
            // Only a zero or downward vertical speed counts, so a player rising up through the
            // object from below gets no bounce.
            if (Player_Control.RIGID.velocity.y <= 0)
            {
                if(!Player_Control.Player_Die)
                {
                    Player_Control.RIGID.velocity = new Vector2(0, Bounc_Force);
                    Player_Control.Bullet_Count = Player_Control.Bullet_Max; //重置闪现
                    Player_Control.ANIME.Play("Big_Rotating", 0, 0); //攻击动作
                    Player_Muteki.Instance.MutekiTrigger(false);     // 不是无敌

                    SoundManger.Instance.SE_Play(ComponentGetter.PC.SE_SkillTrigger);

                    if(Is_Platform)
                    {
                        gameObject.SetActive(false);
                    }
                }

            }
        }


    }



}
