/*
 * Runs a shelter interaction point that acts as a shop when Is_Fire is false and as a rest fire
 * when it is true. Start loads the localized Shop XML, then either prices and rolls up to three
 * unsold items or enables the fire visuals. The enter and exit triggers set
 * Player_Control.Event_Trigger, and Update uses that flag to send a Jump press to Shop or Rest.
 * Shopping and Resting are static, so every instance sees them. While either is open,
 * Collider4Player walls the player in, and choosing exit (slot 0) or Stand_Up releases them.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Event_System : MonoBehaviour
{
	public BoxCollider2D[] Collider4Player;
	public MeshRenderer Text;
	public SpriteRenderer SR;
	Transform My_Transform;
	Animator ANIME;
	
	public Animator Story_ANIME;
	public Animator Shop_ANIME;
	public Animator Shop_Trigger;
	public GameObject[] Event_Object;
	
	public SpriteRenderer Buroka_Fire; //火焰支援
	public SpriteRenderer Buroka_Shop; //奸商
	public SpriteRenderer DsSword; //傷害覆刃

	public bool Is_Fire;
	public bool Is_First;
	
	public static int Story_Progress;
	public int Press_Progress;
	
	public static bool Shopping;
	public static bool Resting;
	public int Shop_Int;
	
	public TextMesh Object_Text;
	public TextMesh Des_Text;
	public SpriteRenderer[] ANIME_Sprite;
	Sprite[] ItemSprite;
	public int ItemPrice;
	public bool[] Selled;
	public static int Selled_HowMuch;
	public float ItemPrice_Times = 1;
	public int Draw_Times;
	public Transform SelectIcon;
	
	public Transform[] SelectPointS;
	
	[Header("Localization")]
	public TextMesh[] TextS;
	public MeshRenderer[] MeshS;
	
	public int[] SellingItem = new int[] { 111, 222, 333 };
	XmlDocument doc = new XmlDocument();
	
	void Start()
	{
		My_Transform = transform;
		var xmlStr = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Shop").text;
		doc.LoadXml(xmlStr);
		
		FontManager.Instance.ChangeFont(TextS, MeshS);
		Object_Text.text = doc.SelectSingleNode("root").SelectSingleNode( Is_Fire ? "Memory" : "Shop").InnerText;
		
		if(!Is_Fire)
		{
			if(Level_Manager.Level == 10)
			{
				// Level 10 adds a flat 500 instead of the per-level step: with base B, level 3
				// costs B+200 and level 10 costs B+500.
				ItemPrice = int.Parse( doc.SelectSingleNode("root").SelectSingleNode("Item_Price").InnerText ) + 500;
			}
			else
			{
				ItemPrice = int.Parse( doc.SelectSingleNode("root").SelectSingleNode("Item_Price").InnerText ) + (  (Level_Manager.Level - 1) * 100);
			}
			Event_Object[1].SetActive(true);
			
			if(UnityEngine.Random.Range(0, 10) == 0)//<<現在隨機1/10機率>>
			{
				Buroka_Shop.enabled = true;
			}
			
			ItemSprite = Shop_Manager.Instance.Selling_Sprites;
			// Selled is a fresh array filled element by element, so marking items sold here does
			// not affect Level_Manager.Selled_Item until a purchase assigns this array to it.
			Selled = new bool[ItemSprite.Length];
			for(int i = 0; i < ItemSprite.Length; i++) //複製紀錄
			{
				Selled[i] = Level_Manager.Selled_Item[i];
			}
			// Draw_Times is the smaller of 3 and the count of unsold items. With 14 sprites and 12
			// sold, only 2 slots are drawn, which keeps enough distinct unsold candidates for the
			// reroll loops below.
			Draw_Times = ItemSprite.Length - Selled_HowMuch > 3 ? 3 : ItemSprite.Length - Selled_HowMuch;
			
			for(int i = 0; i < Draw_Times; i++)
			{
				// Rejection sampling rerolls until the index is unsold and differs from the slots
				// already drawn; slots past Draw_Times keep their initial SellingItem values.
				SellingItem[i] = UnityEngine.Random.Range(0, ItemSprite.Length);
				if(i == 0)
				{
					while(Selled[SellingItem[i]])
					{
						SellingItem[i] = UnityEngine.Random.Range(0, ItemSprite.Length);
					}
				}
				else if(i == 1)
				{
					while(SellingItem[i] == SellingItem[i - 1] || Selled[SellingItem[i]])
					{
						SellingItem[i] = UnityEngine.Random.Range(0, ItemSprite.Length);
					}
				}
				else if(i == 2)
				{
					while(SellingItem[i] == SellingItem[i - 1] || SellingItem[i] == SellingItem[i - 2] || Selled[SellingItem[i]])
					{
						SellingItem[i] = UnityEngine.Random.Range(0, ItemSprite.Length);
					}
				}
			}
			for(int i = 0; i < Draw_Times; i++)
			{
				ANIME_Sprite[i].sprite = ItemSprite[SellingItem[i]];
			}
		}
		else
		{
			Event_Object[0].SetActive(true);
		
			if(UnityEngine.Random.Range(0, 10) == 0)//<<現在隨機1/10機率>>
			{
				Buroka_Fire.enabled = true;
			}
			
			if(UnityEngine.Random.Range(0, 20) == 0)//<<現在隨機1/20機率>>
			{
				DsSword.enabled = true;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D COL)
	{
		if(COL.gameObject.CompareTag("Player"))
		{
			SR.enabled =true;
			Text.enabled = true;
			// This static flag is what lets a Jump press in Update open this event.
			Player_Control.Event_Trigger = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D COL)
	{
		if(COL.gameObject.CompareTag("Player"))
		{
			SR.enabled = false;
			Text.enabled = false;
			Player_Control.Event_Trigger = false;
		}
	}
	
	void Update()
	{
		if(Shopping || Resting)
		{
			Text.enabled = false;
		}
		
		if(CrossPlatformInputManager.GetButtonDown("Jump") && Player_Control.Event_Trigger)
		{
			// Copies this object's horizontal scale onto the player so the player faces the same
			// way as the event.
			Player_Control.PlayerTransform.localScale = new Vector3( My_Transform.localScale.x, Player_Control.PlayerTransform.localScale.y, 1f);
			if(Is_Fire)
			{
				Rest();
			}
			else
			{
				Shop();
			}
		}
		
		if(Shopping)
		{
			if(CrossPlatformInputManager.GetButtonDown("Left"))
			{
				// Shop_Int cycles through 0 to 3: 0 is exit, and 1 to 3 map to ANIME_Sprite and
				// SellingItem index Shop_Int-1. Pressing Left on 0 wraps to 3.
				Shop_Int = Shop_Int > 0 ? Shop_Int - 1 : 3;
				Shop_ANIME.SetInteger("Which", Shop_Int);
				PrintText();
				Shop_Manager.Instance.PlaySE_UISelect();
			}
			if(CrossPlatformInputManager.GetButtonDown("Right"))
			{
				Shop_Int = Shop_Int < 3 ? Shop_Int + 1 : 0;
				Shop_ANIME.SetInteger("Which", Shop_Int);
				PrintText();
				Shop_Manager.Instance.PlaySE_UISelect();
			}
		}
	}
	
	void Shop()
	{
		if(Shopping == false)
		{
			for(int i = 0; i < Collider4Player.Length; i++)
			{
				Collider4Player[i].enabled = true;
			}
			// Opening the shop always starts on slot 2, the middle item, which is SellingItem[1].
			Shop_ANIME.Play("Select_2");
			Shop_ANIME.SetInteger("Which", 2);
			Shop_Int = 2;
			PrintText();
			Shopping = true;
		}
		else
		{
			switch(Shop_Int)
			{
				case 0:
					Shop_ANIME.Play("Idle");
					Shopping = false;
					Text.enabled = true;
					for(int i = 0; i < Collider4Player.Length; i++)
					{
						Collider4Player[i].enabled = false;
					}
					Shop_Manager.Instance.PlaySE_UIEnter();
					break;
				default:
					// A slot can be bought only while its sprite is non-null, because a bought
					// slot's sprite is set to null, and only if the player has enough gems.
					if(ANIME_Sprite[Shop_Int - 1].sprite != null && Player_Status.Gem_Have >= ItemPrice)
					{
						Selled[ SellingItem[Shop_Int - 1] ] = true;
						// From here on, Level_Manager.Selled_Item refers to this array, so later
						// shops copy the updated sold flags in their own Start.
						Level_Manager.Selled_Item = Selled;
						ANIME_Sprite[Shop_Int - 1].sprite = null;
						Player_Status.Gem_Have -= ItemPrice;
						// The multiplier goes 1, then 1.8, 2.8, 3.8 and so on. With a base plus
						// level bonus of 300, the second item costs ceil(300*1.8)=540 and the
						// third costs 840.
						ItemPrice_Times = ItemPrice_Times > 1 ? ItemPrice_Times + 1 : ItemPrice_Times + 0.8f;
						ItemPrice = Mathf.CeilToInt( ( int.Parse( doc.SelectSingleNode("root").SelectSingleNode("Item_Price").InnerText ) + (Level_Manager.Level == 10 ? 500 : (Level_Manager.Level - 1) * 100) ) * ItemPrice_Times);
						ComponentGetter.HayUI.GemKoRe_Refresh();
						Des_Text.text = doc.SelectSingleNode("root").SelectSingleNode("SoldOut").InnerText;
						Shop_Trigger.SetTrigger("Buy");
						ComponentGetter.HayUI.ScreenLight_Refresh(false);
						
						// Only indices 5, 6, 8 and 12 apply an immediate effect here. Other items
						// act through Selled_Item elsewhere, as Gem_Bouncing does for index 2.
						if(SellingItem[Shop_Int - 1] == 5 ) //恢復生命上限
						{
							if(Player_Status.Player_HP_Max != Player_Status.Player_HP)
							{
								ToolBox.Plus_Something(0, Player_Status.Player_HP_Max - Player_Status.Player_HP);
							}
							Player_Status.Player_HP = Player_Status.Player_HP_Max;
							ComponentGetter.HayUI.HP_Refresh();
							
						}
						else if(SellingItem[Shop_Int - 1] == 6 ) //生命上限+2
						{
							Player_Status.Player_HP_Max += 2;
							ComponentGetter.HayUI.HP_Refresh();
						}
						else if(SellingItem[Shop_Int - 1] == 8 ) //射擊間隔-1
						{
							Player_Control.Bullet_Max = 2;
							Player_Control.Bullet_Count = 2;
							ComponentGetter.HayUI.AttackTime_Refresh();
						}
						else if(SellingItem[Shop_Int - 1] == 12 ) //減低業火的消耗
						{
							if(Player_Skill.Select_Skill != 4)
							{
								Player_Skill.SkillPow_Full -= 3;
								ComponentGetter.HayUI.Skill_Refresh();
							}
						}
                        
						ComponentGetter.PauseP.Necklace_Add( Shop_Manager.Instance.Selling_Sprites[ SellingItem[Shop_Int - 1] ] );

						// 898 marks the slot as bought; PrintText decides sold-out by the null
						// sprite.
						SellingItem[Shop_Int - 1] = 898;
						Selled_HowMuch += 1;
						Shop_Manager.Instance.PlaySE_Buy();
						
						// This is a per-instance flag, so the extra sound plays on the first
						// purchase at each shop.
						if(This_is_Firet_Time)
						{
							Shop_Manager.Instance.PlaySE_SacrificeTrigger();
							This_is_Firet_Time = false;
						}
					}
					break;
			}
		}
	}
	
	bool This_is_Firet_Time = true;

	void PrintText()
	{
		if(Shop_Int == 0)
		{
			Des_Text.text = doc.SelectSingleNode("root").SelectSingleNode("Exit").InnerText;
		}
		else if(ANIME_Sprite[Shop_Int - 1].sprite == null)
		{
			Des_Text.text = doc.SelectSingleNode("root").SelectSingleNode("SoldOut").InnerText;
		}
		else
		{
			// Name and description nodes are looked up by "a" plus the item index, so item 5 reads
			// node a5 under Item_Namae and under Item_Des.
			Des_Text.text = doc.SelectSingleNode("root").SelectSingleNode("Item_Namae").SelectSingleNode("a" + SellingItem[Shop_Int - 1]).InnerText + "  <color=white><size=30>" + ItemPrice + "S" + '\n' + doc.SelectSingleNode("root").SelectSingleNode("Item_Des").SelectSingleNode("a" + SellingItem[Shop_Int - 1]).InnerText + "</size></color>";
		}
		SelectPointSorting();
	}
    
    public void SelectPointSorting()
    {
		SelectIcon.localPosition = SelectPointS[Shop_Int].localPosition;
    }
	
	/// <summary>
	/// The first press heals 2 HP once per fire, guarded by Is_First, locks the player in and
	/// starts the story at Story_Progress. Each later press increments Press_Progress. When the
	/// story state carries the END tag, the press counts 2, 5 and 7 choose between continuing and
	/// standing up, and any other count stands up. Before END is reached, a press only advances
	/// with Next.
	/// </summary>
	void Rest()
	{
		if(Resting == false)
		{
			if(Is_First == false)
			{
				ComponentGetter.PC.HP_Change(2);
				ComponentGetter.HayUI.ScreenLight_Refresh(false);
				ToolBox.Plus_Something(0, 2);
				Is_First = true;
			}
			for(int i = 0; i < Collider4Player.Length; i++)
			{
				Collider4Player[i].enabled = true;
			}
			Player_Control.ANIME.Play("Rest");
			Story_ANIME.Play("Story_1_1");
			Story_ANIME.SetInteger("Progress", Story_Progress);
			Resting = true;
		}
		else
		{
			Press_Progress ++;
			if(Story_ANIME.GetCurrentAnimatorStateInfo(0).IsTag("END"))
			{
				switch(Press_Progress)
				{
					case 2:
						// With Story_Progress 2, press 2 continues because 2>1, and press 5 ends
						// the rest because 2>2 is false.
						if(Story_Progress > 1)
						{
							Story_ANIME.SetTrigger("Continue");
						}
						else
						{
							Story_ANIME.SetTrigger("Next");
							Stand_Up();
						}
						break;
					case 5:
						if(Story_Progress > 2)
						{
							Story_ANIME.SetTrigger("Continue");
						}
						else
						{
							Story_ANIME.SetTrigger("Next");
							Stand_Up();
						}
						break;
					case 7:
						if(Story_Progress > 3)
						{
							Story_ANIME.SetTrigger("Continue");
						}
						else
						{
							Story_ANIME.SetTrigger("Next");
							Stand_Up();
						}
						break;
					default:
						Story_ANIME.SetTrigger("Next");
						Stand_Up();
						break;
				}
			}
			else
			{
				Story_ANIME.SetTrigger("Next");
			}
		}
	}
	
	public void Stand_Up()
	{
		Player_Control.ANIME.Play("StandUp");
		Resting = false;
		Text.enabled = true;
		// Press_Progress is reset so the next rest counts presses from zero again.
		Press_Progress = 0;
		for(int i = 0; i < Collider4Player.Length; i++)
		{
			Collider4Player[i].enabled = false;
		}
	}
}
