/*
 * Holds the player's run totals in static fields, resets them in Awake from the inspector's
 * Set_Player_MaxHP, and heals one point each time the kill-heal counter is raised to 20 or more.
 */
using UnityEngine;

public class Player_Status : MonoBehaviour
{
    public static int Player_HP;             //玩家HP

    public int Set_Player_MaxHP = 4;
    public static int Player_HP_Max;         //玩家HP上限
    public static int Player_HPBonus;

    public static int Gem_Have;              //獲得的寶石

    public static int Score;                 //得分
    public static int Kill;                  //殺敵數

    private static int KillHeal_Save;
    public static int KillHeal              //擊殺固定數加血
    {
        get { return KillHeal_Save; }
        set
        {
            KillHeal_Save = value;
            
            // Any value of 20 or more triggers one heal and resets to 0, so the excess is dropped:
            // setting 23 leaves 0, not 3.
            if (KillHeal_Save >= 20)
            {
                ComponentGetter.PC.HP_Change(1);
                KillHeal_Save = 0;

                ToolBox.Plus_Something(0,1);    //+回血
            }
        }
    }

    //INPUT:20->一個心

    void Awake()
    {
        Player_HP_Max = Set_Player_MaxHP;
        Player_HP = Player_HP_Max;

        Player_HPBonus = 0;

        Gem_Have = 0;
        Score = 0;      //分數

        Kill = 0;
        KillHeal_Save = 0;
    }
}
