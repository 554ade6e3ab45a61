// Scene 1's start shelter, where the player rests at (-14, 27) (Level_Manager and REee put the
// player there): the room, its camera, the skill station, the bag, the key gate with its ads, the
// endless-mode switch, the exit on the right that drops the player into the top of the level's
// shaft (at x = 0, where the main camera looks first), the trigger there that starts the run, and
// the level's first pieces.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static void RunShelter()
    {
        BoxCollider2D Box(GameObject g, float w, float h, bool trigger)
        {
            var box = g.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.isTrigger = trigger;
            return box;
        }
        TextMesh Label(string name, GameObject parent, float x, float y, bool shown = true)
        {
            var g = At(name, parent, x, y);
            g.AddComponent<MeshRenderer>().enabled = shown;
            return g.AddComponent<TextMesh>();
        }
        MeshRenderer[] Meshes(TextMesh[] texts) => texts.Select(t => t.GetComponent<MeshRenderer>()).ToArray();
        Transform[] Points(GameObject parent, int count, float spacing)
            => Enumerable.Range(0, count).Select(i => At("SelectPoint_" + i, parent, (i - (count - 1) / 2f) * spacing, -1).transform).ToArray();
        // The walls that keep the player at a station while its panel is open.
        BoxCollider2D[] Hold(GameObject station)
        {
            var walls = new[] { LevelBox("Hold_L", station, -1.3f, 1, 0.4f, 4, 9), LevelBox("Hold_R", station, 1.3f, 1, 0.4f, 4, 9) };
            foreach (var w in walls) w.enabled = false;
            return walls;
        }
        // A station: a Player trigger 2 wide around its centre, standing on the floor (y = -1).
        GameObject Station(string name, GameObject parent, float x)
        {
            var g = At(name, parent, x, 0.5f);
            Box(g, 2, 3, true);
            return g;
        }

        var shelter = Make("Start_Shelter");
        shelter.transform.position = new Vector3(-14, 27, 0);
        LevelBox("Floor", shelter, -2.75f, -1.5f, 24.5f, 1, 8);
        LevelBox("Ceiling", shelter, -2.75f, 6.5f, 24.5f, 1, 8);
        LevelBox("Wall_L", shelter, -14.5f, 2.5f, 1, 9, 9);
        LevelBox("Wall_R", shelter, 9, 2.5f, 1, 9, 9);

        // The shelter camera follows the player along the room; Shelter_Camera starts disabled
        // and ShelterCamera_Open turns it on. Ad_Manager's camera animator is on it too.
        var cameraObject = Make("Shelter_Camera", shelter);
        cameraObject.transform.localPosition = new Vector3(-3, 1.5f, -10);
        cameraObject.AddComponent<Camera>();
        var shelterCamera = cameraObject.AddComponent<Shelter_Camera>();
        shelterCamera.enabled = false;
        shelterCamera.Is_Start = true;
        shelterCamera.LimitY = 1.5f;
        shelterCamera.LimitX_1 = -8;
        shelterCamera.LimitX_2 = 5;
        shelterCamera.SmoothTime = 0.1f;
        cameraObject.AddComponent<ShelterCamera_Open>().Target = shelterCamera;
        var cameraAnime = cameraObject.AddComponent<Animator>();

        var events = At("Event", shelter, 0, 0);
        var ruins = LevelArt("Endless_Ruins", events, -12.5f, 0.5f);

        // The skill station.
        var skillObject = Station("SkillKaban", events, -6);
        var skill = skillObject.AddComponent<SkillKaban>();
        skill.ANIME = skillObject.AddComponent<Animator>();
        skill.SR = LevelArt("Skill_SignBoard", skillObject, 0, 2.5f, false);
        skill.SR_CartonBox = LevelArt("CartonBox", skillObject, 0.6f, -1, false);
        skill.Text_text = Label("Skill_Sign", skillObject, 0, 2.5f, false);
        skill.Text = skill.Text_text.GetComponent<MeshRenderer>();
        skill.Collider4Player = Hold(skillObject);
        var skillPanel = At("SkillPanel", skillObject, 0, 4);
        skill.Skill_Sprite = LevelArt("Skill_Sprite", skillPanel, 0, 0.5f);
        skill.Text_Title = Label("Skill_Title", skillPanel, 0, 2);
        skill.Skill_Namae = Label("Skill_Namae", skillPanel, 0, 1.4f);
        skill.Skill_Des = Label("Skill_Des", skillPanel, 0, -0.5f);
        skill.SkillTrigger_Sprite = LevelArt("SkillTrigger", skillPanel, 0, 0.5f);
        skill.SkillTrigger_ANIME = skill.SkillTrigger_Sprite.gameObject.AddComponent<Animator>();
        skill.Skill_LockColor = new Color(0.3f, 0.3f, 0.3f, 1);
        // One entry per skill (Player_Skill.Skill_SpriteS, the six a0..a5 of Skill.xml).
        skill.SkillTrigger_Offset = Enumerable.Repeat(new Vector2(0, 0.5f), 6).ToArray();
        skill.SkillTrigger_Scale = Enumerable.Repeat(Vector2.one, 6).ToArray();
        skill.SelectIcon = At("SelectIcon", skillPanel, 0, -1).transform;
        skill.SelectPointS = Points(skillPanel, 6, 0.5f);
        skill.TextS = new[] { skill.Text_text, skill.Text_Title, skill.Skill_Namae, skill.Skill_Des };
        skill.MeshS = Meshes(skill.TextS);

        // The bag, which sells three items for prepared tokens.
        var bagObject = Station("Kaban_Chan", events, -3);
        var bag = bagObject.AddComponent<Kaban_Chan>();
        bag.ANIME = bagObject.AddComponent<Animator>();
        bag.SR = LevelArt("Bag_SignBoard", bagObject, 0, 2.5f, false);
        bag.Text_Bag = Label("Bag_Sign", bagObject, 0, 2.5f, false);
        bag.Text = bag.Text_Bag.GetComponent<MeshRenderer>();
        bag.Collider4Player = Hold(bagObject);
        var bagPanel = At("BagPanel", bagObject, 0, 4);
        bag.Text_Name = Label("Bag_Name", bagPanel, 0, 1.4f);
        bag.Text_Des = Label("Bag_Des", bagPanel, 0, -0.5f);
        bag.Text_Prepare = Label("Bag_Prepare", bagPanel, 1.5f, 2);
        // The items' icons, filled from Shop_Manager's sprites when the bag draws its items.
        bag.ANIME_Sprite = Enumerable.Range(0, 3).Select(i => At("Bag_Item_" + i, bagPanel, i - 1, 0.5f).AddComponent<SpriteRenderer>()).ToArray();
        bag.SelectIcon = At("SelectIcon", bagPanel, 0, -1).transform;
        bag.SelectPointS = Points(bagPanel, 4, 1);
        bag.TextS = new[] { bag.Text_Bag, bag.Text_Name, bag.Text_Des, bag.Text_Prepare };
        bag.MeshS = Meshes(bag.TextS);

        // The key gate: its menu opens the gate with a key, gives the daily bonus or plays an ad.
        var adObject = Station("Ad_Manager", events, -9);
        var ad = adObject.AddComponent<Ad_Manager>();
        ad.TestMod = true;
        ad.Gate = At("Gate", events, -10.6f, 1.5f);
        ad.Gate.AddComponent<SpriteRenderer>().sprite = new Sprite();
        ad.ANIME_Gate = ad.Gate.AddComponent<Animator>();
        // Solid from the floor to the ceiling while closed; its open clip, UnBlock, takes that away.
        LevelBox("Block", ad.Gate, 0, 1, 1, 7, 9);
        ad.ANIME_Gate.AddState("Closed").With(new OnWhilePlaying { Path = "Block" });
        ad.ANIME_Gate.AddState("UnBlock");
        ad.ANIME_Gate.AddTransition("Closed", "UnBlock", "UnBlock");
        ad.Ruins = ruins.gameObject;
        ad.ANIME_Camrea = cameraAnime;
        ad.SR = LevelArt("Gate_SignBoard", adObject, 0, 2.5f, false);
        ad.Text_text = Label("Gate_Sign", adObject, 0, 2.5f, false);
        ad.Text = ad.Text_text.GetComponent<MeshRenderer>();
        ad.Collider4Player = Hold(adObject);
        var adPanel = At("AdPatten", adObject, 0, 4);
        ad.ANIME_Reward = At("Gate_Reward", adPanel, 0, 1).AddComponent<Animator>();
        ad.Text_Have = Label("Gate_Keys", adPanel, 1.5f, 2);
        ad.Text_Des = Label("Gate_Des", adPanel, 0, -0.5f);
        ad.AdPatten_Sprite = LevelArt("AdPatten_Sprite", adPanel, 0, 0.5f);
        ad.AdPatten_SpriteLight = LevelArt("AdPatten_SpriteLight", adPanel, 0, 0.5f);
        ad.AdPatten_SpriteLightTransform = ad.AdPatten_SpriteLight.transform;
        ad.ANIME_AdSpriteTrigger = ad.AdPatten_SpriteLight.gameObject.AddComponent<Animator>();
        ad.AdPatten_PointLightTransform = At("AdPatten_PointLight", adPanel, 0, 0.5f).transform;
        ad.AdPatten_PointLightTransform.gameObject.AddComponent<Light>();
        // Sprites 0-2 are the options' patterns, 3 the light of options 1 and 2, 4 option 0's.
        ad.SpriteS_AdPatten = Blank<Sprite>(5);
        ad.AdPatten_LightPos = new[] { new Vector3(-1, 0.5f, 0), new Vector3(0, 0.5f, 0), new Vector3(1, 0.5f, 0) };
        ad.AdPatten_LightScale = Enumerable.Repeat(Vector3.one, 3).ToArray();
        ad.AdPatten_PointLightPos = new[] { new Vector3(-1, 0.5f, -1), new Vector3(0, 0.5f, -1), new Vector3(1, 0.5f, -1) };
        ad.SelectIcon = At("SelectIcon", adPanel, 0, -1).transform;
        ad.SelectPointS = Points(adPanel, 4, 1);
        // Starts cooled down, so the first reward (the daily one too) is not refused.
        ad.RewardCD_Full = 30;
        ad.RewardCD = 30;
        ad.SE_GateOpen = new AudioClip();
        ad.TextS = new[] { ad.Text_text, ad.Text_Have, ad.Text_Des };
        ad.MeshS = Meshes(ad.TextS);
        var proxy = At("AdProxy", adObject, 0, 0).AddComponent<AdProxy>();
        proxy.Using = "Unity";
        proxy.AdM = ad;
        proxy.TestMod = true;
        proxy.UnityAppID = "YOUR_UNITY_ADS_GAME_ID";
        proxy.UnitySceneID = "rewardedVideo";

        // The endless-mode switch, behind the ruins until the game has been cleared.
        var endlessObject = Station("EndlessModeManager", events, -12.5f);
        var endless = endlessObject.AddComponent<EndlessModeManager>();
        endless.Ruins = ruins.gameObject;
        endless.ANIME = endlessObject.AddComponent<Animator>();
        endless.SR = LevelArt("Endless_SignBoard", endlessObject, 0, 2.5f, false);
        endless.Text_T = Label("Endless_Sign", endlessObject, 0, 2.5f, false);
        endless.Text_MR = endless.Text_T.GetComponent<MeshRenderer>();
        // The player's skill thunder flashes when the mode turns on; presses wait while it plays.
        endless.ANIME_SkillThunder = Player.GetComponent<Player_Skill>().SkillThunder_ANIME;
        endless.SE_SkillThunder = new AudioClip();

        // The way out, right of the player: it puts the player at the top of the level's shaft.
        var top = new Vector3(0, 30, 0);
        LevelFirst(top);
        var exit = At("Exit", shelter, 7.5f, 1.5f);
        Box(exit, 1, 5, true);
        var exitScript = exit.AddComponent<Level_EnterShelter>();
        exitScript.Spawn = Make("Spawn", shelter).transform;
        exitScript.Spawn.position = top + new Vector3(0, -1.5f, 0);
        exitScript.Shelter_Camera = cameraObject;
        exitScript.Event = events;
        exitScript.Is_Start = true;

        // Falling through this starts the run and removes the shelter.
        var starterObject = Make("LevelStarter");
        starterObject.transform.position = top + new Vector3(0, -19, 0);
        Box(starterObject, 7, 1, true);
        var starter = starterObject.AddComponent<LevelStarter>();
        var startAnime = Canvas.transform.Find("StartANIME");
        starter.Canvas_ANIME = startAnime.GetComponent<Animator>();
        starter.LevelHint = startAnime.Find("LevelHint").GetComponent<UnityEngine.UI.Text>();
        starter.SC = Canvas.transform.Find("Patten_Score").GetComponent<Score_Counter>();
        starter.Start_Shelter = shelter;
    }
}
