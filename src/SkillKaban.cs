/*
 * Runs a skill-selection station the player can stand in: entering its trigger shows a sign, Jump
 * opens a browsing panel, Left and Right cycle through skills, and a second Jump equips the
 * browsed skill if it is learned. All labels come from a per-language XML file that is loaded in
 * Start. Confirming a skill writes the choice and its charge cost into Player_Skill, saves the
 * choice to PlayerPrefs and refreshes the pause screen and the HUD. The static flags let other
 * code see whether the panel is open and whether a new skill is waiting to be viewed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class SkillKaban : MonoBehaviour
{

    public Animator ANIME;
    public SpriteRenderer SR,SR_CartonBox;
    public MeshRenderer Text;
    public TextMesh Text_text;
    /// <summary>
    /// Static, so the values are shared by every station: Skilling stays true while the panel is
    /// open, and Is_GotNewSkill keeps the sign visible until the panel is opened once.
    /// </summary>
    public static bool Skilling, Is_GotNewSkill;
    public bool TriggerED;
    /// <summary>
    /// Index of the browsed skill; it indexes Skill_SpriteS, SkillTrigger_Offset,
    /// SkillTrigger_Scale, SelectPointS and the a{n} nodes of the XML.
    /// </summary>
    public int Select_Int;
    /// <summary>
    /// The skill that was equipped when the panel opened, so confirming can tell whether the choice
    /// changed.
    /// </summary>
    private int Skill_Prev;

    public BoxCollider2D[] Collider4Player;
    public SpriteRenderer Skill_Sprite;
    public TextMesh Text_Title,Skill_Namae,Skill_Des;
    private Transform SkillTrigger_Transform;
    public SpriteRenderer SkillTrigger_Sprite;
    public Animator SkillTrigger_ANIME;
    public Color Skill_LockColor;
    public Vector2[] SkillTrigger_Offset,SkillTrigger_Scale;
    public Transform SelectIcon;
    public Transform[] SelectPointS;

    [Header("Localization")]
    public TextMesh[] TextS;
    public MeshRenderer[] MeshS;

    private void Start()
    {
        // Integer Random.Range excludes the upper bound, so this picks from 0 to 4 and shows the
        // box one time in five.
        if (Random.Range(0,5) == 0)
            SR_CartonBox.enabled = true;

        Is_GotNewSkill = PlayerPrefs.GetInt("Is_GotNewSkill") == 1 ? true : false;
        // With no "First" key stored, this is treated as the first launch, so the new-skill sign
        // is turned on and saved; 621 only marks that the key exists.
        if (!PlayerPrefs.HasKey("First"))
        {
            Is_GotNewSkill = true;
            PlayerPrefs.SetInt("Is_GotNewSkill", 1);
            PlayerPrefs.SetInt("First", 621);
        }

        SkillTrigger_Transform = SkillTrigger_Sprite.gameObject.transform;

        // The file must hold a root element with the NewSkill, Skill, SkillSelect, Skill_Namae,
        // Skill_Des, Skill_Charge, Charge, Passive and Locked nodes used in this class.
        string xmlstring = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Skill").text;
        doc.LoadXml(xmlstring);

        if (Is_GotNewSkill)
        {
            SR.enabled = true;
            Text.enabled = true;

            Text_text.text = doc.SelectSingleNode("root").SelectSingleNode("NewSkill").InnerText;
        }
        else
        {
            Text_text.text = doc.SelectSingleNode("root").SelectSingleNode("Skill").InnerText;
        }

        FontManager.Instance.ChangeFont(TextS, MeshS);

        Text_Title.text = doc.SelectSingleNode("root").SelectSingleNode("SkillSelect").InnerText;
    }

    /// <summary>
    /// Created by its field initializer, so it already exists when Start loads into it.
    /// </summary>
    XmlDocument doc = new XmlDocument();
    private void OnTriggerEnter2D(Collider2D COL)
    {
        if (COL.gameObject.CompareTag("Player"))
        {
            SR.enabled = true;
            Text.enabled = true;
            Player_Control.Event_Trigger = true;
            TriggerED = true;
        }
    }

    private void OnTriggerExit2D(Collider2D COL)
    {
        if (COL.gameObject.CompareTag("Player"))
        {
            // While a new skill is still unviewed, the sign stays visible after the player leaves.
            if (!Is_GotNewSkill)
            {
                SR.enabled = false;
                Text.enabled = false;
            }
            Player_Control.Event_Trigger = false;
            TriggerED = false;
        }
    }

    private void Update()
    {

        // No input is read unless the player is inside the trigger.
        if (!TriggerED)        
            return;

        if (Skilling)
            Text.enabled = false;

        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump")) //這之後為 觸發技能 的行為
        {
            // The first Jump opens the panel, browsing from the equipped skill, and clears the
            // new-skill flag and its saved key.
            if (Player_Control.Event_Trigger && !Skilling) //若有觸發
            {
                for (int i = 0; i < Collider4Player.Length; i++)
                    Collider4Player[i].enabled = true;
                Select_Int = Player_Skill.Select_Skill;
                ANIME.SetTrigger("Trigger");
                // PrintText runs before Skilling is set, so on opening it takes the coroutine path
                // to set Switch.
                PrintText();

                Skilling = true;
                Skill_Prev = Player_Skill.Select_Skill;
                Is_GotNewSkill = false;
                PlayerPrefs.DeleteKey("Is_GotNewSkill");
            }
            else if(Skilling)
            { 

                // Jump on a locked entry does nothing and the panel stays open; for example, with
                // Learn_HowMuch 2, index 3 returns here.
                if (Select_Int > Player_Skill.Learn_HowMuch)
                    return;

                for (int i = 0; i < Collider4Player.Length; i++)
                    Collider4Player[i].enabled = false;
                Skilling = false;
                ANIME.SetTrigger("Exit");
                Text.enabled = true;
                Player_Skill.Select_Skill = Select_Int;

                // The charge cost is read from Skill_Charge/a{n}; if Selled_Item[12] is set it
                // drops by 3, so 10 becomes 7.
                Player_Skill.SkillPow_Full = int.Parse(doc.SelectSingleNode("root").SelectSingleNode("Skill_Charge").SelectSingleNode("a" + Select_Int).InnerText);
                if (Level_Manager.Selled_Item[12])  
                {
                    Player_Skill.SkillPow_Full -= 3;
                }


                // The thunder animation and charge sound play only when the equipped skill
                // actually changes.
                if (Skill_Prev != Player_Skill.Select_Skill)
                {
                    Player_Skill.Instance.SkillThunder_ANIME.SetTrigger("Trigger");
                    Player_Skill.Instance.PlaySE_SkillCharge();
                }

                Player_Control.ANIME.SetInteger("Skill", Player_Skill.Select_Skill);
                PlayerPrefs.SetInt("Select_Skill", Player_Skill.Select_Skill);

                PausePatten.Instance.SkillShow(); //讓新技能顯示
                ComponentGetter.HayUI.Skill_Refresh();
            }
        }

        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Left") && Skilling)
        {
            // Wraps around: Left from index 0 goes to the last entry of Skill_SpriteS.
            if (Select_Int > 0)
                Select_Int--;
            else
                Select_Int = Player_Skill.Skill_SpriteS.Length - 1;
            PrintText();
            ANIME.Play("Left", 0, 0);
        }

        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Right") && Skilling)
        {
            // Wraps around: Right from the last entry returns to index 0.
            if (Select_Int < Player_Skill.Skill_SpriteS.Length - 1)
                Select_Int++;
            else
                Select_Int = 0;
            PrintText();
            ANIME.Play("Right", 0, 0);
        }
    }

    private void PrintText()
    {
        Skill_Sprite.sprite = Player_Skill.Skill_SpriteS[Select_Int];
        SkillTrigger_Transform.localPosition = new Vector3(SkillTrigger_Offset[Select_Int].x, SkillTrigger_Offset[Select_Int].y, 5.4f);
        SkillTrigger_Transform.localScale = new Vector3(SkillTrigger_Scale[Select_Int].x, SkillTrigger_Scale[Select_Int].y, 1);
        // Index 4 shows the Passive label where the other skills show their charge cost, matching
        // how UI_Manager treats skill 4.
        Skill_Namae.text = doc.SelectSingleNode("root").SelectSingleNode("Skill_Namae").SelectSingleNode("a" + Select_Int).InnerText + " " 
            + (Select_Int == 4? "<size=30><color=white>" + doc.SelectSingleNode("root").SelectSingleNode("Passive").InnerText + "</color></size>" 
                :"<size=30><color=white>" + doc.SelectSingleNode("root").SelectSingleNode("Charge").InnerText + " : " + doc.SelectSingleNode("root").SelectSingleNode("Skill_Charge").SelectSingleNode("a" + Select_Int).InnerText + "</color></size>");
        // Locked entries show the Locked text and a sprite tinted with Skill_LockColor.
        Skill_Des.text = Select_Int<=Player_Skill.Learn_HowMuch? doc.SelectSingleNode("root").SelectSingleNode("Skill_Des").SelectSingleNode("a" + Select_Int).InnerText : doc.SelectSingleNode("root").SelectSingleNode("Locked").InnerText;

        Skill_Sprite.color = (Select_Int <= Player_Skill.Learn_HowMuch ? Color.white : Skill_LockColor);
        // Switch is true when the browsed entry is the equipped skill.
        if (Skilling)
            SkillTrigger_ANIME.SetBool("Switch", Select_Int == Player_Skill.Select_Skill);
        else
            StartCoroutine("PlayTriggerANIME");
        SelectPointSorting();
        Shop_Manager.Instance.PlaySE_UISelect();
    }

    IEnumerator PlayTriggerANIME()
    {
        // Waits for the end of the frame before setting Switch.
        yield return new WaitForEndOfFrame();
        SkillTrigger_ANIME.SetBool("Switch", Select_Int == Player_Skill.Select_Skill);
        yield return null;
    }

    public void SelectPointSorting()
    {
        // Moves the selection icon onto the marker for the browsed index.
        SelectIcon.localPosition = SelectPointS[Select_Int].localPosition;
    }
}
