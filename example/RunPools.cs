// Scene 1's pools, each a scene object "SwimmingPool_..." with an ObjectPool whose template is made
// here: the 15 enemy kinds, the enemy spawner with the level tables, sunlight, player shadows, the
// dust, slash and explosion effects, enemy shots, gems, corpses and corpse slashes. The level's own
// pools (background, platforms, ruins) are RunLevel's.
using UnityEngine;

public static partial class Scenes
{
    static void RunPools()
    {
        void Pool(string name, GameObject template)
            => Make("SwimmingPool_" + name).AddComponent<ObjectPool>().Object = Host.Template(template);
        // Effects go back to their pool by the Bye event at the end of their one clip.
        void Effect(string name, float length)
        {
            var g = Make(name);
            g.AddComponent<Animator>().AddState(name, "", length).Event(length - 0.05f, "Bye");
            g.AddComponent<Effect_PutBack>().Namae = "SwimmingPool_" + name;
            Pool(name, g);
        }
        Effect("RunDust", 0.4f);
        Effect("JumpDust", 0.4f);
        Effect("EffectSlash", 0.25f);
        Effect("BlueExplo1", 0.5f);
        Effect("BlueExplo2", 0.6f);

        // The shop's "Pain Blast": where the player is hit, a blast that hurts the enemies about it.
        var boom = Make("Boom");
        var boomHit = boom.AddComponent<Player_Rotating_Hitbox>();
        boomHit.ANIME = boom.AddComponent<Animator>();
        boomHit.ANIME.AddState("Boom", "", 0.4f).Event(0.3f, "BYE_Destroy");
        boomHit.Is_Boom = true;
        boomHit.Damage = 1;
        boomHit.Attack_CD_Full = 0.2f;
        var blast = boom.AddComponent<CircleCollider2D>();
        blast.isTrigger = true;
        blast.radius = 2;
        Host.Template(boom);

        // An enemy shot moves along its up at its scale's z; the tagged child is what level triggers
        // find, the kinematic body brings its trigger messages to DmgBall.
        var ball = Make("DmgBall");
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        var dmg = ball.AddComponent<DmgBall>();
        dmg.Boom = boom;
        dmg.Scale_Times = 1;
        dmg.Die_CD_Full = 4;
        dmg.KBV = new Vector2(4, 8);
        var ballHit = Make("DmgBall_Hitbox", ball);
        ballHit.tag = "DmgBall";
        var ballCol = ballHit.AddComponent<CircleCollider2D>();
        ballCol.isTrigger = true;
        ballCol.radius = 0.8f; // a quarter to a third of a unit at the shots' scales
        Pool("DmgBall", ball);

        var gem = Make("Gem");
        gem.tag = "GEM";
        var gb = gem.AddComponent<Gem_Bouncing>();
        gb.RIGID = gem.AddComponent<Rigidbody2D>();
        gb.SR = gem.AddComponent<SpriteRenderer>();
        gb.COL = gem.AddComponent<BoxCollider2D>();
        gb.COL.size = new Vector2(0.3f, 0.3f);
        gb.Looks = Blank<Sprite>(3);
        gb.Draw_Force = 6;
        gb.Fly_Force = 4;
        gb.Min_Dis = 0.5f;
        gb.Collect_CD_Full = 0.5f;
        gb.SE_GotGem = new AudioClip();
        Pool("Gem", gem);

        // Corpses fly off and go back by PUT; PUT_Early bursts the bomber's corpse first.
        var corpse = Make("Cropse");
        var cp = corpse.AddComponent<Corpse>();
        cp.SR = corpse.AddComponent<SpriteRenderer>();
        cp.RIGID = corpse.AddComponent<Rigidbody2D>();
        cp.ANIME = corpse.AddComponent<Animator>();
        cp.ANIME.AddState("Cropse", "", 1).Event(0.3f, "PUT_Early").Event(0.9f, "PUT");
        cp.Enermy_Outward = Blank<Sprite>(16); // by Cropse_NO; 15 is HurtDodge's helmet
        cp.Fly_Force = 8;
        cp.SE_Explo = new AudioClip();
        Pool("Cropse", corpse);

        // Corpse slashes: "CH" bursts about a corpse, "Stream" reaches on from a kill; BYE ends both.
        var ch = Make("CropseHit");
        var chAnime = ch.AddComponent<Animator>(); // before the script, whose OnEnable plays a state
        chAnime.AddState("CH", "", 0.5f).Event(0.45f, "BYE");
        chAnime.AddState("Stream", "", 0.5f).Event(0.45f, "BYE");
        var chHit = ch.AddComponent<Player_Rotating_Hitbox>();
        chHit.ANIME = chAnime;
        chHit.Slash_Transform = new[] { At("Slash_0", ch, 0, 0).transform, At("Slash_1", ch, 0, 0).transform, At("Slash_2", ch, 0, 0).transform };
        chHit.Is_CropseHit = true;
        chHit.Damage = 1;
        chHit.Attack_CD_Full = 0.1f;
        var chCol = ch.AddComponent<CircleCollider2D>();
        chCol.isTrigger = true;
        chCol.radius = 1.2f;
        Pool("CropseHit", ch);

        var shadow = Make("PlayerShadow");
        shadow.AddComponent<SpriteRenderer>();
        shadow.AddComponent<Player_Shadow>().COLOR = new Color(0.5f, 0.8f, 1, 0.6f);
        Pool("PlayerShadow", shadow);

        // The enemies: a body tagged "Enermy" (the spin hitbox stops its Rigidbody2D), contact
        // damage, and the kind's script, whose Cropse_NO is its pool's number. Forces are added
        // each frame times deltaTime, so a Speed of 300 is about 6 units/s².
        var kinds = new GameObject[15];
        T Enermy<T>(int i, float hp, int gems, float gravity = 0) where T : EnermyExtend
        {
            var g = kinds[i] = Make("Enermy_" + EnermyNames[i]);
            g.tag = "Enermy";
            g.AddComponent<Rigidbody2D>().gravityScale = gravity;
            g.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            var touch = g.AddComponent<Enermy_Collision>();
            touch.KBV = new Vector2(4, 8);
            touch.Boom = boom;
            var e = g.AddComponent<T>();
            e.HP_Full = e.HP = hp;
            e.Drop_Gem = gems; // a big gem per 10, a small one per 2 more
            e.Cropse_NO = i;
            e.My_Transform = g.transform;
            return e;
        }
        Rigidbody2D Body(Component e) => e.GetComponent<Rigidbody2D>();
        Animator Anime(Component e) => e.gameObject.AddComponent<Animator>();

        var attackBoom = Enermy<Enermy_AttackBoom>(0, 1, 4);
        attackBoom.Speed = 1.5f;
        attackBoom.RIGID = Body(attackBoom);

        var attackDodge = Enermy<Enermy_AttackDodge>(1, 2, 6);
        attackDodge.Speed = 300;
        attackDodge.Speed_Max = 2.5f;
        attackDodge.Speed_Times = 1;
        attackDodge.Dodge_CD_Full = 1;
        attackDodge.Dodge_Des = 1.5f;
        attackDodge.SE_Scare = new AudioClip();
        attackDodge.RIGID = Body(attackDodge);
        attackDodge.ANIME = Anime(attackDodge);

        var attackMoveX = Enermy<Enermy_AttackMoveX>(2, 3, 10);
        attackMoveX.Speed = 1;
        attackMoveX.Shoot_Speed = 4;
        attackMoveX.Shoot_CD_Full = 2;
        attackMoveX.Shoot_Point = At("Shoot_Point", attackMoveX.gameObject, 0, 0.5f).transform;
        attackMoveX.SE_Shoot = new AudioClip();
        attackMoveX.RIGID = Body(attackMoveX);

        var bouncLR = Enermy<Enermy_BouncLR>(3, 2, 6, 1);
        bouncLR.Speed = 3;
        bouncLR.SE_Bounc = new AudioClip();
        bouncLR.RIGID = Body(bouncLR);
        bouncLR.ANIME = Anime(bouncLR);

        var chargeX = Enermy<Enermy_ChargeX>(4, 2, 4);
        chargeX.Speed = 400;
        chargeX.Speed_Max = 4;
        chargeX.DeForce_Y = 0.9f;
        chargeX.RIGID = Body(chargeX);

        var chargeY = Enermy<Enermy_ChargeY>(5, 2, 4);
        chargeY.Speed = 400;
        chargeY.Speed_Max = 4;
        chargeY.DeForce_X = 0.9f;
        chargeY.RIGID = Body(chargeY);

        var chaseEach = Enermy<Enermy_ChaseEach>(6, 2, 6);
        chaseEach.Speed = 4;
        chaseEach.SE_Bite = new AudioClip();
        chaseEach.RIGID = Body(chaseEach);
        Anime(chaseEach).AddState("Chase", "", 2).Event(1.2f, "Hasshin");

        // Once its helmet is knocked off it rushes at ten times Speed_Max.
        var hurtDodge = Enermy<Enermy_HurtDodge>(7, 2, 10);
        hurtDodge.Speed = 300;
        hurtDodge.Speed_Max = 1;
        hurtDodge.Speed_Times = 1;
        hurtDodge.Dodge_Force = 0.8f;
        hurtDodge.WithHelmet = new Sprite();
        hurtDodge.NoHelmet = new Sprite();
        hurtDodge.SE_Dodge = new AudioClip();
        hurtDodge.RIGID = Body(hurtDodge);
        hurtDodge.SR = hurtDodge.gameObject.AddComponent<SpriteRenderer>();
        hurtDodge.SR.sprite = hurtDodge.WithHelmet;

        var rotatingMyself = Enermy<Enermy_RotatingMyself>(8, 2, 6);
        rotatingMyself.Speed = 300;
        rotatingMyself.SpeedMax = 2;
        rotatingMyself.Turn_CD_Full = 1.5f;
        rotatingMyself.RIGID = Body(rotatingMyself);

        var rotatingWithS = Enermy<Enermy_RotatingWithS>(9, 3, 10);
        rotatingWithS.Speed = 120; // degrees a second, in place
        Body(rotatingWithS).isKinematic = true;

        var shootForce = Enermy<Enermy_ShootForce>(10, 2, 8);
        shootForce.Shoot_Speed = 4;
        shootForce.SE_Shoot = new AudioClip();
        Body(shootForce).isKinematic = true;
        Anime(shootForce).AddState("Aim", "", 2).Event(1.5f, "Shoot");

        var simple = Enermy<Enermy_Simple>(11, 1, 4);
        simple.Speed = 300;
        simple.Speed_Max = 2;
        simple.RIGID = Body(simple);

        var standShoot = Enermy<Enermy_StandShoot>(12, 2, 6, 1);
        standShoot.Shoot_Point = At("Shoot_Point", standShoot.gameObject, -0.5f, 0.1f).transform;
        standShoot.Shoot_Speed = 4;
        standShoot.Shoot_CD_Full = 2;
        standShoot.Ground_Checker = new[] { At("Ground_Checker_L", standShoot.gameObject, -0.3f, -0.45f).transform, At("Ground_Checker_R", standShoot.gameObject, 0.3f, -0.55f).transform };
        standShoot.SE_Shoot = new AudioClip();
        standShoot.ANIME = Anime(standShoot);
        standShoot.ANIME.AddState("Idle");
        standShoot.ANIME.AddState("Enermy_StandShoot_Shoot", "", 0.4f, "Idle");

        // Speed is divided by the target frame rate, 60: 90 walks 1.5 units/s. Both checkers are under
        // its front half, so at an edge one is off the ground and, once it has turned, both are on again.
        var walk = Enermy<Enermy_Walk>(13, 1, 4, 1);
        walk.Speed = 90;
        walk.Turn_CD_Full = 0.5f;
        walk.Ground_Checker = new[] { At("Ground_Checker_0", walk.gameObject, 0.1f, -0.5f).transform, At("Ground_Checker_1", walk.gameObject, 0.5f, -0.5f).transform };
        walk.RIGID = Body(walk);

        var walkChase = Enermy<Enermy_WalkChase>(14, 3, 12, 1);
        walkChase.Speed = 300;
        walkChase.Speed_Max = 2;
        walkChase.Shoot_CD_Full = 2;
        walkChase.Shoot_Speed = 4;
        walkChase.SE_Shoot = new AudioClip();
        walkChase.RIGID = Body(walkChase);
        walkChase.ANIME = Anime(walkChase);
        walkChase.ANIME.AddState("Walk");
        walkChase.ANIME.AddState("Shoot", "", 0.5f, "Walk").Event(0.3f, "Shoot_4ANIME");
        walkChase.ANIME.AddTransition(null, "Shoot", "Shoot");

        for (int i = 0; i < kinds.Length; i++) Pool("Enermy_" + EnermyNames[i], kinds[i]);
    }
}
