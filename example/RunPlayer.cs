// Scene 1's player and main camera. The player rests in the start shelter at (-14, 27), feet on
// its floor (y = 26), until the first press stands it up; its animator runs the moves, spins,
// hurt, rest, death and the six skills (4 is passive) with their animation events. The main
// camera waits disabled until the player first leaves the start shelter (Level_EnterShelter).
using UnityEngine;

public static partial class Scenes
{
    // What a clip's curve does: the collider at Path under the animator's object (as a clip binds
    // it, so a clone's own) is on only while the state plays: the spin hitbox, the gate's block and
    // the horizontal boss's strikes.
    sealed class OnWhilePlaying : StateMachineBehaviour
    {
        public string Path;
        Collider2D Target(Animator animator) => animator.transform.Find(Path).GetComponent<Collider2D>();
        public override void OnStateEnter(Animator animator, AnimatorStateInfo info, int layerIndex) => Target(animator).enabled = true;
        public override void OnStateExit(Animator animator, AnimatorStateInfo info, int layerIndex) => Target(animator).enabled = false;
    }

    static void RunPlayer()
    {
        Player = Make("Player");
        Player.tag = "Player";
        Player.layer = 16; // PlayerSM_FlySlashFinish switches it to 17 and back
        Player.transform.position = new Vector3(-14, 27, 0);
        var body = Player.AddComponent<Rigidbody2D>();
        body.gravityScale = 4;
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        var box = Player.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.8f, 1.8f);
        box.offset = new Vector2(0, -0.1f);
        Player.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var a = Player.AddComponent<Animator>();

        var pc = Player.AddComponent<Player_Control>();
        pc.Collder4Ground = Player;
        pc.Ground_Checker = new[] { Make("Ground_Checker_L", Player).transform, Make("Ground_Checker_R", Player).transform };
        pc.Ground_Checker[0].localPosition = new Vector3(-0.3f, -1.02f, 0);
        pc.Ground_Checker[1].localPosition = new Vector3(0.3f, -1.08f, 0);
        var spin = Make("Rotating_Hitbox", Player);
        pc.Rotating_Hitbox = spin.AddComponent<CircleCollider2D>();
        pc.Rotating_Hitbox.isTrigger = true;
        pc.Rotating_Hitbox.radius = 0.87f;
        pc.Rotating_Hitbox.enabled = false;
        var spinHit = spin.AddComponent<Player_Rotating_Hitbox>();
        spinHit.Damage = 1;
        spinHit.Attack_CD_Full = 0.2f;
        pc.Rotating_Range = Make("Rotating_Range", Player, false);
        pc.Rotating_Range.AddComponent<SpriteRenderer>().sprite = new Sprite();
        pc.Speed_Max_X = 6;
        pc.Speed_Add_Y = 12;                       // a tap jumps about 1.8 units
        pc.Speed_AddForce_Y = 750;                 // holding Jump takes it to about 2.4
        pc.Jump_AddCount_Max = 0.2f;
        pc.Speed_DropMax_Y = -18;
        pc.Bullet_Force = 8;                       // a spin lifts about 0.8 units
        pc.Shoot_CD = pc.Shoot_CD_Full = 0.25f;
        pc.Jump_CD = pc.Jump_CD_Full = 0.2f;
        pc.Die_GemDrop_Min = 10;
        pc.Die_GemDrop_Max = 30;
        pc.Skill_Trigger_Full = 0.4f;              // holding Jump this long uses a charged skill
        pc.SE_Run = Blank<AudioClip>(2);
        pc.SE_Jump = new AudioClip();
        pc.SE_Grounding = new AudioClip();
        pc.SE_Rotating = Blank<AudioClip>(2);
        pc.SE_SkillTrigger = new AudioClip();
        pc.SE_Slash = Blank<AudioClip>(2);
        pc.SE_Hurt = new AudioClip();
        pc.SE_Die = new AudioClip();

        Player.AddComponent<Player_Status>().Set_Player_MaxHP = 4;
        var muteki = Player.AddComponent<Player_Muteki>();
        muteki.Flash_CD_Full = 0.05f;              // 20 blinks: a second of invincibility
        muteki.Muteki_CD_Full = 20;
        muteki.Count_CD_Full = 0.4f;

