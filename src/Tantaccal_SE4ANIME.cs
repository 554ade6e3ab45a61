/*
 * PlaySE_Start plays the SE_Start clip through SoundManger whenever it is invoked.
 */
using UnityEngine;

public class Tantaccal_SE4ANIME : MonoBehaviour
{

	public AudioClip SE_Start;

    private void PlaySE_Start()
	{
		SoundManger.Instance.SE_Play(SE_Start);
	}

}
