/*
 * Runs the player's movement, jumping, airborne spin attacks, skill charging, death slowdown, gem
 * drop and health changes. It exposes its body, animator and many flags as statics that the
 * animator state behaviours and other scripts read and write. FixedUpdate samples ground contact
 * and feeds the animator. Update reads input and, while control is allowed, runs Move, Jump and
 * Attack on a velocity copied from the body. LateUpdate refills attacks on landing, caps fall
 * speed and publishes the landed flag. One button both jumps from the ground and spins in the air.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player_Control : MonoBehaviour {
    public static Rigidbody2D RIGID;
    public static Animator ANIME;

    public static bool Player_Die;
    public static bool Attacking;

    public Transform[] Ground_Checker = new Transform[2];
    public GameObject Rotating_Range;
    public CircleCollider2D Rotating_Hitbox;
    public GameObject Collder4Ground;

    private Transform Combo_Text;

    /// <summary>
    /// Working copy of the body's velocity. Update reloads it each frame, and each method that
    /// changes it writes the whole vector back to RIGID.
    /// </summary>
    public Vector2 Velocity;
    public Vector3 SCALE;
    public static Vector2 KBV;

    public static Transform PlayerTransform;

    public float Input_x;
    public float Speed_Max_X;
    public float Speed_Add_Y;
    public float Speed_AddForce_Y;
    public float Speed_DropMax_Y;
    public float Bullet_Force;

    [Header("Attack計時")]
    public float Shoot_CD;
    public float Shoot_CD_Full;

    [Header("Stop計時")]
    public float Stop_CD;
    public float Stop_CD_Full;

    [Header("Jump計時")]
    public float Jump_CD;
    public float Jump_CD_Full;

    [Header("")]
    public float Jump_AddCount;
    public float Jump_AddCount_Max;
    /// <summary>
    /// Airborne spins left. Attack spends one per spin, and LateUpdate refills to Bullet_Max
    /// whenever the player is on the ground.
    /// </summary>
    public static int Bullet_Count;
    public static int Bullet_Max;

    [Header("布林們")]
    public bool IS_LAND;
    public static bool IS_LAND_Static;
    /// <summary>
    /// ABLE gates all input handling in Update. The animator state behaviours switch it off and on
    /// around rest, hurt and stand-up.
    /// </summary>
    public static bool ABLE = true;
    public static bool ABLE_Attack = true;
    /// <summary>
    /// While MaKaSeTe is set, IS_LAND_Static keeps its last value, and the combo stops draining.
    /// </summary>
    public static bool MaKaSeTe;
    public static bool Event_Trigger;

    public bool ABLE_JumpAddCount;
    public bool ABLE_Shoot;
    public bool JUMPED;

    public bool Count;

    public bool Land_Dust_Spawn;

    public bool RIP;

    public int Die_GemDrop_Min;
    public int Die_GemDrop_Max;

    [Header("Skills")]
    public bool Skill_Detec;
    public float Skill_Trigger;
    public float Skill_Trigger_Full;

    [Header("SE")]
    public AudioClip[] SE_Run;
    public AudioClip SE_Jump;
    public AudioClip SE_Grounding;
    public AudioClip[] SE_Rotating;
    public AudioClip SE_SkillTrigger;
    public AudioClip[] SE_Slash;
    public AudioClip SE_Hurt;
    public AudioClip SE_Die;

    public bool ABLE_Show;

    private void Awake() {
        PlayerTransform = transform;
        RIGID = GetComponent<Rigidbody2D>();
        ANIME = GetComponent<Animator>();
        Bullet_Max = 4;
        Bullet_Count = Bullet_Max;
        Bullet_Count = 4;
        Bullet_Max = 4;
        Event_Trigger = false;
        MaKaSeTe = false;
        Player_Die = false;
        ANIME.Play("Resting");
        // fixedDeltaTime is global and outlives a scene, so it is reset here in case a death
        // slowdown shrank it.
        Time.fixedDeltaTime = 0.02f;
    }

    private void FixedUpdate() {
        // Touching Ground or Wall counts as landed only when the last copied vertical speed is
        // under 3. A body still rising fast through a surface is therefore not grounded.
        IS_LAND = (Physics2D.OverlapArea(Ground_Checker[0].position, Ground_Checker[1].position, LayerMask.GetMask("Ground"))
        || Physics2D.OverlapArea(Ground_Checker[0].position, Ground_Checker[1].position, LayerMask.GetMask("Wall"))) && (Velocity.y < 3);

        ANIME.SetBool("IS_LAND", IS_LAND);
        ANIME.SetFloat("Speed_X", Mathf.Abs(Velocity.x));
        ANIME.SetFloat("Speed_Y", Velocity.y);
    }

    private void LateUpdate() {
        if (IS_LAND) {
            ABLE_Shoot = false;
            Skill_Detec = false;
            // The refill touches the UI only when the count actually changed, not on every
            // grounded frame.
            if (Bullet_Count != Bullet_Max) {
                Bullet_Count = Bullet_Max;
                ComponentGetter.HayUI.AttackTime_Refresh();
            }
        }

        // Caps falling speed at Speed_DropMax_Y. The horizontal part written back comes from the
        // Update copy.
        if (RIGID.velocity.y < Speed_DropMax_Y) {
            Velocity.y = Speed_DropMax_Y;
            RIGID.velocity = Velocity;
        }

        // Waiting for Jump_CD keeps the takeoff frames, which still touch ground, from playing
        // landing dust and sound. Land_Dust_Spawn makes it fire once per landing.
        if (Land_Dust_Spawn && IS_LAND && Jump_CD >= Jump_CD_Full) {
            JumpDust_Spawn();
            Land_Dust_Spawn = false;
            SoundManger.Instance.SE_Play(SE_Grounding);
        }

        if (!MaKaSeTe)
            IS_LAND_Static = IS_LAND;
    }

    private void Update() {
        ABLE_Show = Player_Control.ABLE;

        // 死掉時
        if (Player_Die && !RIP) {
            RIP = true;

            // 死掉動畫
            ANIME.SetTrigger("Ded");

            TimeScale_Slow();
        }

        // Sits before the early return so that releasing jump can lift PlayerControlLocker even
        // while that lock is blocking input.
        if (CrossPlatformInputManager.GetButtonUp("Jump") && !PausePatten.Is_Pausing) {
            PausePatten.Instance.PlayerControlLocker = false;
        }

        // 死掉 or 設定中 or 喝茶中
        if (Player_Die || PausePatten.Is_Pausing || PausePatten.Instance.PlayerControlLocker)
            return;

        // Charging runs only with full skill power, armed detection and a selected skill other
        // than 4. Holding jump for Skill_Trigger_Full fires the skill once and disarms it, and
        // release resets the charge in Jump.
        if (Player_Skill.SkillPow >= Player_Skill.SkillPow_Full && Skill_Detec && Player_Skill.Select_Skill != 4) {
            if (Skill_Trigger < Skill_Trigger_Full) {
                Skill_Trigger += Level_Manager.MinnaNoDeltaTime;
            }

            if (Skill_Trigger >= Skill_Trigger_Full) {
                Player_Skill.Instance.Use_Skill();
                Player_Skill.Instance.SkillThunder_ANIME.SetTrigger("Trigger");
                SoundManger.Instance.SE_Play(SE_SkillTrigger);
                Skill_Detec = false;
                Skill_Trigger = 0;
            }

            ComponentGetter.HayUI.SkillCharge_Refresh();
        }

        // Jump_CD counts time since the last ground jump. The landing checks wait for it to reach
        // Jump_CD_Full.
        if (Jump_CD <= Jump_CD_Full)
            Jump_CD += Level_Manager.MinnaNoDeltaTime;

        if (Shoot_CD < Shoot_CD_Full)
            Shoot_CD += Level_Manager.MinnaNoDeltaTime;

        Velocity = RIGID.velocity;
        // Count is never changed here, so input handling depends on ABLE.
        if (Count == false && ABLE) {
            Move();
            Jump();
            Attack();
        }
    }

    private void Move() {
        // The keyboard axis is read first, then the on-screen buttons override it. Right wins when
        // both are held because it is checked last.
        Input_x = Input.GetAxisRaw("Horizontal");

        // 按左
        if (CrossPlatformInputManager.GetButton("Left")) {
            Input_x = -1;
        }

        // 按右
        if (CrossPlatformInputManager.GetButton("Right")) {
            Input_x = 1;
        }

        // 兩個之一放開
        if (CrossPlatformInputManager.GetButtonUp("Left") || CrossPlatformInputManager.GetButtonUp("Right")) {
            // Releasing either on-screen button zeroes input for that frame, even if the other
            // button or the keyboard is still held.
            Input_x = 0;
        }

        // Speed is set only while an on-screen button is held. Keyboard input alone turns the
        // player around but sets no speed.
        if (CrossPlatformInputManager.GetButton("Left") || CrossPlatformInputManager.GetButton("Right")) {
            Velocity.x = Speed_Max_X * Input_x;
            RIGID.velocity = Velocity;
        }

        if (Input_x == 0 && Velocity.x != 0) {
            // With no input, 70% of horizontal speed is kept each frame, for example 10, then 7,
            // then 4.9, then 3.43.
            Velocity.x = Velocity.x - Velocity.x * 0.3f; // 磨擦力
            RIGID.velocity = Velocity;
        }
        else if (Input_x != 0) {
            // Writing the input sign into scale x both mirrors the sprite and fixes its magnitude
            // at 1. The combo badge and the dust effects read this scale.
            SCALE = PlayerTransform.localScale;
            SCALE.x = Input_x;
            PlayerTransform.localScale = SCALE;
        }
    }

    public void Jump() {
        // Event_Trigger blocks the whole method, including the release handling below.
        if (Event_Trigger)
            return;

        // 跳跳跳
        if (CrossPlatformInputManager.GetButtonDown("Jump")) {
            if (PausePatten.Is_Pausing)
                return;

            // A ground press jumps. It also arms the hold boost with a full budget and restarts
            // Jump_CD. JUMPED makes Attack ignore this same held press, so a spin needs a fresh
            // airborne press.
            if (IS_LAND) {
                Velocity.y = Speed_Add_Y;
                RIGID.velocity = Velocity;
                ABLE_JumpAddCount = true;
                JUMPED = true;
                Land_Dust_Spawn = true;
                Jump_AddCount = Jump_AddCount_Max;
                Jump_CD = 0;
                SoundManger.Instance.SE_Play(SE_Jump);
                JumpDust_Spawn();

                // With Level_Manager.Selled_Item[1] set, every ground jump also starts a spin.
                if (Level_Manager.Selled_Item[1])
                    Rotate();
            }
            else {
                // An airborne press arms skill charging, which Update advances while the button
                // stays held.
                Skill_Detec = true;
            }
        }

        // 按著跳跳跳
        if (CrossPlatformInputManager.GetButton("Jump")) {
            PausePatten.Instance.PlayerControlLocker = false;
            //按著跳跳跳額外加高度
            if (Jump_AddCount > 0 && ABLE_JumpAddCount) {
                if (Jump_AddCount < Level_Manager.MinnaNoDeltaTime) {
                    RIGID.AddForce(new Vector2(0, Speed_AddForce_Y * Jump_AddCount));
                    Jump_AddCount = 0;
                }
                else {
                    RIGID.AddForce(new Vector2(0, Speed_AddForce_Y * Level_Manager.MinnaNoDeltaTime));
                    Jump_AddCount -= Level_Manager.MinnaNoDeltaTime;
                }
            }

            if (IS_LAND && Jump_CD >= Jump_CD_Full) {
                Skill_Detec = true;
                ABLE_JumpAddCount = false;
            }
        }

        // 跳跳跳放開
        if (CrossPlatformInputManager.GetButtonUp("Jump")) {
            // Release restores the boost budget for the next jump and clears JUMPED so a later
            // airborne press can spin. It also cancels any partial skill charge.
            Jump_AddCount = Jump_AddCount_Max;
            ABLE_JumpAddCount = false;
            ABLE_Shoot = true;
            JUMPED = false;
            Skill_Detec = false;
            Skill_Trigger = 0;
            ComponentGetter.HayUI.SkillCharge_Refresh();
        }
    }

    private void Attack() {
        // A spin needs jump held in the air, an attack left, the cooldown elapsed, the press not
        // being the jumping one, and no skill state blocking attacks. Holding keeps spinning each
        // time Shoot_CD refills until Bullet_Count reaches 0.
        if (CrossPlatformInputManager.GetButton("Jump") && !IS_LAND && Bullet_Count > 0 && Shoot_CD >= Shoot_CD_Full && !JUMPED && ABLE_Attack) {
            Rotate();
            Shoot_CD = 0;
            Attacking = true;
            Bullet_Count--;
            ComponentGetter.HayUI.AttackTime_Refresh();
        }

        if (Bullet_Count <= 0)
            ABLE_Shoot = false;
    }

    public void Rotate() {
        // Passing a normalized time of 0 restarts the spin from its first frame even if it is
        // already playing.
        ANIME.Play("Rotating", 0, 0);

        // The kick is Bullet_Force, or 1.5 times it when Level_Direction_4Battle is 2. It only
        // raises vertical speed: with Bullet_Force 10, a player already rising at 12 keeps 12.
        var AddForce = Level_Manager.Level_Direction_4Battle == 2 ? Bullet_Force * 1.5f : Bullet_Force;
        if (Velocity.y < AddForce) {
            Velocity.y = AddForce;
            RIGID.velocity = Velocity;
        }
    }

    public void Stepped_Monster() {
        // Bounce off a hit enemy. Vertical speed is lifted to at least 40% of Bullet_Force, for
        // example 4 when it is 10, and sideways motion stops.
        if (Velocity.y < Bullet_Force * 0.4f) {
            Velocity.y = Bullet_Force * 0.4f;
        }

        Velocity.x = 0;

        RIGID.velocity = Velocity;
    }

    // 跑地板特效
    private void RunDust_Spawn() {
        ComponentGetter.Pool_RunDust.GetOne(Level_Manager.MinnaNoPlayerPosition, Quaternion.identity, PlayerTransform.localScale);
        SoundManger.Instance.SE_Play(SE_Run[Random.Range(0, SE_Run.Length)]);
    }

    // 跳起來與落地地板特效
    private void JumpDust_Spawn() {
        ComponentGetter.Pool_JumpDust.GetOne(Level_Manager.MinnaNoPlayerPosition, Quaternion.identity, PlayerTransform.localScale);
    }

    private void ABLE_false() {
        ABLE = false;
    }

    private void ABLE_True() {
        ABLE = true;
    }

    /// <summary>
    /// With Selled_Item[8] the range object shows and the hitbox radius grows to 1.3, otherwise it
    /// is 0.87. Close only hides the object and leaves the radius for the next entry to set.
    /// </summary>
    public void AddRotatingRange() {
        if (Level_Manager.Selled_Item[8]) {
            Rotating_Range.SetActive(true);
            Rotating_Hitbox.radius = 1.3f;
        }
        else {
            Rotating_Hitbox.radius = 0.87f;
        }
    }

    public void AddRotatingRange_Close() {
        Rotating_Range.SetActive(false);
    }

    private void JumpDust_Check() {
        Land_Dust_Spawn = true;
    }

    private void TimeScale_Slow() {
        // Everything runs at a fifth of normal speed. Scaling fixedDeltaTime by the same 0.2 keeps
        // physics stepping at its usual real-time rate, so the slowed motion stays smooth.
        ANIME.speed = 0.2f;
        Time.timeScale = 0.2f;
        Time.fixedDeltaTime *= 0.2f;
        SoundManger.Instance.AudioSource_BGM.Stop();
        SoundManger.Instance.SE_Play(SE_Die);
    }

    private void TimeScale_Normal() {
        ANIME.speed = 1f;
        Time.timeScale = 1f;
        // 0.02 matches the step Awake sets.
        Time.fixedDeltaTime = 0.02f;
    }

    private void GemBooooow() {
        // Random.Range with ints excludes its upper bound, so the + 1 makes Die_GemDrop_Max
        // reachable.
        int Drop = Random.Range(Die_GemDrop_Min, Die_GemDrop_Max + 1);
        // Drop is rounded up to even. Tens become large gems, and each remaining 2 becomes one
        // normal gem. For example, 27 becomes 28, giving 2 large and 4 normal; 9 becomes 10,
        // giving 1 large and none normal.
        if (Drop % 2 != 0) {
            Drop++;
        }

        int DropBigMoney = Drop / 10;
        int DropMidMoney = (Drop % 10) / 2;
        for (int i = DropBigMoney; i > 0; i--) {
            ComponentGetter.Pool_Gem.GetOne(transform.position, Quaternion.identity, new Vector3(2, 2, 2));
        }

        for (int i = DropMidMoney; i > 0; i--) {
            ComponentGetter.Pool_Gem.GetOne(transform.position, Quaternion.identity, Vector3.one);
        }

        TimeScale_Normal();
    }

    public void HP_Change(int vari) {
        Player_Status.Player_HP += vari;

        // HP above the maximum spills into HPBonus, and every 4 bonus points become +1 max HP and
        // +1 HP. For example, HP 5/5 with bonus 3 healed by 2 clamps back to 5 with bonus 5, which
        // becomes HP 6/6 with bonus 1.
        if (Player_Status.Player_HP > Player_Status.Player_HP_Max) {
            var minus = Player_Status.Player_HP - Player_Status.Player_HP_Max;
            Player_Status.Player_HP = Player_Status.Player_HP_Max;
            Player_Status.Player_HPBonus += minus;
            while (Player_Status.Player_HPBonus >= 4) {
                Player_Status.Player_HP += 1;
                Player_Status.Player_HP_Max += 1;
                Player_Status.Player_HPBonus -= 4;
            }
            ComponentGetter.HayUI.HPBonus_Refresh();
        }
        ComponentGetter.HayUI.HP_Refresh();

        // Hurt
        if (vari < 0) {
            ComponentGetter.HayUI.ScreenLight_Refresh(true);
            Player_Muteki.Instance.MutekiTrigger(true);
        }
    }

    /// <summary>
    ///  播放旋轉音效(亂數)
    /// </summary>
    public void PlaySE_Rotating() {
        SoundManger.Instance.SE_Play(SE_Rotating[Random.Range(0, SE_Rotating.Length)]);
    }

    public void PlaySE_Hurt() {
        SoundManger.Instance.SE_Play(SE_Hurt);
    }

    public void PlaySE_Slash() {
        SoundManger.Instance.SE_Play(SE_Slash[Random.Range(0, SE_Slash.Length)]);
    }
}
