/*
 * Refreshes the HUD from static player state: health, bonus health, ammo, combo, gem count and
 * skill charge. Each refresher writes to Now_UI, one of three Status layouts, which starts as
 * Status_Down. Start runs every refresher once, puts the game in its start-shelter state with
 * player control off and loads localized text from the Other XML. The first Jump, Left or Right
 * press starts the stand-up intro. HintChange builds the level-clear banner from Level_Manager's
 * level and progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class UI_Manager : MonoBehaviour
{
    /// <summary>
    /// The widget references for one HUD layout.
    /// </summary>
    [System.Serializable]
    public struct Status
    {
        public Image HP_Image;
        public Text HP_Text, HP_Text_Inside;
        public Animator HP_Light;

        public Image HPBonus_Image;

        public Image AttackTime_Image;
        public Text AttackTime_Text, AttackTime_Text_Inside;
        public Animator AtttackTime_Light;
        public Text GemKoRe;

        public Image Combo_Image;
        
        public Image[] SkillFill;
        public Animator SkillText;
        public Image SkillCharge;
        public Animator SkillThunder_ANIME;
    }
    public Status Status_Down, Status_Right, Status_Up;
    [HideInInspector]
    public Status Now_UI;



    public Text Hint,Hint_RFR;
    public Animator ScreenLight;
    public Animator ANIME;
    public Animator Logo;
    public static bool is_Start, is_InTheStartShelter;

    [Header("Localization")]
    public Text[] TextS;

    private void Awake()
    {
        // Copies the struct, but its fields still refer to the same scene components as
        // Status_Down.
        Now_UI = Status_Down;
    }


    void Start()
    {
        HP_Refresh();
        HPBonus_Refresh();
        AttackTime_Refresh();
        GemKoRe_Refresh();
        SkillCharge_Refresh();
        is_Start = false;
        is_InTheStartShelter = true;
        Player_Control.ABLE = false;
        // Looks up the scene object named "Logo", replacing whatever was assigned in the
        // inspector.
        Logo = GameObject.Find("Logo").GetComponent<Animator>();
        Logo.SetBool("Is_Schi", Localization.Language.Equals("Schi"));

        string xmlstring = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Other").text;
        doc.LoadXml(xmlstring);
        FontManager.Instance.ChangeFont(TextS);

        Hint_RFR.text = doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("ReadyForRotate").InnerText;
    }


    XmlDocument doc = new XmlDocument();
    
    void Update()
    {       
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump") || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Left") || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Right"))
        {
            // Only the first press runs the intro, because is_Start stays true afterward.
            if (is_Start == false)
            {
                Player_Control.ANIME.Play("StandUp");
                Logo.SetTrigger("Start");
                is_Start = true;
            }                     
        }
    }

    public void HP_Refresh()
    {  
        Now_UI.HP_Text.text = Player_Status.Player_HP + "/" + Player_Status.Player_HP_Max;
        Now_UI.HP_Text_Inside.text = Now_UI.HP_Text.text;
        // Fill is current over max HP, so 30/120 gives 0.25.
        Now_UI.HP_Image.fillAmount = (float)Player_Status.Player_HP / (float)Player_Status.Player_HP_Max;
        // Health at or below zero calls End, which flags the player as dead.
        if (Player_Status.Player_HP <= 0)
        {
            End();
        }
    }

    public void HPBonus_Refresh()
    {
        // Each bonus point fills a quarter of the bar, so four points fill it.
        Now_UI.HPBonus_Image.fillAmount = 0.25f * Player_Status.Player_HPBonus;
    }

    public void Combo_Refresh()
    {
        // Eight combo hits fill the bar.
        Now_UI.Combo_Image.fillAmount = Player_ComboSystem.Combo_Count / 8f;
    }


    public void AttackTime_Refresh()
    {
        // At or above max ammo, the light animation restarts from its first frame on every
        // refresh.
        if (Player_Control.Bullet_Count >= Player_Control.Bullet_Max)
        {
            Now_UI.AtttackTime_Light.Play("UILight_AttackTime", 0, 0);
        }
        Now_UI.AttackTime_Text.text = "" + Player_Control.Bullet_Count;
        Now_UI.AttackTime_Text_Inside.text = Now_UI.AttackTime_Text.text;
        Now_UI.AttackTime_Image.fillAmount = (float)Player_Control.Bullet_Count / (float)Player_Control.Bullet_Max;
    }

    public void GemKoRe_Refresh()
    {
        // Pads the gem count to four digits by counting its extra digits; 42 gives Zero_Count 1
        // and shows "0042", while 0 shows "0000".
        int Zero_Count = 0;
        float Count_Int = Player_Status.Gem_Have;
        Now_UI.GemKoRe.text = "";
        for (; Count_Int * 0.1f >= 1; Count_Int = Count_Int * .1f)
            Zero_Count++;
        for (int i = 0; i < (3 - Zero_Count); i++)
            Now_UI.GemKoRe.text += "0";
        Now_UI.GemKoRe.text += Player_Status.Gem_Have;
    }

    public void ScreenLight_Refresh(bool Is_Hurt)
    {
        if (Is_Hurt)
            ScreenLight.Play("HurtLight",0,0);
        else
            ScreenLight.Play("ScreenLight",0,0);
    }

    public void Skill_Refresh()
    {
        // Skill 4 is passive: the first fill is full, the second is empty, and the text shows the
        // passive state.
        if (Player_Skill.Select_Skill == 4)
        {
            Now_UI.SkillFill[0].fillAmount = 1;
            Now_UI.SkillFill[1].fillAmount = 0;
            Now_UI.SkillText.SetBool("Passive",true);
            Now_UI.SkillText.SetTrigger("Set2Passive");        
        }
        else
        {
            Now_UI.SkillText.SetBool("Passive", false);
            Now_UI.SkillFill[0].fillAmount = (float)Player_Skill.SkillPow / (float)Player_Skill.SkillPow_Full;
            Now_UI.SkillFill[1].fillAmount = Now_UI.SkillFill[0].fillAmount;
            // At full charge the thunder and "Full" text turn on and the second fill is cleared.
            if (Player_Skill.SkillPow >= Player_Skill.SkillPow_Full)
            {
                Now_UI.SkillThunder_ANIME.SetBool("Switch", true);
                Now_UI.SkillText.SetBool("Full", true);
                Now_UI.SkillFill[1].fillAmount = 0;
            }
            else
            {
                Now_UI.SkillThunder_ANIME.SetBool("Switch", false);
                Now_UI.SkillText.SetBool("Full", false);
            }
        }
    }
    public void SkillCharge_Refresh()
    {        
        // The passive skill leaves the charge bar as it was.
        if (Player_Skill.Select_Skill == 4)        
            return;
        Now_UI.SkillCharge.fillAmount = ComponentGetter.PC.Skill_Trigger / ComponentGetter.PC.Skill_Trigger_Full;
    }

    public void HintChange()
    {
        // The cleared stage is derived from the next stage: level 2 with progress 1 gives "1-3
        // Clear, Next 2-1".
        int Warn_Level = Level_Manager.Level;
        int Warn_Level_2 = Level_Manager.Level;
        int Warn_Level_Probress = Level_Manager.Level_Progress_ARY - 1;
        int Warn_Level_Probress_2 = Level_Manager.Level_Progress_ARY;
        if (Warn_Level_Probress == 0)
        {
            Warn_Level--;
            Warn_Level_Probress = 3;
        }

        // Level 3 with progress 1 shows the cleared stage as 2-4.
        if (Level_Manager.Level == 3 && Level_Manager.Level_Progress_ARY == 1)
        {
            Warn_Level = 2;
            Warn_Level_Probress = 4;
        }

        // Level 5 shows a fixed 4-3 clear with the Warning line, level 2 with progress 4 shows 2-3
        // with the Warning line, and level 10 shows the endless-mode count.
        if (Level_Manager.Level == 5)
            Hint.text = ("" + 4 + "-" + 3 + " " + "<size=75>" + doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("Clear").InnerText + "</size>" + '\n' + "<size=140>" + doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("Warning").InnerText + "</size>" + '\n' + '\n' + '\n' + '\n');
        else if (Level_Manager.Level == 2 && Level_Manager.Level_Progress_ARY == 4)
            Hint.text = ("" + 2 + "-" + 3 + " " + "<size=75>" + doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("Clear").InnerText + "</size>" + '\n' + "<size=140>" + doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("Warning").InnerText + "</size>" + '\n' + '\n' + '\n' + '\n');
        else if (Level_Manager.Level == 10)
            Hint.text = (doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("Endless").InnerText + " - " + EndlessModeManager.EndlessMode_Level + '\n' + " " + "<size=75>" + doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("Clear").InnerText + "</size>" + '\n' + '\n' + '\n' + '\n');
        else
            Hint.text = ("" + Warn_Level + "-" + Warn_Level_Probress + " " + "<size=75>" + doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("Clear").InnerText + "</size>" + '\n' + "<size=75>" + doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("Next").InnerText + "</size> " + Warn_Level_2 + "-" + (Warn_Level_Probress_2) + '\n' + '\n' + '\n' + '\n');
    }

    public void End()
    {
        // Only sets the death flag.
        Player_Control.Player_Die = true;
    }

    public void Victory()
    {
        ScreenLight.SetTrigger("Victory");
    }
}
