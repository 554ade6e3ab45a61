/*
 * Plays sound effects and fades background music in and out through a singleton that is set in
 * Awake. FadeIn and FadeOut are started by name so that each can stop the other, and ChangeBGM
 * chains them to swap the clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManger : MonoBehaviour
{
    public static SoundManger Instance;
    public AudioSource AudioSource_SE, AudioSource_BGM;
    public AudioClip[] BgmDachi;
    public float PlayBGM_PlayTime,ShelterBGM_PlayTime;

    private void Awake()
    {
        Instance = this;
    }

    public void SE_Play(AudioClip AC)
    {
        AudioSource_SE.PlayOneShot(AC);
    }

    public void BGM_FadeIn()
    {
        StartCoroutine("FadeIn");
    }

    public void BGM_FadeOut()
    {
        StartCoroutine("FadeOut");
    }

    public void BGM_Change(int Which)
    {
        // Which indexes BgmDachi.
        StartCoroutine(ChangeBGM(BgmDachi[Which]));
    }

    IEnumerator FadeIn()
    {
        StopCoroutine("FadeOut");
        AudioSource_BGM.Play();
        // Adds 0.02 for each wait of at least 0.01 seconds until the volume reaches
        // PausePatten.BGM_Volume; going from 0 to 1 takes 50 steps.
        while (AudioSource_BGM.volume < PausePatten.BGM_Volume)
        {
            AudioSource_BGM.volume += 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
        yield return null;
    }

    IEnumerator FadeOut()
    {
        StopCoroutine("FadeIn");
        while (AudioSource_BGM.volume > 0)
        {
            AudioSource_BGM.volume -= 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
        AudioSource_BGM.Pause();
        yield return null;
    }

    IEnumerator ChangeBGM(AudioClip Target_BGM)
    {
        StartCoroutine("FadeOut");
        // Waits until the music is nearly silent, then half a second more, before swapping the
        // clip, resetting the play position and fading back in.
        yield return new WaitUntil(() => AudioSource_BGM.volume < 0.02f);
        yield return new WaitForSeconds(0.5f);
        PlayBGM_PlayTime = 0;
        AudioSource_BGM.clip = Target_BGM;
        AudioSource_BGM.time = 0;
        StartCoroutine("FadeIn");
        yield return null;
    }

}
