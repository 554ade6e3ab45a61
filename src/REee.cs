/*
 * Animation-driven helpers: Reeee loads scene index 2, Reeee_0 loads index 1 and resets
 * Level_Manager's player position and direction statics, and PlaySE_FinalExplo plays a sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class REee : MonoBehaviour
{
    [Header("SE")]
    public AudioClip SE_FinalExplo;

    private void Reeee()
    {
        SceneManager.LoadScene(2);
    }
    private void Reeee_0()
    {
        SceneManager.LoadScene(1);

        Level_Manager.MinnaNoPlayerPosition = new Vector3(-14, 27, 0);
        Level_Manager.Level_Direction = 0;
        Level_Manager.Level_Direction_4Battle = 0;
    }

    private void PlaySE_FinalExplo()
    {
        SoundManger.Instance.SE_Play(SE_FinalExplo);
    }
}
