/*
 * Trigger zone that keeps Player_Control.MaKaSeTe set and IS_LAND_Static cleared while the player
 * is inside. If Is_Turn is false, it also pauses the background music on entry, saving the play
 * time, and resumes it on exit.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;

public class Trigger4Player : MonoBehaviour
{
    public bool Is_Turn;

    void OnTriggerEnter2D(Collider2D COL)
    {
        if (COL.gameObject.CompareTag("Player"))
        {
            Player_Control.MaKaSeTe = true;
            Player_Control.IS_LAND_Static = false;
            if (!Is_Turn)
            {
                // The play position is saved before fading so exit can resume from the same point.
                SoundManger.Instance.PlayBGM_PlayTime = SoundManger.Instance.AudioSource_BGM.time;
                SoundManger.Instance.BGM_FadeOut();
            }
        }

    }

    void OnTriggerStay2D(Collider2D COL)
    {
        if (COL.gameObject.CompareTag("Player"))
        {
            // This repeats each physics step, so the flags stay set even if other code changes
            // them while the player is inside.
            Player_Control.MaKaSeTe = true;
            Player_Control.IS_LAND_Static = false;
        }
    }

    void OnTriggerExit2D(Collider2D COL)
    {
        if (COL.gameObject.CompareTag("Player"))
        {
            Player_Control.MaKaSeTe = false;
            if (!Is_Turn)
            {
                // Levels 3 and 4 use clip 2; the others use clip 1. Playback resumes from the
                // saved time and then fades in.
                SoundManger.Instance.AudioSource_BGM.clip = SoundManger.Instance.BgmDachi[(Level_Manager.Level > 2 && Level_Manager.Level < 5) ? 2 : 1];

                SoundManger.Instance.AudioSource_BGM.time = SoundManger.Instance.PlayBGM_PlayTime;
                SoundManger.Instance.AudioSource_BGM.Play();
                SoundManger.Instance.BGM_FadeIn();
            }
        }
    }
}
