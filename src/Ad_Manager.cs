/*
 * Runs the key gate's menu. When the player stands in the trigger and presses Jump, the camera
 * opens a four-option panel navigated with Left and Right: 0 spends a key to open the gate, 1
 * claims the daily bonus, 2 watches a rewarded video and 3 exits. PrintTextS redraws the key
 * count, description and highlight sprites for the current option, and DoWhat carries out the
 * chosen one. Keys and the next daily-bonus time live in PlayerPrefs. A rewarded ad ends in
 * AdCallBack, which pays out through GetAdReward just as the daily bonus does, and the localized
 * strings come from an XML file loaded in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;
using System.Xml;
using System;

public class Ad_Manager : MonoBehaviour
{
    public bool TestMod;
    public GameObject Gate;
    public GameObject Ruins;
    public Animator ANIME_Camrea;
    public Animator ANIME_Gate;
    public Animator ANIME_Reward;
    public Animator ANIME_AdSpriteTrigger;
    public BoxCollider2D[] Collider4Player;
    public MeshRenderer Text;
    public TextMesh Text_text;
    public SpriteRenderer SR;
	public bool TriggerED;

    /// <summary>
    /// Static, so it is shared by every instance; true while the menu is open, and it decides
    /// whether Jump opens the menu or confirms the selection.
    /// </summary>
    public static bool Is_Ading;
    /// <summary>
    /// Mirrors PlayerPrefs "KeyHave"; every change below is written back and saved at once.
    /// </summary>
    public int Key_Have;
    /// <summary>
    /// Set when a key is spent and kept only in memory by this class; while true, option 0 refuses
    /// to take another key.
    /// </summary>
    public bool Is_OpenED;

    public TextMesh Text_Have;
    public TextMesh Text_Des;
    public bool Able_DailyBonus;
    public DailyTime NextDailyTime;
    public DailyTime NowDailyTime;
    public DateTime NextDailyTime_Use4Compare;

    public Sprite[] SpriteS_AdPatten;
    public Transform AdPatten_SpriteLightTransform;
    public Transform AdPatten_PointLightTransform;
    public SpriteRenderer AdPatten_Sprite;
    public SpriteRenderer AdPatten_SpriteLight;
    public Vector3[] AdPatten_LightPos;
    public Vector3[] AdPatten_LightScale;
    public Vector3[] AdPatten_PointLightPos;
    /// <summary>
    /// Current option, kept within 0 to 3 by the Left/Right handling in Update; it indexes
    /// SelectPointS and, below 3, the sprite and light arrays.
    /// </summary>
    public int Select_Int;
    public string DailyLeftHour;

    public Transform SelectIcon;
    public Transform[] SelectPointS;

    //RewardAd 冷卻
    public float RewardCD;
    /// <summary>
    /// RewardCD counts up to this value in Update; GetAdReward refuses any reward, the daily one
    /// included, until it gets there, and an ad reward resets it to 0.
    /// </summary>
    public float RewardCD_Full;

    [Header("SE")]
    public AudioClip SE_GateOpen;

    /// <summary>
    /// Holds the localized Ads XML; every text lookup below reads a child node of its root element.
    /// </summary>
    XmlDocument doc = new XmlDocument();

    [Header("Localization")]
    public TextMesh[] TextS;
    public MeshRenderer[] MeshS;

    void OnTriggerEnter2D(Collider2D COL)
    {
        if(COL.gameObject.CompareTag("Player"))
        {
            Switch_Status(true);
        }
    }

    void OnTriggerExit2D(Collider2D COL)
    {
        if(COL.gameObject.CompareTag("Player"))
        {
            Switch_Status(false);
        }
    }

    void Awake()
    {
    }

    void Start()
    {
        // The second argument puts Unity Ads in test mode when TestMod is set.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", TestMod);
        // A first run, with KeyHave never saved, starts with five keys.
        Key_Have = PlayerPrefs.GetInt("KeyHave", 5);
        PlayerPrefs.Save();

        string xmlstring = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Ads").text;
        doc.LoadXml(xmlstring);
        FontManager.Instance.ChangeFont(TextS, MeshS);
        // FontManager swaps fonts on the listed text meshes first, then the gate prompt is filled
        // from the root's Gate node.
        Text_text.text = doc.SelectSingleNode("root").SelectSingleNode("Gate").InnerText;
    }

    /// <summary>
    /// True for the three seconds NoNetwork shows its message; PrintTextS reads it so option 2
    /// keeps the no-network text if the player returns to it meanwhile.
    /// </summary>
    bool IsShowingNonetwork;

    void Update()
    {
        // The cooldown ticks even while the player is away from the gate, because it runs before
        // the TriggerED check.
        if(RewardCD < RewardCD_Full)
        {
            RewardCD += Level_Manager.MinnaNoDeltaTime;
        }
        if(!TriggerED)
        {
            return;
        }
        // Jump both opens the menu and confirms the current option; the UI sound below plays in
        // either case.
        if(CrossPlatformInputManager.GetButtonDown("Jump"))
        {       
            if(!Is_Ading)
            {
                // Opening resets the cursor to option 0 and redraws the panel before hiding the
                // gate prompt text.
                ANIME_Camrea.SetTrigger("Open");
                Switch_Collider4Player(true);
                Is_Ading = true;
                Select_Int = 0;
                PrintTextS();
                Text.enabled = false;
            }
            else
            {
                DoWhat();
            }
            Shop_Manager.Instance.PlaySE_UIEnter();
        }

        if(Is_Ading)
        {
            if(CrossPlatformInputManager.GetButtonDown("Left"))
            {
                // Pressing Left at option 0 returns from Update, which also skips the Right check
                // for this frame.
                if(Select_Int <= 0)
                {
                    return;
                }
                Select_Int--;
                PrintTextS();
                ANIME_Camrea.Play("Ad_LeftArrow");
                Shop_Manager.Instance.PlaySE_UISelect();
            }

            if(CrossPlatformInputManager.GetButtonDown("Right"))
            {
                if(Select_Int >= 3)
                {
                    return;
                }
                Select_Int++;
                PrintTextS();
                ANIME_Camrea.Play("Ad_RightArrow");
                Shop_Manager.Instance.PlaySE_UISelect();
            }
        }
    }

    void PrintTextS()
    {
        Text_Have.text = "<color=#9AF7FFFF>x </color>" + Key_Have;
        //Check DailyTime
        CountDailyTime();

        // Hours to the next bonus by clock hour only, minutes ignored: with the bonus due at hour
        // 8, hour 22 gives 24 - 22 + 8 = 10, hour 5 gives 3, and hour 8 gives 24.
        if(System.DateTime.Now.Hour == NextDailyTime.Hour)
        {
            DailyLeftHour = "24";
        }
        else if(System.DateTime.Now.Hour > NextDailyTime.Hour) // 已經超過下一個南塔迪
        {
            DailyLeftHour = (24 - System.DateTime.Now.Hour + NextDailyTime.Hour).ToString();
        }
        else //還沒到南塔迪
        {
            DailyLeftHour = (NextDailyTime.Hour - System.DateTime.Now.Hour).ToString();
        }

        switch(Select_Int)
        {
            case 0:
                
                if(Is_OpenED)
                {
                    Text_Des.text = "<color=#818181FF>" + doc.SelectSingleNode("root").SelectSingleNode("Opened").InnerText + "</color>";
                }
                else
                {
                    if(Key_Have > 0)
                    {
                        Text_Des.text =  doc.SelectSingleNode("root").SelectSingleNode("OpenTheGate").InnerText;
                    }
                    else
                    {
                        Text_Des.text = "<color=#818181FF>" + doc.SelectSingleNode("root").SelectSingleNode("NoKey").InnerText + "</color>";
                    }
                }
                // Index 4 is option 0's light sprite, while options 1 and 2 share index 3, so
                // SpriteS_AdPatten needs at least five entries.
                AdPatten_SpriteLight.sprite = SpriteS_AdPatten[4];
                // When the trigger animator is not active, the choice of clip is deferred to the
                // end of the frame through PlayTriggerAnime.
                if(ANIME_AdSpriteTrigger.isActiveAndEnabled)
                {
                    if(Is_OpenED)
                    {
                        ANIME_AdSpriteTrigger.Play("AdSprite_Start", 0, 0f);
                    }
                    else
                    {
                        ANIME_AdSpriteTrigger.Play("Defual", 0, 0f);
                    }
                }
                else
                {
                    StartCoroutine(PlayTriggerAnime());
                }
                break;

            case 1:
                if(Able_DailyBonus)
                {
                    // Braces in the XML text become angle brackets, so the localized strings can
                    // carry TextMesh rich-text tags.
                    Text_Des.text = doc.SelectSingleNode("root").SelectSingleNode("DailyBonus").InnerText.Replace('{', '<').Replace('}', '>');
                }
                else
                {
                    Text_Des.text = doc.SelectSingleNode("root").SelectSingleNode("DailyBonusWait_1").InnerText.Replace('{', '<').Replace('}', '>') + DailyLeftHour + doc.SelectSingleNode("root").SelectSingleNode("DailyBonusWait_2").InnerText.Replace('{', '<').Replace('}', '>');
                }
                AdPatten_SpriteLight.sprite = SpriteS_AdPatten[3];

                if(Able_DailyBonus)
                {
                    ANIME_AdSpriteTrigger.Play("AdSprite_Start", 0, 0f);
                }
                else
                {
                    ANIME_AdSpriteTrigger.Play("Defual", 0, 0f);
                }
                break;

            case 2:
                if(IsShowingNonetwork)
                {
                    Text_Des.text = doc.SelectSingleNode("root").SelectSingleNode("NoNetwork").InnerText.Replace('{', '<').Replace('}', '>');
                }
                else
                {
                    Text_Des.text = doc.SelectSingleNode("root").SelectSingleNode("WatchAds").InnerText.Replace('{', '<').Replace('}', '>');
                }
                AdPatten_SpriteLight.sprite = SpriteS_AdPatten[3];

                ANIME_AdSpriteTrigger.Play("AdSprite_Start", 0, 0f);
                break;

            case 3:
                Text_Des.text = doc.SelectSingleNode("root").SelectSingleNode("Exit").InnerText;
                // Option 3 clears the pattern sprite, and the early return below keeps it cleared,
                // so the position and scale arrays need entries only for options 0 to 2.
                AdPatten_Sprite.sprite = null;  

                ANIME_AdSpriteTrigger.Play("Defual", 0, 0f);
                break;
        }
        SelectPointSorting();
        if(Select_Int == 3)
        {
            return;
        }

        AdPatten_Sprite.sprite = SpriteS_AdPatten[Select_Int];
        AdPatten_SpriteLightTransform.localPosition = AdPatten_LightPos[Select_Int];
        AdPatten_SpriteLightTransform.localScale = AdPatten_LightScale[Select_Int];
        AdPatten_PointLightTransform.localPosition = AdPatten_PointLightPos[Select_Int];
    }

    //Button Press
    void DoWhat()
    {
        switch(Select_Int)
        {
            case 0:
                // With no key, or with the gate already open, only the refusal sound plays and the
                // menu stays open.
                if(Is_OpenED || Key_Have <= 0)
                {
                    SoundManger.Instance.SE_Play(PausePatten.Instance.SE_Pause);
                    return;
                }
                // Opening the gate also closes the menu, the same way option 3 does.
                ANIME_Gate.SetTrigger("UnBlock");
                ANIME_Camrea.SetTrigger("Close");
                Switch_Collider4Player(false);
                Is_Ading = false;
                Text.enabled = true;
                Is_OpenED = true;

                //Key - 1
                Key_Have--;
                // The decremented count is saved at once, so the spent key stays spent.
                PlayerPrefs.SetInt("KeyHave", Key_Have);
                PlayerPrefs.Save();

                SoundManger.Instance.SE_Play(SE_GateOpen);
                break;

            case 1:
                if(Able_DailyBonus)
                {
                    // The daily claim still passes through GetAdReward's cooldown check.
                    GetAdReward(true);
                }
                else
                {
                    SoundManger.Instance.SE_Play(PausePatten.Instance.SE_Pause);
                }
                break;

            case 2:
                ShowAd();
                break;

            case 3:
                ANIME_Camrea.SetTrigger("Close");
                Switch_Collider4Player(false);
                Is_Ading = false;
                Text.enabled = true;
                break;
        }
    }

    //Detect Player
    void Switch_Status(bool Input_bool)
    {
        // Shows or hides the prompt sprite and text, sets Player_Control.Event_Trigger, and
        // through TriggerED arms or disarms the input handling in Update.
        SR.enabled = Input_bool;
        Text.enabled = Input_bool;
        Player_Control.Event_Trigger = Input_bool;
		TriggerED = Input_bool;
    }

    void Switch_Collider4Player(bool Input_bool)
    {
        // These colliders are on only while the menu is open.
        for(int a = 0; a < Collider4Player.Length; a++)
        {
            Collider4Player[a].enabled = Input_bool;
        }
    }

    void CountDailyTime()
    {
        // On a first run, stores a next-bonus time 1000 days in the past, so the comparison below
        // finds the bonus already available.
        if(!PlayerPrefs.HasKey("NextDailyTime"))
        {
            NextDailyTime = ToolBox.WriteDailyTime(System.DateTime.Now.AddDays(-1000));
            PlayerPrefs.SetString("NextDailyTime", JsonUtility.ToJson(NextDailyTime));
            PlayerPrefs.Save();
        }

        // Always rereads PlayerPrefs, so a claim saved by GetAdReward shows on the next redraw.
        NextDailyTime = JsonUtility.FromJson<DailyTime>(PlayerPrefs.GetString("NextDailyTime"));
        NextDailyTime_Use4Compare = ToolBox.WriteDateTime(NextDailyTime);
        // Available once the current time reaches or passes the stored time.
        Able_DailyBonus = (DateTime.Compare(System.DateTime.Now, NextDailyTime_Use4Compare) >= 0);
    }

    void ShowAd()
    {
        // Only reachability is checked here: with a network the coroutine waits for an ad, and
        // without one the refusal sound plays and the no-network text shows for three seconds.
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(CheckAd());
        }
        else
        {
            AdFail();
            StartCoroutine(NoNetwork());
        }
    }

    IEnumerator CheckAd()
    {
        print("GoCheckAd");
        ShowOptions SO = new ShowOptions();
        SO.resultCallback = AdCallBack; 
        // Polls once a frame until an ad is ready, with no time limit.
        while(!Advertisement.IsReady())
        {
            yield return null;
        }
        print("AdReady!");
        // AdCallBack receives the result when the video ends; music is silenced and game time
        // frozen in the meantime.
        Advertisement.Show("rewardedVideo", SO);
        SoundManger.Instance.AudioSource_BGM.volume = 0;
        SoundManger.Instance.AudioSource_BGM.Pause();
        Time.timeScale = 0;
        // yield return null still resumes while Time.timeScale is 0, so this loop sees the ad end
        // and restores the music volume from PausePatten.BGM_Volume and normal time.
        while(Advertisement.isShowing)
        {
            yield return null;
        }
        SoundManger.Instance.AudioSource_BGM.volume = PausePatten.BGM_Volume;
        SoundManger.Instance.AudioSource_BGM.Play();
        Time.timeScale = 1;
    }

    public void GetAdReward(bool Is_Daily)
    {
        if(RewardCD < RewardCD_Full)
        {
            return;
        }

        if(Is_Daily)
        {
            // Daily claim: the next bonus is set one day from now and saved at once.
            Able_DailyBonus = false;
            PlayerPrefs.SetString("NextDailyTime", JsonUtility.ToJson(ToolBox.WriteDailyTime(System.DateTime.Now.AddDays(1))));
            PlayerPrefs.Save();
        }
        else
        {
            // Ad claim: the cooldown restarts, so the next ad reward waits RewardCD_Full.
            RewardCD = 0;
        }

        ANIME_Reward.SetTrigger("Get");
        // Both kinds of reward give four keys, so 5 becomes 9, and the count is saved and redrawn
        // at once.
        Key_Have += 4;
        PlayerPrefs.SetInt("KeyHave", Key_Have);
        PlayerPrefs.Save();
        PrintTextS();
        Shop_Manager.Instance.PlaySE_Buy();
    }

    public void AdFail()
    {
        SoundManger.Instance.SE_Play(PausePatten.Instance.SE_Pause);
    }

    public void AdCallBack(ShowResult result)
    {
        // Only a finished video pays out; skipped and failed videos both play the refusal sound.
        switch(result)
        {
            case ShowResult.Finished:
                GetAdReward(false);
                break;
            case ShowResult.Failed:
                AdFail();
                break;
            case ShowResult.Skipped:
                AdFail();
                break;
        }
    }

    IEnumerator PlayTriggerAnime()
    {
        yield return new WaitForEndOfFrame();
        if(Is_OpenED)
        {
            ANIME_AdSpriteTrigger.Play("AdSprite_Start", 0, 0f);
        }
        else
        {
            ANIME_AdSpriteTrigger.Play("Defual", 0, 0f);
        }
    }

    public void SelectPointSorting()
    {
        // Moves the cursor icon to the anchor for Select_Int, so SelectPointS needs one entry per
        // option, four in all.
        SelectIcon.localPosition = SelectPointS[Select_Int].localPosition;
    }

    IEnumerator NoNetwork()
    {
        // A second no-network press while the message is up does nothing, so only one timer runs.
        if(IsShowingNonetwork){yield break;}
        IsShowingNonetwork = true;
        Text_Des.text = doc.SelectSingleNode("root").SelectSingleNode("NoNetwork").InnerText.Replace('{', '<').Replace('}', '>');
        yield return new WaitForSeconds(3);
        // The WatchAds text comes back only if the player is still on option 2; otherwise the
        // current option's text stays.
        if(Select_Int == 2)
        {
            Text_Des.text = doc.SelectSingleNode("root").SelectSingleNode("WatchAds").InnerText.Replace('{', '<').Replace('}', '>');
        }
        IsShowingNonetwork = false;
        yield return null;
    }
}
