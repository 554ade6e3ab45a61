/*
 * Drives the player's special skill: Start reads the chosen skill and learned count from
 * PlayerPrefs, loads the localized skill XML to get the charge needed, and pushes the choice into
 * the player animator and UI. Update fires the ready effect once the shared static SkillPow
 * reaches SkillPow_Full, and runs the two timed phases of the gem-collecting skill by flipping
 * static flags on Gem_Bouncing. The remaining methods spawn hitbox prefabs or set the player's
 * Rigidbody velocity, each picking offsets, angles and signs from
 * Level_Manager.Level_Direction_4Battle and BossBattle. Use_Skill empties the charge and re-arms
 * the ready effect.
 */
using UnityEngine;
using System.Xml;

public class Player_Skill : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can reach this one from their Start; with several
    /// instances the last Awake wins.
    /// </summary>
    public static Player_Skill Instance;

    private XmlDocument doc = new XmlDocument();
    
    
    /// <summary>
    /// Read from the XML in Start; for skill 4 it is not read and keeps whatever value the static
    /// already held.
    /// </summary>
    public static int SkillPow_Full;         //技能充能量
    /// <summary>
    /// Shared statically; zeroed in Start and by Use_Skill, and compared against SkillPow_Full
    /// every frame in Update.
    /// </summary>
    public static int SkillPow;

    #region 圖示
    //上面一個大招條的圖片
    [Header("圖示")]
    public static Sprite[] Skill_SpriteS;
    /// <summary>
    /// Copied into the static Skill_SpriteS in Start so the sprites can be read without a reference
    /// to this component.
    /// </summary>
    public Sprite[] Skill_SpriteS_4Input;           //威力大廳內的陣列/加一個給下面用
    public Sprite[] SkillShow_SpriteS;           //上面數值顯示的圖片
    #endregion

    //哪個技能
    public static int Select_Skill;
    /// <summary>
    /// Loaded from the SkillLearn PlayerPrefs key; Score_Counter increments it and writes it back
    /// when a reward grants a skill.
    /// </summary>
    public static int Learn_HowMuch;        //學到了幾個技能
    public Animator SkillThunder_ANIME;
    public Animator CollectGem_ANIME;
    public SpriteRenderer CollectGem_SR;
    public Sprite[] SkillThunder;

    //UI上的技能準備圖示
    public bool SkillThunder_TriggerEd;


    //斬要生成的Obj
    [Header("要生成的Obj")]
    public GameObject Slash_Hitbox;
    public GameObject FlySlash_Hitbox;
    public GameObject Cross_Hitbox;

    //參數
    [Header("參數")]
    public float FlySlash_Speed;              //飛翔斬的速度
    public float FlySlash_FixPos;             //生成位置修正距離
    public float Cross_FixPos;                //十字斬的XY偏移距離
    /// <summary>
    /// Collect_Charge_CD and Collect_Suck_CD count up from 0 toward their _Full values in Update;
    /// each reaching its full value ends that phase and resets its counter to 0.
    /// </summary>
    public float Collect_Charge_CD;           //吸收準備時間
    public float Collect_Charge_CD_Full;
    public float Collect_Suck_CD;             //吸收中的時間
    public float Collect_Suck_CD_Full;
    /// <summary>
    /// Base velocity for the left/right slash; x and y are swapped and signed per direction in
    /// Skill_LRSlash_1 and _2.
    /// </summary>
    public Vector2 LRSlash_Force;             //左右斬的力量

    [Header("SE")]
    public AudioClip SE_SkillCharge;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SkillPow = 0;

        Skill_SpriteS = Skill_SpriteS_4Input;

        
        // GetInt returns 0 when the key is absent, so a fresh save starts on skill 0 with 0 skills
        // learned.
        Select_Skill = PlayerPrefs.GetInt("Select_Skill");
        Learn_HowMuch = PlayerPrefs.GetInt("SkillLearn");

        Player_Control.ANIME.SetInteger("Skill", Select_Skill);

        // The path depends on Localization.Language, so each language folder needs its own Skill
        // file with a root/Skill_Charge/a<N> entry for every chargeable skill.
        string TextLoad = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Skill").text;
        doc.LoadXml(TextLoad);

        // Skill 4 reads no charge value, and Update never arms the ready effect for it either.
        if (Select_Skill != 4)
        {
            // Example: Select_Skill 2 reads root/Skill_Charge/a2; int.Parse throws if that text is
            // not a plain integer.
            SkillPow_Full = int.Parse(doc.SelectSingleNode("root").SelectSingleNode("Skill_Charge").SelectSingleNode("a" + Select_Skill).InnerText);
        }

        // Runs after SkillPow and Select_Skill are set so the UI refresh sees the new values.
        ComponentGetter.HayUI.Skill_Refresh();
        PausePatten.Instance.SkillShow();
    }
    
    void Update()
    {
        // SkillThunder_TriggerEd latches on the first frame at full charge, so the trigger and
        // sound fire once per fill until Use_Skill clears it.
        if (!SkillThunder_TriggerEd && Select_Skill != 4 && SkillPow >= SkillPow_Full)
        {
            SkillThunder_ANIME.SetTrigger("Trigger");
            SkillThunder_TriggerEd = true;

            PlaySE_SkillCharge();
        }

        // The collect skill runs as two consecutive phases driven by static flags on Gem_Bouncing:
        // Skill_Collect_ChargeOn starts the charge phase, which hands off to the suck phase, which
        // ends in Skill_Collect_Off.
        if (Gem_Bouncing.SkillIng_Charge)
        {
            if (Collect_Charge_CD < Collect_Charge_CD_Full)
            {
                // Timed with Level_Manager.MinnaNoDeltaTime rather than Time.deltaTime.
                Collect_Charge_CD += Level_Manager.MinnaNoDeltaTime;
            }
            // Checked after the increment so the hand-off happens on the same frame the timer
            // fills; SuckOn clears the charge flag so this block stops on the next frame.
            if (Collect_Charge_CD >= Collect_Charge_CD_Full)
            {
                Skill_Collect_SuckOn();
            }
        }
        if (Gem_Bouncing.SkillIng_Suck)
        {
            if (Collect_Suck_CD < Collect_Suck_CD_Full)
            {
                Collect_Suck_CD += Level_Manager.MinnaNoDeltaTime;
            }
            if (Collect_Suck_CD >= Collect_Suck_CD_Full)
            {
                Skill_Collect_Off();
            }
        }
    }


    /// <summary>
    /// Empties the charge, plays the skill animation, refreshes the UI and re-arms the one-shot
    /// ready effect checked in Update.
    /// </summary>
    public void Use_Skill()
    {
        SkillPow = 0;
        Player_Control.ANIME.SetTrigger("SkillTrigger");
        ComponentGetter.HayUI.Skill_Refresh();
        SkillThunder_TriggerEd = false;
    }


    //1.sl是最萬用的斬（在前面生）

    private void Skill_Slash()
    {
        ComponentGetter.PC.Stepped_Monster();

        // Spawned at the player's position with no rotation, unlike the other skills, which pick
        // an angle per direction.
        Instantiate(Slash_Hitbox, Level_Manager.MinnaNoPlayerPosition, Quaternion.identity);//生一個斬擊
    }

    //十字斬
    private void Skill_Cross()
    {
        ComponentGetter.PC.Stepped_Monster();       //踩敵人

        Vector3 FixPos = Vector3.zero;
        // Ez_Min is -1 in a boss battle and 1 otherwise; it flips offsets and angles for
        // directions 0 and 1, while direction 2 ignores it.
        float Ez_Min = (Level_Manager.BossBattle ? -1 : 1);

        // Two hitboxes share one offset point with angles about 60 degrees apart to form a cross.
        // Example: direction 0 outside a boss battle places them Cross_FixPos below the player at
        // 60.5 and 120.5 degrees; in a boss battle, above it at -60.5 and -120.5. A direction
        // other than 0, 1 or 2 spawns nothing.
        switch (Level_Manager.Level_Direction_4Battle)
        {
            case 0:
                FixPos.y = -Cross_FixPos * Ez_Min;
                Instantiate(Cross_Hitbox, Level_Manager.MinnaNoPlayerPosition + FixPos, Quaternion.Euler(new Vector3(0, 0, 60.5f * Ez_Min)));
                Instantiate(Cross_Hitbox, Level_Manager.MinnaNoPlayerPosition + FixPos, Quaternion.Euler(new Vector3(0, 0, 120.5f * Ez_Min)));
                break;
            case 1:
                FixPos.x = Cross_FixPos * Ez_Min;
                Instantiate(Cross_Hitbox, Level_Manager.MinnaNoPlayerPosition + FixPos, Quaternion.Euler(new Vector3(0, 0, 204.5f * Ez_Min)));
                Instantiate(Cross_Hitbox, Level_Manager.MinnaNoPlayerPosition + FixPos, Quaternion.Euler(new Vector3(0, 0, -204.5f * Ez_Min)));
                break;
            case 2:
                FixPos.y = Cross_FixPos;
                Instantiate(Cross_Hitbox, Level_Manager.MinnaNoPlayerPosition + FixPos, Quaternion.Euler(new Vector3(0, 0, -60.5f)));
                Instantiate(Cross_Hitbox, Level_Manager.MinnaNoPlayerPosition + FixPos, Quaternion.Euler(new Vector3(0, 0, -120.5f)));
                break;
        }
    }

    private void Skill_Collect_ChargeOn()         //蓄積寶石
    {   
        // Resetting the timer here means a restart always waits the full charge time.
        Gem_Bouncing.SkillIng_Charge = true;
        Collect_Charge_CD = 0;
    }
    private void Skill_Collect_SuckOn()         //裏條件 
    {
        // Both flags swap in one step, so this method never leaves both phases active.
        Gem_Bouncing.SkillIng_Charge = false;
        Gem_Bouncing.SkillIng_Suck = true;
        Collect_Charge_CD = 0;
    }

    private void Skill_Collect_Off()            //結束射出寶石
    {
        // SkillIng_Charge is left alone because SuckOn already cleared it.
        Gem_Bouncing.SkillIng_Suck = false;
        Collect_Suck_CD = 0;
    }

    #region 3.飛翔斬
    /// <summary>
    /// Replaces the player's velocity outright rather than adding to it. Example: direction 0 gives
    /// (0, -FlySlash_Speed) outside a boss battle and (0, +FlySlash_Speed) in one; direction 1
    /// flips the x speed the same way.
    /// </summary>
    private void Skill_FlySlash_AddForce()             //加上方向速度
    {
        float Ez_Min = (Level_Manager.BossBattle ? -1 : 1);

        switch (Level_Manager.Level_Direction_4Battle)
        {
            case 0:
                Player_Control.RIGID.velocity = new Vector3(0, -FlySlash_Speed * Ez_Min, 0);
                break;
            case 1:
                Player_Control.RIGID.velocity = new Vector3(FlySlash_Speed * Ez_Min, 0, 0);
                break;
            case 2:
                Player_Control.RIGID.velocity = new Vector3(0, FlySlash_Speed, 0);
                break;
        }
    }
    private void Skill_FlySlash_Spawn()                //生成飛翔斬
    {
        // The offset has the opposite sign to the velocity from Skill_FlySlash_AddForce, so the
        // hitbox appears FlySlash_FixPos on the side the player moves away from; e.g. direction 0
        // outside a boss battle moves down and spawns above.
        Vector3 Pos = Vector3.zero;
        float Ez_Min = (Level_Manager.BossBattle ? -1 : 1);

        switch (Level_Manager.Level_Direction_4Battle)
        {
            case 0:
                Pos.y = FlySlash_FixPos * Ez_Min;
                break;
            case 1:
                Pos.x = -FlySlash_FixPos * Ez_Min;
                break;
            case 2:
                Pos.y = -FlySlash_FixPos;
                break;
        }

        GameObject MyOne = Instantiate(FlySlash_Hitbox, Level_Manager.MinnaNoPlayerPosition + Pos, Quaternion.identity);

        // Rotation is applied after instantiation in a second switch keyed the same way as the
        // offset.
        switch (Level_Manager.Level_Direction_4Battle)
        {
            case 0:
                MyOne.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90.5f * Ez_Min));
                break;
            case 1:
                // 90.25 * (1 + Ez_Min) gives 180.5 outside a boss battle and 0 in one.
                MyOne.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90.25f * (1 + Ez_Min)));
                break;
            case 2:
                MyOne.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270.5f));
                break;
        }
    }


    #endregion

    #region 4.左右斬
    /// <summary>
    /// Skill_LRSlash_1 and _2 differ only in the sign of the sideways component (x for directions 0
    /// and 2, y for direction 1), sending the player to opposite sides; the other component comes
    /// from LRSlash_Force.y, sign-flipped in a boss battle for directions 0 and 1. Example:
    /// direction 1 outside a boss battle with force (4, 6) gives (-6, 4) here and (-6, -4) in _2.
    /// </summary>
    public void Skill_LRSlash_1()
    {
        Vector2 Force = Vector2.zero;
        float Is_Boss = (Level_Manager.BossBattle ? -1 : 1);

        switch (Level_Manager.Level_Direction_4Battle)
        {
            case 0:
                Force.x = LRSlash_Force.x;
                Force.y = LRSlash_Force.y * Is_Boss;
                break;
            case 1:
                Force.x = -LRSlash_Force.y * Is_Boss;
                Force.y = LRSlash_Force.x;
                break;
            case 2:
                Force.x = LRSlash_Force.x;
                Force.y = -LRSlash_Force.y;
                break;
        }

        Player_Control.RIGID.velocity = Force;
    }
    public void Skill_LRSlash_2()
    {
        Vector2 Force = Vector2.zero;
        float Is_Boss = (Level_Manager.BossBattle ? -1 : 1);

        switch (Level_Manager.Level_Direction_4Battle)
        {
            case 0:
                Force.x = -LRSlash_Force.x;
                Force.y = LRSlash_Force.y * Is_Boss;
                break;
            case 1:
                Force.x = -LRSlash_Force.y * Is_Boss;
                Force.y = -LRSlash_Force.x;
                break;
            case 2:
                Force.x = -LRSlash_Force.x;
                Force.y = -LRSlash_Force.y;
                break;
        }

        Player_Control.RIGID.velocity = Force;
    }


    /// <summary>
    /// Spawns the flying slash prefab at the player's position, angled to match the LRSlash side:
    /// direction 0 gives 150 (boss -150), direction 1 gives -120 (boss -60), direction 2 gives 210;
    /// Skill_LRSlash_Spawn_2 uses the mirrored 30, 120 or 60, and 330.
    /// </summary>
    private void Skill_LRSlash_Spawn_1()
    {
        float Rotation = 0;
        float Is_Boss = (Level_Manager.BossBattle ? -1 : 1);

        switch (Level_Manager.Level_Direction_4Battle)
        {
            case 0:
                Rotation = 150 * Is_Boss;
                break;
            case 1:
                // Direction 1 picks its angle directly instead of scaling by Is_Boss.
                Rotation = (Level_Manager.BossBattle ? -60 : -120);
                break;
            case 2:
                Rotation = 210;
                break;
        }
        Instantiate(FlySlash_Hitbox, Level_Manager.MinnaNoPlayerPosition, Quaternion.Euler(new Vector3(0, 0, Rotation)));
    }

    private void Skill_LRSlash_Spawn_2()
    {
        float Rotation = 0;
        float Is_Boss = (Level_Manager.BossBattle ? -1 : 1);

        switch (Level_Manager.Level_Direction_4Battle)
        {
            case 0:
                Rotation = 30 * Is_Boss;
                break;
            case 1:
                Rotation = (Level_Manager.BossBattle ? 60 : 120);
                break;
            case 2:
                Rotation = 330;
                break;
        }
        Instantiate(FlySlash_Hitbox, Level_Manager.MinnaNoPlayerPosition, Quaternion.Euler(new Vector3(0, 0, Rotation)));
    }
    #endregion

    public void PlaySE_SkillCharge()
    {
        // Also called from Update when the charge first fills.
        SoundManger.Instance.SE_Play(SE_SkillCharge);
    }

    public void CollectGem_FadeIn()
    {
        // Restarts the effect from its first frame on layer 0 even if already playing, then picks
        // a random SkillThunder sprite; the int Random.Range excludes its upper bound, so every
        // index is valid.
        CollectGem_ANIME.Play("Effect_CollectGem", 0, 0);
        CollectGem_SR.sprite = SkillThunder[ Random.Range(0, SkillThunder.Length) ];
    }
}
