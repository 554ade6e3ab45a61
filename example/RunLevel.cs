// Scene 1's level: the pools of the shaft's pieces and their templates. A segment is a stretch of
// shaft, walls left and right, turned with the level (down, right or up); it puts the next one at
// its Spawn_Point, and at a stage's end a turn piece instead: the corner the player goes through,
// which starts the platforms, ruins, enemies and lights of the new direction and the chasing wall,
// and may hold the story campfire. Platform pieces may bring a shelter (shop or campfire): a door
// in the shaft to a room beside it. The bosses come from the segments too. Behind the main camera
// a zone kills what was left behind.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // The shaft's inner half-width (a corridor's half-height), a segment's length, and how far
    // ahead of the player each chain puts its next piece (it puts itself back twice that behind).
    const float LevelW = 3.5f, LevelL = 10, LevelFar = 20;

    static void RunLevel()
    {
        void Pool(string name, GameObject template) => Make(name).AddComponent<ObjectPool>().Object = Host.Template(template);
        Pool("SwimmingPool_Backgorund", LevelSegment());
        Pool("SwimmingPool_Platform", LevelPlatforms());
        Pool("SwimmingPool_Platform_R", LevelPlatformsR());
        Pool("SwimmingPool_Ruins", LevelRuins());
        Pool("SwimmingPool_Ruins_R", LevelRuinsR());
        Pool("SwimmingPool_Enermy", LevelEnermies());
        Pool("SwimmingPool_SunLight", LevelLight());

        // Above the camera, so behind the player whichever way the camera turns.
        var cleaner = LevelBox("Cleaner", MainCamera, 0, 25, 30, 6, 0, true).gameObject.AddComponent<Level_Trigger4Enermy>();
        cleaner.Kill_Enermy = cleaner.Kill_Gem = true;
    }

    // The level's first pieces, one of each chain the pools go on with, made in the scene with the
    // shaft's top at top (the segment there, the others a free fall down, which outlasts the
    // shelter music's fade-out before LevelStarter plays the run's music).
    static void LevelFirst(Vector3 top)
    {
        var pieces = new[] { (LevelSegment(), 0f), (LevelPlatforms(), -22f), (LevelRuins(), -22f), (LevelEnermies(), -22f), (LevelLight(), -27f) };
        foreach (var (g, y) in pieces)
            g.transform.position = top + new Vector3(0, y, 0);
    }

    static BoxCollider2D LevelBox(string name, GameObject parent, float x, float y, float w, float h, int layer, bool trigger = false)
    {
        var g = At(name, parent, x, y);
        g.layer = layer;
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    // A ledge to land on; a pooled piece's are tagged "Ground", so Trigger4Ground puts the piece back.
    static GameObject LevelPlank(string name, GameObject parent, float x, float y, float w, bool pooled, bool active = true)
    {
        var g = LevelBox(name, parent, x, y, w, 0.4f, 8).gameObject;
        if (pooled) g.tag = "Ground";
        g.SetActive(active);
        return g;
    }

    static SpriteRenderer LevelArt(string name, GameObject parent, float x, float y, bool shown = true)
    {
        var sr = At(name, parent, x, y).AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite();
        sr.enabled = shown;
        return sr;
    }

    // Templates several pieces share, made once a scene (a new scene's are made again).
    static GameObject s_Chase, s_Boss, s_BossHoriz;
    static readonly GameObject[] s_Turns = new GameObject[4], s_Shelters = new GameObject[3], s_Spawned = new GameObject[9],
        s_BossCropses = new GameObject[2];

    static GameObject LevelShared(ref GameObject cache, Func<GameObject> build) => cache ? cache : (cache = Host.Template(build()));

    // A stretch of shaft from its pivot to its Spawn_Point.
    static GameObject LevelSegment()
    {
        var g = Make("Level");
        LevelBox("Wall_L", g, -LevelW - 0.5f, -LevelL / 2, 1, LevelL, 9);
        LevelBox("Wall_R", g, LevelW + 0.5f, -LevelL / 2, 1, LevelL, 9);
        var w = LevelWall(g, 0, -LevelL, false);
        w.LevelTurn_DownToRight = LevelTurn(0);
        w.LevelTurn_RightToDown = LevelTurn(1);
        w.LevelTurn_RightToUp = LevelTurn(2);
        w.LevelTurn_UpToRight = LevelTurn(3);
        return g;
    }

    static Spawn_Wall LevelWall(GameObject g, float x, float y, bool turn)
    {
        var w = g.AddComponent<Spawn_Wall>();
        w.Spawn_Point = At("Spawn_Point", g, x, y).transform;
        w.Is_Turn = turn;
        w.WhatIsThis = g.name;
        w.Far = LevelFar;
        w.Rotate_CD_Full = 0.3f;
        // The camera turns once the player is Plus_Dis on from where the turn was put (1.9 times
        // that sideways): about where the new direction starts, Far + a segment + a half-width on.
        w.Plus_Dis = 17.6f;
        w.Target_Dis = 99999; // set by the segment that puts a turn; none is met before
        w.Chase_Platform = LevelChase();
        w.Boss = LevelBoss();
        w.BossHoriz = LevelBossHoriz();
        return w;
    }

    // The turn pieces in the Spawn_Wall fields' order: down to right, right to down, right to up,
    // up to right. Each is a square cell with its two closed sides, put where the next segment
    // would have been; its Spawn_Point is where the new direction's segments start.
    static GameObject LevelTurn(int k) => LevelShared(ref s_Turns[k], () =>
    {
        float w = LevelW, c = 2 * w + 1;
        var g = Make("LevelTurn_" + new[] { "DownToRight", "RightToDown", "RightToUp", "UpToRight" }[k]);
        Vector2 centre;
        if (k == 0)
        {
            centre = new Vector2(0, -w);
            LevelBox("Wall_L", g, -w - 0.5f, -w - 0.5f, 1, c, 9);
            LevelBox("Floor", g, -0.5f, -2 * w - 0.5f, c, 1, 8);
        }
        else if (k == 3)
        {
            centre = new Vector2(0, w);
            LevelBox("Wall_L", g, -w - 0.5f, w + 0.5f, 1, c, 9);
            LevelBox("Ceiling", g, -0.5f, 2 * w + 0.5f, c, 1, 8);
        }
        else
        {
            centre = new Vector2(w, 0);
            float s = k == 1 ? 1 : -1;
            LevelBox(k == 1 ? "Ceiling" : "Floor", g, w + 0.5f, s * (w + 0.5f), c, 1, 8);
            LevelBox("Wall_R", g, 2 * w + 0.5f, s * 0.5f, 1, c, 9);
        }
        var wall = LevelWall(g, w, k < 2 ? -w : w, true);
        LevelBox("Trigger4Player", g, centre.x, centre.y, 2 * w, 2 * w, 0, true).gameObject.AddComponent<Trigger4Player>().Is_Turn = true;

        // Turns into a corridor hold the story's campfire, shown at the stages the story goes on.
        if (k == 0 || k == 3)
        {
            wall.Shelter = Make("Shelter", g, false);
            LevelShelter(wall.Shelter, true, new Vector2(-w + 0.3f, k == 0 ? -2 * w : w + 0.2f), k == 3,
                new Vector2(-w - 10, k == 0 ? -2 * w : w));
        }
        // Turns into a shaft put a few ledges in its first stretch.
        else
        {
            var ls = g.AddComponent<Level_Spawn>();
            ls.Spawn_Point = Enumerable.Range(0, 3).Select(i => At("Level_Spawn_" + i, g, w, k == 1 ? -w - 3 - 3 * i : -1 + 2.5f * i)).ToArray();
            for (int i = 0; i < 9; i++)
                if (i != 4) ls.Spawn_Object[i] = LevelSpawned(i);
        }
        return g;
    });

    // What Level_Spawn puts: 0-2 ledges on a wall, 3 a ledge with a chicken, 5-8 floating; each
    // goes after a minute.
    static GameObject LevelSpawned(int i) => LevelShared(ref s_Spawned[i], () =>
    {
        var g = LevelPlank(i < 4 ? "Ledge_" + i : "Floating_" + i, null, 0, 0, i < 3 ? 1.6f + 0.4f * i : i == 3 ? 1.4f : 0.5f * i - 1, false);
        if (i == 3) LevelChicken(g);
        g.AddComponent<Destroy>();
        g.AddComponent<Animator>().AddState("Life").Event(60, "DIE");
        return g;
    });

    // Sits on its ledge; hit, it flies up and falls, and heals the player who catches it.
    static void LevelChicken(GameObject ledge)
    {
        var g = At("OilChicken", ledge, 0, 0.55f);
        g.tag = "Enermy";
        g.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        var oc = g.AddComponent<OilChicken>();
        oc.RIGID = g.AddComponent<Rigidbody2D>();
        oc.RIGID.gravityScale = 0;
        oc.RIGID.constraints = RigidbodyConstraints2D.FreezeAll;
        oc.SR = g.AddComponent<SpriteRenderer>();
        oc.SR.sprite = new Sprite();
        oc.SR.enabled = false;
        oc.FlyForce = new Vector3(2, 9, 0);
    }

    // A shelter: a door in the level (on a porch ledge or a floor) at door, and a room at room,
    // far enough beside the level not to meet it, with its camera, station and way back out.
    static void LevelShelter(GameObject root, bool fire, Vector2 door, bool porch, Vector2 room)
    {
        if (porch) LevelPlank("Porch", root, door.x + 0.7f, door.y - 0.2f, 2, false);
        var outside = At("Spawn_Out", root, door.x + 1.8f, door.y + 1);
        var r = At("Room", root, room.x, room.y);
        LevelBox("Floor", r, 0, -0.5f, 16, 1, 8);
        LevelBox("Ceiling", r, 0, 6.5f, 16, 1, 8);
        LevelBox("Wall_L", r, -7.5f, 3, 1, 8, 9);
        LevelBox("Wall_R", r, 7.5f, 3, 1, 8, 9);
        var cameraObject = At("Shelter_Camera", r, 0, 3, false);
        cameraObject.transform.localPosition = new Vector3(0, 3, -10);
        cameraObject.AddComponent<Camera>();
        var sc = cameraObject.AddComponent<Shelter_Camera>();
        sc.LimitY = 3;
        sc.LimitX_1 = -3;
        sc.LimitX_2 = 3;
        sc.SmoothTime = 0.1f;
        sc.ChangeRot = true;
        var station = LevelEvent(r, fire);
        sc.Shop = station.Shop_ANIME.transform;
        sc.Story = station.Story_ANIME.transform;
        void Door(string name, GameObject parent, float x, float y, bool enter, Transform to)
        {
            var d = LevelBox(name, parent, x, y + 0.9f, 0.6f, 1.8f, 0, true).gameObject.AddComponent<Level_EnterShelter>();
            d.Enter_or_Exit = enter;
            d.Spawn = to;
            d.Shelter_Camera = cameraObject;
            d.Event = station.gameObject;
            d.Jump = !enter;
            d.Jump_Force = 6;
        }
        Door("Enter", root, door.x, door.y, true, At("Spawn_In", r, -4.5f, 1).transform);
        Door("Exit", r, -6.6f, 0, false, outside.transform);
        // About the door and the room the level's music fades, and comes back once the player is
        // away; the room is inside it, so going in and out does not count as leaving.
        float x0 = Mathf.Min(door.x - 2, room.x - 8), x1 = Mathf.Max(door.x + 4, room.x + 8);
        float y0 = Mathf.Min(door.y - 2, room.y - 2), y1 = Mathf.Max(door.y + 4, room.y + 8);
        LevelBox("Shelter_Zone", root, (x0 + x1) / 2, (y0 + y1) / 2, x1 - x0, y1 - y0, 0, true).gameObject.AddComponent<Trigger4Player>();
    }

    // The room's station: the shop or the campfire with the story.
    static Event_System LevelEvent(GameObject room, bool fire)
    {
        var g = At("Event", room, 2, 1.5f, false);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(2, 3);
        box.isTrigger = true;
        var es = g.AddComponent<Event_System>();
        es.Is_Fire = fire;
        es.Collider4Player = new[] { LevelBox("Hold_L", g, -1.3f, 0, 0.4f, 3, 9), LevelBox("Hold_R", g, 1.3f, 0, 0.4f, 3, 9) };
        foreach (var c in es.Collider4Player) c.enabled = false;
        es.SR = LevelArt("SignBoard", g, 0, 2.5f, false);
        var sign = At("Shelter_Sign", g, 0, 2.5f);
        es.Text = sign.AddComponent<MeshRenderer>();
        es.Text.enabled = false;
        es.Object_Text = sign.AddComponent<TextMesh>();
        var des = At("Shop_Des", g, 0, 3.5f);
        es.Des_Text = des.AddComponent<TextMesh>();
        es.TextS = new[] { es.Object_Text, es.Des_Text };
        es.MeshS = new[] { es.Text, des.AddComponent<MeshRenderer>() };
        es.Event_Object = new[] { Make("Fire", g, false), Make("ShopKeeper", g, false) };
        es.Buroka_Fire = LevelArt("Buroka_Fire", es.Event_Object[0], -0.8f, 0, false);
        es.DsSword = LevelArt("DsSword", es.Event_Object[0], 0.8f, 0, false);
        es.Buroka_Shop = LevelArt("Buroka_Shop", es.Event_Object[1], 0.8f, 0, false);
        var shop = At("Shop", g, 0, 4.5f);
        es.Shop_ANIME = shop.AddComponent<Animator>();
        es.Shop_Trigger = Make("Shop_Buy", shop).AddComponent<Animator>();
        es.ANIME_Sprite = Enumerable.Range(0, 3).Select(i => LevelArt("Shop_Item_" + i, shop, i - 1, 0)).ToArray();
        es.SelectIcon = At("SelectIcon", shop, 0, -1).transform;
        es.SelectPointS = Enumerable.Range(0, 4).Select(i => At("SelectPoint_" + i, shop, i - 1.5f, -1).transform).ToArray();

        // The story: chapter c's pages, Next through them; at a chapter's last page (tagged END)
        // Event_System says Continue into the next chapter if the story has got that far, or Next
        // to close. Its presses count 2, 5 and 7 at the first three chapters' ends.
        var story = es.Story_ANIME = Make("Story", g).AddComponent<Animator>();
        story.AddState("Idle");
        int[] pages = { 2, 3, 2, 2 };
        for (int c = 1; c <= pages.Length; c++)
            for (int p = 1; p <= pages[c - 1]; p++)
            {
                string name = "Story_" + c + "_" + p;
                bool end = p == pages[c - 1];
                story.AddState(name, end ? "END" : "");
                story.AddTransition(name, "Next", end ? "Idle" : "Story_" + c + "_" + (p + 1));
                if (end && c < pages.Length) story.AddTransition(name, "Continue", "Story_" + (c + 1) + "_1");
            }
        return es;
    }

    // The shelters platform pieces bring: the shop and the campfire in a shaft (door on the left
    // wall, room behind it), and the shop in a corridor (door on a ledge, room under the floor).
    static GameObject LevelShelterTemplate(int k) => LevelShared(ref s_Shelters[k], () =>
    {
        var g = Make(k == 1 ? "Campfire" : "Shop");
        if (k < 2) LevelShelter(g, k == 1, new Vector2(-LevelW + 0.3f, 0.2f), true, new Vector2(-LevelW - 10, 0));
        else LevelShelter(g, false, new Vector2(-0.7f, 1.8f), true, new Vector2(0, -10));
        return g;
    });

    // Platforms down or up a shaft, one piece every 7: 0-2 hang from a wall (put 2.55 to a side,
    // turned to face in), 3-8 float, 9 is a ledge on each wall the way up, left where it is.
    static GameObject LevelPlatforms()
    {
        var g = Make("Platforms");
        var sp = g.AddComponent<Spawn_Platform>();
        sp.Spawn_Point = At("Spawn_Point", g, 0, -7).transform;
        sp.Spawn_Point_U = At("Spawn_Point_U", g, 0, 7).transform;
        sp.Far = LevelFar;
        float[] widths = { 2, 2.4f, 2.8f, 1.5f, 2, 2.5f, 1.5f, 2, 3 };
        sp.Platform_Dachi = widths.Select((w, i) => LevelPlank("Platform_" + i, g, 0, 0, w, true, false)).ToArray();
        var pair = Make("Platform_9", g, false);
        LevelPlank("Platform_9_L", pair, -LevelW + 0.6f, 0, 1.2f, true);
        LevelPlank("Platform_9_R", pair, LevelW - 0.6f, 0, 1.2f, true);
        sp.Platform_Dachi = sp.Platform_Dachi.Append(pair).ToArray();
        // Put where a platform is, on top of it.
        sp.Platform_Bouncing = LevelPlank("Bouncing", g, 0, 0, 1.2f, true, false);
        sp.Platform_Bouncing.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.4f);
        var bounce = sp.Platform_Bouncing.AddComponent<Bouncing>();
        bounce.Bounc_Force = 20;
        bounce.Is_Platform = true;
        sp.Shelter_Dachi = new[] { LevelShelterTemplate(0), LevelShelterTemplate(1) };
        return g;
    }

    // Platforms along a corridor, one piece every 8: 0-2 low steps and 3-4 high ledges (put 2.7
    // below or above the middle), 5-9 about the middle.
    static GameObject LevelPlatformsR()
    {
        var g = Make("Platforms_R");
        var sp = g.AddComponent<Spawn_Platform_R>();
        sp.Spawn_Point = At("Spawn_Point", g, 8, 0).transform;
        sp.Far = LevelFar;
        float[] widths = { 2, 3, 4, 2, 3, 1.5f, 2, 2.5f, 3, 2 };
        sp.Platform_Dachi = widths.Select((w, i) => LevelPlank("Platform_" + i, g, 0, 0, w, true, false)).ToArray();
        sp.Shelter_Dachi = new[] { LevelShelterTemplate(2) };
        return g;
    }

    // Ruined ledges on the walls of a shaft, one piece every segment, put 3 to a side and 2 up,
    // turned to face in; the last has a chicken.
    static GameObject LevelRuins()
    {
        var g = Make("Ruins");
        var sr = g.AddComponent<Spawn_Ruins>();
        sr.Spawn_Point = At("Spawn_Point", g, 0, -LevelL).transform;
        sr.Spawn_Point_U = At("Spawn_Point_U", g, 0, LevelL).transform;
        sr.Far = LevelFar;
        sr.Platform_Dachi = Enumerable.Range(0, 9).Select(i => LevelPlank("Ruin_" + i, g, 0, 0, 1.2f + 0.1f * (i % 4), true, false)).ToArray();
        LevelChicken(sr.Platform_Dachi[8]);
        return g;
    }

    // Ruins along a corridor, one piece every segment, put 2 on in the middle: a ledge hanging from
    // the ceiling or standing up from the floor.
    static GameObject LevelRuinsR()
    {
        var g = Make("Ruins_R");
        var sr = g.AddComponent<Spawn_Ruins_R>();
        sr.Spawn_Point = At("Spawn_Point", g, LevelL, 0).transform;
        sr.Far = LevelFar;
        sr.Platform_Dachi = Enumerable.Range(0, 9).Select(i =>
        {
            var piece = Make("Ruin_" + i, g, false);
            LevelPlank("Ruin_" + i + "_Ledge", piece, 0, (i % 2 == 0 ? 1 : -1) * (LevelW - 0.9f), 1 + 0.25f * (i % 4), true);
            return piece;
        }).ToArray();
        return g;
    }

    // The enemy spawner (turned with the level): the next one a group on, and up to three enemies
    // about it from the level's table, easy kinds first; at most one of TheStrongS a group. Each
    // table needs a kind that is not strong and each TheStrongS a kind, or Draw never ends.
    static GameObject LevelEnermies()
    {
        var g = Make("Enermies");
        var se = g.AddComponent<Spawn_Enermy>();
        se.Spawn_Point = At("Spawn_Point", g, 0, -12).transform;
        se.Enermy_Point = new[] { (-2, -3), (2, -6), (0, -9) }.Select((p, i) => At("Enermy_Point_" + i, g, p.Item1, p.Item2).transform).ToArray();
        se.Far = LevelFar;
        se.Enermy_Dachi_Name = EnermyNames;
        se.LevelEnermy_1 = new[] { 11, 11, 13, 3, 5, 12 };
        se.TheStrongS_1 = new[] { 12 };
        se.LevelEnermy_2 = new[] { 11, 13, 3, 4, 5, 8, 12, 6 };
        se.TheStrongS_2 = new[] { 12, 6 };
        se.LevelEnermy_3 = new[] { 3, 4, 5, 8, 6, 12, 14, 2, 10 };
        se.TheStrongS_3 = new[] { 14, 2, 10 };
        se.LevelEnermy_4 = new[] { 4, 5, 6, 8, 12, 14, 2, 10, 1, 7, 9, 0 };
        se.TheStrongS_4 = new[] { 14, 2, 10, 1, 7, 9, 0 };
        se.LevelEnermy_10 = Enumerable.Range(0, 15).ToArray();
        se.TheStrongS_10 = new[] { 0, 1, 2, 7, 9, 10, 14 };
        return g;
    }

    // A sun light, the next one a segment on down, right or up by the level's direction.
    static GameObject LevelLight()
    {
        var g = Make("SunLight");
        var sl = g.AddComponent<Level_SunLight>();
        sl.Son_Transform = LevelArt("Light", g, 0, 0).transform;
        sl.Spawn_Point = new[]
        {
            At("Next_Down", g, 0, -LevelL).transform, At("Next_Right", g, LevelL, 0).transform, At("Next_Up", g, 0, LevelL).transform
        };
        sl.Far = LevelFar;
        return g;
    }

    // Puts back the pooled platforms and ruins it passes over.
    static void LevelGroundEater(GameObject parent, float w, float h)
    {
        var box = LevelBox("Trigger4Ground", parent, 0, 0, w, h, 0, true);
        box.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        box.gameObject.AddComponent<Trigger4Ground>();
    }

    // The chasing wall: up a shaft a floor that follows the player up, along a corridor (turned) a
    // wall that follows from behind; it throws the player on, hurting, and crushes what it meets.
    static GameObject LevelChase() => LevelShared(ref s_Chase, () =>
    {
        var g = Make("Chase_Platform");
        g.layer = 9;
        g.AddComponent<BoxCollider2D>().size = new Vector2(2 * LevelW + 2, 1);
        var cp = g.AddComponent<Chase_Platform>();
        cp.Distance = 7;
        cp.Pon_Force = 20;
        cp.Go_Die = true;
        var kill = g.AddComponent<Level_Collider4Enermy>();
        kill.Kill_Enermy = kill.Kill_Gem = true;
        LevelGroundEater(g, 2 * LevelW + 2, 1);
        return g;
    });

    static GameObject LevelCropse(int i) => LevelShared(ref s_BossCropses[i], () =>
    {
        var g = Make("BossCropse_" + i);
        var bc = g.AddComponent<BossCropse>();
        bc.SR = g.AddComponent<SpriteRenderer>();
        bc.SR.sprite = new Sprite();
        bc.RIGID = g.AddComponent<Rigidbody2D>();
        bc.Fly_Force = 6 + 3 * i;
        return g;
    });

    // The last boss, over the last shaft: it wakes far above the player and creeps down while the
    // player is under it, firing its three cannons and slashing when close; its core under it
    // takes the hits, the blades either side of it hurt.
    static GameObject LevelBoss() => LevelShared(ref s_Boss, () =>
    {
        var g = Make("Boss");
        var boss = g.AddComponent<Boss>();
        var a = boss.ANIME = g.AddComponent<Animator>();
        a.AddState("Sleep");
        a.AddState("Live", "", 1).Event(0.5f, "PlaySE_Step");
        a.AddState("Slash", "", 1.2f, "Live").Event(0, "PlaySE_Charge").Event(0.5f, "Foward").Event(0.5f, "PlaySE_Attack")
            .Event(0.6f, "Shock").Event(0.9f, "Back").Event(1, "Slash_False");
        a.AddState("Hurt", "", 0.5f, "Live").Event(0, "PlaySE_Hurt");
        a.AddState("Die", "Die");
        a.AddTransition(null, "Die", "Die");
        a.AddTransition("Sleep", "Live", "Live");
        a.AddTransition("Live", "Hurt", "Hurt");
        a.AddTransition("Live", x => x.GetBool("Slash"), "Slash");
        boss.Cannon = new Animator[3];
        boss.Cannon_Transform = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            var c = At("Cannon_" + i, g, (i - 1) * 2.5f, -2);
            c.transform.localRotation = Quaternion.Euler(0, 0, 180 + (i - 1) * 20); // shots go along up
            boss.Cannon_Transform[i] = c.transform;
            boss.Cannon[i] = c.AddComponent<Animator>();
            boss.Cannon[i].AddState("Idle");
            boss.Cannon[i].AddState("Fire", "", 1, "Idle");
        }
        boss.Time_Dis_Max = 0.4f;
        boss.SE_StepS = Blank<AudioClip>(2);
        boss.SE_ShootS = Blank<AudioClip>(2);
        boss.SE_Charge = new AudioClip();
        boss.SE_Attack = new AudioClip();
        boss.SE_Hurt = new AudioClip();

        var core = LevelBox("Boss_Core", g, 0, -2.5f, 2, 1, 0, true);
        core.tag = "Enermy";
        var bc = core.gameObject.AddComponent<Boss_Core>();
        bc.COLLIDER = core;
        bc.ANIME = a;
        bc.Boss_Action = boss;
        bc.Light = core.gameObject.AddComponent<Light>();
        bc.Boss_HP = 30; // 10 off each time 20 damage is done, and it dies at 0
        bc.Boss_HP_Part = 20;
        bc.invis_Time_Full = 1;
        bc.Boom_CD_Full = 0.2f;
        bc.Sound_CD_Full = 0.3f;
        bc.Drop_Gem = 200;
        bc.SE_ExploS = Blank<AudioClip>(2);
        bc.SE_Hurt = new AudioClip();
        foreach (var side in new[] { -1, 1 })
            LevelBox("Boss_Blade", g, side * 2.5f, -2.5f, 2, 1, 0, true).gameObject.AddComponent<Boss_Blade>().KnockBack_Force = new Vector2(0, -10);
        LevelGroundEater(g, 2 * LevelW, 6);
        return g;
    });

    // The corridor's boss, put behind the player: it follows along the corridor, puts tentacles
    // ahead of itself and attacks when close; its front (CP_Boss) throws the player on, hurting,
    // until it dies and leaves a chasing wall. The core in front of it takes the hits.
    static GameObject LevelBossHoriz() => LevelShared(ref s_BossHoriz, () =>
    {
        var g = Make("BossHoriz");
        var bh = g.AddComponent<BossHoriz>();
        var a = bh.ANIME = g.AddComponent<Animator>();
        a.AddState("Appear", "", 1.5f, "Chase").Event(0, "AttackLocation_Reset").Event(0.5f, "Shock");
        a.AddState("Chase", "Chase", 1);
        a.AddState("Hurt", "", 0.4f, "Chase").Event(0, "PlaySE_Hurt");
        a.AddState("Die");
        a.AddTransition(null, x => x.GetBool("Ded"), "Die");
        a.AddTransition("Chase", "Hurt", "Hurt");
        // By AttackLocation: 0 reaches low and 1 high ahead past the close reach, 2 close. From its
        // attack event to the clip's end its strike's hitbox is on.
        for (int i = 0; i < 3; i++)
        {
            int k = i;
            a.AddState("Attack_" + i, "", 0.8f, "Attack_" + i + "_Strike").Event(0, "AttackLocation_Reset").Event(0, "PlaySE_Charge");
            a.AddState("Attack_" + i + "_Strike", "", 0.7f, "Chase").Event(0, "PlaySE_Attack").Event(0.1f, "Shock")
                .With(new OnWhilePlaying { Path = "Strike_" + i });
            a.AddTransition("Chase", x => x.GetInteger("AttackLocation") == k, "Attack_" + i);
            var strike = i < 2 ? LevelBox("Strike_" + i, g, 6.75f, (i == 0 ? -1 : 1) * LevelW / 2, 6, LevelW, 0, true)
                : LevelBox("Strike_2", g, 2, 0, 3.5f, 2 * LevelW, 0, true);
            strike.enabled = false;
            strike.gameObject.AddComponent<Boss_Blade>().KnockBack_Force = new Vector2(12, 4);
        }
        bh.Action_Time_Full = 2;
        bh.Speed_Move = 4;
        bh.Tantaccal_Left_4Test = 5;
        bh.SE_Charge = new AudioClip();
        bh.SE_Attack = new AudioClip();
        bh.SE_Hurt = new AudioClip();

        // A tentacle from the floor (turned over from the ceiling), its ball at the tip hurting.
        var t = Make("Tantaccal");
        t.tag = "Enermy";
        t.AddComponent<Rigidbody2D>().isKinematic = true; // the spin hitbox stops the body of what it hits
        var tc = t.AddComponent<Tantaccal>();
        tc.My_Collider = t.AddComponent<BoxCollider2D>();
        tc.My_Collider.size = new Vector2(1, 3);
        tc.My_Collider.offset = new Vector2(0, 1.5f);
        tc.My_Collider.isTrigger = true;
        tc.HP = 10;
        tc.Pointing_Light = At("Pointing_Light", t, 0, 3);
        tc.Pointing_Light.AddComponent<Light>();
        tc.DmgBall = At("DmgBall", t, 0, 3);
        var ball = tc.DmgBall.AddComponent<CircleCollider2D>();
        ball.isTrigger = true;
        ball.radius = 0.5f;
        var db = tc.DmgBall.AddComponent<DmgBall>();
        db.Is_Forever = true;
        db.Scale_Times = 1;
        db.KBV = new Vector2(6, 6);
        tc.Cropses = new[] { LevelCropse(0), LevelCropse(1) };
        tc.Cropse_Position = Enumerable.Range(0, 3).Select(i => At("Cropse_Position_" + i, t, 0, 0.5f + i).transform).ToArray();
        tc.SE_BossStep = Blank<AudioClip>(2);
        var ta = t.AddComponent<Animator>();
        ta.AddState("Appear", "", 1, "Idle").Event(0, "PlaySE_Start");
        ta.AddState("Idle");
        t.AddComponent<Tantaccal_SE4ANIME>().SE_Start = new AudioClip();
        bh.Tantaccal = Host.Template(t);

        var front = LevelBox("CP_Boss", g, -0.5f, 0, 1.5f, 2 * LevelW, 0, true).gameObject;
        front.AddComponent<Boss_Blade>().KnockBack_Force = new Vector2(12, 4);
        var core = LevelBox("Boss_Core", g, 1.5f, 0, 1.5f, 2.5f, 0, true);
        core.tag = "Enermy";
        var hc = core.gameObject.AddComponent<BossHoriz_Core>();
        hc.ANIME = a;
        hc.CP_Boss = front;
        hc.CP_Spawn = LevelChase();
        hc.Cropses = new[] { LevelCropse(0), LevelCropse(1), LevelCropse(0) };
        hc.HP = 3; // a part of 20 damage at a time, four parts
        hc.HP_Part = hc.HP_Part_Max = 20;
        hc.Boom_CD_Full = 0.2f;
        hc.Sound_CD_Full = 0.3f;
        hc.End_CD_full = 3;
        hc.Drop_Gem = 150;
        hc.Force_KickPlayer = new Vector2(14, 6);
        hc.SE_ExploS = Blank<AudioClip>(2);
        hc.SE_FinalExplo = new AudioClip();
        LevelGroundEater(g, 3, 2 * LevelW);
        return g;
    });
}
