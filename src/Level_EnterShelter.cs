/*
 * Moves the player to Spawn through a shelter door and swaps between the main and shelter cameras.
 * Entering plays the shelter BGM from its saved time; exiting saves that time and fades the music
 * out. A coroutine checks every 2 seconds and destroys the whole root object once the player is
 * more than 130 units away on either axis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level_EnterShelter : MonoBehaviour
{
	Transform My_Transform;
	public Transform Spawn;
	public bool Jump;
	public float Jump_Force;
	public GameObject Main_Camera;
	public GameObject Shelter_Camera;
	public GameObject Event;
	public bool Enter_or_Exit;
	public bool Is_Start;
	public static bool Is_First;

	void Start()
	{
		My_Transform = transform;
		Main_Camera = FindObjectOfType<Camera_Follow>().gameObject;
		StartCoroutine("Die");
	}
	
	void OnTriggerEnter2D(Collider2D COL)
	{
		if(Player_Control.Player_Die) { return; }

		if(COL.CompareTag("Player"))
		{
			Player_Control.PlayerTransform.position = Spawn.position;
			if(Enter_or_Exit)
			{
				Main_Camera.SetActive(false);
				Shelter_Camera.SetActive(true);
				Event.SetActive(true);
				// Entering sets the flag to Is_Start, and exiting sets its opposite.
				UI_Manager.is_InTheStartShelter = Is_Start ? true : false;
				SoundManger.Instance.AudioSource_BGM.clip = SoundManger.Instance.BgmDachi[0];
				SoundManger.Instance.AudioSource_BGM.time = SoundManger.Instance.ShelterBGM_PlayTime;
				SoundManger.Instance.AudioSource_BGM.Play();
				SoundManger.Instance.BGM_FadeIn();
			}
			else
			{
				Main_Camera.SetActive(true);
				Shelter_Camera.SetActive(false);
				Event.SetActive(false);
				UI_Manager.is_InTheStartShelter = Is_Start ? false : true;
				// Is_First is static and reset to true by Level_Manager.Awake, so the camera and
				// Camera_Follow are re-enabled only on the first exit of a run.
				if(Is_First)
				{
					Main_Camera.GetComponent<Camera>().enabled = true;
					ComponentGetter.CF.enabled = true; // 不知道那裡怪怪的 總之打開Camera_Follow才會正常運作
					Is_First = false;
				}
				if(Jump)
				{
					Player_Control.RIGID.velocity = new Vector3(0, Jump_Force, 0);
				}
				// The play time is saved before fading out, so the next entry resumes the shelter
				// music where it stopped.
				SoundManger.Instance.ShelterBGM_PlayTime = SoundManger.Instance.AudioSource_BGM.time;
				SoundManger.Instance.BGM_FadeOut();
			}
			ComponentGetter.HayUI.ScreenLight_Refresh(false);
		}
	}
	
	IEnumerator Die()
	{
		while(true)
		{
			// For example, a player 131 units to the right gets this shelter destroyed at the next
			// 2-second check.
			if( (Mathf.Abs(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 130 || Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) > 130))
			{
				Destroy(My_Transform.root.gameObject);
			}
			yield return new WaitForSeconds(2f);
		}
	}
}
