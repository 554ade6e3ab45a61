/*
 * Runs the pause screen through a singleton that is set in Awake. Pause stops game time and shows
 * the panel; while paused, Jump resumes and locks the player's controls until Jump is released, so
 * the press that resumes does not also jump. The screen also holds the music volume setting, saved
 * in PlayerPrefs, the icon of the equipped skill and a row of slots for the bought items.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PausePatten : MonoBehaviour
{
    public static PausePatten Instance;
    public static bool Is_Pausing;
    public static float BGM_Volume;

    public GameObject Patten_Pause;
    public Image SkillShow_Image;
    public Image[] Necklace;
    public AudioClip SE_Pause;

    public bool PlayerControlLocker;

    void Awake()
    {
        Instance = this;
        // Static fields outlive a scene load, so every scene starts unpaused.
        Is_Pausing = false;
        // Full volume until the player saves a setting.
        BGM_Volume = PlayerPrefs.GetFloat("BGM_Volume", 1);
    }

    void Update()
    {
        if (Is_Pausing && CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            Resume();
        }
    }

    public void Pause()
    {
        Time.timeScale = 0;
        Is_Pausing = true;
        Patten_Pause.SetActive(true);
        SoundManger.Instance.SE_Play(SE_Pause);
    }

    void Resume()
    {
        Time.timeScale = 1;
        Patten_Pause.SetActive(false);
        Is_Pausing = false;
        // Player_Control clears the lock when Jump is released.
        PlayerControlLocker = true;
    }

    public void BGM_VolumeChange(float Value)
    {
        BGM_Volume = Value;
        PlayerPrefs.SetFloat("BGM_Volume", BGM_Volume);
        PlayerPrefs.Save();
        SoundManger.Instance.AudioSource_BGM.volume = BGM_Volume;
    }

    public void SkillShow()
    {
        // Select_Skill 4 is the passive skill, so SkillShow_SpriteS needs at least five entries.
        SkillShow_Image.sprite = Player_Skill.Instance.SkillShow_SpriteS[Player_Skill.Select_Skill];
    }

    public void Necklace_Add(Sprite Item)
    {
        // The first empty slot takes the item; with every slot filled nothing changes.
        for (int a = 0; a < Necklace.Length; a++)
        {
            if (Necklace[a].sprite == null)
            {
                Necklace[a].sprite = Item;
                Necklace[a].enabled = true;
                return;
            }
        }
    }
}
