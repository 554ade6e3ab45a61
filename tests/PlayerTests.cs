/*
 * Plays the game through the Play host helpers and checks the player's running, jumping, spinning,
 * hits, pause, HUD texts, snapshots and a few formatting helpers. Most tests start with
 * Play.Scene, which resets the host and wipes PlayerPrefs. They then drive input one frame at a
 * time with Play.Frames and read results from static members such as Player_Control, Player_Status
 * and ComponentGetter.HayUI. StoodUp and Apex are shared steps: the first waits out the stand-up
 * so that input counts, and the second measures how high a jump climbs. Most tests end with
 * Play.NoErrors, which fails on any error the host recorded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    // The run afresh, with the player stood up by a first press and taking input.
    static void StoodUp()
    {
        // The first Jump only starts the stand-up. The run test shows the player is still held at
        // x = -14 forty frames later but moving after seventy, so the 65 idle frames that follow
        // let the stand-up finish before any test input.
        Play.Scene(1);
        Play.Frames(1, "Jump");
        Play.Frames(65);
    }

    // An enemy shot from its pool, still, on the player.
    static void ShotAtThePlayer()
        => ComponentGetter.Pool_DmgBall.GetOne(Player_Control.PlayerTransform.position, Quaternion.identity, Vector3.one);

    /// <summary>
    /// Holds Jump for jumpHeld frames, then keeps the greatest y reached over 60 released frames.
    /// Callers subtract the resting height 27 (seen in the pause test) to get the rise. Starting
    /// top at 0 assumes the player stays above y = 0.
    /// </summary>
    static float Apex(int jumpHeld)
    {
        Play.Frames(jumpHeld, "Jump");
        float top = 0;
        for (int i = 0; i < 60; i++)
        {
            Play.Frames(1);
            top = Mathf.Max(top, Player_Control.PlayerTransform.position.y);
        }
        return top;
    }

    [Fact]
    public void Choosing_Chinese_fills_the_loading_bar_and_loads_the_run_in_the_Chinese_font_and_texts()
    {
        Play.Scene(0);
        var bar = Play.Find("LoadingBar").GetComponent<Image>();
        Scenes.Click("Tchi");
        Assert.True(Play.Find("ImageS_0").activeSelf && Play.Find("ImageS_1").activeSelf);
        Assert.False(Play.Find("Menu").activeSelf);
        var fills = new List<float>();
        for (int i = 0; i < 30 && Play.Find("Player") == null; i++)
        {
            fills.Add(bar.fillAmount);
            Play.Frames(1);
        }

        Play.Frames(1);
        Assert.NotNull(Play.Find("Player"));
        Assert.Equal(fills.OrderBy(f => f), fills);
        Assert.True(fills.Distinct().Count() > 5);
        Assert.Equal(1f, bar.fillAmount);
        var hint = ComponentGetter.HayUI.Hint_RFR;
        Assert.Equal(("準備旋轉！", FontManager.Instance.Font_Chinese, 0.8f), (hint.text, hint.font, hint.lineSpacing));
        Play.NoErrors();
    }

    [Fact]
    public void The_run_starts_resting_with_a_full_HUD_and_the_first_press_stands_the_player_up()
    {
        Play.Scene(1);
        var ui = ComponentGetter.HayUI;
        var logo = Play.Find("Logo").GetComponent<Animator>();
        Assert.Equal(("4/4", "4", "0000"), (ui.Now_UI.HP_Text.text, ui.Now_UI.AttackTime_Text.text, ui.Now_UI.GemKoRe.text));
        Assert.Equal(("Get ready to rotate!", FontManager.Instance.Font_English, 1f), (ui.Hint_RFR.text, ui.Hint_RFR.font, ui.Hint_RFR.lineSpacing));

        Play.Frames(1, "Jump");
        Assert.Equal(("StandUp", "Start"), (Player_Control.ANIME.CurrentState, logo.CurrentState));
        Play.Frames(40, "Right");
        Assert.Equal(-14f, Player_Control.PlayerTransform.position.x);
        Play.Frames(30, "Right");
        Assert.True(Player_Control.ABLE);
        Assert.Equal(6f, Player_Control.RIGID.velocity.x);
        Assert.True(Player_Control.PlayerTransform.position.x > -14);
        Play.NoErrors();
    }

    [Fact]
    public void The_player_runs_turns_slows_on_release_jumps_higher_when_held_and_spins_a_bullet_away_in_the_air()
    {
        StoodUp();
        var body = Player_Control.RIGID;
        var player = Player_Control.PlayerTransform;
        // Running sets localScale.x to face the direction of travel, with the speed exactly 6
        // either way.
        Play.Frames(10, "Left");
        Assert.Equal((-6f, -1f), (body.velocity.x, player.localScale.x));
        Play.Frames(10, "Right");
        Assert.Equal((6f, 1f), (body.velocity.x, player.localScale.x));
        // Three frames after letting go, the speed lies between 0.5 and 3, so it eases down rather
        // than stopping at once.
        Play.Frames(3);
        Assert.InRange(body.velocity.x, 0.5f, 3f);

        // A one-frame tap must rise 1.5 to 2.1 units above the ground, and a 15-frame hold at
        // least 0.3 more, so releasing Jump early cuts the jump short.
        float tap = Apex(1) - 27, held = Apex(15) - 27;
        Assert.InRange(tap, 1.5f, 2.1f);
        Assert.True(held > tap + 0.3f, $"held {held}, tap {tap}");
        Assert.NotNull(Play.Find("JumpDust(Clone)"));

        // Jump for 10 frames, then release for one frame so that the next press is new, then press
        // in mid-air: the spin uses one of the 4 bullets. Ninety frames later the count and the
        // HUD are back at 4.
        Play.Frames(10, "Jump");
        Play.Frames(1);
        Play.Frames(1, "Jump");
        Assert.Equal(("Rotating", 3, "3"), (Player_Control.ANIME.CurrentState, Player_Control.Bullet_Count, ComponentGetter.HayUI.Now_UI.AttackTime_Text.text));
        Play.Frames(90);
        Assert.Equal((4, "4"), (Player_Control.Bullet_Count, ComponentGetter.HayUI.Now_UI.AttackTime_Text.text));
        Play.NoErrors();
    }

    [Fact]
    public void A_hit_costs_one_HP_then_invincibility_blocks_the_next_and_the_last_HP_ends_in_slow_motion_and_dropped_gems()
    {
        StoodUp();
        ShotAtThePlayer();
        // A shot placed on the player lands within 3 frames: HP goes from 4/4 to 3/4, the Hurt
        // state and invincibility begin, and the body is knocked upward.
        Play.Frames(3);
        Assert.Equal(("3/4", "Hurt", true), (ComponentGetter.HayUI.Now_UI.HP_Text.text, Player_Control.ANIME.CurrentState, Player_Muteki.Muteki_ING));
        Assert.True(Player_Control.RIGID.velocity.y > 4);

        // A second shot during invincibility costs nothing.
        ShotAtThePlayer();
        Play.Frames(3);
        Assert.Equal(3, Player_Status.Player_HP);

        // The 120 frames let invincibility run out. HP is then forced to 1 so that the next hit is
        // the last.
        Play.Frames(120);
        Player_Status.Player_HP = 1;
        ShotAtThePlayer();
        Play.Frames(3);
        Assert.Equal((0.2f, "Ded"), (Time.timeScale, Player_Control.ANIME.CurrentState));
        // Death first runs at time scale 0.2. Within 160 frames time is back to 1 and a Gem clone
        // has dropped.
        Play.Frames(160);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Play.Find("Gem(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void Pause_stops_time_and_input_and_the_Jump_that_resumes_does_not_jump_until_released()
    {
        StoodUp();
        // Pausing sets time scale to 0, so holding Left in the next frames does not turn the
        // player around (scale x stays 1).
        Scenes.Click("Pause");
        Assert.Equal((0f, true), (Time.timeScale, Play.Find("Patten_Pause").activeSelf));
        Play.Frames(10, "Left");
        Assert.Equal(1f, Player_Control.PlayerTransform.localScale.x);
        // Invokes the slider's listener directly, as a drag would; it stores 0.4 under BGM_Volume
        // and applies it to the music source at once.
        Play.Find("BGM_Volume").GetComponent<Slider>().onValueChanged.Invoke(0.4f);
        Assert.Equal((0.4f, 0.4f), (PlayerPrefs.GetFloat("BGM_Volume"), SoundManger.Instance.AudioSource_BGM.volume));

        // Jump resumes play, but while it stays held the player does not leave the ground: y stays
        // 27 to one decimal place. Only after one released frame does a new Jump lift the player
        // above 28.
        Play.Frames(20, "Jump");
        Assert.Equal((1f, false), (Time.timeScale, Play.Find("Patten_Pause").activeSelf));
        Assert.Equal(27f, Player_Control.PlayerTransform.position.y, 1);
        Play.Frames(1);
        Play.Frames(10, "Jump");
        Assert.True(Player_Control.PlayerTransform.position.y > 28);
        Play.NoErrors();
    }

    [Fact]
    public void The_pause_screen_shows_the_equipped_skill_and_the_bag_s_two_purchases_on_the_necklace()
    {
        // The save and the equipped skill are written while the menu scene is up, before choosing
        // English loads the run, so the run reads them when it starts.
        Play.Scene(0);
        ToolBox.DoSave("MainSave", new GameSave { Prepare_Have = 3 });
        PlayerPrefs.SetInt("Select_Skill", 2);
        Scenes.Click("Eng");
        Play.Frames(15);
        var pause = PausePatten.Instance;
        Assert.Same(Player_Skill.Instance.SkillShow_SpriteS[2], pause.SkillShow_Image.sprite);

        // Left, as the first press, stands the player up. Twenty-eight frames of Left and 20 idle
        // frames then bring the player to the bag.
        Play.Frames(1, "Left");
        Play.Frames(65);
        Play.Frames(28, "Left");
        Play.Frames(20);
        var items = Play.Find("Kaban_Chan").GetComponent<Kaban_Chan>().ANIME_Sprite.Select(s => s.sprite).ToArray();
        // Jump opens the bag, a released frame follows, and Jump buys the middle item (items[1]).
        // Left moves to items[0] and also releases Jump, and Jump buys that. The necklace lists
        // the purchases in buying order, with the third bead still off.
        Play.Frames(1, "Jump");
        Play.Frames(1);
        Play.Frames(1, "Jump");
        Play.Frames(1, "Left");
        Play.Frames(1, "Jump");
        Assert.Equal(new[] { items[1], items[0], null }, pause.Necklace.Take(3).Select(n => n.enabled ? n.sprite : null));
        Play.NoErrors();
    }

    [Fact]
    public void A_BGM_change_fades_out_swaps_the_clip_and_fades_in_to_the_set_volume()
    {
        Play.Scene(1);
        var sound = SoundManger.Instance;
        var bgm = sound.AudioSource_BGM;
        Assert.Equal((sound.BgmDachi[0], true), (bgm.clip, bgm.isPlaying)); // the start shelter's music
        // Sets the volume to 0.6 and plays clip 1 before asking for the change to clip 3.
        PausePatten.BGM_Volume = 0.6f;
        bgm.clip = sound.BgmDachi[1];
        bgm.Play();
        sound.BGM_Change(3);
        // By 55 frames the fade-out has reached 0 and stopped the source without swapping the
        // clip. By 95 frames clip 3 plays, and by 135 the fade-in is within 0.02 of the set
        // volume.
        Play.Frames(55);
        Assert.Equal((0f, false, sound.BgmDachi[1]), (bgm.volume, bgm.isPlaying, bgm.clip));
        Play.Frames(40);
        Assert.Equal((true, sound.BgmDachi[3]), (bgm.isPlaying, bgm.clip));
        Play.Frames(40);
        Assert.InRange(bgm.volume, 0.6f, 0.62f);
        Play.NoErrors();
    }

    [Fact]
    public void Twenty_kills_heal_one_HP_with_a_plus_one_popup_that_goes_away()
    {
        Play.Scene(1);
        // Assigning KillHeal 20 heals at once, without a frame: HP 2 becomes 3 of 4, and a Plus
        // clone showing +1 appears at the scene root. It is gone within 60 frames.
        Player_Status.Player_HP = 2;
        Player_Status.KillHeal = 20;
        var plus = Play.Find("Plus(Clone)");
        Assert.Equal(("3/4", "+1", null), (ComponentGetter.HayUI.Now_UI.HP_Text.text, plus.transform.Find("Plus_Text").GetComponent<TextMesh>().text, plus.transform.parent));
        Play.Frames(60);
        Assert.Null(Play.Find("Plus(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void F12_and_TakeShot_write_images_under_the_first_free_number()
    {
        string folder = Application.dataPath + "/Snapshots/";
        string first = folder + "Snapshot_000.png", png = folder + "Snapshot_001.png", jpg = folder + "Snapshot_000.jpg";
        // made records whether the test created the folder, so cleanup removes the folder only in
        // that case and only if it is empty.
        bool made = !Directory.Exists(folder);
        Directory.CreateDirectory(folder);
        // Refuses to run over existing snapshots, so that cleanup deletes only files this test
        // wrote.
        Assert.False(File.Exists(first) || File.Exists(png) || File.Exists(jpg));
        // An empty Snapshot_000.png takes the first number, so F12 must pick 001 for its PNG. The
        // JPG still gets 000, because free numbers are looked up per extension.
        File.WriteAllBytes(first, new byte[0]);
        try
        {
            Play.Scene(1);
            Play.Frames(1, "F12");
            // The new file starts with the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
            var snapshot = Play.Find("Managers").GetComponent<Snapshot>();
            // Switches the Managers' Snapshot component to JPG, then clicks the on-screen Snapshot
            // button; the file written starts with the JPEG start marker.
            snapshot.format = Snapshot.Format.JPG;
            Scenes.Click("Snapshot");
            Play.Frames(1);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpg).Take(2));
        }
        finally
        {
            foreach (var f in new[] { first, png, jpg }) File.Delete(f);
            if (made && !Directory.EnumerateFileSystemEntries(folder).Any()) Directory.Delete(folder);
        }
        Play.NoErrors();
    }

    [Fact]
    public void The_test_helpers_tint_red_and_press_the_on_screen_buttons_with_the_keys()
    {
        Play.Scene(1);
        var test = Play.Find("Test").GetComponent<Test>();
        var tinted = test.GetComponent<SpriteRenderer>();
        Animator Button(string name) => Play.Find("Button_" + name).GetComponent<Animator>();

        // Space and LeftArrow act as Jump and Left: the Test object turns red with material M and
        // both buttons enter Pressed. Right, never pressed so far, has no state yet.
        Play.Frames(1, "Space", "LeftArrow");
        Assert.Equal((Color.red, test.M), (tinted.color, tinted.material));
        Assert.Equal(("Pressed", "Pressed", null), (Button("Jump").CurrentState, Button("Left").CurrentState, Button("Right").CurrentState));
        // Holding only RightArrow on the next frame returns the other two buttons to Normal.
        Play.Frames(1, "RightArrow");
        Assert.Equal(("Normal", "Normal", "Pressed"), (Button("Jump").CurrentState, Button("Left").CurrentState, Button("Right").CurrentState));
        Play.NoErrors();
    }

    [Fact]
    public void The_gem_count_pads_to_four_digits()
    {
        Play.Scene(1);
        var shown = new List<string>();
        // Values under four digits are zero-padded, and 12345 is shown whole rather than cut to
        // four digits.
        foreach (var gems in new[] { 0, 42, 12345 })
        {
            Player_Status.Gem_Have = gems;
            ComponentGetter.HayUI.GemKoRe_Refresh();
            shown.Add(ComponentGetter.HayUI.Now_UI.GemKoRe.text);
        }
        Assert.Equal(new[] { "0000", "0042", "12345" }, shown);
    }

    [Fact]
    public void The_clear_banner_names_the_boss_stages_and_the_endless_round()
    {
        Play.Scene(1);
        var shown = new List<string>();
        // Each pair sets level and progress, then HintChange rebuilds the hint. (2, 4) reports 2-3
        // cleared with a warning. (3, 1) reports 2-4 cleared and names 3-1 next. (5, 1) reports
        // 4-3 with a warning, and level 10 gives the endless round.
        foreach (var (level, progress) in new[] { (2, 4), (3, 1), (5, 1), (10, 1) })
        {
            Level_Manager.Level = level;
            Level_Manager.Level_Progress_ARY = progress;
            ComponentGetter.HayUI.HintChange();
            shown.Add(ComponentGetter.HayUI.Hint.text);
        }
        Assert.Equal(new[]
        {
            "2-3 <size=75>CLEAR</size>\n<size=140>WARNING</size>\n\n\n\n",
            "2-4 <size=75>CLEAR</size>\n<size=75>Next</size> 3-1\n\n\n\n",
            "4-3 <size=75>CLEAR</size>\n<size=140>WARNING</size>\n\n\n\n",
            "Endless - 1\n <size=75>CLEAR</size>\n\n\n\n"
        }, shown);
    }

    [Fact]
    public void Healing_past_the_maximum_fills_the_bonus_bar_and_every_four_points_add_one_maximum_HP()
    {
        Play.Scene(1);
        var ui = ComponentGetter.HayUI;
        var shown = new List<(string, float)>();
        // Starting from full 4/4, healing 3 only fills the bonus bar to 3/4. Two more make 5
        // points: one becomes a fifth maximum HP, leaving 1 (0.25). Eight more make 9: two more
        // maximum HP and 1 left, so 7/7 at 0.25, with each new maximum HP already filled.
        foreach (var heal in new[] { 3, 2, 8 })
        {
            ComponentGetter.PC.HP_Change(heal);
            shown.Add((ui.Now_UI.HP_Text.text, ui.Now_UI.HPBonus_Image.fillAmount));
        }
        Assert.Equal(new[] { ("4/4", 0.75f), ("5/5", 0.25f), ("7/7", 0.25f) }, shown);
    }

    [Fact]
    public void A_daily_time_keeps_the_hour_and_drops_the_minutes()
    {
        // A time one second before midnight keeps hour 23 and loses its minutes and seconds.
        // Converting it back gives the top of that hour.
        var kept = ToolBox.WriteDailyTime(new System.DateTime(2024, 2, 29, 23, 59, 59));
        Assert.Equal((2024, 2, 29, 23), (kept.Year, kept.Month, kept.Day, kept.Hour));
        Assert.Equal(new System.DateTime(2024, 2, 29, 23, 0, 0), ToolBox.WriteDateTime(kept));
    }
}
