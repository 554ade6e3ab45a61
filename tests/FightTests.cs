/*
 * Tests combat, pickups and skills by stepping the game frame by frame with named buttons held,
 * then checking the game's static fields, the objects in the scene and the HUD text. Each test
 * first resets through Fresh, StoodUp or StoodUpCharged. It then sets the statics its case needs,
 * such as bought items, HP, combo count or skill power, and takes enemies, gems or shots from the
 * game's pools at chosen spots. Because those statics outlive a scene load, a flag that would
 * change later tests is cleared in a finally block. Every test ends with a Play.NoErrors check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    // The program afresh at that scene. Play.Scene keeps the scripts' statics, and nothing resets
    // these two at a start: a test that ended in a skill or a spin would leave the player unable to
    // spin, or the dodgers dodging.
    static void Fresh(int scene)
    {
        Play.Scene(scene);
        Player_Control.ABLE_Attack = true;
        Player_Control.Attacking = false;
    }

    // The run afresh, the player stood up in the start shelter (feet on its floor, y = 26).
    static void StoodUp()
    {
        // Scene 1 starts the run directly, so no title click is needed here, unlike
        // StoodUpCharged.
        Fresh(1);
        // One frame with Jump held gets the resting player up; the 65 empty frames let that finish
        // before the caller acts.
        Play.Frames(1, "Jump");
        Play.Frames(65);
    }

    // The run afresh from the title with that skill equipped and charged, the player stood up.
    static void StoodUpCharged(int skill)
    {
        Fresh(0);
        // The skill choice is written before the "Eng" title button is clicked, so it is already
        // stored when the run starts from the title.
        PlayerPrefs.SetInt("Select_Skill", skill);
        Scenes.Click("Eng");
        // The 15 frames give the run time to start before the Jump that stands the player up.
        Play.Frames(15);
        Play.Frames(1, "Jump");
        Play.Frames(65);
        // Setting the power straight to SkillPow_Full makes the skill ready without any kills.
        Player_Skill.SkillPow = Player_Skill.SkillPow_Full;
    }

    // A jump, then Jump pressed again in the air and held: a spin at once, another every quarter
    // second, and with a charged skill the skill after Skill_Trigger_Full.
    static void JumpAndSpin(int held)
    {
        // Eight frames of Jump, then two frames released, so the next Jump counts as a new press
        // while the player is in the air.
        Play.Frames(8, "Jump");
        Play.Frames(2);
        // With held at 0 no second press happens here; callers such as the helmet and dodger tests
        // hold Jump in the Watch that follows.
        Play.Frames(held, "Jump");
    }

    // What look sees at the end of each of the frames, the buttons held.
    static List<T> Watch<T>(int frames, Func<T> look, params string[] held)
    {
        // seen[i] is the state after frame i + 1, so the list always has exactly frames entries,
        // and none when frames is 0.
        var seen = new List<T>();
        for (int i = 0; i < frames; i++)
        {
            Play.Frames(1, held);
            seen.Add(look());
        }
        return seen;
    }

    // An enemy of that kind (its pool's number) from its pool.
    static GameObject Spawn(int kind, Vector3 at)
    {
        // GetOne places the enemy at exactly at, and that position is how the next line finds it
        // again.
        ComponentGetter.Pool_EnermyDachi[kind].GetOne(at, Quaternion.identity, Vector3.one);
        // Matches on exact position equality among active objects with an EnermyExtend. With no
        // match, First throws; if two enemies share the spot, the first in scene order is
        // returned.
        return Host.SceneObjects.First(g => g.activeSelf && g.transform.position == at && g.GetComponent<EnermyExtend>() != null);
    }

    // Gems of those sizes (2 big, 1 small) from their pool.
    static GameObject[] Gems(Vector3 at, params float[] sizes)
    {
        // Taking the set difference against the gems already shown keeps only the ones put out by
        // this call.
        var before = Shown("Gem");
        foreach (var size in sizes)
            ComponentGetter.Pool_Gem.GetOne(at, Quaternion.identity, Vector3.one * size);
        return Shown("Gem").Except(before).ToArray();
    }

    /// <summary>
    /// Only clones whose whole hierarchy is active count, matched by the exact name with "(Clone)"
    /// appended.
    /// </summary>
    static GameObject[] Shown(string clone) => Host.SceneObjects.Where(g => g.activeInHierarchy && g.name == clone + "(Clone)").ToArray();

    /// <summary>
    /// Gives one Animator state per shown clone, in scene order.
    /// </summary>
    static string[] States(string clone) => Shown(clone).Select(c => c.GetComponent<Animator>().CurrentState).ToArray();

    // The enemy shots put out in the frame just played (their count of seconds not started).
    static GameObject[] NewShots() => Host.SceneObjects.Where(g => g.activeSelf && g.GetComponent<DmgBall>()?.Die_CD == 0).ToArray();

    // The level's first segment, whose Spawn_Wall holds the turn pieces and the chasing wall it puts.
    static Spawn_Wall Segment => Play.Find("Level").GetComponent<Spawn_Wall>();

    [Fact]
    public void A_spin_kills_an_enemy_with_slashes_and_a_shake_and_pays_a_corpse_gems_explosions_a_bullet_combo_charge_and_a_kill()
    {
        StoodUp();
        // The camera's position is taken while nothing is happening, so the shake can be measured
        // as a distance from it.
        var camera = ComponentGetter.CF.transform;
        var still = camera.position;
        // The enemy sits 0.5 right of and 2.5 above the player, inside the spin's reach once the
        // player jumps.
        var enemy = Spawn(11, Player_Control.PlayerTransform.position + new Vector3(0.5f, 2.5f, 0));
        JumpAndSpin(5);

        Assert.False(enemy.activeSelf);
        Assert.Equal(2, Shown("EffectSlash").Length);
        // The camera must be 0.15 away from its resting spot (to 3 decimals) right after the kill.
        Assert.Equal(0.15f, Vector3.Distance(still, camera.position), 3);
        var corpse = Shown("Cropse").Single().GetComponent<Corpse>();
        // The corpse shows the look at index 11, the same number as the pool the enemy came from.
        Assert.Same(corpse.Enermy_Outward[11], corpse.SR.sprite);
        Assert.Equal((2, 1, 1), (Shown("Gem").Length, Shown("BlueExplo1").Length, Shown("BlueExplo2").Length));
        Assert.False(Player_Control.IS_LAND_Static);
        // The bullet count and the HUD's AttackTime_Text must agree.
        Assert.Equal((4, "4"), (Player_Control.Bullet_Count, ComponentGetter.HayUI.Now_UI.AttackTime_Text.text));
        Assert.Equal((1f, 1, 1), (Player_ComboSystem.Combo_Count, Player_Skill.SkillPow, Player_Status.Kill));
        // One charge out of a full 8 gives 1 / 8 = 0.125; the skill test further down shows a
        // power of 8 filling the bar to 1.
        Assert.Equal(1 / 8f, ComponentGetter.HayUI.Now_UI.SkillFill[0].fillAmount);

        // Spawning kind 11 elsewhere hands back the very object that was killed, now active again,
        // which shows the kill returned it to its pool.
        Spawn(11, new Vector3(-8, 30, 0));
        Assert.True(enemy.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void Running_into_an_enemy_hurts_and_knocks_back_but_landing_on_one_bounces_spinning_with_the_bullets_refilled()
    {
        StoodUp();
        var player = Player_Control.PlayerTransform;
        // Kind 12 stands on the shelter floor right of the player, in the way of a run to the
        // right.
        var enemy = Spawn(12, new Vector3(-12, 26.5f, 0));
        var hurt = Watch(20, () => (Player_Status.Player_HP, Player_Control.ANIME.CurrentState, Player_Control.RIGID.velocity), "Right");
        // The player is on 3 HP, one less than the full 4 seen elsewhere, in the Hurt state and
        // thrown up and back at (-4, 8).
        Assert.Contains((3, "Hurt", new Vector2(-4, 8)), hurt);

        // These 100 frames let the hit play out before the second part starts.
        Play.Frames(100);
        // The player is dropped from 2 above the enemy, and the Jump three frames later is pressed
        // in the air.
        player.position = enemy.transform.position + new Vector3(0, 2, 0);
        Play.Frames(3);
        Play.Frames(1, "Jump");
        // The jump in the air has spent a bullet, 4 down to 3, which makes the later refill to 4
        // visible.
        Assert.Equal(3, Player_Control.Bullet_Count);
        var seen = Watch(40, () => (Player_Control.ANIME.CurrentState, Player_Control.Bullet_Count, Player_Control.RIGID.velocity,
            Player_Control.IS_LAND_Static, Player_Status.Player_HP));
        // Landing on the enemy must show a spin, 4 bullets again, an upward (0, 8), no ground
        // contact and no HP lost.
        Assert.Contains(("Rotating", 4, new Vector2(0, 8), false, 3), seen);
        Play.NoErrors();
    }

    [Fact]
    public void Item_0_doubles_the_spin_item_9_heals_at_the_twentieth_kill_and_item_11_sends_a_slash_on_from_the_kill()
    {
        StoodUp();
        Level_Manager.Selled_Item[0] = Level_Manager.Selled_Item[9] = Level_Manager.Selled_Item[11] = true;
        // HP must start below the full 4 so that the heal at the kill can be seen.
        Player_Status.Player_HP = 3; // as after a hit
        Player_Status.KillHeal = 19; // as after nineteen kills
        var enemy = Spawn(10, Player_Control.PlayerTransform.position + new Vector3(1.15f, 1.3f, 0));
        JumpAndSpin(1);
        // Jump stays held so any further spins keep hitting while the HP is sampled.
        var hp = Watch(10, () => enemy.GetComponent<EnermyExtend>().HP, "Jump");
        // Distinct keeps the order in which values first appear, so this also says 2 came first;
        // HP goes from 2 straight to 0 with no 1 between, which means one doubled spin took 2.
        Assert.Equal(new[] { 2f, 0f }, hp.Distinct());
        Assert.False(enemy.activeSelf);
        // The twentieth kill heals 3 to 4 and resets KillHeal from 19 to 0.
        Assert.Equal((4, 0, 1), (Player_Status.Player_HP, Player_Status.KillHeal, Player_Status.Kill));
        Assert.NotNull(Play.Find("Plus(Clone)"));
        var slash = Shown("CropseHit").Single();
        Assert.Equal(new[] { "Stream" }, States("CropseHit"));
        var at = Shown("BlueExplo1").Single().transform.position;
        // The slash from item 11 starts 1.5 below the kill's first blue explosion, within 0.001.
        Assert.True(Vector3.Distance(at + new Vector3(0, -1.5f, 0), slash.transform.position) < 0.001f);
        Play.NoErrors();
    }

    [Fact]
    public void A_bomber_s_corpse_bursts_early_into_four_shots_and_with_item_7_into_a_slash_as_well()
    {
        StoodUp();
        Level_Manager.Selled_Item[7] = true;
        // The bomber is placed 1.15 right of and 1.3 above the player, inside the spin's reach.
        var bomber = Spawn(0, Player_Control.PlayerTransform.position + new Vector3(1.15f, 1.3f, 0));
        JumpAndSpin(5);
        Assert.False(bomber.activeSelf);
        var corpse = Shown("Cropse").Single();
        var shots = new List<double>();
        var seen = Watch(30, () =>
        {
            // Shots are collected inside the look, once in the frame they first appear (Die_CD
            // still 0), so none is counted twice; angles are rounded to whole degrees.
            shots.AddRange(NewShots().Select(g => Math.Round(g.transform.eulerAngles.z)));
            return (corpse.activeSelf, States("CropseHit").FirstOrDefault(), Shown("BlueExplo1").Length);
        });
        // Exactly four shots, one facing each way: 0, 90, 180 and 270 degrees.
        Assert.Equal(new[] { 0.0, 90, 180, 270 }, shots.OrderBy(z => z));
        // In some frame the corpse has already gone, item 7's slash is in state "CH" and a second
        // blue explosion is shown.
        Assert.Contains((false, "CH", 2), seen);
        Play.NoErrors();
    }

    [Fact]
    public void In_endless_mode_every_kind_comes_out_of_its_pool_with_the_buff_on_its_HP_the_first_time_and_after()
    {
        Fresh(1);
        EndlessModeManager.Is_EndlessMode = true;
        // A buff of 4 means every spawned enemy must have HP_Full + 4.
        EndlessModeManager.EndlessMode_EnermyBuff = 4; // as after two stages
        try
        {
            var unbuffed = new List<string>();
            // The second round draws the same pooled objects again, so the buff must also be
            // applied when an object is reused.
            foreach (var round in new[] { "first", "again" })
            {
                // Kinds 0 to 14 are lined up 1.5 apart at y 40, from x -27 (i = 0) to x -6 (i =
                // 14).
                var kinds = Enumerable.Range(0, 15).Select(i => Spawn(i, new Vector3(-27 + 1.5f * i, 40, 0)).GetComponent<EnermyExtend>()).ToArray();
                Play.Frames(1);
                // Mismatches are collected as text, so a single failing assert names every kind
                // and round that missed the buff.
                unbuffed.AddRange(kinds.Where(e => e.HP != e.HP_Full + 4).Select(e => e.name + " " + round + ": " + e.HP + " of " + e.HP_Full));
                foreach (var e in kinds)
                    e.transform.position = Play.Find("Cleaner").transform.position + new Vector3(e.transform.position.x + 13, 0, 0);
                Play.Frames(4);
                Assert.DoesNotContain(kinds, e => e.gameObject.activeSelf);
            }
            Assert.Empty(unbuffed);
        }
        finally
        {
            // Endless mode is switched off even if an assert fails, because the flag is a static
            // that outlives the scene.
            EndlessModeManager.Is_EndlessMode = false;
        }
        Play.NoErrors();
    }

    [Fact]
    public void Each_enemy_kind_chases_climbs_bounces_walks_turns_rotates_or_shoots_shots_fly_and_go_back_and_a_turn_puts_ledges()
    {
        Fresh(1);
        var player = Player_Control.PlayerTransform;
        // Spread over the start shelter right of the closed key gate (x -24 to -5.5, y 26 to 33)
        // about the resting player.
        var at = new (float x, float y)[]
        {
            (-24, 31), (-20, 32), (-8, 29), (-23, 27.5f), (-23.5f, 29), (-6.5f, 32), (-18, 30), (-22, 28.5f),
            (-16, 28), (-12, 31), (-16, 31.5f), (-7, 31), (-11, 26.5f), (-7.5f, 26.5f), (-17, 26.5f)
        };
        // Index i in at, and in every array below, is both the pool kind and the enemy's slot.
        var enemies = at.Select((p, i) => Spawn(i, new Vector3(p.x, p.y, 0)).transform).ToArray();
        // A shot is placed at (-20, 28.5), turned 90 degrees about z, so its flight can be checked
        // at frame 59.
        ComponentGetter.Pool_DmgBall.GetOne(new Vector3(-20, 28.5f, 0), Quaternion.Euler(0, 0, 90), new Vector3(0.3f, 0.3f, 4));
        var ball = Shown("DmgBall").Single().transform;
        // A turn piece is set down far to the right at x 60; the ledges it puts are checked after
        // the loop.
        UnityEngine.Object.Instantiate(Segment.LevelTurn_RightToDown, new Vector3(60, 0, 0), Quaternion.identity);
        Play.Frames(1);
        var start = enemies.Select(e => (e.position, e.rotation)).ToArray();

        var shots = new int[15];
        var turns = new int[15];
        var walked = new float[15];
        for (int f = 0; f < 150; f++)
        {
            // Position and horizontal scale are taken before each frame, so a change of sign in
            // scale.x counts as a turn and the x difference counts as distance walked.
            var was = enemies.Select(e => (e.position, e.localScale.x)).ToArray();
            Play.Frames(1);
            for (int i = 0; i < 15; i++)
            {
                turns[i] += enemies[i].localScale.x != was[i].x ? 1 : 0;
                walked[i] += Mathf.Abs(enemies[i].position.x - was[i].position.x);
            }
            foreach (var b in NewShots())
                shots[Array.IndexOf(enemies, enemies.OrderBy(e => Vector3.Distance(e.position, b.transform.position)).First())]++;
            if (f == 59)
                Assert.True(Vector3.Distance(new Vector3(-24, 28.5f, 0), ball.position) < 0.15f, "the shot at " + ball.position);
        }
        var now = player.position;
        // This is positive when the enemy ended up nearer the player's final spot than it started;
        // 253 requires more than one unit for the chasers.
        float Closer(int i) => Vector3.Distance(start[i].position, now) - Vector3.Distance(enemies[i].position, now);
        Vector3 Moved(int i) => enemies[i].position - start[i].position;

        Assert.All(new[] { 0, 1, 4, 5, 6, 7, 11 }, i => Assert.True(Closer(i) > 1, enemies[i].name + " came " + Closer(i)));
        // The two enemies end up facing opposite ways: kind 7 with scale.x -1, kind 1 with 1.
        Assert.Equal((-1f, 1f), (enemies[7].localScale.x, enemies[1].localScale.x));
        Assert.True(Moved(2).y > 1 && Moved(8).y > 2, "climbers " + Moved(2) + Moved(8));
        Assert.True(walked[3] > 3 && walked[13] > 2 && walked[14] > 2, "walked " + walked[3] + ", " + walked[13] + ", " + walked[14]);
        Assert.True(turns[3] > 0 && turns[13] > 0, "turns " + turns[3] + ", " + turns[13]);
        Assert.False(start[9].rotation == enemies[9].rotation);
        // Kind 10's up axis must point at the player, within 0.05 after both are normalised.
        Assert.True(Vector3.Distance(enemies[10].up, (now - enemies[10].position).normalized) < 0.05f);
        // Over 150 frames only kind 2 fires (twice), and kinds 10, 12 and 14 fire once each.
        Assert.Equal(new[] { 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 1, 0, 1, 0, 1 }, shots);
        Assert.Contains(Host.SceneObjects, g => (g.name.StartsWith("Ledge_") || g.name.StartsWith("Floating_")) && g.transform.position.x > 50);

        Play.Frames(90);
        // The shot is gone by the end of the 90 extra frames.
        Assert.False(ball.gameObject.activeSelf);

        // The walker is as fast at 30 frames a second as at 60.
        var walker = enemies[13].GetComponent<Enermy_Walk>();
        // The walker is set back on open floor so that nothing blocks the two measured frames.
        walker.transform.position = new Vector3(-14, 26.5f, 0);
        Host.Frame(1 / 60f);
        float at60 = Mathf.Abs(walker.RIGID.velocity.x);
        // Host.Frame takes the frame's length in seconds, so a frame twice as long must still give
        // a speed of 1.5, a per-second rate.
        Host.Frame(1 / 30f);
        Assert.Equal(1.5f, at60, 2);
        Assert.Equal(1.5f, Mathf.Abs(walker.RIGID.velocity.x), 2);
        Play.NoErrors();
    }

    [Fact]
    public void The_helmet_enemy_loses_only_its_helmet_and_dodges_at_the_first_hit_and_dies_with_a_counted_kill_at_the_next()
    {
        StoodUp();
        var player = Player_Control.PlayerTransform;
        // The enemy is 0.5 right of and 2.5 above the player, inside the first spin's reach.
        var enemy = Spawn(7, player.position + new Vector3(0.5f, 2.5f, 0)).GetComponent<Enermy_HurtDodge>();
        JumpAndSpin(0);
        var seen = Watch(31, () => (enemy.gameObject.activeSelf, enemy.HP, enemy.SR.sprite == enemy.NoHelmet, Player_Status.Kill,
            Vector3.Distance(enemy.transform.position, player.position),
            Shown("Cropse").Select(c => c.GetComponent<Corpse>().SR.sprite).ToArray()), "Jump");
        // off is the first frame with the helmet gone. If that never happens it is -1, and the
        // indexing below throws.
        int off = seen.FindIndex(x => x.Item3);
        var outward = Shown("Cropse").First().GetComponent<Corpse>().Enermy_Outward;
        // In the frame the helmet comes off, the enemy is still active, has 1 HP and no kill has
        // been counted.
        Assert.Equal((true, 1f, 0), (seen[off].Item1, seen[off].Item2, seen[off].Item4));
        // The only corpse shown is the helmet, with look index 15.
        Assert.Equal(new[] { outward[15] }, seen[off].Item6);
        // The enemy's distance from the player grows by more than 0.8 in that one frame: the
        // dodge.
        Assert.True(seen[off].Item5 > seen[off - 1].Item5 + 0.8f, "dodged from " + seen[off - 1].Item5 + " to " + seen[off].Item5);

        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal((1, 1f), (Player_Status.Kill, Player_ComboSystem.Combo_Count));
        // The body's own corpse uses look index 7, the enemy's kind.
        Assert.Contains(Shown("Cropse"), c => c.GetComponent<Corpse>().SR.sprite == outward[7]);
        Assert.Single(Shown("Gem"), g => g.transform.localScale.y == 2);
        Play.NoErrors();
    }

    [Fact]
    public void The_attack_dodger_jumps_aside_from_a_spin_at_its_height_and_comes_on_faster()
    {
        StoodUp();
        var player = Player_Control.PlayerTransform;
        // The dodger starts 5 right of and 1.5 above the player; the 65 frames let it settle
        // before the spin.
        var dodger = Spawn(1, player.position + new Vector3(5, 1.5f, 0)).GetComponent<Enermy_AttackDodge>();
        Play.Frames(65);
        JumpAndSpin(0);
        var seen = Watch(15, () => (dodger.RIGID.velocity, dodger.Speed_Times), "Jump");
        // In some frame the dodger moves sideways at 4 with no vertical speed, with Speed_Times at
        // 1.75.
        Assert.Contains(seen, d => Mathf.Abs(d.velocity.x - 4) < 0.01f && d.velocity.y == 0 && d.Speed_Times == 1.75f);
        Play.NoErrors();
    }

    [Fact]
    public void Gems_scatter_then_fly_in_and_count_at_the_combo_s_rate_while_the_combo_sign_and_fading_shadows_show_and_it_decays_on_the_ground()
    {
        StoodUp();
        var player = Player_Control.PlayerTransform;
        var combo = player.GetComponent<Player_ComboSystem>();
        Level_Manager.Selled_Item[2] = true;
        Player_ComboSystem.Combo_Count = 6; // as after six kills
        // One big gem (size 2) and one small (size 1) appear on the player.
        var gems = Gems(player.position, 2, 1);
        // Each gem is thrown out at a speed of 3 to 6, with a small margin.
        Assert.All(gems, g => Assert.InRange(g.GetComponent<Rigidbody2D>().velocity.magnitude, 2.99f, 6.01f));
        Play.Frames(25);
        // Nothing is counted during the first 25 frames while the gems scatter.
        Assert.Equal(0, Player_Status.Gem_Have);

        Play.Frames(65);
        Assert.DoesNotContain(gems, g => g.activeSelf);
        // At a combo of 6 a big gem counts 15 and a small one 3, so 15 + 3 = 18, added to both the
        // gems and the score; the HUD pads this to four digits.
        Assert.Equal((18, 18, "0018"), (Player_Status.Gem_Have, Player_Status.Score, ComponentGetter.HayUI.Now_UI.GemKoRe.text));
        // Standing on the ground, the combo falls from 6 to between 4.8 and 4.9 over these 90
        // frames.
        Assert.InRange(Player_ComboSystem.Combo_Count, 4.8f, 4.9f);
        Assert.Equal((combo.Combo_Sprite[0], 0.04f), (combo.Combo_SR.sprite, Player_Shadow.Shadow_Speed));
        var shadows = Host.SceneObjects.Where(g => g.name == "PlayerShadow(Clone)").ToArray();
        Assert.InRange(shadows.Length, 4, 7);
        var alphas = shadows.Where(s => s.activeSelf).Select(s => s.GetComponent<SpriteRenderer>().color.a).ToArray();
        // No shadow is above 0.6 alpha and at least one is below 0.3, which shows they fade.
        Assert.All(alphas, a => Assert.InRange(a, 0f, 0.6001f));
        Assert.Contains(alphas, a => a < 0.3f);
        Play.NoErrors();
    }

    [Fact]
    public void A_gem_counts_2_or_10_below_a_combo_of_4_then_3_or_15_and_4_or_20_at_8_as_the_combo_sign_and_shadow_speed_step_up()
    {
        StoodUp();
        var combo = Player_Control.PlayerTransform.GetComponent<Player_ComboSystem>();
        Level_Manager.Selled_Item[2] = true;
        // Holding the combo means each Combo_Count set in the loop stays where it is for its 90
        // frames.
        Player_Control.MaKaSeTe = true; // as in a turn's cell, where the combo holds
        var seen = new List<(int, Sprite, float)>();
        foreach (var count in new[] { 1f, 3f, 4f, 8f })
        {
            Player_ComboSystem.Combo_Count = count;
            int before = Player_Status.Gem_Have;
            Gems(Player_Control.PlayerTransform.position, 2, 1);
            Play.Frames(90);
            // Records the gems gained in that round with the combo sign and shadow speed at its
            // end.
            seen.Add((Player_Status.Gem_Have - before, combo.Combo_SR.sprite, Player_Shadow.Shadow_Speed));
        }
        Assert.Equal(new[]
        {
            (12, (Sprite)null, 0.13f), (12, null, 0.08f), (18, combo.Combo_Sprite[0], 0.04f), (24, combo.Combo_Sprite[1], 0.04f)
        }, seen);
        // The score is the sum of all four rounds: 12 + 12 + 18 + 24 = 66.
        Assert.Equal(66, Player_Status.Score);
        Play.NoErrors();
    }

    [Fact]
    public void A_gem_flies_to_the_player_from_under_1_5_away_or_from_under_4_once_item_2_is_bought()
    {
        StoodUp();
        var player = Player_Control.PlayerTransform;
        // This gem is taken out before item 2 is bought, and the test expects it to keep the short
        // reach.
        var plain = Gems(new Vector3(-26, 28, 0), 1).Single().GetComponent<Gem_Bouncing>();
        Level_Manager.Selled_Item[2] = true;
        var drawn = Gems(new Vector3(-6, 28, 0), 1).Single().GetComponent<Gem_Bouncing>();
        // The 35 frames let both gems settle; the player is far from both, so neither flies yet.
        Play.Frames(35);
        Assert.False(plain.Fly || drawn.Fly);

        // The player is put 3 away from each gem in turn, beyond 1.5 but within 4.
        player.position = new Vector3(plain.transform.position.x + 3, 27, 0);
        Play.Frames(2);
        player.position = new Vector3(drawn.transform.position.x - 3, 27, 0);
        Play.Frames(2);
        Assert.Equal((false, true), (plain.Fly, drawn.Fly));
        Play.NoErrors();
    }

    [Fact]
    public void Kills_charge_the_skill_up_to_its_charge_which_fires_the_thunder_and_holding_Jump_in_the_air_slashes_an_enemy_in_its_path()
    {
        StoodUp();
        var player = Player_Control.PlayerTransform;
        var thunder = Player_Skill.Instance.SkillThunder_ANIME;
        // One more kill takes the power from 7 to the full 8.
        Player_Skill.SkillPow = 7; // as after seven kills
        Spawn(11, player.position + new Vector3(0.5f, 2.5f, 0));
        JumpAndSpin(6);
        // At the full charge the thunder animation starts.
        Assert.Equal((1, 8, "Thunder"), (Player_Status.Kill, Player_Skill.SkillPow, thunder.CurrentState));
        Assert.Equal(1f, ComponentGetter.HayUI.Now_UI.SkillFill[0].fillAmount);
        Spawn(11, player.position + new Vector3(-0.9f, 0, 0));
        // The second kill leaves the power at 8; it does not climb past the full charge.
        Play.Frames(12, "Jump");
        Assert.Equal((2, 8), (Player_Status.Kill, Player_Skill.SkillPow));

        GameObject inPath = null;
        var states = Watch(40, () =>
        {
            var slash = Shown("Slash_Hitbox").FirstOrDefault();
            if (inPath == null && slash != null)
                inPath = Spawn(9, slash.transform.position + new Vector3(1.5f, -0.5f, 0));
            return Player_Control.ANIME.CurrentState;
        }, "Jump");
        Assert.Contains("Skill0", states);
        Assert.False(inPath.activeSelf);
        // The power ends at 1, not 8, so the slash has used up the charge.
        Assert.Equal((3, 1), (Player_Status.Kill, Player_Skill.SkillPow));
        Play.Frames(30);
        Play.NoErrors();
    }

    [Fact]
    public void The_cross_fly_and_twin_side_slashes_put_their_hitboxes_and_throw_the_player_as_their_events_say()
    {
        var made = new List<string>();
        var throws = new List<string>();
        var layers = new List<string>();
        var bursts = new List<string>();
        foreach (var skill in new[] { 1, 3, 5 })
        {
            // StoodUpCharged goes back through the title for each skill, so nothing from the
            // previous skill carries over.
            StoodUpCharged(skill);
            var player = Player_Control.PlayerTransform;
            var known = new HashSet<GameObject>();
            var hitboxes = new List<string>();
            JumpAndSpin(1);
            var seen = Watch(80, () =>
            {
                // known.Add is true only the first time a hitbox is seen, so each one is logged
                // once, in its first frame.
                foreach (var h in Host.SceneObjects.Where(g => g.name.EndsWith("_Hitbox(Clone)") && known.Add(g)))
                {
                    var off = h.transform.position - player.position;
                    // Logged as the name's first letter, the z angle to one decimal, and the
                    // offset from the player.
                    hitboxes.Add($"{h.name[0]}{h.transform.eulerAngles.z:F1}@{off.x:F1},{off.y:F1}");
                }
                return (Player_Control.RIGID.velocity, player.gameObject.layer, States("CropseHit"));
            }, "Jump");
            var layer = seen.Select(x => x.Item2).ToList();
            made.Add(string.Join(" ", hitboxes));
            // Only the downward throws are kept, those with a y speed of -18 or -6, without
            // repeats.
            throws.Add(string.Join(" ", seen.Select(x => x.Item1).Where(v => v.y == -18 || v.y == -6).Distinct()));
            // Only changes of layer are kept, so "16>17>16" means one switch to 17 and back.
            layers.Add(string.Join(">", layer.Where((l, i) => i == 0 || l != layer[i - 1])));
            bursts.Add(string.Join(" ", seen.SelectMany(x => x.Item3).Distinct()));
        }
        // Skill 1 puts two C hitboxes 1.5 below the player; skill 3 puts one F hitbox 0.5 above;
        // skill 5 puts two F hitboxes on the player, mirrored at 30 and 150 degrees.
        Assert.Equal(new[] { "C60.5@0.0,-1.5 C120.5@0.0,-1.5", "F90.5@0.0,0.5", "F150.0@0.0,0.0 F30.0@0.0,0.0" }, made);
        // Only skill 3 throws the player straight down, at 18; skill 5 throws both ways at 12
        // sideways and 6 down.
        Assert.Equal(new[] { "", "(0.0, -18.0)", "(12.0, -6.0) (-12.0, -6.0)" }, throws);
        Assert.Equal(new[] { "16", "16>17>16", "16" }, layers);
        // Only skill 3 makes a CropseHit, in state "CH".
        Assert.Equal(new[] { "", "CH", "" }, bursts);
        Play.Frames(30);
        Play.NoErrors();
    }

    [Fact]
    public void The_gem_collect_skill_holds_the_gems_then_pulls_in_every_one_at_8_or_40_and_the_passive_skill_never_fires()
    {
        StoodUpCharged(2);
        var player = Player_Control.PlayerTransform;
        JumpAndSpin(1);
        var states = Watch(30, () => Player_Control.ANIME.CurrentState, "Jump");
        Assert.Contains("Skill2", states);
        // The gems are put 6 to the left of the player, outside both pull ranges checked in the
        // gem-reach test.
        Gems(player.position + new Vector3(-6, 0, 0), 2, 1);
        Play.Frames(20);
        Assert.True(Gem_Bouncing.SkillIng_Charge);
        Play.Frames(100);
        // A big gem counts 40 and a small one 8, so 48.
        Assert.Equal((48, "0048"), (Player_Status.Gem_Have, ComponentGetter.HayUI.Now_UI.GemKoRe.text));
        Assert.False(Gem_Bouncing.SkillIng_Suck);

        StoodUpCharged(4);
        // A power far above any full charge shows that the passive skill fires no matter how much
        // it holds.
        Player_Skill.SkillPow = 99;
        JumpAndSpin(1);
        states = Watch(40, () => Player_Control.ANIME.CurrentState, "Jump");
        Assert.DoesNotContain(states, s => s.StartsWith("Skill"));
        Assert.Equal((99, "Idle"), (Player_Skill.SkillPow, Player_Skill.Instance.SkillThunder_ANIME.CurrentState));
        // The first fill bar is full and the second stays empty.
        Assert.Equal((1f, 0f), (ComponentGetter.HayUI.Now_UI.SkillFill[0].fillAmount, ComponentGetter.HayUI.Now_UI.SkillFill[1].fillAmount));
        Play.NoErrors();
    }

    [Fact]
    public void The_kill_zones_put_back_enemies_gems_and_shots_without_a_kill_and_the_chasing_wall_clears_the_ledges_it_meets()
    {
        Fresh(1);
        var zone = Play.Find("Cleaner").transform.position;
        // The enemy sits right on the Cleaner, with a gem 2 to its right and a shot 2 to its left.
        var enemy = Spawn(11, zone);
        var gem = Gems(zone + new Vector3(2, 0, 0), 1).Single();
        ComponentGetter.Pool_DmgBall.GetOne(zone + new Vector3(-2, 0, 0), Quaternion.identity, new Vector3(0.3f, 0.3f, 1));
        var ball = Shown("DmgBall").Single();
        Play.Frames(6);
        Assert.Equal((false, false, false), (enemy.activeSelf, gem.activeSelf, ball.activeSelf));
        Assert.Empty(Shown("Gem"));
        // Nothing taken back by the zone counts as a kill, a combo or skill charge.
        Assert.Equal((0, 0f, 0), (Player_Status.Kill, Player_ComboSystem.Combo_Count, Player_Skill.SkillPow));

        // Takes the first active ground object inside a "Platforms" piece; the whole piece is its
        // root.
        var ledge = Host.SceneObjects.First(g => g.activeInHierarchy && g.CompareTag("Ground") && g.transform.root.name == "Platforms").transform;
        var piece = ledge.root.gameObject;
        // The chasing wall is placed right on the ledge, with an enemy 0.8 above it and a gem
        // close by.
        UnityEngine.Object.Instantiate(Segment.Chase_Platform, ledge.position, Quaternion.identity);
        var crushed = Spawn(11, ledge.position + new Vector3(0, 0.8f, 0));
        gem = Gems(ledge.position + new Vector3(1, 0.6f, 0), 1).Single();
        Play.Frames(3);
        // Within 3 frames the ledge's whole piece, the enemy and the gem are gone, and no kill is
        // counted.
        Assert.Equal((false, false, false), (piece.activeSelf, crushed.activeSelf, gem.activeSelf));
        Assert.Equal(0, Player_Status.Kill);
        Play.NoErrors();
    }

    [Fact]
    public void A_bounce_pad_launches_the_falling_player_spinning_with_bullets_refilled_and_goes_and_a_struck_oil_chicken_heals_one_when_caught()
    {
        StoodUp();
        var player = Player_Control.PlayerTransform;
        var pad = Play.Find("Bouncing");
        // The pad is moved onto the shelter floor at x -11 and switched on, and the player is
        // dropped onto it from 28.5.
        pad.transform.position = new Vector3(-11, 26.2f, 0);
        pad.SetActive(true);
        player.position = new Vector3(-11, 28.5f, 0);
        Play.Frames(3);
        Play.Frames(1, "Jump");
        // The jump in the air has spent a bullet, so the refill to 4 below can be seen.
        Assert.Equal(3, Player_Control.Bullet_Count);
        var bounce = Watch(40, () => (Player_Control.ANIME.CurrentState, Player_Control.Bullet_Count, pad.activeSelf,
            Player_Muteki.Muteki_ING, Player_Control.RIGID.velocity));
        // The bounce shows a big spin, 4 bullets, the pad switched off, Muteki_ING set and a
        // launch straight up at 20.
        Assert.Contains(("Big_Rotating", 4, false, true, new Vector2(0, 20)), bounce);

        Play.Frames(120);
        // The spawned object at index 3 of the turn's Level_Spawn carries the OilChicken child.
        var spawned = Segment.LevelTurn_RightToDown.GetComponent<Level_Spawn>().Spawn_Object[3];
        var chicken = UnityEngine.Object.Instantiate(spawned, new Vector3(-10, 28, 0), Quaternion.identity).transform.Find("OilChicken").gameObject;
        Play.Frames(1);
        chicken.SetActive(true); // its one-in-twenty roll came up
        Player_Status.Player_HP = 3;
        // The player is put 0.9 left of and 0.85 above the chicken.
        player.position = chicken.transform.position + new Vector3(-0.9f, 0.85f, 0);
        Play.Frames(3);
        var struck = Watch(6, () => (chicken.GetComponent<Rigidbody2D>().velocity, Player_Status.Player_HP), "Jump");
        // Struck, the chicken is knocked up to (2, 9), and HP is still 3 at that moment.
        Assert.Contains((new Vector2(2, 9), 3), struck);
        var caught = Watch(90, () => (chicken.activeSelf, Player_Status.Player_HP,
            Play.Find("Plus(Clone)")?.transform.Find("Plus_Text").GetComponent<TextMesh>().text), "Right");
        // Caught by running right, the chicken goes away, HP rises 3 to 4 and the "+1" sign shows.
        Assert.Contains((false, 4, "+1"), caught);
        Play.NoErrors();
    }
}
