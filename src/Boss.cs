/*
 * Runs the boss fight. The boss sits above the player and wakes once the player is more than 20
 * units below it. After that, while the player stays within 6 units sideways, it creeps downward
 * every frame. Every 4 seconds of that time, DoWhat starts a volley of three cannon shots in
 * random order and, when the player is close below, a slash. The remaining methods move the boss
 * or play effects and sounds.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    /// <summary>
    /// A downward step applied once per Update call, not scaled by time.
    /// </summary>
    public float Move_Speed = 0.04f;

    Transform My_Transform;
    public Animator ANIME;

    public Animator[] Cannon;
    public Transform[] Cannon_Transform;
    public float[] Cannon_Timer = new float[3];
    public bool[] Cannon_Start = new bool[3];
    /// <summary>
    /// Cannon indexes in firing order for the current volley; Shoot fills it with 9, which no draw
    /// from 0 to 2 can match.
    /// </summary>
    public int[] Cannon_Order = new int[3];

    public float Time_Dis;
    public float Time_Dis_Max;
    public float ActionRe_Time;
    public bool Shooting;
    public int Draw_Number;
    public int Progress;
    public bool On;

    [Header("SE")]
    public AudioClip[] SE_StepS;
    public AudioClip[] SE_ShootS;
    public AudioClip SE_Charge;
    public AudioClip SE_Attack;
    public AudioClip SE_Hurt;

    void Start()
    {
        My_Transform = transform;
    }

    void Update()
    {
        if(PausePatten.Is_Pausing || Player_Control.Player_Die)
        {
            return;
        }
        // Keeps the player at least 1 unit below the boss by moving them down if they rise above
        // it.
        if(Level_Manager.MinnaNoPlayerPosition.y > My_Transform.position.y)
        {
            Player_Control.PlayerTransform.position = new Vector3(Player_Control.PlayerTransform.position.x, My_Transform.position.y - 1, Player_Control.PlayerTransform.position.z);
        }
        // The boss wakes only once, because On stays true, so the Live trigger, the BossBattle
        // flag and music change 3 happen a single time.
        if(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y > 20)
        {
            if(!On)
            {
                On = true;
                ANIME.SetTrigger("Live");
                Level_Manager.BossBattle = true;
	            SoundManger.Instance.BGM_Change(3);
            }
        }
        if(On)
        {
            // Both bounds are strict: with the boss at x = 10, the player must be between 4 and
            // 16.
            if(Level_Manager.MinnaNoPlayerPosition.x > My_Transform.position.x - 6)
            {
                if(Level_Manager.MinnaNoPlayerPosition.x < My_Transform.position.x + 6)
                {
                    if(ActionRe_Time < 4)
                    {
                        ActionRe_Time += Level_Manager.MinnaNoDeltaTime;
                    }
    
                    if(ActionRe_Time >= 4)
                    {
                        ActionRe_Time = 0;
                        DoWhat();
                    }

                    if(Shooting)
                    {
                        if(!ANIME.GetCurrentAnimatorStateInfo(0).IsTag("Die"))
                        {
                            // The volley clock stops once three cannons have been chosen, so each
                            // volley fires each cannon exactly once.
                            if(Time_Dis <= Time_Dis_Max && Progress < 3)
                            {
                                Time_Dis += Level_Manager.MinnaNoDeltaTime;
                            }

                            if(Time_Dis > Time_Dis_Max)
                            {
                                Draw_Number = Random.Range(0, 3);
                                // Redraws until the index is unused in this volley: the second
                                // pick avoids the first, and the third has only one possible value
                                // left, so the loops always end.
                                if(Progress == 1)
                                {
                                    while(Draw_Number == Cannon_Order[0])
                                    {
                                        Draw_Number = Random.Range(0, 3);
                                    }
                                }
                                if(Progress == 2)
                                {
                                    while(Draw_Number == Cannon_Order[0] || Draw_Number == Cannon_Order[1])
                                    {
                                        Draw_Number = Random.Range(0, 3);
                                    }
                                }
                                    Cannon_Order[Progress] = Draw_Number;
                                    Cannon_Start[Draw_Number] = true;
                                    // The Fire animation plays at once, and the shot follows after
                                    // this cannon's own timer passes 1 second.
                                    Cannon[Draw_Number].Play("Fire");
                                    if(Progress < 3)
                                    {
                                        Progress++;
                                    }
                                    Time_Dis = 0;
                            }
                            for(int a = 0; a < 3; a++)
                            {
                                if(Cannon_Start[a])
                                {
                                    if(Cannon_Timer[a] <= 1)
                                    {
                                        Cannon_Timer[a] += Level_Manager.MinnaNoDeltaTime;
                                    }
                                    if(Cannon_Timer[a] > 1)
                                    {
                                        // Spawns a pooled damage ball at the cannon's position and
                                        // rotation, passing the vector (0.8, 0.8, 8).
                                        ComponentGetter.Pool_DmgBall.GetOne(Cannon_Transform[a].position, Cannon_Transform[a].rotation, new Vector3(0.8f, 0.8f, 8));
                                        Cannon_Start[a] = false;
                                        Cannon_Timer[a] = 0;
                                        if(a == 3)
                                        {
                                            Shooting = false;
                                        }
                                        PlaySE_Shoot();
                                    }
                                }
                            }
                        }
                    }
                    // The boss advances every frame while the player is in the sideways range,
                    // whether or not it is shooting.
                    My_Transform.Translate(new Vector2(0, -Move_Speed));
                }
            }
        }
    }

    void DoWhat()
    {
        //過來近身戰
        Shoot();
        // The slash happens only when the boss is less than 5 units above the player.
        if(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y < 5)
        {
            ANIME.SetBool("Slash", true);
        }
    }

    void Shoot()
    {
        Shooting = true;
        Progress = 0;
        for(int a = 0; a < 3; a++)
        {
            Cannon_Order[a] = 9;
        }
    }

    void Shock()
    {
        if(!Player_Control.Player_Die)
        {
        ComponentGetter.CF.Camera_Shock();
        }
    }
    void Slash_False()
    {
        ANIME.SetBool("Slash", false);
    }
    public void Back()
    {
        // With Move_Speed 0.04, Back moves the boss 1 unit up and Foward moves it 1.2 units down,
        // along its local axes.
        My_Transform.Translate(0, Move_Speed * 25,0);
    }

    public void Foward()
    {
        My_Transform.Translate(0, -Move_Speed * 30,0);
    }

    void PlaySE_Step()
    {
        SoundManger.Instance.SE_Play(SE_StepS[Random.Range(0,SE_StepS.Length)]);
    }
    void PlaySE_Charge()
    {
        SoundManger.Instance.SE_Play(SE_Charge);
    }
    void PlaySE_Attack()
    {
        SoundManger.Instance.SE_Play(SE_Attack);
    }
    void PlaySE_Shoot()
    {
        SoundManger.Instance.SE_Play(SE_ShootS[Random.Range(0,SE_ShootS.Length)]);
    }
    void PlaySE_Hurt()
    {
        SoundManger.Instance.SE_Play(SE_Hurt);
    }
}