        var combo = Player.AddComponent<Player_ComboSystem>();
        combo.Shadow_CD_Full = 0.05f;
        var comboSign = Make("Combo", Player);
        comboSign.transform.localPosition = new Vector3(0, 1.3f, 0);
        combo.Combo_Transform = comboSign.transform;
        combo.Combo_SR = comboSign.AddComponent<SpriteRenderer>();
        combo.Combo_Sprite = Blank<Sprite>(2);

        var skill = Player.AddComponent<Player_Skill>();
        skill.Skill_SpriteS_4Input = Blank<Sprite>(6);
        skill.SkillShow_SpriteS = Blank<Sprite>(6);
        var thunder = Make("SkillThunder", Player);
        thunder.AddComponent<SpriteRenderer>();
        skill.SkillThunder_ANIME = thunder.AddComponent<Animator>();
        skill.SkillThunder_ANIME.AddState("Idle");
        skill.SkillThunder_ANIME.AddState("Thunder", "Playing", 0.5f, "Idle");
        skill.SkillThunder_ANIME.AddTransition(null, "Trigger", "Thunder");
        var collect = Make("CollectGem", Player);
        skill.CollectGem_SR = collect.AddComponent<SpriteRenderer>();
        skill.CollectGem_ANIME = collect.AddComponent<Animator>();
        skill.CollectGem_ANIME.AddState("Idle");
        skill.CollectGem_ANIME.AddState("Effect_CollectGem", "", 0.3f, "Idle");
        skill.SkillThunder = Blank<Sprite>(3);
        skill.SE_SkillCharge = new AudioClip();
        skill.FlySlash_Speed = 18;                 // no more than -Speed_DropMax_Y, which caps a dive
        skill.FlySlash_FixPos = 0.5f;
        skill.Cross_FixPos = 1.5f;
        skill.Collect_Charge_CD_Full = 0.5f;
        skill.Collect_Suck_CD_Full = 1.5f;
        skill.LRSlash_Force = new Vector2(12, -6); // sideways and on down the shaft

        // The skills' hitboxes: a slash that flies on, two crossing bars, and a trail that reaches
        // back along its +x from where it is made; each goes on DIE.
        GameObject Hitbox(string name, bool flies, float length, float reach, int damage)
        {
            var g = Make(name);
            var rb = g.AddComponent<Rigidbody2D>();
            rb.isKinematic = true;
            var hit = g.AddComponent<BoxCollider2D>();
            hit.isTrigger = true;
            hit.size = new Vector2(length, 0.8f);
            hit.offset = new Vector2(reach, 0);
            var h = g.AddComponent<Player_SkillHitbox>();
            h.RIGID = rb;
            h.Is_Slash = flies;
            h.Fly_Speed = 15;
            h.Damage = damage;
            h.Attack_CD = h.Attack_CD_Full = 0.1f;
            h.ForSlash_Slow_CD_Full = 0.05f;
            g.AddComponent<SpriteRenderer>().sprite = new Sprite();
            g.AddComponent<Destroy>();
            g.AddComponent<Animator>().AddState("Slash", "", 0.6f).Event(0.5f, "DIE");
            return Host.Template(g);
        }
        skill.Slash_Hitbox = Hitbox("Slash_Hitbox", true, 2.5f, 0, 5);
        skill.Cross_Hitbox = Hitbox("Cross_Hitbox", false, 4, 0, 3);
        skill.FlySlash_Hitbox = Hitbox("FlySlash_Hitbox", false, 3, 1.5f, 3);

