/*
 * Holds the shop's sprite arrays and sound clips and exposes one method per sound effect through a
 * static Instance, which ScorePatten_SE4ANIME and Score_Counter check for null before use.
 */
using UnityEngine;

public class Shop_Manager : MonoBehaviour
{
    public static Shop_Manager Instance;

    public Sprite[] Selling_Sprites;        //凱斯商品的Sprite
    public Sprite[] Ug_Sprites;             //技能背面(被烏龜

    public AudioClip SE_UISelect;
    public AudioClip SE_UIChoose;
    public AudioClip SE_Buy;
    public AudioClip SE_SacrificeTrigger;

    void Awake()
    {
        // Set in Awake so the sound methods are reachable from other components' Start.
        Instance = this;
    }

    #region Se
    public void PlaySE_UISelect()
    {
        SoundManger.Instance.SE_Play(SE_UISelect);
    }
    public void PlaySE_UIEnter()
    {
        SoundManger.Instance.SE_Play(SE_UIChoose);
    }
    public void PlaySE_Buy()
    {
        SoundManger.Instance.SE_Play(SE_Buy);
    }
    public void PlaySE_SacrificeTrigger()
    {
        SoundManger.Instance.SE_Play(SE_SacrificeTrigger);
    }
    #endregion
}
