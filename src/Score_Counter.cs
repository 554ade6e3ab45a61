/*
 * Runs the results screen. Awake fills localized labels from the Other XML; Update counts play
 * time in the static Taimu until the player dies, then after Wait_Time_Full loads MainSave and
 * fills in level, score, kills and time. A coroutine animates the score into the save's experience
 * bar, grants a reward through Got_Something at each level-up, and saves again. Restart input is
 * accepted only while the animator's current state has the Can_Re tag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml;

public class Score_Counter : MonoBehaviour
{
    public Animator ANIME;
    public Animator ANIME_GetReward;
    public Text T_GameOver;
    public Text T_Level;
    public Text T_Score;
    public Text T_Kill;
    public Text T_Time;
    public Text T_RewardTitle;
    public Text T_Restart;
    public Image Img_Reward;
    public Text T_Reward;
    public Text T_Reward_Mask;
    public Image Img_GottenReward;

    public float Wait_Time;                 //等待時間
    public float Wait_Time_Full;            //等待時間Full

    public bool Start_CountTime;            //開始計算時間
    public static float Taimu;              //時間(s)
    /// <summary>
    /// Overwritten by ToolBox.DoLoad when the results appear.
    /// </summary>
    private GameSave sav = new GameSave();
    private XmlDocument doc = new XmlDocument();
    /// <summary>
    /// Values of sav.Gotten_How at which a reward becomes a new skill instead of a prepare item.
    /// </summary>
    public int[] Got_Skill;                 //獲得什麼技能
    public Sprite[] Reward_SpriteS;

    public bool Is_Ending;                  //是否通關了
    [Header("SE")]
    public AudioClip SE_GotItem;

    [Header("Localization")]
    public Text[] TextS;

    void Awake()
    {
        string TextLoad = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Other").text;
        doc.LoadXml(TextLoad);

        #region 起始behavior
        // In the ending scene Taimu is not reset, so the static keeps the time gathered before,
        // and counting is switched off.
        if (!Is_Ending)      //沒完成
        {
            Taimu = 0;
        }
        else                //通關了
        {
            Start_CountTime = false;
        }
        #endregion

        #region 文字設置
        //遊戲狀態
        if (Is_Ending)         //通關了
        {
            T_GameOver.text = doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("GameClear").InnerText;
        }
        else
        {
            T_GameOver.text = doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("GameOver").InnerText;
        }


        //選擇文字
        if (Is_Ending)      //完成遊戲了
        {
            // Only whether the key exists matters: the first clear shows the unlock text and
            // writes the key, and later clears show the normal restart text.
            if (!PlayerPrefs.HasKey("GameClear"))           //不存在
            {
                T_Restart.text = doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("EndlessModeUnlock").InnerText;

                PlayerPrefs.SetInt("GameClear", 621);
                PlayerPrefs.Save();
            }
            else                                            //存在過
            {
                T_Restart.text =  doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("PressAnyToRestart").InnerText;
            }
        }
        else
        {
            T_Restart.text = doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("PressToRestart").InnerText;
        }


        //關卡寫入
        T_Level.text = "<color=#9AF7ffff>" + doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("Level").InnerText + " : </color>";

        //分數
        T_Score.text = "<color=#9AF7ffff>" + doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("Score").InnerText + " : </color>";

        //擊殺
        T_Kill.text = "<color=#9AF7ffff>" + doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("Kill").InnerText + " : </color>";

        //時間
        T_Time.text = "<color=#9AF7ffff>" + doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("Time").InnerText + " : </color>";

        //獎勵
        T_RewardTitle.text = doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("Reward").InnerText;
        #endregion
    }

    void Start()
    {
        FontManager.Instance.ChangeFont(TextS);
    }

    void Update()
    {
        // Taimu grows before the death check, so it counts up to the first frame Player_Die is
        // seen, where Start_CountTime is cleared.
        if (Start_CountTime)
        {
            Taimu += Level_Manager.MinnaNoDeltaTime;
        }

        if (!Player_Control.Player_Die)
        {
            return;
        }

        Start_CountTime = false;

        //等待顯示

        if (Wait_Time < Wait_Time_Full)
        {
            // Uses Time.deltaTime, unlike the MinnaNoDeltaTime used for Taimu.
            Wait_Time += Time.deltaTime;
        }


        //開始顯示分數
        if (Wait_Time >= Wait_Time_Full && Wait_Time < 30)
        {
            // Runs once: Wait_Time is then set to 50, past the 30 bound, so this block needs
            // Wait_Time_Full below 30 to fire at all.
            sav = ToolBox.DoLoad("MainSave");

            ANIME.SetTrigger("Start");          //開始
            EnterValue();
            Wait_Time = 50;
        }

        //重開
        #region 通關的話
        if (Is_Ending && Input.GetMouseButton(0) )
        {
            // Holding the left mouse button counts, not only the press; it acts only while the
            // current state is tagged Can_Re.
            if (ANIME.GetCurrentAnimatorStateInfo(0).IsTag("Can_Re"))
            {
                GameObject.Find("Canvas").transform.FindChild("StartANIME").GetComponent<Animator>().SetTrigger("Restart");

                ANIME.SetTrigger("Restart");
                Shelter_Camera.Is_SetEd = true;
            }
        }
        #endregion
        
        #region 沒通關
        // This check has no Is_Ending condition, so Jump restarts from both the ending and the
        // game-over screens.
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            if (ANIME.GetCurrentAnimatorStateInfo(0).IsTag("Can_Re"))
            {
                GameObject.Find("Canvas").transform.FindChild("StartANIME").GetComponent<Animator>().SetTrigger("Restart");

                ANIME.SetTrigger("Restart");
                Shelter_Camera.Is_SetEd = true;
            }
        }
        #endregion

        
    }


    private void EnterValue()
    {
        // Level 10 shows the endless label with EndlessModeManager.EndlessMode_Level instead of
        // Level-Progress.
        if (Level_Manager.Level == 10)      //無運終
        {
            T_Level.text += doc.SelectSingleNode("root").SelectSingleNode("ScorePatten").SelectSingleNode("Endless").InnerText + " - " + EndlessModeManager.EndlessMode_Level;
        }
        else
        {
            T_Level.text += Level_Manager.Level + "-" + Level_Manager.Level_Progress_ARY;
        }
        T_Score.text += Player_Status.Score;             //得分
        T_Kill.text += Player_Status.Kill;               //擊殺
        
        //時間換算
        #region TimeTimeTimeTimeTimeTimeTimeTime
        {
            int Hour = 0;
            float Minutes = 0;

            // Hour receives whole minutes and Minutes the leftover seconds. Example: Taimu 75.5
            // gives Hour 1 and Minutes 15.5, formatted "15.5000", and the text becomes "01,15,50"
            // from characters 0, 1, 3 and 4.
            if (Taimu >= 60)
            {
                Hour = (int)Taimu / 60;
            }
            Minutes = Taimu % 60;

            char[] TimeSave = Minutes.ToString("0.0000").ToCharArray();     //分秒

            // Shifts the characters right by one behind a leading '0' so characters 0 and 1 are
            // always two digits; the final slot is never displayed. Example: 5.25 becomes "05.250"
            // and shows "00,05,25".
            if (Minutes < 10)       //若小於10
            {
                char[] TimeSave_Fix = new char[TimeSave.Length];
                for (int i = 0; i < TimeSave.Length - 1; i++)
                {
                    if (i == 0)
                    {
                        TimeSave_Fix[0] = '0';
                    }
                    else
                    {
                        TimeSave_Fix[i] = TimeSave[i - 1];
                    }
                }

                TimeSave = TimeSave_Fix;
            }

            T_Time.text += ((Hour < 10 ?"0":string.Empty) + Hour +
                ","+TimeSave[0] + TimeSave[1] + "," + TimeSave[3] + TimeSave[4]);
        }
        #endregion

        ScoreCount();
    }

    #region 鍵力UI
    private void ScoreCount()
    {    
        StartCoroutine(IE_ReawrdCount(Player_Status.Score));
    }

    IEnumerator IE_ReawrdCount(int Score)
    {
        // Shows the bar and text before any score is applied.
        Img_Reward.fillAmount = sav.Exp / (float)sav.ExpFull;
        T_Reward .text = sav.Exp + "(+" + Score + ")/" + sav.ExpFull;
        T_Reward_Mask.text = T_Reward.text;

        yield return new WaitForSeconds(1.2f);          //至少1.2秒過後

        int Limit = sav.ExpFull;    //連動
        int TotalScore = Score;     //擺上面讓UI可以歸零
        int Times = 0;      //獲得升級幾次
        Queue LimitS = new Queue();     //可以生成數個連動Limit 以免設定不完全
        LimitS.Enqueue(sav.ExpFull);

        // Pre-computes level-ups: Score becomes the leftover after each threshold, every threshold
        // passed queues a new random ExpFull in LimitS, and Times counts them; the outer loop
        // below then replays the Times+1 queued limits.
        Score += sav.Exp;
        #region 分數跑完
        while (Score >= sav.ExpFull)
        {
            Score -= sav.ExpFull;

            // ExpFull_Min grows by 50 per level-up while at most 2650, so it stops at the first
            // value above 2650; the int Random.Range excludes its upper bound, hence the +1,
            // giving ExpFull in [Min, Min+300].
            if (sav.ExpFull_Min <= 2650)
            {
                sav.ExpFull_Min += 50;
            }

            sav.ExpFull = Random.Range(sav.ExpFull_Min, sav.ExpFull_Min + 300 + 1);//算出新的ExpFull

            LimitS.Enqueue(sav.ExpFull);

            Times++;
        }
        #endregion






        float SpeedTimes = 0.05f;       //用於跑太多分數時
        int Mines_Val = 15;             //每次要扣掉的數字
        int Mines_Val_Prev = 15;        //前次扣掉的數字(為了提高效能  升級的時候才修正一次值 而不必每次執行if)
        float Ratio = 0;        // Val/Limit的修正值
        // Example: Exp 900, ExpFull 1000, score 250. The precompute leaves Score 150 and Times 1.
        // Pass one uses Limit 1000, counts 100 into the bar, fills it, drops Exp to 0 and grants a
        // reward; pass two uses the new limit and counts the remaining 150, ending with Exp 150.
        while (Times >= 0)
        {
            int Score4ThisTIme = 0;         //這次Limit會跑表的結餘分數
            Limit = (int)LimitS.Dequeue();  //上次的連動Limit

            #region FillAmount讀取
            if (Times == 0)     //最後一次時候
            {
                // By the last pass sav.Exp has been reduced by every earlier limit, so Score -
                // sav.Exp is what is left to count; earlier passes count up to their limit.
                Score4ThisTIme = Score - sav.Exp;
            }
            else                //非最後一次
            {
                Score4ThisTIme = Limit - sav.Exp;
            }
            #endregion

            // A bar left full by a level-up on the previous pass starts the next pass empty.
            if (Img_Reward.fillAmount == 1)    //若讀條已經100%
            {
                Img_Reward.fillAmount = 0;      //規0
            }
            else                                //否則讀舊值
            {
                Img_Reward.fillAmount = sav.Exp / (float)Limit;
            }

            Ratio = Mines_Val / (float)Limit;

            //分數跑表
            while (Score4ThisTIme > 0 && TotalScore > 0)
            {
                // The step shrinks to the remainder so Score4ThisTIme lands exactly on 0;
                // otherwise it is 30 while TotalScore is at least 1000 and drops to 20, 15, 10, 5
                // or 1 below 1000, 500, 100, 50 and 10.
                if (Score4ThisTIme < Mines_Val)
                {
                    Mines_Val = Score4ThisTIme;
                }
                else
                {
                    if (TotalScore < 1000)
                    {
                        Mines_Val = 20;
                        if (TotalScore < 500)
                        {
                            Mines_Val = 15;
                        }
                        if (TotalScore < 100)
                        {
                            Mines_Val = 10;
                        }
                        if (TotalScore < 50)
                        {
                            Mines_Val = 5;
                        }
                        if (TotalScore < 10)
                        {
                            Mines_Val = 1;
                        }

                        // SpeedTimes doubles from 0.05 to 0.1, 0.2, then 0.4 and stays, so the
                        // wait per tick (0.1 * SpeedTimes) grows from 0.005 to 0.04 seconds as the
                        // count nears its end.
                        if (SpeedTimes < 0.30f) //50也是這邊終點 2倍
                        {
                            SpeedTimes*=2;
                        }
                    }
                    else     //若分數 > 1000
                    {
                        Mines_Val = 30;
                    }
                }

                // Ratio is recomputed only when the step changes; the bar advances by step/Limit
                // per tick.
                if (Mines_Val != Mines_Val_Prev)
                {
                    Ratio = Mines_Val / (float)Limit;
                }

                if (Shop_Manager.Instance != null)
                {
                    Shop_Manager.Instance.PlaySE_UIEnter();
                }
                Score4ThisTIme -= Mines_Val;
                TotalScore -= Mines_Val;
                sav.Exp += Mines_Val;

                // Reaching exactly the limit with score still to count sets the bar to 1, which
                // the next pass reads as the cue to restart at 0.
                if (Score4ThisTIme == 0 && TotalScore > 0)      //升級
                {
                    Img_Reward.fillAmount = 1;
                }
                else
                {
                    Img_Reward.fillAmount += Ratio;
                }

                Mines_Val_Prev = Mines_Val;

                T_Reward.text = sav.Exp + "(+" + TotalScore + ")/" + Limit;
                T_Reward_Mask.text = T_Reward.text;

                yield return new WaitForSeconds(0.1f * SpeedTimes);
            }

            #region 扣除經驗值
            // Takes the completed limit off sav.Exp, normally leaving 0, before the next pass.
            if (Limit <= sav.Exp)
            {
                sav.Exp -= Limit;
            }
            #endregion


            if (Times >= 1)        //若升級數大於等於1
            {
                ANIME_GetReward.Play("Score_RewardGet", 0, 0);
                Got_Something();
            }

            Times--;
        }

        yield return new WaitForSeconds(0.30f);
        ANIME.SetTrigger("Done");
        // Saves the new Exp, ExpFull and ExpFull_Min after the whole animation; Got_Something has
        // also saved at each level-up.
        ToolBox.DoSave("MainSave", sav);
        yield return null;
    }


    /// <summary>
    /// Each call counts one more reward; if the new count equals any Got_Skill entry the player
    /// learns a skill, saved to PlayerPrefs with the new-skill flag, otherwise Prepare_Have grows.
    /// Reward_SpriteS needs at least two entries for the two cases.
    /// </summary>
    public void Got_Something()         //獲得酷東西
    {
        sav.Gotten_How++;       //獲得的東西數+1
        ANIME_GetReward.Play("Score_RewardGet", 0, 0);


        bool GotSkill = false;

        #region 通過遍歷寫入是否獲得技能
        for (int i = 0; i < Got_Skill.Length; i++)
        {
            if (sav.Gotten_How == Got_Skill[i])
            {
                Player_Skill.Learn_HowMuch++;
                PlayerPrefs.SetInt("SkillLearn", Player_Skill.Learn_HowMuch);
                PlayerPrefs.Save();

                Img_GottenReward.sprite = Reward_SpriteS[1];
                Img_GottenReward.SetNativeSize();

                SkillKaban.Is_GotNewSkill = true;
                PlayerPrefs.SetInt("Is_GotNewSkill", 1);
                PlayerPrefs.Save();

                GotSkill = true;
                // break keeps duplicate Got_Skill entries from granting more than one skill per
                // reward.
                break;
            }
        }

        if (!GotSkill)
        {
            sav.Prepare_Have++;
            Img_GottenReward.sprite = Reward_SpriteS[0];
            Img_GottenReward.SetNativeSize();
        }
        #endregion

        ToolBox.DoSave("MainSave", sav);

        SoundManger.Instance.SE_Play(SE_GotItem);
    }

    #endregion
}
