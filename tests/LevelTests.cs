/*
 * Tests the level's flow: shaft segments, stage turns and clears, shops, the campfire, both
 * bosses, the enemy draw tables and the language files. Instead of feeding input, the helpers
 * mostly place the player each frame. Drive steps it a unit at a time along the level's current
 * direction and into each new turn's corner, recording in s_Reached the turn it has reached.
 * SpinUnder and Hold place it under or ahead of a target. The tests set static level state such as
 * Level, Level_Progress, Selled_Item and HP directly to reach their case quickly, and clear
 * endless mode in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// The turn whose corner Drive last reached, or null. Drive steers into a turn's corner only
    /// while that turn differs from this one.
    /// </summary>
    static Spawn_Wall s_Reached;

    // The run afresh, the player stood up, out of the start shelter's exit and at the top of the shaft.
    static void IntoTheShaft()
    {
        // Cleared before the scene loads, so no turn from an earlier test is taken as already
        // reached.
        s_Reached = null;
        Play.Scene(1);
        Play.Frames(1, "Jump");
        Play.Frames(65);
        // Runs right for at most 200 frames, stopping once the player is past x -1, the shelter's
        // exit.
        for (int i = 0; i < 200 && Player_Control.PlayerTransform.position.x < -1; i++)
            Play.Frames(1, "Right");
        Play.Frames(1);
    }

    // Moves the player a unit a frame on along the level (down, right or up), into each new turn's
    // corner first, until the condition holds; the player passes through what is in the way.
    static void Drive(int frames, Func<bool> until = null)
    {
        var body = Player_Control.PlayerTransform.GetComponent<BoxCollider2D>();
        // With the player's collider off, walls and enemies cannot stop the moves; it is switched
        // back on once the loop ends.
        body.enabled = false;
        for (int i = 0; i < frames && (until == null || !until()); i++)
        {
            var player = Player_Control.PlayerTransform;
            var turn = UnityEngine.Object.FindObjectsOfType<Spawn_Wall>().LastOrDefault(w => w.Is_Turn);
            int d = Level_Manager.Level_Direction;
            // Level_Direction 0 means down, 1 right and anything else up, one unit per frame.
            Vector3 to = player.position + (d == 0 ? Vector3.down : d == 1 ? Vector3.right : Vector3.up);
            if (turn != null && turn != s_Reached)
            {
                var corner = turn.Spawn_Point.position;
                // The target is 2.5 past the turn's Spawn_Point, below it if that point is below
                // the turn, otherwise above.
                to = corner + (corner.y < turn.transform.position.y ? Vector3.down : Vector3.up) * 2.5f;
            }
            var move = to - player.position;
            // When the target is within a unit the player lands exactly on it and the turn is
            // marked reached; otherwise the step is cut to one unit. A target 0.6 away is reached
            // in one step, one 5 away takes five.
            if (move.magnitude <= 1)
                s_Reached = turn;
            else
                move = move.normalized;
            player.position += move;
            // Velocity is zeroed each frame so gravity does not build up on top of the placed
            // moves.
            Player_Control.RIGID.velocity = Vector2.zero;
            Play.Frames(1);
        }
        body.enabled = true;
    }

    static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>
    /// For example "Enermy_Walk(Clone)" gives "Walk", the form the spawner's name table is searched
    /// with.
    /// </summary>
    static string Kind(Component enermy) => enermy.name.Replace("Enermy_", "").Replace("(Clone)", "");

    static HashSet<GameObject> Segments()
        => Host.SceneObjects.Where(g => g.GetComponent<Spawn_Wall>() is { Is_Turn: false }).ToHashSet();

    // Puts the player in the air under a collider and spins once.
    static void SpinUnder(Component target, float below)
    {
        Player_Control.PlayerTransform.position = target.transform.position + new Vector3(0, -below, 0);
        // One frame at rest before the Jump, so the press spins in the air below the target.
        Player_Control.RIGID.velocity = Vector2.zero;
        Play.Frames(1);
        Play.Frames(1, "Jump");
        Play.Frames(5);
    }

    // Builds a room from the platform pieces' shelters (0 the shop, 1 the campfire) away from the
    // level, puts the player on its porch, walks in at its door and on to its station.
    static Event_System IntoShelter(int kind)
    {
        // The room is built at (-60, 40), away from the shaft, so nothing of the level overlaps
        // it.
        var shelter = UnityEngine.Object.Instantiate(All<Spawn_Platform>()[0].Shelter_Dachi[kind], new Vector3(-60, 40, 0), Quaternion.identity);
        Play.Frames(1);
        var door = shelter.GetComponentsInChildren<Level_EnterShelter>().First(d => d.Enter_or_Exit);
        // The player is put 1.2 right of and 1.2 above the entry door and given 30 frames to land.
        Player_Control.PlayerTransform.position = door.transform.position + new Vector3(1.2f, 1.2f, 0);
        Player_Control.RIGID.velocity = Vector2.zero;
        Play.Frames(30);
        // Walks left until the shelter's camera comes on, at most 60 frames, then right until the
        // station's event trigger fires, at most 150.
        for (int i = 0; i < 60 && !door.Shelter_Camera.activeSelf; i++)
            Play.Frames(1, "Left");
        for (int i = 0; i < 150 && !Player_Control.Event_Trigger; i++)
            Play.Frames(1, "Right");
        Play.Frames(5);
        return shelter.GetComponentInChildren<Event_System>();
    }

    // The run afresh with the player stood up in the start shelter.
    static void StoodUp()
    {
        Play.Scene(1);
        Play.Frames(1, "Jump");
        Play.Frames(65);
    }

    static void Press(string button)
    {
        // Held one frame and released for two, so the next Press counts as a new press.
        Play.Frames(1, button);
        Play.Frames(2);
    }

    [Fact]
    public void The_shaft_comes_from_pooled_segments_ahead_that_go_back_behind_each_counted_and_a_full_stage_turns_into_1_2()
    {
        IntoTheShaft();
        int first = Level_Manager.Level_Progress;
        // Twenty one-unit steps count two segments.
        Drive(20);
        Assert.Equal(first + 2, Level_Manager.Level_Progress);
        Drive(40);
        var pooled = Segments();
        var doors = All<Level_EnterShelter>().ToList();
        int counted = Level_Manager.Level_Progress;
        // These three shelter flags force a shelter to come two segments ahead of the count.
        Spawn_Wall.Shelter_Ignore = false;
        Spawn_Wall.Shelter_RunOnce = false;
        Spawn_Wall.Shelter_SpawnPos = counted + 2;

        Drive(50);
        float y = Player_Control.PlayerTransform.position.y;
        // Fifty more steps count five more segments.
        Assert.Equal(counted + 5, Level_Manager.Level_Progress);
        // The set of segment objects is unchanged: the shaft reuses pooled segments and does not
        // make new ones.
        Assert.Equal(pooled, Segments());
        // Every wall in the scene lies within 40 of the player's height, so those behind have gone
        // back.
        Assert.All(All<Spawn_Wall>(), w => Assert.InRange(w.transform.position.y - y, -40, 40));
        Assert.Contains(pooled, g => !g.activeSelf);
        var door = Assert.Single(All<Level_EnterShelter>().Except(doors), d => d.Enter_or_Exit);
        Assert.InRange(door.transform.position.y - y, -30, 30);
        var kinds = new[] { "Simple", "Walk", "BouncLR", "ChargeY", "StandShoot" };
        Assert.NotEmpty(All<EnermyExtend>());
        // At level 1 only these five kinds appear in the shaft.
        Assert.All(All<EnermyExtend>(), e => Assert.Contains(Kind(e), kinds));

        // A platform piece out of its pool again goes back once left far to the side.
        Player_Status.Player_HP_Max = Player_Status.Player_HP = 99;
        var at = Player_Control.PlayerTransform.position;
        ComponentGetter.Pool_Platform.PutBack(All<Spawn_Platform>()[0].gameObject);
        ComponentGetter.Pool_Platform.GetOne(at, Quaternion.identity, Vector3.one);
        var again = All<Spawn_Platform>().Single(p => p.transform.position == at);
        // The reused piece is moved 100 to the side; within 130 frames it must have gone back to
        // the pool.
        again.transform.position = at + new Vector3(100, 0, 0);
        for (int i = 0; i < 130; i++)
        {
            Player_Control.PlayerTransform.position = at;
            Player_Control.RIGID.velocity = Vector2.zero;
            Play.Frames(1);
        }
        Assert.False(again.gameObject.activeSelf);

        // A progress of 24 ends stage 1-1 at the next count, so driving on turns the level to the
        // right.
        Level_Manager.Level_Progress = 24;
        Drive(100, () => Level_Manager.Level_Direction == 1);
        Assert.Equal((1, 2), (Level_Manager.Level, Level_Manager.Level_Progress_ARY));
        Assert.Contains(Host.SceneObjects, g => g.name == "LevelTurn_DownToRight(Clone)" && g.transform.position.y < y);
        Play.NoErrors();
    }

    [Fact]
    public void Clearing_1_1_turns_camera_and_HUD_to_the_right_names_1_2_heals_with_item_4_and_the_chasing_wall_follows_and_hurts()
    {
        IntoTheShaft();
        var ui = ComponentGetter.HayUI;
        // As in the previous test, this progress ends 1-1 at the next count.
        Level_Manager.Level_Progress = 24;
        Level_Manager.Selled_Item[4] = true;
        Player_Status.Player_HP = 2;
        // Drives until the level runs right and Level_Change is back at 0.
        Drive(100, () => Level_Manager.Level_Direction == 1 && Level_Manager.Level_Change == 0);
        Assert.Equal("1-1 <size=75>CLEAR</size>\n<size=75>Next</size> 1-2\n\n\n\n", ui.Hint.text);
        // Item 4 heals on the clear, from 2 to 4.
        Assert.Equal(4, Player_Status.Player_HP);

        // Drives into the turn's corner, then 240 frames let the camera and HUD finish their
        // change.
        Drive(50, () => s_Reached != null);
        Play.Frames(240);
        var player = Player_Control.PlayerTransform.position;
        var camera = ComponentGetter.CF.transform;
        // The camera is rolled 90 degrees about z and sits 0.5 to 1.5 ahead of the player in x.
        Assert.Equal(90f, camera.eulerAngles.z, 1);
        Assert.InRange(camera.position.x - player.x, 0.5f, 1.5f);
        Assert.Same(ui.Status_Right.HP_Text, ui.Now_UI.HP_Text);
        Assert.Equal((Player_Status.Player_HP + "/4", Vector3.zero), (ui.Status_Right.HP_Text.text, Play.Find("UI_Status_Right").transform.localPosition));
        // The downward HUD is moved far out of view at x 9999, and the right-hand one takes its
        // place at the origin.
        Assert.Equal(9999f, Play.Find("UI_Status_Down").transform.localPosition.x);
        // On along the corridor the chasing wall comes after the player; walked back into, it hurts
        // and throws the player on.
        var chase = All<Chase_Platform>().Single();
        Player_Control.PlayerTransform.position = player + new Vector3(10, 0, 0);
        Play.Frames(70);
        player = Player_Control.PlayerTransform.position;
        // After 70 frames the wall is 5 to 9 behind the player.
        Assert.InRange(player.x - chase.transform.position.x, 5f, 9f);
        // Waits for Muteki_ING to end, at most 90 frames, so the wall's hit can take effect.
        for (int i = 0; i < 90 && Player_Muteki.Muteki_ING; i++)
            Play.Frames(1);
        Player_Control.PlayerTransform.position = new Vector3(chase.transform.position.x + 1.3f, player.y, 0);
        int hp = Player_Status.Player_HP;
        for (int i = 0; i < 30 && Player_Status.Player_HP == hp; i++)
            Play.Frames(1, "Left");
        Assert.Equal(hp - 1, Player_Status.Player_HP);
        // The hit takes one HP and throws the player up at 6.
        Assert.Equal(6f, Player_Control.RIGID.velocity.y, 1);
        Play.NoErrors();
    }

    [Fact]
    public void Entering_a_shop_swaps_camera_and_music_and_its_three_unsold_items_sell_for_rising_gem_prices_and_act_at_once()
    {
        IntoTheShaft();
        for (int i = 0; i < 13; i++)
            Level_Manager.Selled_Item[i] = i != 5 && i != 8 && i != 12;
        Event_System.Selled_HowMuch = 10;
        Player_Status.Gem_Have = 2000;
        Player_Status.Player_HP = 1;
        var shop = IntoShelter(0);
        var sound = SoundManger.Instance;
        Assert.False(ComponentGetter.CF.gameObject.activeSelf);
        Assert.True(shop.transform.parent.Find("Shelter_Camera").gameObject.activeSelf);
        Assert.Same(sound.BgmDachi[0], sound.AudioSource_BGM.clip);
        Assert.Equal(new[] { 5, 8, 12 }, shop.SellingItem.OrderBy(i => i));

        Press("Jump");
        Assert.True(Event_System.Shopping);
        Assert.Contains("  <color=white><size=30>300S\n", shop.Des_Text.text);
        Press("Jump");
        // The first purchase costs 300, 2000 to 1700, and raises the price to 540.
        Assert.Equal(("Sold out", 1700, 540), (shop.Des_Text.text, Player_Status.Gem_Have, shop.ItemPrice));
        Press("Left");
        Press("Jump");
        Press("Right");
        Press("Right");
        Press("Jump");
        // Gems go 2000, 1700, 1160, then 320 as the three items sell for 300, 540 and 840; the
        // next price would be 1140.
        Assert.Equal((320, 1140, "0320"), (Player_Status.Gem_Have, shop.ItemPrice, ComponentGetter.HayUI.Now_UI.GemKoRe.text));
        // The new items take effect at once: HP full at 4/4 from 1, two bullets at most, and a
        // skill charge of 8 - 3 = 5.
        Assert.Equal(("4/4", 2, 8 - 3), (ComponentGetter.HayUI.Now_UI.HP_Text.text, Player_Control.Bullet_Max, Player_Skill.SkillPow_Full));
        Assert.All(Level_Manager.Selled_Item, Assert.True);
        Assert.Equal(3, ComponentGetter.PauseP.Necklace.Count(n => n.enabled && n.sprite != null));

        Press("Left");
        Press("Left");
        Press("Left");
        // Three Lefts move to the exit choice before Jump leaves the shop.
        Press("Jump");
        Assert.False(Event_System.Shopping);
        // Walks left for up to 200 frames until the main camera is back on.
        for (int i = 0; i < 200 && !ComponentGetter.CF.gameObject.activeSelf; i++)
            Play.Frames(1, "Left");
        Assert.False(shop.transform.parent.Find("Shelter_Camera").gameObject.activeSelf);
        Play.Frames(10);
        // Ten frames later the music is below full volume.
        Assert.True(sound.AudioSource_BGM.volume < 1);
        Play.NoErrors();
    }

    [Fact]
    public void The_vertical_boss_wakes_fires_a_three_cannon_volley_slashes_close_loses_HP_in_parts_and_its_death_brings_the_ending()
    {
        IntoTheShaft();
        Level_Manager.Level = 5;
        Player_Status.Player_HP_Max = Player_Status.Player_HP = 99;
        var player = Player_Control.PlayerTransform;
        // The boss is placed 21 above the player at level 5 and has woken by the second frame.
        UnityEngine.Object.Instantiate(All<Spawn_Wall>()[0].Boss, player.position + new Vector3(0, 21, 0), Quaternion.identity);
        Play.Frames(2);
        var boss = All<Boss>().Single();
        var core = boss.GetComponentInChildren<Boss_Core>();
        Assert.True(boss.On && Level_Manager.BossBattle);

        // With Boss_HP_Part at 1, one spin ends the part; the test expects Boss_HP 20 and a new
        // part of 20.
        core.Boss_HP_Part = 1;
        SpinUnder(core, 1);
        Assert.Equal((20, 20, "Hurt"), (core.Boss_HP, core.Boss_HP_Part, boss.ANIME.CurrentState));

        var seen = new HashSet<string>();
        var shots = new HashSet<DmgBall>();
        for (int i = 0; i < 400; i++)
        {
            // The player is held 1.3 right of and 4.5 below the boss for 400 frames, in reach of
            // its close slash.
            player.position = boss.transform.position + new Vector3(1.3f, -4.5f, 0);
            Player_Control.RIGID.velocity = Vector2.zero;
            Play.Frames(1);
            seen.Add(boss.ANIME.CurrentState);
            // Cannon states are prefixed with the cannon's index, so "0Fire" means cannon 0 fired.
            seen.UnionWith(boss.Cannon.Select((c, k) => k + c.CurrentState));
            shots.UnionWith(All<DmgBall>().Where(b => (b.transform.position - boss.transform.position).magnitude < 4));
        }
        Assert.Superset(new HashSet<string> { "Slash", "0Fire", "1Fire", "2Fire" }, seen);
        Assert.Equal(new[] { 0, 1, 2 }, boss.Cannon_Order.OrderBy(k => k));
        // Exactly three distinct shots came within 4 of the boss: one volley, one per cannon.
        Assert.Equal(3, shots.Count);
        Assert.Same(SoundManger.Instance.BgmDachi[3], SoundManger.Instance.AudioSource_BGM.clip);

        core.Boss_HP = 0;
        core.Boss_HP_Part = 1;
        SpinUnder(core, 1);
        Assert.Equal((true, "Die", 20), (core.Ded, boss.ANIME.CurrentState, All<Gem_Bouncing>().Length));
        // Eight frames of 0.25 s each give 2 s, after which HP is 0 and the core's collider is
        // off.
        Host.Frames(8, 0.25f);
        Assert.Equal((0, false), (core.Boss_HP, core.COLLIDER.enabled));
        // Thirteen more seconds bring the ending scene, build index 2.
        Host.Frames(52, 0.25f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Play.Find("End_Anime"));
        Play.NoErrors();
    }

    [Fact]
    public void The_horizontal_boss_sends_tentacles_from_afar_attacks_close_and_its_death_ends_2_4_and_kicks_the_player_on()
    {
        IntoTheShaft();
        Level_Manager.Level_Progress = 24;
        // Drives until the corner is reached and the level runs right, which puts the player in a
        // corridor.
        Drive(150, () => s_Reached != null && Level_Manager.Level_Direction == 1);
        Play.Frames(20);
        Level_Manager.Level = 2;
        Level_Manager.Level_Progress_ARY = 4;
        Player_Status.Player_HP_Max = Player_Status.Player_HP = 99;
        var player = Player_Control.PlayerTransform;
        // The boss is placed 23 to the left at the camera's height limit, as boss of stage 2-4.
        UnityEngine.Object.Instantiate(All<Spawn_Wall>()[0].BossHoriz, new Vector3(player.position.x - 23, Camera_Follow.Limit_CameraY, 0), Quaternion.identity);
        Play.Frames(1);
        var boss = All<BossHoriz>().Single();
        var core = boss.GetComponentInChildren<BossHoriz_Core>();
        BossHoriz.Tantaccal_Left = 1000;
        Assert.True(Level_Manager.BossBattle);

        // Keeps the player on the corridor's floor that far ahead of the boss.
        void Hold(float ahead, Func<bool> until)
        {
            float floor = player.position.y;
            for (int i = 0; i < 100 && !until(); i++)
            {
                // The player is put back each frame at the boss's x plus ahead, on the floor it
                // started on, for at most 100 frames of 0.05 s.
                player.position = new Vector3(boss.transform.position.x + ahead, floor, 0);
                Player_Control.RIGID.velocity = Vector2.zero;
                Host.Frame(1 / 20f);
            }
        }
        // Three ahead is close enough for Attack_2, and its strike takes the player from 99 to 98.
        Hold(3, () => boss.ANIME.CurrentState == "Attack_2");
        Assert.Equal("Attack_2", boss.ANIME.CurrentState);
        Hold(3, () => Player_Status.Player_HP < 99);
        Assert.Equal(("Attack_2_Strike", 98), (boss.ANIME.CurrentState, Player_Status.Player_HP));
        Hold(15, () => All<Tantaccal>().Any());
        var tentacle = All<Tantaccal>().Single();
        // From 15 ahead a tentacle appears 6.2 to 11.6 in front of the boss.
        Assert.InRange(tentacle.transform.position.x - boss.transform.position.x, 6.2f, 11.6f);

        core.HP = 0;
        core.HP_Part = 1;
        SpinUnder(core, 0);
        Assert.True(core.Ded);
        Play.Frames(30);
        SpinUnder(core, 0);
        // A spin at a dead core still takes one off, 0 to -1.
        Assert.Equal(-1, core.HP);
        // A destroyed Unity object tests false, so the loop ends once the boss is destroyed, or
        // after 80 frames of 0.05 s (4 s).
        for (int i = 0; i < 80 && boss; i++)
            Host.Frame(1 / 20f);
        Assert.False(boss);
        Assert.True(Player_Control.RIGID.velocity.x > 5);
        Play.Frames(1);
        Assert.True(All<Chase_Platform>().Single().transform.position.x < player.position.x);
        // The boss's death ends 2-4 and moves on to 3-1 with the boss battle over, leaving three
        // boss corpses.
        Assert.Equal((3, 1, false), (Level_Manager.Level, Level_Manager.Level_Progress_ARY, Level_Manager.BossBattle));
        Assert.Equal(3, All<BossCropse>().Length);
        Play.NoErrors();
    }

    [Fact]
    public void Stage_ends_go_from_1_3_to_2_1_hold_2_4_for_its_boss_then_go_to_3_1_and_keep_endless_at_level_10()
    {
        Play.Scene(1);
        // Level_HowMuch is the count at which a stage ends; End sets it and plays a frame to read
        // where the level moved.
        int full = All<Level_Manager>()[0].Level_HowMuch;
        (int, int) End(int level, int stage)
        {
            Level_Manager.Level = level;
            Level_Manager.Level_Progress_ARY = stage;
            Level_Manager.Level_Progress = full;
            Play.Frames(1);
            return (Level_Manager.Level, Level_Manager.Level_Progress_ARY);
        }
        // Stages 1 to 3 of a level run in order; level 2 also has a fourth stage for its boss; at
        // level 10 the stage is left as it is. The calls follow each other in one scene, each
        // starting from the state the last one left.
        Assert.Equal((1, 2), End(1, 1));
        Assert.Equal((2, 1), End(1, 3));
        Assert.Equal((2, 4), End(2, 3));
        Assert.Equal((3, 1), End(2, 4));
        Assert.Equal((4, 1), End(3, 3));
        Assert.Equal((5, 1), End(4, 3));
        Assert.Equal((10, 2), End(10, 2));
    }

    [Fact]
    public void In_endless_mode_each_stage_clear_banner_counts_on_the_endless_stage()
    {
        try
        {
            IntoTheShaft();
            Level_Manager.Level = 10;
            EndlessModeManager.Is_EndlessMode = true;
            var banners = new List<string>();
            for (int clear = 0; clear < 2; clear++)
            {
                Level_Manager.Level_Progress = 24;
                // Each clear is driven until Level_Change goes to 1 and back to 0, and the banner
                // is read after that.
                Drive(150, () => Level_Manager.Level_Change == 1);
                Drive(150, () => Level_Manager.Level_Change == 0);
                banners.Add(ComponentGetter.HayUI.Hint.text);
            }
            // Two clears leave the level at 10 and the enemy buff at 4.
            Assert.Equal((10, 4), (Level_Manager.Level, EndlessModeManager.EndlessMode_EnermyBuff));
            // The first line of each banner reads "Endless - N"; the two Ns must follow each
            // other.
            var stages = banners.Select(b => int.Parse(b.Split('\n')[0].Replace("Endless - ", ""))).ToList();
            Assert.Equal(stages[0] + 1, stages[1]);
            Play.NoErrors();
        }
        finally
        {
            // Cleared even when an assert fails, because the static would carry into later tests.
            EndlessModeManager.Is_EndlessMode = false;
        }
    }

    [Fact]
    public void Each_enemy_group_is_drawn_from_its_level_s_table_with_at_most_one_strong_enemy()
    {
        IntoTheShaft();
        var spawner = All<Spawn_Enermy>()[0];
        var tables = new Dictionary<int, (int[] All, int[] Strong)>
        {
            [1] = (spawner.LevelEnermy_1, spawner.TheStrongS_1),
            [2] = (spawner.LevelEnermy_2, spawner.TheStrongS_2),
            [3] = (spawner.LevelEnermy_3, spawner.TheStrongS_3),
            [4] = (spawner.LevelEnermy_4, spawner.TheStrongS_4),
            [10] = (spawner.LevelEnermy_10, spawner.TheStrongS_10),
        };
        var names = spawner.Enermy_Dachi_Name;
        var player = Player_Control.PlayerTransform.position;
        foreach (var (level, table) in tables)
        {
            Level_Manager.Level = level;
            int strongGroups = 0;
            for (int group = 0; group < 60; group++)
            {
                var before = All<EnermyExtend>().ToHashSet();
                // Each group is placed one unit lower than the last, starting 40 below the player,
                // so groups do not overlap.
                ComponentGetter.Pool_Enermy.GetOne(player + new Vector3(0, -40 - group, 0), Quaternion.identity, Vector3.one);
                // The new enemies of this group are turned into indices in the spawner's name
                // table.
                var drawn = All<EnermyExtend>().Where(e => !before.Contains(e)).Select(e => Array.IndexOf(names, Kind(e))).ToList();
                Assert.All(drawn, k => Assert.Contains(k, table.All));
                int strong = drawn.Count(table.Strong.Contains);
                Assert.InRange(strong, 0, 1);
                strongGroups += strong;
            }
            // Across 60 groups at least one strong enemy must have been drawn.
            Assert.True(strongGroups > 0, "level " + level);
        }

        // A table with no strong enemy, or with only strong ones, still draws whole groups.
        Level_Manager.Level = 1;
        spawner.transform.position = player;
        foreach (var (all, strong) in new[] { (spawner.LevelEnermy_1, new int[0]), (new[] { 12 }, new[] { 12 }) })
        {
            (spawner.LevelEnermy_1, spawner.TheStrongS_1) = (all, strong);
            // Twenty draws must finish within 5 s on a worker task; if they do not, the message
            // gives how many strong kinds the table had.
            Assert.True(Task.Run(() => { for (int i = 0; i < 20; i++) spawner.Draw(); }).Wait(5000), "strong " + strong.Length);
        }
        Play.NoErrors();
    }

    [Fact]
    public void A_shop_s_price_is_the_level_s_base_and_each_purchase_raises_it_from_that_base_at_level_3_and_in_endless()
    {
        // At level 3 the first price is 500 and then 900; in endless (level 10) it is 800 and then
        // 1440. Each rise is 0.8 of the base: 400 and 640.
        foreach (var (level, first, second) in new[] { (3, 500, 900), (10, 800, 1440) })
        {
            // StoodUp reloads the scene for each level, so each shop starts afresh.
            StoodUp();
            Level_Manager.Level = level;
            Player_Status.Gem_Have = 5000;
            var shop = IntoShelter(0);
            Assert.Equal(first, shop.ItemPrice);
            Press("Jump");
            Press("Jump");
            Assert.Equal((5000 - first, second), (Player_Status.Gem_Have, shop.ItemPrice));
            Play.NoErrors();
        }
    }

    [Fact]
    public void The_campfire_heals_two_on_the_first_rest_only_and_each_rest_tells_the_story_so_far()
    {
        StoodUp();
        Event_System.Story_Progress = 2;
        Player_Status.Player_HP = 1;
        var fire = IntoShelter(1);
        Press("Jump");
        // The first rest heals 1 to 3 and starts resting.
        Assert.Equal((3, "Rest", true), (Player_Status.Player_HP, Player_Control.ANIME.CurrentState, Event_System.Resting));
        var pages = new List<string> { fire.Story_ANIME.CurrentState };
        for (int i = 0; i < 5; i++)
        {
            Press("Jump");
            pages.Add(fire.Story_ANIME.CurrentState);
        }
        // With Story_Progress 2, the pages run through chapters 1 and 2, then Idle ends the rest.
        Assert.Equal(new[] { "Story_1_1", "Story_1_2", "Story_2_1", "Story_2_2", "Story_2_3", "Idle" }, pages);
        Assert.False(Event_System.Resting);

        Play.Frames(70);
        Press("Jump");
        // A second rest gives no heal and starts the story again from its first page.
        Assert.Equal((3, "Story_1_1"), (Player_Status.Player_HP, fire.Story_ANIME.CurrentState));
        Play.NoErrors();
    }

    [Fact]
    public void Every_text_node_the_scripts_read_is_in_all_three_languages_and_the_numbers_are_whole()
    {
        // Thirteen items each need a name and a description; six skills each need a name, a
        // description and a charge.
        var items = Enumerable.Range(0, 13).SelectMany(i => new[] { "Item_Namae/a" + i, "Item_Des/a" + i });
        var skills = Enumerable.Range(0, 6).SelectMany(i => new[] { "Skill_Namae/a" + i, "Skill_Des/a" + i, "Skill_Charge/a" + i });
        var read = new Dictionary<string, IEnumerable<string>>
        {
            ["Other"] = new[]
            {
                "LevelChange/StartNormal", "LevelChange/StartEndless", "LevelChange/ReadyForRotate", "LevelChange/Clear",
                "LevelChange/Warning", "LevelChange/Endless", "LevelChange/Next", "Shelter/EndlessMode", "Shelter/On", "Shelter/Off",
                "ScorePatten/GameOver", "ScorePatten/GameClear", "ScorePatten/EndlessModeUnlock", "ScorePatten/PressToRestart",
                "ScorePatten/PressAnyToRestart", "ScorePatten/Level", "ScorePatten/Score", "ScorePatten/Kill", "ScorePatten/Time",
                "ScorePatten/Reward", "ScorePatten/Endless"
            },
            ["Shop"] = new[] { "Shop", "Memory", "Item_Price", "SoldOut", "Exit", "Bag", "Cost" }.Concat(items),
            ["Skill"] = new[] { "NewSkill", "Skill", "SkillSelect", "Charge", "Passive", "Locked" }.Concat(skills),
            ["Ads"] = new[]
            {
                "Gate", "Opened", "OpenTheGate", "NoKey", "DailyBonus", "DailyBonusWait_1", "DailyBonusWait_2", "NoNetwork", "WatchAds", "Exit"
            },
        };
        var missing = new List<string>();
        foreach (var language in new[] { "Eng", "Tchi", "Schi" })
        {
            foreach (var (file, paths) in read)
            {
                var doc = new XmlDocument();
                doc.LoadXml(Resources.Load<TextAsset>("Xmls/" + language + "/" + file).text);
                foreach (var path in paths)
                {
                    // Walks the path from "root" one name at a time; ?. turns a missing step into
                    // null, so a missing parent is caught too.
                    var node = path.Split('/').Aggregate((XmlNode)doc.SelectSingleNode("root"), (n, name) => n?.SelectSingleNode(name));
                    bool number = path == "Item_Price" || path.StartsWith("Skill_Charge");
                    // The number check applies only to Item_Price and the skill charges, because
                    // && binds tighter than ||.
                    if (node == null || node.InnerText.Trim() == "" || number && !int.TryParse(node.InnerText, out _))
                        missing.Add(language + "/" + file + ": " + path);
                }
            }
        }
        // Misses are collected across all three languages first, so a single failure lists every
        // missing node.
        Assert.Empty(missing);
    }
}