        // The player's animator: IS_LAND, Speed_X and Speed_Y come from Player_Control, Skill from
        // Player_Skill; the scripts play Resting, StandUp, Rotating, Big_Rotating and Rest by name.
        a.AddState("Resting");
        a.AddState("StandUp", "", 1, "ShopIdle").With(new PlayerSM_StandUp());
        a.AddState("ShopIdle").With(new PlayerSM_ShopIdle());
        a.AddState("Idle");
        a.AddState("Run", "", 0.5f).Event(0.1f, "RunDust_Spawn").Event(0.35f, "RunDust_Spawn");
        a.AddState("Jump");
        a.AddState("Fall").Event(0, "JumpDust_Check");
        a.AddState("Rotating", "", 0.3f, "Fall").Event(0, "PlaySE_Rotating")
            .With(new PlayerSM_Rotating(), new OnWhilePlaying { Path = "Rotating_Hitbox" });
        a.AddState("Big_Rotating", "", 0.5f, "Fall").Event(0, "PlaySE_Rotating")
            .With(new PlayerSM_Rotating(), new OnWhilePlaying { Path = "Rotating_Hitbox" });
        a.AddState("Hurt", "", 0.4f, "Fall").Event(0, "PlaySE_Hurt").With(new PlayerSM_Hurt());
        a.AddState("Rest").With(new PlayerSM_Rest());
        a.AddState("Ded").Event(0.1f, "GemBooooow"); // in slowed time: about 2.5 s
        a.AddState("Skill0", "", 0.35f, "Skill_End").Event(0.1f, "Skill_Slash").Event(0.1f, "PlaySE_Slash")
            .With(new PlayerSM_Skill { Is_Attacking = true });
        a.AddState("Skill1", "", 0.35f, "Skill_End").Event(0.1f, "Skill_Cross").Event(0.1f, "PlaySE_Slash")
            .With(new PlayerSM_Skill { Is_Attacking = true });
        a.AddState("Skill2", "", 0.4f, "Skill_End").Event(0.1f, "Skill_Collect_ChargeOn")
            .With(new PlayerSM_Skill { Is_Attacking = true });
        a.AddState("Skill3", "", 0.4f, "FlySlash_Finish").Event(0, "ABLE_false").Event(0.1f, "PlaySE_Slash")
            .Event(0.15f, "Skill_FlySlash_AddForce").Event(0.3f, "Skill_FlySlash_Spawn")
            .With(new PlayerSM_Skill { Is_Attacking = true });
        a.AddState("FlySlash_Finish", "", 0.3f, "Fall").Event(0.25f, "ABLE_True")
            .With(new PlayerSM_FlySlashFinish(), new PlayerSM_Skill { Is_End = true });
        a.AddState("Skill5", "", 0.7f, "Skill_End").Event(0, "ABLE_false")
            .Event(0.05f, "Skill_LRSlash_1").Event(0.2f, "Skill_LRSlash_Spawn_1").Event(0.2f, "PlaySE_Slash")
            .Event(0.3f, "Skill_LRSlash_2").Event(0.45f, "Skill_LRSlash_Spawn_2").Event(0.45f, "PlaySE_Slash")
            .Event(0.6f, "ABLE_True")
            .With(new PlayerSM_Skill { Is_Attacking = true });
        a.AddState("Skill_End", "", 0.2f, "Fall").With(new PlayerSM_Skill { Is_End = true });

        a.AddTransition(null, "Ded", "Ded");
        a.AddTransition(null, "Hurt", x => x.CurrentState == "Ded" ? null : "Hurt"); // the dead stay dead
        a.AddTransition(null, "SkillTrigger", x => "Skill" + x.GetInteger("Skill"));
        foreach (var s in new[] { "ShopIdle", "Idle", "Run", "Jump", "Fall" })
        {
            a.AddTransition(s, x => x.GetBool("IS_LAND") && x.GetFloat("Speed_X") > 0.5f, "Run");
            if (s != "ShopIdle") a.AddTransition(s, x => x.GetBool("IS_LAND") && x.GetFloat("Speed_X") <= 0.5f, "Idle");
            a.AddTransition(s, x => !x.GetBool("IS_LAND") && x.GetFloat("Speed_Y") > 0, "Jump");
            a.AddTransition(s, x => !x.GetBool("IS_LAND") && x.GetFloat("Speed_Y") <= 0, "Fall");
        }

        MainCamera = Make("Main Camera");
        MainCamera.tag = "MainCamera";
        MainCamera.transform.position = new Vector3(-13, 25.3f, -11);
        var follow = MainCamera.AddComponent<Camera_Follow>();
        follow.MY_Camera = MainCamera.AddComponent<Camera>();
        // Level_EnterShelter turns both on when the player first leaves the start shelter.
        follow.MY_Camera.enabled = false;
        follow.enabled = false;
        follow.SmoothTime = 0.1f;
        follow.TurnTime = 0.3f;
        follow.Shock_Force = 0.15f;
        follow.Smooth_ReturnTime_Full = 0.1f;
        follow.Camera_X = -13;
        follow.Camera_Y = 25.3f;
        follow.Camera_Z = -11;
    }
}
