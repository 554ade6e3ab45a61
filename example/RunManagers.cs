// Scene 1's managers and HUD: level, sound, fonts, shop, tool box, pause screen, HUD layouts, the
// start/restart animator, the score screen, the test helpers and the on-screen buttons. The sound,
// font, shop, start-animator and score-screen parts are shared with the ending (Ending.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the run's managers and canvas in an order the later steps rely on. SoundFontShop
    /// comes first so the music source and clips exist. The score screen is made before UI_Roatate
    /// reads its transform. The button holders exist before the test buttons are hung under the
    /// Down one.
    /// </summary>
    static void RunManagers()
    {
        // The level, tool box and snapshot components below are added to this same returned
        // object, beside sound, fonts and shop.
        var managers = SoundFontShop();
        // The music source plays the shelter's music on awake.
        var sound = managers.GetComponent<SoundManger>();
        // BgmDachi was filled with four clips by SoundFontShop, so index 0 is always in range
        // here.
        sound.AudioSource_BGM.clip = sound.BgmDachi[0];
        sound.AudioSource_BGM.Play();
        var level = managers.AddComponent<Level_Manager>();
        level.Sell_HowMuch = 13;
        // One flag per item: 13 matches Sell_HowMuch, the shop's 13 selling and upgrade sprites
        // and the pause screen's 13 necklace images.
        level.Selled_4Test = new bool[13];
        level.Level_HowMuch = 25; // walls a stage; Spawn_Wall puts the shelter 10 to 19 walls in
        level.Partical_GameClear = Make("Partical_GameClear", null, false);
        managers.AddComponent<ComponentGetter>().Enermy_Dachi_Name = EnermyNames;
        // F12 saves a PNG; the Snapshot button at the end calls the same TakeShot.
        var snapshot = managers.AddComponent<Snapshot>();
        snapshot.key = KeyCode.F12;
        snapshot.format = Snapshot.Format.PNG;

        // The "+N" popup: ToolBox writes the template's icon and text, then clones it.
        var toolBox = managers.AddComponent<ToolBox>();
        var plus = Make("Plus");
        plus.AddComponent<Destroy>();
        // DIE fires at 0.9 s of the popup's one-second clip; animation events reach the components
        // on the popup, the Destroy component among them.
        plus.AddComponent<Animator>().AddState("Plus", "", 1).Event(0.9f, "DIE");
        // The icon and text are children of plus made before Host.Template takes it, so the
        // template carries them.
        toolBox.SR_4input = Make("Plus_Icon", plus).AddComponent<SpriteRenderer>();
        toolBox.Textt_4input = Make("Plus_Text", plus).AddComponent<TextMesh>();
        toolBox.Plus_GameObject_4input = Host.Template(plus);
        toolBox.Sprites_4input = Blank<Sprite>(1);
        toolBox.SE_Heal4input = new AudioClip();

        // Canvas is shared: RunShelter finds StartANIME and Patten_Score under it, so this has to
        // run before RunShelter.
        Canvas = Make("Canvas");
        Canvas.AddComponent<Animator>(); // Spawn_Wall plays the button-rotating states
        // LevelHint hangs under StartANIME, the path RunShelter's LevelStarter setup searches.
        Make("LevelHint", StartAnimeOn(Canvas).gameObject).AddComponent<Text>(); // LevelStarter's LevelHint
        var logo = Make("Logo", Canvas).AddComponent<Animator>();
        logo.AddState("Shown");
        // Start plays one second and then goes on to Gone; only the Start trigger leaves Shown.
        logo.AddState("Start", "", 1, "Gone");
        logo.AddState("Gone");
        logo.AddTransition("Shown", "Start", "Start");
        // false marks this score screen as the run's, not the ending's, through Is_Ending.
        var score = ScoreScreenOn(Canvas, false);

        var ui = Canvas.AddComponent<UI_Manager>();
        var rotate = Canvas.AddComponent<UI_Roatate>();
        // Both arrays hold one rect per side, in the order of sides: 0 Down, 1 Right, 2 Up.
        rotate.UI_Status = new RectTransform[3];
        rotate.UI_Button = new RectTransform[3];
        var layouts = new UI_Manager.Status[3];
        string[] sides = { "Down", "Right", "Up" };
        for (int i = 0; i < 3; i++)
        {
            rotate.UI_Status[i] = Make("UI_Status_" + sides[i], Canvas).AddComponent<RectTransform>();
            rotate.UI_Button[i] = Make("UI_Button_" + sides[i], Canvas).AddComponent<RectTransform>();
            // Only the Down status and button stay in place; Right and Up start at (9999, 9999),
            // far off the screen.
            if (i > 0) rotate.UI_Status[i].localPosition = rotate.UI_Button[i].localPosition = new Vector3(9999, 9999, 0);
            var status = rotate.UI_Status[i].gameObject;
            // These helpers make each named part under the current side's status object, so all
            // three layouts get the same set of children.
            Image I(string n) => Make(n, status).AddComponent<Image>();
            Text T(string n) => Make(n, status).AddComponent<Text>();
            Animator A(string n) => Make(n, status).AddComponent<Animator>();
            layouts[i] = new UI_Manager.Status
            {
                HP_Image = I("HP_Image"), HP_Text = T("HP_Text"), HP_Text_Inside = T("HP_Text_Inside"), HP_Light = A("HP_Light"),
                HPBonus_Image = I("HPBonus_Image"),
                AttackTime_Image = I("AttackTime_Image"), AttackTime_Text = T("AttackTime_Text"),
                AttackTime_Text_Inside = T("AttackTime_Text_Inside"), AtttackTime_Light = A("AttackTime_Light"),
                GemKoRe = T("GemKoRe"), Combo_Image = I("Combo_Image"),
                SkillFill = new[] { I("SkillFill_0"), I("SkillFill_1") }, SkillText = A("SkillText"),
                SkillCharge = I("SkillCharge"), SkillThunder_ANIME = A("SkillThunder")
            };
        }
        // The layout index maps to the side as in sides, so index 0 is Down.
        ui.Status_Down = layouts[0];
        ui.Status_Right = layouts[1];
        ui.Status_Up = layouts[2];
        ui.Hint = Make("Hint", Canvas).AddComponent<Text>();
        ui.Hint_RFR = Make("Hint_RFR", Canvas).AddComponent<Text>();
        ui.ScreenLight = Make("ScreenLight", Canvas).AddComponent<Animator>();
        ui.TextS = new[] { ui.Hint, ui.Hint_RFR };

        // The test helpers: a sprite tinted red, and the on-screen buttons that follow the keys.
        LevelArt("Test", null, 0, 0).gameObject.AddComponent<Test>().M = new Material();
        // All three test buttons sit under the Down button holder, UI_Button[0].
        var buttons = Canvas.AddComponent<PlayerContorl_4Test>();
        buttons.ANIME_Left = Make("Button_Left", rotate.UI_Button[0].gameObject).AddComponent<Animator>();
        buttons.ANIME_Right = Make("Button_Right", rotate.UI_Button[0].gameObject).AddComponent<Animator>();
        buttons.ANIME_Jump = Make("Button_Jump", rotate.UI_Button[0].gameObject).AddComponent<Animator>();

        var pause = Canvas.AddComponent<PausePatten>();
        pause.Patten_Pause = Make("Patten_Pause", Canvas, false);
        rotate.Patten_Pause = pause.Patten_Pause.AddComponent<RectTransform>();
        // The cast holds because ScoreScreenOn adds a RectTransform to this object before anything
        // else reads it.
        rotate.Patten_Score = (RectTransform)score.transform;
        pause.SkillShow_Image = Make("SkillShow", pause.Patten_Pause).AddComponent<Image>();
        pause.Necklace = new Image[13];
        // Thirteen necklace images, one per shop item; each starts hidden.
        for (int i = 0; i < 13; i++)
        {
            pause.Necklace[i] = Make("Necklace_" + i, pause.Patten_Pause).AddComponent<Image>();
            pause.Necklace[i].enabled = false;
        }
        pause.SE_Pause = new AudioClip();
        // Each new slider value is passed to pause.BGM_VolumeChange.
        Make("BGM_Volume", pause.Patten_Pause).AddComponent<Slider>().onValueChanged.AddListener(pause.BGM_VolumeChange);
        Make("Pause", Canvas).AddComponent<Button>().onClick.AddListener(pause.Pause);
        Make("Snapshot", Canvas).AddComponent<Button>().onClick.AddListener(snapshot.TakeShot);
    }

    // Sound, fonts and the shop's sprites and sounds, which both the run and the ending use.
    static GameObject SoundFontShop()
    {
        // One "Managers" object carries every component made here; callers add more to the object
        // returned.
        var g = Make("Managers");
        var sound = g.AddComponent<SoundManger>();
        sound.AudioSource_SE = Make("SE", g).AddComponent<AudioSource>();
        sound.AudioSource_BGM = Make("BGM", g).AddComponent<AudioSource>();
        sound.AudioSource_BGM.loop = true;
        // Four music clips; RunManagers plays index 0.
        sound.BgmDachi = Blank<AudioClip>(4);
        var fonts = g.AddComponent<FontManager>();
        fonts.Font_English = new Font { material = new Material() };
        fonts.Font_Chinese = new Font { material = new Material() };
        var shop = g.AddComponent<Shop_Manager>();
        // Thirteen sprites each for selling and upgrade art, the same count as Sell_HowMuch.
        shop.Selling_Sprites = Blank<Sprite>(13);
        shop.Ug_Sprites = Blank<Sprite>(13);
        shop.SE_UISelect = new AudioClip();
        shop.SE_UIChoose = new AudioClip();
        shop.SE_Buy = new AudioClip();
        shop.SE_SacrificeTrigger = new AudioClip();
        return g;
    }

    // Canvas/StartANIME: the opening (skipped once IsFirst is cleared), "LevelStart", and the
    // Victory and Restart states whose events load the ending and the run.
    static Animator StartAnimeOn(GameObject canvas)
    {
        var g = Make("StartANIME", canvas);
        g.AddComponent<REee>().SE_FinalExplo = new AudioClip();
        var a = g.AddComponent<Animator>();
        // IsFirst starts true, so Opening holds until something clears the bool; the Opening
        // transition below then moves to Idle.
        a.SetBool("IsFirst", true);
        // Opening and LevelStart each play two seconds and then return to Idle.
        a.AddState("Opening", "", 2, "Idle");
        a.AddState("Idle");
        a.AddState("LevelStart", "", 2, "Idle");
        // Victory calls PlaySE_FinalExplo at 1 s and Reeee at 4 s; the REee component on this
        // object holds the explosion clip.
        a.AddState("Victory").Event(1, "PlaySE_FinalExplo").Event(4, "Reeee");
        a.AddState("Restart").Event(1, "Reeee_0");
        a.AddTransition("Opening", x => !x.GetBool("IsFirst"), "Idle");
        // A null source lets the Victory and Restart triggers fire from any state.
        a.AddTransition(null, "Victory", "Victory");
        a.AddTransition(null, "Restart", "Restart");
        return a;
    }

    // Canvas/Patten_Score: hidden until "Start", counting until "Done", which can restart.
    static Score_Counter ScoreScreenOn(GameObject canvas, bool ending)
    {
        var g = Make("Patten_Score", canvas);
        // The RectTransform is added first so RunManagers can cast this object's transform to it.
        g.AddComponent<RectTransform>();
        var sc = g.AddComponent<Score_Counter>();
        sc.Is_Ending = ending;
        sc.ANIME = g.AddComponent<Animator>();
        sc.ANIME.AddState("Hidden");
        sc.ANIME.AddState("Start");
        sc.ANIME.AddState("Done", "Can_Re");
        // Restart calls PlaySE_UIFadeOut as soon as it begins.
        sc.ANIME.AddState("Restart").Event(0, "PlaySE_UIFadeOut");
        sc.ANIME.AddTransition("Hidden", "Start", "Start");
        sc.ANIME.AddTransition("Start", "Done", "Done");
        sc.ANIME.AddTransition("Done", "Restart", "Restart");
        g.AddComponent<ScorePatten_SE4ANIME>().SE_UISelect = new AudioClip();
        var reward = Make("Score_RewardGet", g);
        sc.ANIME_GetReward = reward.AddComponent<Animator>();
        sc.Img_GottenReward = reward.AddComponent<Image>();
        sc.Img_Reward = Make("Score_RewardBar", g).AddComponent<Image>();
        Text T(string n) => Make("Score_" + n, g).AddComponent<Text>();
        // Each entry is an assignment, so every T_ field and its TextS slot refer to the same
        // Text.
        sc.TextS = new[]
        {
            sc.T_GameOver = T("GameOver"), sc.T_Level = T("Level"), sc.T_Score = T("Score"), sc.T_Kill = T("Kill"),
            sc.T_Time = T("Time"), sc.T_RewardTitle = T("RewardTitle"), sc.T_Restart = T("Restart"),
            sc.T_Reward = T("Reward"), sc.T_Reward_Mask = T("Reward_Mask")
        };
        sc.Wait_Time_Full = 2;
        sc.Got_Skill = new[] { 1, 3, 6, 10, 15 }; // rewards that teach skills 1 to 5
        // Two reward sprites, one of them shown in Img_Reward or Img_GottenReward as the counter
        // sets it.
        sc.Reward_SpriteS = Blank<Sprite>(2);
        sc.SE_GotItem = new AudioClip();
        return sc;
    }
}
