/*
 * Drives the ending sequence. Each frame the camera eases back to (0, 0, -10), so the shake
 * methods only nudge it briefly. While the animator is in a state tagged Credit, holding the left
 * mouse button plays it five times faster. The other methods change time scale, music and the
 * player-death flag, and play explosion sounds.
 */
using UnityEngine;

public class End_Anime : MonoBehaviour
{
    public float Shock_Force;
    public float SmoothTime;

    public Transform CAMERA; 
    public Animator ANIME;
    /// <summary>
    /// SmoothDamp's velocity, rewritten every frame despite its name; it must stay a field so the
    /// easing carries across frames.
    /// </summary>
    private Vector3 V_Zero = Vector3.zero;

    [Header("SE")]
    public AudioClip[] SE_Explo;

    void Start()
    {
        Time.fixedDeltaTime = 0.04f;
    }

    void Update()
    {
        CAMERA.localPosition = Vector3.SmoothDamp(CAMERA.localPosition, new Vector3(0, 0, -10), ref V_Zero, SmoothTime);
        if(ANIME.GetCurrentAnimatorStateInfo(0).IsTag("Credit"))
        {
            if(Input.GetMouseButton(0))
            {
                ANIME.speed = 5;
                // The physics step is scaled along with the animator: 0.02 x 5 = 0.1 seconds.
                Time.fixedDeltaTime = 0.02f * 5;
            }
            else
            {
                ANIME.speed = 1;
                Time.fixedDeltaTime = 0.02f;
            }
        }
    }

    void CameraShock_Small()
    {
        float Random_X = Random.Range(-1f, 1f);
        float Random_Y = Random.Range(-1f, 1f);
        // Normalizing keeps only the direction, so the camera moves exactly Shock_Force, or three
        // times that for the big shake.
        Vector3 Vector = new Vector3(Random_X, Random_Y, 0).normalized;
        CAMERA.Translate(Vector * Shock_Force);
    }

    void CameraShock_Big()
    {
        float Random_X = Random.Range(-1.5f, 1.5f);
        float Random_Y = Random.Range(-1.5f, 1.5f);
        Vector3 Vector = new Vector3(Random_X, Random_Y, 0).normalized;
        CAMERA.Translate(Vector * Shock_Force * 3);
    }

    void TimeScale_Slow()
    {
        ANIME.speed = 0.6f;
        Time.timeScale = 0.6f;
        // Scales the current step, so the 0.04 set in Start becomes 0.024; TimeScale_Normal puts
        // it back at 0.02.
        Time.fixedDeltaTime *= 0.6f;
    }
    void TimeScale_Normal()
    {
        ANIME.speed = 1;
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
    }

    void StartCountScore()
    {
        Player_Control.Player_Die = true;
        SoundManger.Instance.BGM_FadeOut();
    }

    void Play_EarthquakeBGM()
    {
        SoundManger.Instance.BGM_Change(0);
    }

    void Play_EarthquakeBGMFadeOut()
    {
        SoundManger.Instance.BGM_FadeOut();
    }

    void Play_EndBGM()
    {
        SoundManger.Instance.AudioSource_BGM.clip = SoundManger.Instance.BgmDachi[1];
        SoundManger.Instance.AudioSource_BGM.volume = 1;
        SoundManger.Instance.AudioSource_BGM.Play();
    }

    void Play_Explo()
    {
        SoundManger.Instance.SE_Play(SE_Explo[Random.Range(0, SE_Explo.Length)]);
    }
}
