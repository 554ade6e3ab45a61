/*
 * Plays the UI select sound through Shop_Manager's instance when one exists, otherwise with this
 * component's own clip.
 */
using UnityEngine;

public class ScorePatten_SE4ANIME : MonoBehaviour
{
    public AudioClip SE_UISelect;

    private void PlaySE_UIFadeOut()
    {
        if (Shop_Manager.Instance != null)
        {
            Shop_Manager.Instance.PlaySE_UISelect();
        }
        else
        {
            SoundManger.Instance.SE_Play(SE_UISelect);
        }
    }
}
