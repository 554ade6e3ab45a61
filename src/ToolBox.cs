/*
 * Provides static helpers: JSON saves kept in PlayerPrefs, conversion between DateTime and an
 * hour-level DailyTime, and a floating "+N" pickup popup. Awake copies the inspector fields into
 * static fields, so the popup only works after an instance has woken.
 */
using UnityEngine;

public class ToolBox : MonoBehaviour {
    /// <summary>
    /// 這是個工具箱
    /// 裡面有一堆方便的物品：存檔、讀檔、時間分割器、空血紀錄生成器
    /// </summary>

    public GameObject Plus_GameObject_4input;
    public static GameObject Plus_GameObject;
    public SpriteRenderer SR_4input;
    public static SpriteRenderer SR;
    public TextMesh Textt_4input;
    public static TextMesh Textt;
    public Sprite[] Sprites_4input;
    public static Sprite[] Sprites;

    [Header("SE")]
    public AudioClip SE_Heal4input;
    public static AudioClip SE_Heal;

    /// <summary>
    /// Stores the save as JSON under the key Namae and flushes PlayerPrefs to disk.
    /// </summary>
    public static void DoSave(string Namae,GameSave sav)
    {
        PlayerPrefs.SetString(Namae, JsonUtility.ToJson(sav));
        PlayerPrefs.Save();
    }

    public static GameSave DoLoad(string Namae)
    {
        GameSave game_save = new GameSave();
        // Overwrites a fresh GameSave, so any field missing from the stored JSON keeps its
        // default, such as ExpFull 500.
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(Namae), game_save);
        return game_save;
    }


    /// <summary>
    /// Keeps only year to hour, so 14:37 is written back by WriteDateTime as 14:00.
    /// </summary>
    public static DailyTime WriteDailyTime(System.DateTime DT)
    {
        return new DailyTime()
        {
            Year = DT.Year,
            Month = DT.Month,
            Day = DT.Day,
            Hour = DT.Hour
        };
    }

    public static System.DateTime WriteDateTime(DailyTime DT)
    {
        return new System.DateTime(DT.Year, DT.Month, DT.Day, DT.Hour, 0, 0);
    }

    private void Awake()
    {
        Plus_GameObject = Plus_GameObject_4input;
        SR = SR_4input;
        Textt = Textt_4input;
        Sprites = Sprites_4input;
        SE_Heal = SE_Heal4input;
    }

    public static void Plus_Something(int Plus_What,int How_Much)
    {
        // Sets the shared sprite and text before cloning the template; How_Much 5 shows "+5".
        SR.sprite = Sprites[Plus_What];
        Textt.text = "+" + How_Much;
        GameObject TBA = Instantiate(Plus_GameObject, Level_Manager.MinnaNoPlayerPosition, Quaternion.identity);
        // Inside the start shelter the popup is left unparented.
        if (!UI_Manager.is_InTheStartShelter)
            TBA.transform.SetParent(ComponentGetter.CF.gameObject.transform);
        SoundManger.Instance.SE_Play(SE_Heal);
    }
}
