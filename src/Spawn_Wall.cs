/*
 * Level wall segment that lays out the run as the player approaches and drives turns between
 * directions (0 down, 1 right, 2 up). Plain segments take the next segment from the pool. When
 * Level_Manager.Level_Change is 2, a plain segment picks the new direction, creates a turn piece
 * and sets Level_Change to 1. A turn segment that sees 1 spawns the platforms, ruins, enemies and
 * lights for the new direction. When the player reaches Target_Dis, the clear bonuses run,
 * Level_Change drops to 0 and a timed countdown hands Send_Rot to the camera. The statics
 * Shelter_*, Hajime and Prev_Dir are shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spawn_Wall : MonoBehaviour
{

    public GameObject[] BG_Dachi;
    public int Fortune = 48763;
    public GameObject BG;

    public GameObject LevelTurn_DownToRight;
    public GameObject LevelTurn_RightToDown;
    public GameObject LevelTurn_RightToUp;
    public GameObject LevelTurn_UpToRight;
    public GameObject Chase_Platform;
    public GameObject Shelter;
    public GameObject Boss;
    public GameObject BossHoriz;
    
    private Transform My_Transform;
    public Transform Spawn_Point;



    private Transform LevelTurn_Transform;

    public bool Run_Once;
    public bool Run_Once_Turn;
    public bool Is_Turn;
    public string WhatIsThis;
    public bool Start_Count;
    public float Rotate_CD;
    public float Rotate_CD_Full;
    public float Send_Rot;

    public float Distance;
    public float Far;


    public static int Shelter_SpawnPos;
    public static bool Shelter_RunOnce;
    public static bool Shelter_Ignore;
    public static bool Hajime;

    public float Target_Dis;
    public float Plus_Dis;
    private Animator UI_Button;

    void Start()
    {
        My_Transform = transform;
        UI_Button = GameObject.Find("Canvas").GetComponent<Animator>();


        // Hajime is static, so only the first segment ever started draws the shelter.
        if (!Hajime)
        {
            Draw_Shelter();
            Shelter_RunOnce = false;
            Hajime = true;
        }

        if (Is_Turn)
        {
            // Only turn pieces at these level and progress pairs turn on the shelter and move the
            // story forward by one.
            if ( (Level_Manager.Level == 1 && Level_Manager.Level_Progress_ARY == 2) ||
                (Level_Manager.Level == 2 && Level_Manager.Level_Progress_ARY == 1) ||
                (Level_Manager.Level == 3 && Level_Manager.Level_Progress_ARY == 2) ||
                (Level_Manager.Level == 4 && Level_Manager.Level_Progress_ARY == 3))
            {
                Shelter.SetActive(true);
                Event_System.Story_Progress += 1;
            }
        }
    }

    void Update()
    {
        if (Player_Control.Player_Die)
        {
            return;
        }

        if (Level_Manager.Level_Direction == 0)
        {
            Distance = My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y;
        }
        else if (Level_Manager.Level_Direction == 1)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x;
        }
        else if (Level_Manager.Level_Direction == 2)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y;
        }


        // The else-if chain puts spawning first. A plain segment is returned at 2×Far unless its
        // rotation countdown is running. Turn pieces are never pooled; they are destroyed at
        // 3×Far.
        if (Distance > -Far && !Run_Once)
        {
            GET();
        }
        else if (Distance > Far * 2 && !Is_Turn && !Start_Count)
        {
            PUT();
        }
        else if (Distance > Far * 3 && Is_Turn)
        {
            Destroy(gameObject);
        }

        // While a turn is pending, the player has to come within 3 units of Target_Dis along the
        // axis LevelChange_Logic measured. Run_Once_Turn keeps this from firing twice on one
        // segment.
        if (Level_Manager.Level_Change == 1 && !Run_Once_Turn)
        {
            if (Level_Manager.Level_Direction == 0)
            {
                // Direction 0 is reached only from right, so Target_Dis holds an x position.
                if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - Target_Dis) < 3)
                {
                    Level_Manager.Level_Direction_4Battle = 0;

                    Start_Count = true;
                    Send_Rot = 0f;


                    UI_Button.Play("ButtonRotating_RightToDown");
                    UI_Roatate.Instance.StartCoroutine("UIRotate_RightToDown");
                    DoItWhenLevelClear();
                }
            }
            else if (Level_Manager.Level_Direction == 1)
            {
                // Prev_Dir tells which turn led to direction 1. From down (0) or up (2) Target_Dis
                // is a y position; otherwise the direction stayed 1 and it is an x position.
                if (Prev_Dir == 0)
                {
                    if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.y - Target_Dis) < 3)
                    {
                        Level_Manager.Level_Direction_4Battle = 1;
                        Start_Count = true;
                        Send_Rot = 90f;
                        UI_Button.Play("ButtonRotating_DownToRight");
                        UI_Roatate.Instance.StartCoroutine("UIRotate_DownToRight");
                        DoItWhenLevelClear();
                    }
                }
                else if (Prev_Dir == 2)
                {
                    if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.y - Target_Dis) < 3)
                    {
                        Level_Manager.Level_Direction_4Battle = 1;
                        Start_Count = true;
                        Send_Rot = 90f;
                        UI_Button.Play("ButtonRotating_UpToRight");
                        UI_Roatate.Instance.StartCoroutine("UIRotate_UpToRight");
                        DoItWhenLevelClear();
                    }
                }
                else
                {
                    // This is the branch where direction stayed 1. The horizontal boss appears 20
                    // units left of the spawn point and the camera is held at this height, with no
                    // rotation.
                    if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - Target_Dis) < 3)
                    {
                        Camera_Follow.Limit_CameraY = Spawn_Point.position.y;
                        Instantiate(BossHoriz, Spawn_Point.position + new Vector3(-20, 0),Quaternion.identity);
                        UI_Button.Play("ButtonRotating_NoRotate");
                        DoItWhenLevelClear();
                    }
                }
            }
            else if (Level_Manager.Level_Direction == 2)
            {
                if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - Target_Dis) < 3)
                {
                    Level_Manager.Level_Direction_4Battle = 2;
                    Start_Count = true;
                    Send_Rot = 180f;
                    UI_Button.Play("ButtonRotating_RightToUp");
                    UI_Roatate.Instance.StartCoroutine("UIRotate_RightToUp");
                    DoItWhenLevelClear();
                }
            }

        }

        // Rotate_CD counts up by Level_Manager.MinnaNoDeltaTime. With Rotate_CD_Full = 1, the
        // camera gets Send_Rot (0, 90 or 180) after about one second, then the timer resets.
        if (Start_Count)
        {
            if (Rotate_CD <= Rotate_CD_Full)
            {
                Rotate_CD += Level_Manager.MinnaNoDeltaTime;
            }

            if (Rotate_CD > Rotate_CD_Full)
            {
                Rotate_CD = 0;
                Start_Count = false;
                Camera_Follow.Rot_Target = Send_Rot;
            }
        }
    }

    void OnEnable()
    {
        Draw();
    }

    /// <summary>
    /// Runs on every enable, pooled reuse included, so Level_Progress counts segments shown outside
    /// boss battles once the UI has started.
    /// </summary>
    void Draw()
    {
        if (!Level_Manager.BossBattle && UI_Manager.is_Start)
        {
            Level_Manager.Level_Progress++;
        }
    }

    void GET()
    {
        // Level_Change 2 means a turn is due. The first plain segment reached picks the turn and
        // moves the state to 1.
        if (Level_Manager.Level_Change == 2 && !Is_Turn)
        {
            LevelChange_Logic();
            Level_Manager.Level_Change = 1;
        }
        else if (Level_Manager.Level_Change == 1 && Is_Turn)
        {
            switch (Level_Manager.Level_Direction)
            {
                // For direction 0 the offset -5×(1-0) puts the pieces 5 units below. On level 5
                // the boss goes 75 units above and the pieces 50 above.
                case 0:
                    if (Level_Manager.Level == 5)
                    {
                        Instantiate(Boss, Spawn_Point.position + new Vector3(0, 75), Quaternion.identity);
                        ComponentGetter.Pool_Platform.GetOne(Spawn_Point.position + new Vector3(0, 50), Quaternion.identity, Vector3.one);
                        ComponentGetter.Pool_Ruins.GetOne(Spawn_Point.position + new Vector3(0, 50), Quaternion.identity, Vector3.one);
                        ComponentGetter.Pool_Enermy.GetOne(Spawn_Point.position + new Vector3(0, 50), Quaternion.identity, Vector3.one);
                        ComponentGetter.Pool_Light.GetOne(Spawn_Point.position + new Vector3(0, 50), Quaternion.identity, Vector3.one);
                    }
                    else
                    {
                        ComponentGetter.Pool_Platform.GetOne(Spawn_Point.position + new Vector3(0, -5 * (1 - Level_Manager.Level_Direction)), Quaternion.identity, Vector3.one);
                        ComponentGetter.Pool_Ruins.GetOne(Spawn_Point.position + new Vector3(0, -5 * (1 - Level_Manager.Level_Direction)), Quaternion.identity, Vector3.one);
                        ComponentGetter.Pool_Enermy.GetOne(Spawn_Point.position + new Vector3(0, -5 * (1 - Level_Manager.Level_Direction)), Quaternion.identity, Vector3.one);
                        ComponentGetter.Pool_Light.GetOne(Spawn_Point.position + new Vector3(0, -10 * (1 - Level_Manager.Level_Direction)), Quaternion.identity, Vector3.one);
                    }
                    Camera_Follow.Limit_CameraX = Spawn_Point.position.x;
                    break;
                case 1:
                    // Rightward pieces come from the R pools 5 units ahead. A chase platform
                    // appears 30 units behind, rotated -90, and the camera is held at this height.
                    ComponentGetter.Pool_PlatformR.GetOne(Spawn_Point.position + new Vector3(5, 0), Quaternion.identity, Vector3.one);
                    ComponentGetter.Pool_RuinsR.GetOne(Spawn_Point.position + new Vector3(5, 0), Quaternion.identity, Vector3.one);
                    ComponentGetter.Pool_Enermy.GetOne(Spawn_Point.position + new Vector3(5, 0), Quaternion.Euler(0, 0, 90 * Level_Manager.Level_Direction), Vector3.one);
                    ComponentGetter.Pool_Light.GetOne(Spawn_Point.position + new Vector3(5, 0), Quaternion.identity, Vector3.one);
                    Instantiate(Chase_Platform, Spawn_Point.position + new Vector3(-30, 0), Quaternion.Euler(0, 0, -90));

                    Camera_Follow.Limit_CameraY = Spawn_Point.position.y;
                    break;
                case 2:
                    // With direction 2, -5×(1-2) = +5 puts the pieces 5 units above, and 100×(1-2)
                    // puts the chase platform 100 units below.
                    ComponentGetter.Pool_Platform.GetOne(Spawn_Point.position + new Vector3(0, -5 * (1 - Level_Manager.Level_Direction)), Quaternion.identity, Vector3.one);
                    ComponentGetter.Pool_Ruins.GetOne(Spawn_Point.position + new Vector3(0, -5 * (1 - Level_Manager.Level_Direction)), Quaternion.identity, Vector3.one);
                    ComponentGetter.Pool_Enermy.GetOne(Spawn_Point.position + new Vector3(0, -5 * (1 - Level_Manager.Level_Direction)), Quaternion.Euler(0, 0, 90 * Level_Manager.Level_Direction), Vector3.one);
                    ComponentGetter.Pool_Light.GetOne(Spawn_Point.position + new Vector3(0, -5 * (1 - Level_Manager.Level_Direction)), Quaternion.identity, Vector3.one);
                    Instantiate(Chase_Platform, Spawn_Point.position + new Vector3(0, 100 * (1 - Level_Manager.Level_Direction)), Quaternion.identity);
                    Camera_Follow.Limit_CameraX = Spawn_Point.position.x;
                    break;
            }
            // The next segment is rotated 90° per direction step, so right is 90 and up is 180.
            ComponentGetter.Pool_Level.GetOne(Spawn_Point.position, Quaternion.Euler(0, 0, 90 * Level_Manager.Level_Direction), Vector3.one);
        }
        else if (!Is_Turn)
        {
             ComponentGetter.Pool_Level.GetOne(Spawn_Point.position, Quaternion.Euler(0, 0, 90 * Level_Manager.Level_Direction), Vector3.one);
        }

        // This is set on every path, so GET runs only once per spawn of this segment.
        Run_Once = true;
    }

    void PUT()
    {
        // Both flags are reset because the pool reuses this object.
        Run_Once = false;
        Run_Once_Turn = false;
        if (BG != null)
        {
            BG.SetActive(false);
        }
        BG = null;
        ComponentGetter.Pool_Level.PutBack(gameObject);
    }




    /// <summary>
    /// Prev_Dir records the direction before the latest turn; Update reads it to tell which axis
    /// Target_Dis uses.
    /// </summary>
    public static int Prev_Dir = 0;

    void LevelChange_Logic()
    {
        Draw_Shelter();
        Prev_Dir = Level_Manager.Level_Direction;

        // Each case sets the new direction, creates the matching turn piece, and stores the player
        // coordinate that completes the turn.
        switch (Level_Manager.Level_Direction)
        {
            case 0:
                Level_Manager.Level_Direction = 1;
                Instantiate(LevelTurn_DownToRight, Spawn_Point.position, Quaternion.identity);
                Target_Dis = Level_Manager.MinnaNoPlayerPosition.y - Plus_Dis;
                break;
            case 1:
                // At level 2, progress 4, the first pass adds another rightward segment and keeps
                // direction 1. Once BossBattle is true, it clears the flag and turns down.
                if (Level_Manager.Level == 2 && Level_Manager.Level_Progress_ARY == 4)
                {
                    if (!Level_Manager.BossBattle)
                    {
                        ComponentGetter.Pool_Level.GetOne(Spawn_Point.position, Quaternion.Euler(0, 0, 90), Vector3.one);
                    }
                    else
                    {
                        Level_Manager.BossBattle = false;
                        Level_Manager.Level_Direction = 0;
                        Instantiate(LevelTurn_RightToDown, Spawn_Point.position, Quaternion.identity);
                    }
                }
                else if (Level_Manager.Level == 5)
                {
                    Level_Manager.Level_Direction = 0;
                    Instantiate(LevelTurn_RightToDown, Spawn_Point.position, Quaternion.identity);
                }
                else if (Random.Range(0, 2) == 0)
                {
                    Level_Manager.Level_Direction = 0;
                    Instantiate(LevelTurn_RightToDown, Spawn_Point.position, Quaternion.identity);
                }
                else
                {
                    Level_Manager.Level_Direction = 2;
                    Instantiate(LevelTurn_RightToUp, Spawn_Point.position, Quaternion.identity);
                }

                // With Plus_Dis = 10 and the player at x = 100, Target_Dis becomes 119.
                Target_Dis = Level_Manager.MinnaNoPlayerPosition.x + Plus_Dis * 1.9f;
                break;
            case 2:
                Level_Manager.Level_Direction = 1;
                Instantiate(LevelTurn_UpToRight, Spawn_Point.position, Quaternion.identity);
                Target_Dis = Level_Manager.MinnaNoPlayerPosition.y + Plus_Dis;
                break;
        }

    }

    public void DoItWhenLevelClear()
    {
        // This runs when a turn completes. Run_Once_Turn stops the Update check for this segment.
        Run_Once_Turn = true;
        ComponentGetter.HayUI.HintChange();
        ComponentGetter.HayUI.ScreenLight_Refresh(false);


        // Owning item 4 restores 2 HP.
        if (Level_Manager.Selled_Item[4])
        {
            ComponentGetter.PC.HP_Change(2);
            ToolBox.Plus_Something(0, 2);
        }
        if (Player_Skill.Select_Skill == 4 && Player_Status.Gem_Have >= 1250)
        {
            // The division is whole-number, so 3000 gems give 2 HP.
            int a = Player_Status.Gem_Have / 1250;
            ComponentGetter.PC.HP_Change(a);
            ToolBox.Plus_Something(0, a);
        }


        if (Level_Manager.Level == 3 && Level_Manager.Level_Progress_ARY == 1)
        {
            SoundManger.Instance.BGM_Change(2);

        }
        else if ((Level_Manager.Level == 2 && Level_Manager.Level_Progress_ARY == 4) || Level_Manager.Level == 5)
        {
            SoundManger.Instance.BGM_FadeOut();
        }

        // Level_Change 0 ends the turn until something sets it to 2 again.
        Level_Manager.Level_Change = 0;

        if (EndlessModeManager.Is_EndlessMode)
        {
            // The buff grows 2 at a time until it passes 12: 0, 2 … 12, 14, then it stays.
            EndlessModeManager.EndlessMode_EnermyBuff += EndlessModeManager.EndlessMode_EnermyBuff > 12 ? 0 : 2;
            EndlessModeManager.EndlessMode_Level++;
        }
    }

    public void Draw_Shelter()
    {
        // Shelter_Ignore is never set two calls in a row. When it is cleared, the shelter position
        // is picked from 10 to 19.
        if (Random.Range(0, 2) == 0 && !Shelter_Ignore)
        {
            Shelter_Ignore = true;
        }
        else
        {
            Shelter_Ignore = false;
            Shelter_SpawnPos = Random.Range(10, 20);
        }

        Shelter_RunOnce = false;
    }
}
