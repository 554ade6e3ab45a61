/*
 * Each test loads the shelter with Play.Scene or RunWith, stands the player up and walks to a
 * station's x. It then presses Jump, Left and Right one frame apiece to open panels, move cursors
 * and confirm. Results are read back from TextMesh texts, component fields, static flags and the
 * PlayerPrefs saves (MainSave, QuickSave, KeyHave, NextDailyTime). RunWith writes saves between a
 * first load and a reload so the shelter starts from them. Scene 2 serves the score screen and the
 * ending, and Dispose clears static flags left set after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

// The start shelter's stations (skill station, bag, key gate, endless switch), the run's start,
// the score screen and the ending.
public class ShelterTests : IDisposable
{
    // The stations' centres in the world: the shelter is at x = -14.
    const float SkillX = -20, BagX = -17, GateX = -23, EndlessX = -26.5f;

    // The run afresh, then with saves written as an earlier run would leave them, loaded again as
    // the game's restart loads it.
    static void RunWith(Action saves, int? seed = null)
    {
        // The first load gives saves() a scene to run in, and reloading scene 1 makes the shelter
        // read those saves on start.
        Play.Scene(1);
        saves();
        SceneManager.LoadScene(1);
        Play.Frames(1);
        // Seeds after the reload's first frame, the same point where the draw test seeds, so the
        // bag's draw in the following frames follows the seed.
        if (seed.HasValue) Random.InitState(seed.Value);
        Play.Frames(2);
    }

    static void StandUp()
    {
        // A single Jump frame, then 65 idle frames so the stand-up is over before any input.
        Play.Frames(1, "Jump");
        Play.Frames(65);
    }

    // Runs there and lets go.
    static void WalkTo(float x)
    {
        // The direction is picked once from the starting x. The loop stops when x passes the
        // target or after 300 frames, which is how a walk blocked by the closed gate ends. The 15
        // released frames let the player slow down, so the walk ends a little beyond x.
        string way = x < Player_Control.PlayerTransform.position.x ? "Left" : "Right";
        for (int i = 0; i < 300 && (way == "Left" ? Player_Control.PlayerTransform.position.x > x : Player_Control.PlayerTransform.position.x < x); i++)
            Play.Frames(1, way);
        Play.Frames(15);
    }

    // Runs right out of the shelter and drops into the level's shaft, which starts the run.
    static void LeaveTheShelter()
    {
        // Gives up after 400 frames. Start_Shelter is gone once the run has begun.
        for (int i = 0; i < 400 && Play.Find("Start_Shelter") != null; i++)
            Play.Frames(1, "Right");
    }

    static void Press(string button)
    {
        // One held frame and then one released frame, so consecutive calls count as separate
        // presses, even of the same button.
        Play.Frames(1, button);
        Play.Frames(1);
    }

    static string Shown(string name) => Play.Find(name).GetComponent<TextMesh>().text;
    static bool Visible(string name) => Play.Find(name).GetComponent<MeshRenderer>().enabled;
    static T The<T>(string name) => Play.Find(name).GetComponent<T>();
    static int Keys => PlayerPrefs.GetInt("KeyHave", -1); // the saved keys, -1 before any save
    /// <summary>
    /// Rounded to four places so that a value such as 0.02 compares exactly with a literal.
    /// </summary>
    static float Step => (float)Math.Round(Time.fixedDeltaTime, 4);

    // The score screen's texts after its header.
    static string Value(Text t) => t.text.Substring(t.text.IndexOf("</color>") + "</color>".Length);

    // The shared flags a test may leave set would carry into the next test's scene.
    public void Dispose()
    {
        // xUnit calls Dispose after each test on that test's own class instance, so these resets
        // run after every test, whether it passes or fails.
        EndlessModeManager.Is_EndlessMode = false;
        Ad_Manager.Is_Ading = false;
        Player_Control.Player_Die = false;
    }

    [Fact]
    public void The_skill_station_shows_new_skills_browses_round_and_equips_a_learned_skill_with_its_charge()
    {
        // SkillLearn 2 from an earlier run makes the sign announce a new skill before anyone walks
        // to the station.
        RunWith(() => PlayerPrefs.SetInt("SkillLearn", 2));
        var station = The<SkillKaban>("SkillKaban");
        Assert.Equal(("New skill!", true, "Skill Select"), (Shown("Skill_Sign"), Visible("Skill_Sign"), Shown("Skill_Title")));
        StandUp();
        WalkTo(SkillX);
        // Opening starts on skill 0, Slash with charge 8, and deletes the Is_GotNewSkill key.
        Press("Jump");
        Assert.Equal((true, 0), (SkillKaban.Skilling, station.Select_Int));
        Assert.Equal("Slash <size=30><color=white>Charge : 8</color></size>", Shown("Skill_Namae"));
        Assert.False(PlayerPrefs.HasKey("Is_GotNewSkill"));

        // Left from 0 wraps to the last skill, 5, which is locked. Three Rights then go 0, 1, 2,
        // landing on Gem Collect, drawn in white, at charge 10.
        Press("Left");
        Assert.Equal((5, "Locked", station.Skill_LockColor), (station.Select_Int, Shown("Skill_Des"), station.Skill_Sprite.color));
        Press("Right");
        Press("Right");
        Press("Right");
        Assert.Equal((2, "Pull in every gem on the field.", Color.white), (station.Select_Int, Shown("Skill_Des"), station.Skill_Sprite.color));
        Assert.Equal("Gem Collect <size=30><color=white>Charge : 10</color></size>", Shown("Skill_Namae"));

        Level_Manager.Selled_Item[12] = true; // as if the charm had been bought
        // Equipping closes the panel, saves 2 as Select_Skill and applies the charm: charge 10 - 3
        // = 7. The Thunder animation plays and the pause screen takes skill 2's sprite.
        Press("Jump");
        Assert.Equal((false, 2, 2, 7), (SkillKaban.Skilling, Player_Skill.Select_Skill, PlayerPrefs.GetInt("Select_Skill"), Player_Skill.SkillPow_Full));
        Assert.Equal(("Thunder", Player_Skill.Instance.SkillShow_SpriteS[2]), (Player_Skill.Instance.SkillThunder_ANIME.CurrentState, PausePatten.Instance.SkillShow_Image.sprite));
        Play.NoErrors();
    }

    [Fact]
    public void Unlearned_skills_show_locked_and_jump_on_them_keeps_the_panel_open_and_the_equipped_skill()
    {
        Play.Scene(1);
        var station = The<SkillKaban>("SkillKaban");
        StandUp();
        WalkTo(SkillX);
        Press("Jump");
        var seen = new List<(int, string, bool, bool)>();
        // With nothing learned, skills 1 to 5 each show Locked. Jump on any of them neither closes
        // the panel nor equips or saves anything.
        for (int i = 1; i <= 5; i++)
        {
            Press("Right");
            Press("Jump");
            seen.Add((station.Select_Int, Shown("Skill_Des"), station.Skill_Sprite.color == station.Skill_LockColor, SkillKaban.Skilling));
        }
        Assert.Equal(Enumerable.Range(1, 5).Select(i => (i, "Locked", true, true)), seen);
        Assert.Equal((0, false), (Player_Skill.Select_Skill, PlayerPrefs.HasKey("Select_Skill")));

        // A sixth Right wraps to 0. Jump there equips Slash, closes the panel and only now saves
        // 0.
        Press("Right");
        Press("Jump");
        Assert.Equal((false, 0, 0), (SkillKaban.Skilling, Player_Skill.Select_Skill, PlayerPrefs.GetInt("Select_Skill", -1)));
        Play.NoErrors();
    }

    [Fact]
    public void The_bag_spends_prepared_tokens_on_its_three_items_at_rising_cost_and_applies_them_at_once()
    {
        // With seed 187 the bag draws items 8, 6 and 12 into slots 0 to 2. Six tokens are enough
        // for all three at costs 1, 2 and 3.
        RunWith(() => ToolBox.DoSave("MainSave", new GameSave { Prepare_Have = 6 }), seed: 187);
        var bag = The<Kaban_Chan>("Kaban_Chan");
        Assert.Equal(new[] { 8, 6, 12 }, bag.SellingItem); // the draw this seed gives
        StandUp();
        WalkTo(BagX);
        Assert.Equal(("Bag", true, "<color=#9AF7FFFF>x </color>6"), (Shown("Bag_Sign"), Visible("Bag_Sign"), Shown("Bag_Prepare")));
        // Opening starts on the middle slot, item 6, named Heart Vessel. Buying it raises maximum
        // HP from 4 to 6 without healing.
        Press("Jump");
        Assert.Equal("Heart Vessel  <size=30><color=white>Cost : 1</color></size>", Shown("Bag_Name"));

        Press("Jump");
        Assert.Equal(("Sold out", "<color=#9AF7FFFF>x </color>5", "4/6"), (Shown("Bag_Name"), Shown("Bag_Prepare"), ComponentGetter.HayUI.Now_UI.HP_Text.text));
        // Left reaches slot 0, Wide Spin, at the second purchase's cost of 2. Buying it sets the
        // bullet maximum and count to 2.
        Press("Left");
        Assert.Equal("Wide Spin  <size=30><color=white>Cost : 2</color></size>", Shown("Bag_Name"));
        Press("Jump");
        Assert.Equal((2, 2, "2"), (Player_Control.Bullet_Max, Player_Control.Bullet_Count, ComponentGetter.HayUI.Now_UI.AttackTime_Text.text));
        // Two Rights pass the sold middle slot to slot 2, Focus Charm at cost 3, which cuts
        // Slash's charge from 8 to 5.
        Press("Right");
        Press("Right");
        Assert.Equal("Focus Charm  <size=30><color=white>Cost : 3</color></size>", Shown("Bag_Name"));
        Press("Jump");
        Assert.Equal(8 - 3, Player_Skill.SkillPow_Full);

        // 6 - 1 - 2 - 3 leaves 0. Spending is written to QuickSave only, so MainSave still holds
        // 6; the endless test shows MainSave is charged when the run starts.
        Assert.Equal("<color=#9AF7FFFF>x </color>0", Shown("Bag_Prepare"));
        Assert.Equal((0, 6), (ToolBox.DoLoad("QuickSave").Prepare_Have, ToolBox.DoLoad("MainSave").Prepare_Have));
        Assert.True(Level_Manager.Selled_Item[6] && Level_Manager.Selled_Item[8] && Level_Manager.Selled_Item[12]);
        Play.NoErrors();
    }

    [Fact]
    public void The_bag_draws_three_different_items_and_never_the_full_potion()
    {
        Play.Scene(1);
        var draws = new List<int[]>();
        // For each of 40 seeds the scene is reloaded and seeded between its first and second
        // frames, the point where RunWith seeds.
        for (int seed = 0; seed < 40; seed++)
        {
            SceneManager.LoadScene(1);
            Play.Frames(1);
            Random.InitState(seed);
            Play.Frames(1);
            draws.Add(The<Kaban_Chan>("Kaban_Chan").SellingItem.ToArray());
        }
        // Every draw has three distinct items, all within 0 to 12, and none is item 5.
        Assert.All(draws, d => Assert.Equal(3, d.Distinct().Count()));
        Assert.All(draws, d => Assert.All(d, i => Assert.InRange(i, 0, 12)));
        Assert.DoesNotContain(draws, d => d.Contains(5));
        Play.NoErrors();
    }

    [Fact]
    public void The_bag_refuses_a_sold_slot_and_an_item_dearer_than_the_tokens_left()
    {
        RunWith(() => ToolBox.DoSave("MainSave", new GameSave { Prepare_Have = 3 }));
        var bag = The<Kaban_Chan>("Kaban_Chan");
        StandUp();
        WalkTo(BagX);
        // Opens the bag and buys the middle item for 1, leaving 2 of 3 tokens. Jump again on the
        // now sold slot spends nothing, and the next cost stays 2.
        Press("Jump");
        Press("Jump");
        Press("Jump");
        Assert.Equal((2, 2), (ToolBox.DoLoad("QuickSave").Prepare_Have, bag.Cost));
        // Left, then buy slot 0 for 2, leaving 0 tokens and a next cost of 3.
        Press("Left");
        Press("Jump");
        Assert.Equal((0, 3), (ToolBox.DoLoad("QuickSave").Prepare_Have, bag.Cost));
        // Two more Lefts reach Bag_Int 3. With 0 tokens, Jump there buys nothing: the slot's
        // sprite, the tokens and the open bag are unchanged, and the name is not Sold out.
        Press("Left");
        Press("Left");
        var last = bag.ANIME_Sprite[2].sprite;
        Press("Jump");
        Assert.Equal((3, last, 0, true), (bag.Bag_Int, bag.ANIME_Sprite[2].sprite, ToolBox.DoLoad("QuickSave").Prepare_Have, Kaban_Chan.Bagging));
        Assert.Equal("<color=#9AF7FFFF>x </color>0", Shown("Bag_Prepare"));
        Assert.NotEqual("Sold out", Shown("Bag_Name"));
        Play.NoErrors();
    }

    [Fact]
    public void The_key_gate_opens_once_with_a_key_and_pays_four_keys_for_the_daily_bonus_and_a_watched_video()
    {
        Play.Scene(1);
        var gate = The<Ad_Manager>("Ad_Manager");
        StandUp();
        // Walking toward the endless switch stops between -24.1 and the gate's x, because the
        // closed gate blocks the way.
        WalkTo(EndlessX);
        Assert.InRange(Player_Control.PlayerTransform.position.x, -24.1f, GateX); // stopped by the gate
        WalkTo(GateX);
        Assert.Equal(("Gate", true), (Shown("Gate_Sign"), Visible("Gate_Sign")));
        // Opening shows the default 5 keys. Jump then uses one, closes the panel, opens the gate
        // and saves 4.
        Press("Jump");
        Assert.Equal(("<color=#9AF7FFFF>x </color>5", "Use a key to open the gate."), (Shown("Gate_Keys"), Shown("Gate_Des")));
        Press("Jump");
        Assert.Equal((false, true, 4, 4), (Ad_Manager.Is_Ading, gate.Is_OpenED, gate.Key_Have, Keys));
        // With the gate open, the same walk now passes x = -26.
        WalkTo(EndlessX);
        Assert.True(Player_Control.PlayerTransform.position.x < -26, "through the open gate");
        // A second visit spends nothing: the panel stays open and the keys stay at 4.
        WalkTo(GateX);
        Press("Jump");
        Assert.Equal("<color=#818181FF>The gate is already open.</color>", Shown("Gate_Des"));
        Press("Jump");
        Assert.Equal((true, 4), (Ad_Manager.Is_Ading, Keys));

        // Right moves to the daily bonus. Jump pays 4 keys (8 in all), starts a 24-hour wait and
        // saves NextDailyTime at this hour tomorrow. A second Jump pays nothing.
        Press("Right");
        Assert.Equal("<color=#9AF7FFFF>Daily bonus!</color> Get 4 keys.", Shown("Gate_Des"));
        Press("Jump");
        Assert.Equal((8, "Next daily bonus in <color=#9AF7FFFF>24</color> hours."), (Keys, Shown("Gate_Des")));
        var next = JsonUtility.FromJson<DailyTime>(PlayerPrefs.GetString("NextDailyTime"));
        var tomorrow = DateTime.Now.AddDays(1);
        Assert.Equal((tomorrow.Year, tomorrow.Month, tomorrow.Day, tomorrow.Hour), (next.Year, next.Month, next.Day, next.Hour));
        Press("Jump");
        Assert.Equal(8, Keys);

        // Right again reaches the video option. Without a network, Jump only shows a notice.
        Press("Right");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Press("Jump");
            Assert.Equal((8, "<color=#818181FF>No network connection.</color>"), (Keys, Shown("Gate_Des")));
            return; // this machine has no network, so no video can be watched
        }
        // Skipped and Failed results pay nothing. A real video stops time while it shows, and 185
        // frames cover it; time then resumes and 4 keys are paid (12). A further Jump shows no
        // second video and pays nothing.
        gate.AdCallBack(ShowResult.Skipped);
        gate.AdCallBack(ShowResult.Failed);
        Assert.Equal((8, "Watch a video to get <color=#9AF7FFFF>4 keys</color>."), (Keys, Shown("Gate_Des")));
        Press("Jump");
        Assert.Equal((true, 0f), (Advertisement.isShowing, Time.timeScale));
        Play.Frames(185);
        Assert.Equal((false, 1f, 12, "<color=#9AF7FFFF>x </color>12"), (Advertisement.isShowing, Time.timeScale, Keys, Shown("Gate_Keys")));
        Press("Jump");
        Play.Frames(185);
        Assert.Equal((false, 12), (Advertisement.isShowing, Keys));
        Play.NoErrors();
    }

    [Fact]
    public void The_gate_counts_whole_hours_to_the_daily_bonus_and_refuses_to_open_without_a_key()
    {
        // With KeyHave 0 saved, the gate shows no keys, and Jump keeps the panel open and the gate
        // shut.
        RunWith(() => PlayerPrefs.SetInt("KeyHave", 0));
        var gate = The<Ad_Manager>("Ad_Manager");
        StandUp();
        WalkTo(GateX);
        Press("Jump");
        Assert.Equal(("<color=#9AF7FFFF>x </color>0", "<color=#818181FF>You have no keys.</color>"), (Shown("Gate_Keys"), Shown("Gate_Des")));
        Press("Jump");
        Assert.Equal((true, false, 0), (Ad_Manager.Is_Ading, gate.Is_OpenED, Keys));

        var shown = new List<string>();
        // NextDailyTime is set 1, 5 and 23 hours ahead, truncated to the hour, yet the option
        // shows exactly that many hours whatever the current minute. Left after each reading moves
        // the cursor back, so the next Right lands on the daily option again.
        foreach (var hours in new[] { 1, 5, 23 })
        {
            PlayerPrefs.SetString("NextDailyTime", JsonUtility.ToJson(ToolBox.WriteDailyTime(DateTime.Now.AddHours(hours))));
            Press("Right");
            shown.Add(Shown("Gate_Des"));
            Press("Left");
        }
        Assert.Equal(new[] { 1, 5, 23 }.Select(h => "Next daily bonus in <color=#9AF7FFFF>" + h + "</color> hours."), shown);
        Play.NoErrors();
    }

    [Fact]
    public void The_ad_proxy_shows_a_Unity_video_that_pays_the_gate_four_keys_and_does_nothing_for_Yomob()
    {
        // With Unity ads the proxy is ready and shows a video. After 185 frames it has paid the
        // gate 4 keys: 5 + 4 = 9, saved as well.
        Play.Scene(1);
        var proxy = The<AdProxy>("AdProxy");
        Assert.Same(proxy, AdProxy.Instance);
        proxy.Initialize();
        Assert.True(proxy.Is_AdReady());
        proxy.AdShow();
        Assert.True(proxy.Is_AdShowing());
        Play.Frames(185);
        Assert.Equal((false, 9, 9), (proxy.Is_AdShowing(), proxy.AdM.Key_Have, Keys));

        // Switched to Yomob, Initialize leaves the proxy not ready, AdShow shows nothing and no
        // keys are paid.
        proxy.Using = "Yomob";
        proxy.Initialize();
        Assert.False(proxy.Is_AdReady());
        proxy.AdShow();
        Assert.False(proxy.Is_AdShowing());
        Play.Frames(185);
        Assert.Equal((9, 9), (proxy.AdM.Key_Have, Keys));
        Play.NoErrors();
    }

    [Fact]
    public void The_endless_switch_appears_after_a_clear_and_the_run_starts_in_the_mode_it_was_left_in()
    {
        // A fresh run has no EndlessModeManager and keeps Endless_Ruins active. Leaving starts
        // stage 1-1 with endless mode saved as 0.
        Play.Scene(1);
        Assert.Null(Play.Find("EndlessModeManager"));
        Assert.True(Play.Find("Endless_Ruins").activeSelf);
        StandUp();
        LeaveTheShelter();
        Assert.Equal(("1-1 <color=#9AF7FFFF>START</color>", 1, 0), (The<Text>("LevelHint").text, Level_Manager.Level, PlayerPrefs.GetInt("Is_EndlessMode", -1)));

        // GameClear 621, the value the ending saves, hides the ruins. The one token is spent at
        // the bag, and a key opens the gate so the switch can be reached.
        RunWith(() =>
        {
            PlayerPrefs.SetInt("GameClear", 621);
            ToolBox.DoSave("MainSave", new GameSave { Prepare_Have = 1 });
        });
        Assert.False(Play.Find("Endless_Ruins").activeSelf);
        StandUp();
        WalkTo(BagX);
        Press("Jump");
        Press("Jump");
        Press("Left");
        Press("Left");
        Press("Jump");
        WalkTo(GateX);
        Press("Jump");
        Press("Jump");
        WalkTo(EndlessX);
        Assert.Equal(("Endless Mode : OFF", true), (Shown("Endless_Sign"), Visible("Endless_Sign")));
        // Switching on plays Thunder, and a Jump two frames later leaves the mode on. After 30
        // frames a Jump turns it off, and the very next Jump turns it back on.
        Press("Jump");
        Assert.Equal((true, "Endless Mode : ON", "Thunder"), (EndlessModeManager.Is_EndlessMode, Shown("Endless_Sign"), Player_Skill.Instance.SkillThunder_ANIME.CurrentState));
        Press("Jump");
        Assert.True(EndlessModeManager.Is_EndlessMode);
        Play.Frames(30);
        Press("Jump");
        Assert.Equal((false, "Endless Mode : OFF"), (EndlessModeManager.Is_EndlessMode, Shown("Endless_Sign")));
        Press("Jump");
        Assert.True(EndlessModeManager.Is_EndlessMode);

        // The bag's spend has not reached MainSave yet. Leaving the shelter in endless mode starts
        // at level 10, saves mode 1 and charges MainSave down to 0.
        Assert.Equal(1, ToolBox.DoLoad("MainSave").Prepare_Have);
        LeaveTheShelter();
        Play.Frames(60);
        var sound = SoundManger.Instance;
        Assert.Null(Play.Find("Start_Shelter"));
        Assert.Equal(("Endless Mode START", 10, 1), (The<Text>("LevelHint").text, Level_Manager.Level, PlayerPrefs.GetInt("Is_EndlessMode")));
        Assert.Equal(("LevelStart", 0), (The<Animator>("StartANIME").CurrentState, ToolBox.DoLoad("MainSave").Prepare_Have));
        Assert.True(The<Score_Counter>("Patten_Score").Start_CountTime);
        Assert.InRange(Score_Counter.Taimu, 0.9f, 1.1f);
        // A second into the run its music still plays at the set volume.
        Assert.Equal((sound.BgmDachi[1], true, PausePatten.BGM_Volume), (sound.AudioSource_BGM.clip, sound.AudioSource_BGM.isPlaying, sound.AudioSource_BGM.volume));
        Play.NoErrors();
    }

    [Fact]
    public void After_death_the_score_screen_shows_the_run_counts_experience_up_to_a_reward_and_Jump_restarts()
    {
        Play.Scene(1);
        // Exp is 450 of 500 with a score of 100 to add. The run's stats are set directly, and
        // setting Player_Die alone brings up the score screen.
        ToolBox.DoSave("MainSave", new GameSave { Exp = 450, ExpFull = 500, Gotten_How = 1 });
        Level_Manager.Level_Progress_ARY = 2;
        Player_Status.Score = 100;
        Player_Status.Kill = 7;
        Score_Counter.Taimu = 75.5f;
        var score = The<Score_Counter>("Patten_Score");
        Player_Control.Player_Die = true; // what UI_Manager.End sets at 0 HP
        // Waits up to 400 frames for the Start state. The time of 75.5 s shows as 01,15,50, and
        // the reward bar as 450/500 = 0.9.
        for (int i = 0; i < 400 && score.ANIME.CurrentState != "Start"; i++)
            Play.Frames(1);
        Assert.Equal(("GAME OVER", "1-2", "100", "7", "01,15,50"), (score.T_GameOver.text, Value(score.T_Level), Value(score.T_Score), Value(score.T_Kill), Value(score.T_Time)));
        Assert.Equal(("450(+100)/500", 0.9f), (score.T_Reward.text, score.Img_Reward.fillAmount));

        // Counting in the 100 passes 500: Exp becomes 450 + 100 - 500 = 50, and the threshold
        // floor rises by 50 to 550. The new threshold lies between 550 and 850, and this reward is
        // a token (Prepare_Have 1) as Gotten_How goes from 1 to 2.
        for (int i = 0; i < 300 && score.ANIME.CurrentState != "Done"; i++)
            Play.Frames(1);
        var save = ToolBox.DoLoad("MainSave");
        Assert.Equal((50, 550, 1, 2), (save.Exp, save.ExpFull_Min, save.Prepare_Have, save.Gotten_How));
        Assert.InRange(save.ExpFull, 550, 850);
        Assert.Equal("50(+0)/" + save.ExpFull, score.T_Reward.text);
        Assert.Equal("Press Jump to restart", score.T_Restart.text);

        // Jump plays Restart. Sixty-five frames later a new scene is up, with Player_Die cleared
        // and the bag showing the earned token.
        Press("Jump");
        Assert.Equal("Restart", The<Animator>("StartANIME").CurrentState);
        Play.Frames(65);
        Assert.NotSame(score, The<Score_Counter>("Patten_Score"));
        Assert.Equal((false, "<color=#9AF7FFFF>x </color>1"), (Player_Control.Player_Die, Shown("Bag_Prepare")));
        Play.NoErrors();
    }

    [Fact]
    public void The_score_screen_writes_the_run_time_as_minutes_seconds_and_hundredths()
    {
        var shown = new List<string>();
        // Scene 2 is reloaded for each value. Minutes are not wrapped into hours: 3725.75 s is 62
        // min, 5 s and 75 hundredths, and 0.5 s gives 50 hundredths.
        foreach (var seconds in new[] { 0.5f, 5.25f, 600.25f, 3725.75f })
        {
            Play.Scene(2);
            var score = The<Score_Counter>("Patten_Score");
            Score_Counter.Taimu = seconds;
            Player_Control.Player_Die = true;
            Play.Frames(125);
            shown.Add(Value(score.T_Time));
        }
        Assert.Equal(new[] { "00,00,50", "00,05,25", "10,00,25", "62,05,75" }, shown);
        Play.NoErrors();
    }

    [Fact]
    public void Each_level_up_raises_the_next_threshold_by_50_and_gives_a_skill_at_the_listed_rewards_else_a_prepare_token()
    {
        Play.Scene(2);
        ToolBox.DoSave("MainSave", new GameSave { Exp = 0, ExpFull = 100, ExpFull_Min = 2600, Gotten_How = 2 });
        Player_Skill.Learn_HowMuch = 1;
        Player_Status.Score = 6060; // 100, then two thresholds of at most 2950 and 3000, then less than 2700 left
        var score = The<Score_Counter>("Patten_Score");
        Player_Control.Player_Die = true;
        // Waits up to 1500 frames for Done. Gotten_How going from 2 to 5 counts three level-ups.
        // Learn_HowMuch going from 1 to 2, plus two tokens, shows that one gave a skill and two
        // gave tokens. The skill is saved in SkillLearn, with Is_GotNewSkill set.
        for (int i = 0; i < 1500 && score.ANIME.CurrentState != "Done"; i++)
            Play.Frames(1);
        var save = ToolBox.DoLoad("MainSave");
        Assert.Equal((2700, 5, 2), (save.ExpFull_Min, save.Gotten_How, save.Prepare_Have));
        Assert.InRange(save.Exp, 10, 610);
        Assert.InRange(save.ExpFull, 2700, 3000);
        Assert.Equal((2, 2, 1, true), (Player_Skill.Learn_HowMuch, PlayerPrefs.GetInt("SkillLearn"), PlayerPrefs.GetInt("Is_GotNewSkill"), SkillKaban.Is_GotNewSkill));
        Play.NoErrors();
    }

    [Fact]
    public void The_ending_shakes_slows_and_scores_its_credits_run_faster_under_the_mouse_and_its_restart_unlocks_endless_mode()
    {
        Player_Control.Player_Die = false; // the run ended in a victory

        Play.Scene(2);
        var end = The<End_Anime>("End_Anime");
        var camera = Play.Find("Main Camera").transform;
        var score = The<Score_Counter>("Patten_Score");
        var bgm = SoundManger.Instance.AudioSource_BGM;
        // A victory shows GAME CLEAR and the unlock message, and saves GameClear 621.
        Assert.Equal(("GAME CLEAR", "Endless Mode unlocked!", 621), (score.T_GameOver.text, score.T_Restart.text, PlayerPrefs.GetInt("GameClear")));

        // The shake is the camera's distance from its rest at (0, 0, -10). It peaks near 0.3 in
        // the first 140 frames, is back at rest on frame 140, and then peaks near 0.9.
        var shaken = new List<float>();
        for (int i = 0; i < 170; i++)
        {
            Play.Frames(1);
            shaken.Add((camera.localPosition - new Vector3(0, 0, -10)).magnitude);
        }
        Assert.InRange(shaken.Take(140).Max(), 0.29f, 0.31f); // two small shocks by 2.5 s
        Assert.InRange(shaken[139], 0f, 0.01f);
        Assert.InRange(shaken.Skip(140).Max(), 0.89f, 0.91f); // then a big one
        Assert.Equal(SoundManger.Instance.BgmDachi[0], bgm.clip);
        // Thirty frames later the ending's slow motion is on: time and animator at 0.6, and the
        // fixed step at 0.024. Once Credit starts, both are back to normal and clip 1 plays at
        // full volume.
        Play.Frames(30);
        Assert.Equal((0.6f, 0.6f, 0.024f), (Time.timeScale, end.ANIME.speed, Step));
        for (int i = 0; i < 600 && end.ANIME.CurrentState != "Credit"; i++)
            Play.Frames(1);
        Assert.Equal((1f, 0.02f), (Time.timeScale, Step));
        Assert.Equal((SoundManger.Instance.BgmDachi[1], 1f, true), (bgm.clip, bgm.volume, bgm.isPlaying));

        // Holding Mouse0 runs the credits five times faster and raises the fixed step to 0.1. One
        // released frame restores both.
        Play.Frames(1, "Mouse0");
        Assert.Equal((5f, 0.1f), (end.ANIME.speed, Step));
        Play.Frames(1);
        Assert.Equal((1f, 0.02f), (end.ANIME.speed, Step));
        int frames = 0;
        for (; frames < 1300 && end.ANIME.CurrentState == "Credit"; frames++)
            Play.Frames(1, "Mouse0");
        Assert.InRange(frames, 238, 242); // 20 s of credits at five times the speed
        // After the credits, Player_Die is set and the music is silenced. Clicking on then
        // continues until a Player exists alongside an EndlessModeManager.
        Play.Frames(60, "Mouse0");
        Assert.Equal((true, 0f, false), (Player_Control.Player_Die, bgm.volume, bgm.isPlaying));
        for (int i = 0; i < 400 && Play.Find("Player") == null; i++)
            Play.Frames(1, "Mouse0");
        Play.Frames(2);
        Assert.NotNull(Play.Find("EndlessModeManager"));

        // Reloading the score scene with Player_Die still true shows the restart prompt in place
        // of the unlock message.
        SceneManager.LoadScene(2);
        Play.Frames(2);
        Assert.Equal("Tap anywhere to restart", The<Score_Counter>("Patten_Score").T_Restart.text);
        Play.NoErrors();
    }
}
