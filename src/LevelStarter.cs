/*
 * Starts the level when the player reaches this trigger. It copies a non-empty QuickSave into
 * MainSave, starts the score timer and the battle BGM, and shows a localized hint read from the
 * Other XML that Start loads. It then stores the endless-mode flag in PlayerPrefs and destroys
 * both the start shelter and itself, so it fires once.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class LevelStarter : MonoBehaviour
{
	public Animator Canvas_ANIME;
	public Score_Counter SC;
	public GameObject Start_Shelter;
	public Text LevelHint;
	
	[Header("Localization")]
	public Text[] TextS;
	XmlDocument doc = new XmlDocument();
	
	void Start()
	{
		var xmlStr = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Other").text;
		doc.LoadXml(xmlStr);
	}

	void OnTriggerEnter2D(Collider2D COL)
	{
		if(COL.gameObject.tag == "Player")
		{
	        if (PlayerPrefs.GetString("QuickSave") != string.Empty)
	        {
	            GameSave gameSave = ToolBox.DoLoad("QuickSave");
	            ToolBox.DoSave("MainSave", gameSave);
	        }
	
			Canvas_ANIME.Play("LevelStart");
			SC.Start_CountTime = true;
			SoundManger.Instance.AudioSource_BGM.time = 0;
			SoundManger.Instance.AudioSource_BGM.volume = PausePatten.BGM_Volume;
			SoundManger.Instance.AudioSource_BGM.clip = SoundManger.Instance.BgmDachi[1];
			SoundManger.Instance.AudioSource_BGM.Play();
			if(EndlessModeManager.Is_EndlessMode)
			{
				LevelHint.text = doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("StartEndless").InnerText;
				// Endless mode jumps straight to Level 10, which Level_Manager never advances past
				// and Event_System prices with a flat +500.
				Level_Manager.Level = 10;
			}
			else
			{
				// The braces in the XML text are turned into angle brackets so the UI Text
				// receives rich-text tags.
				LevelHint.text = doc.SelectSingleNode("root").SelectSingleNode("LevelChange").SelectSingleNode("StartNormal").InnerText.Replace('{', '<').Replace('}', '>');
			}
		
			PlayerPrefs.SetInt("Is_EndlessMode", EndlessModeManager.Is_EndlessMode ? 1 : 0);
			
			Destroy(Start_Shelter);
			Destroy(gameObject);
		}
	}
}
