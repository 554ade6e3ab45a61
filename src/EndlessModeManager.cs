/*
 * Provides the endless-mode switch, which exists only after the game has been cleared: without the
 * GameClear key the object destroys itself in Awake. Otherwise it hides the ruins, loads the
 * localized Other XML, reads the saved flag and shows its state. While the player stands in the
 * trigger, Jump flips the static Is_EndlessMode, redraws the label and animations through
 * CheckSwitch and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System.Xml;

public class EndlessModeManager : MonoBehaviour
{
    public static EndlessModeManager Instance;
    public GameObject Ruins;
    public Animator ANIME;
    public Animator ANIME_SkillThunder;

    //textMeshRenderer
    public MeshRenderer Text_MR; 
    public TextMesh Text_T; 
    public SpriteRenderer SR;
    /// <summary>
    /// Static, so other code can read the mode without a reference; this class reads the saved
    /// value but never writes it back.
    /// </summary>
    public static bool Is_EndlessMode;
    public static int EndlessMode_Level;
    public static int EndlessMode_EnermyBuff;
    public bool Is_Enter; // 檔玩家有在邊間裡

    [Header("SE")]
    public AudioClip SE_SkillThunder;

    // text
    XmlDocument doc = new XmlDocument();

    void Awake()
    {
        if(!PlayerPrefs.HasKey("GameClear"))
        {
            Destroy(gameObject);
            // The return is needed because Destroy takes effect only at frame end, so the rest of
            // Awake would otherwise still run.
            return;
        }
        Ruins.SetActive(false);
        string xmlstring = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Other").text;
        doc.LoadXml(xmlstring);
        Instance = this;

        Is_EndlessMode = (PlayerPrefs.GetInt("Is_EndlessMode") == 1)? true : false;

        CheckSwitch();
    }

    void OnTriggerEnter2D(Collider2D COL)
    {
        if(COL.gameObject.CompareTag("Player"))
        {
            Text_MR.enabled = true;
            SR.enabled = true;
            Is_Enter = true;

            Player_Control.Event_Trigger = true;
        }
    }

    void OnTriggerExit2D(Collider2D COL)
    {
        if(COL.gameObject.CompareTag("Player"))
        {
            Text_MR.enabled = false;
            SR.enabled = false;
            Is_Enter = false;

            Player_Control.Event_Trigger = false;
        }
    }

    void Update()
    {
        if(!Is_Enter) { return; }

        if(CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            // Presses are ignored while the thunder animation plays or the game is paused, so
            // toggles cannot stack.
            if(ANIME_SkillThunder.GetCurrentAnimatorStateInfo(0).IsTag("Playing") || PausePatten.Is_Pausing) {return;}
            Is_EndlessMode = !Is_EndlessMode;
            CheckSwitch();
            if(Is_EndlessMode)
            {
                SoundManger.Instance.SE_Play(SE_SkillThunder);
            }
            else
            {
                SoundManger.Instance.SE_Play(PausePatten.Instance.SE_Pause);
            }
        }
    }

    void CheckSwitch()
    {
        // The label reads as the Shelter node's EndlessMode text, then " : ", then On or Off.
        // Turning the mode on restarts the Trigger clip and fires the thunder trigger, even when
        // Awake loads it as on, but only Update plays the sound.
        if(Is_EndlessMode)
        {
            Text_T.text = doc.SelectSingleNode("root").SelectSingleNode("Shelter").SelectSingleNode("EndlessMode").InnerText + " : " + doc.SelectSingleNode("root").SelectSingleNode("Shelter").SelectSingleNode("On").InnerText;
            ANIME.Play("Trigger", 0, 0f);
            ANIME_SkillThunder.SetTrigger("Trigger");
        }
        else
        {
            Text_T.text = doc.SelectSingleNode("root").SelectSingleNode("Shelter").SelectSingleNode("EndlessMode").InnerText + " : " + doc.SelectSingleNode("root").SelectSingleNode("Shelter").SelectSingleNode("Off").InnerText;
            ANIME.Play("Defual", 0, 0f);
        }
    }
}
