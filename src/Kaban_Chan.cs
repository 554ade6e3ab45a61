/*
 * Runs an in-level shop. Start clears the quick save, loads localized shop text from XML and the
 * main save, then rolls three distinct item ids and saves. While the player is inside the trigger,
 * Jump opens the shop, or when it is open, closes it on slot 0 or buys the item in slot 1 to 3.
 * Left and Right cycle Bag_Int through 0 to 3 with wraparound. Buying spends Prepare_Have, raises
 * Cost, marks the id in Level_Manager.Selled_Item, applies stat changes for certain ids and writes
 * the quick save. A sold slot holds 898, which PrintText and LoadSprite treat as sold.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Xml;

public class Kaban_Chan : MonoBehaviour {

    public Animator ANIME;
    public BoxCollider2D[] Collider4Player;

    public MeshRenderer Text;
    public SpriteRenderer SR;
    public int Bag_Int;

    /// <summary>
    /// This flag is static, so every shop instance shares it, and Update uses it to hide the prompt
    /// while the shop is open.
    /// </summary>
    public static bool Bagging;
    public bool TriggerED;

    public TextMesh Text_Bag;
    public TextMesh Text_Name;
    public TextMesh Text_Des;
    public TextMesh Text_Prepare;
    public SpriteRenderer[] ANIME_Sprite;
    public Transform SelectIcon;
    public Transform[] SelectPointS;
    /// <summary>
    /// Cost is the price of the next purchase and rises by one after each buy, so three buys from
    /// the default cost 1, 2 and 3.
    /// </summary>
    public int Cost = 1;
    /// <summary>
    /// These are item ids per slot, which Draw_Item replaces in Start.
    /// </summary>
    public int[] SellingItem = new int[] { 333, 666, 999 };
    private XmlDocument doc = new XmlDocument();
    private GameSave sav = new GameSave();

	[Header("Localization")]
    public TextMesh[] TextS;
    public MeshRenderer[] MeshS;

    // Use this for initialization
    void Start()
    {

        // The quick save is cleared whenever a shop starts, and purchases here write it again.
        PlayerPrefs.DeleteKey("QuickSave");

        //读取表格
        string xmlstring = Resources.Load<TextAsset>("Xmls/" + Localization.Language + "/Shop").text;
        doc.LoadXml(xmlstring);

        // Without a stored MainSave, the default GameSave is kept.
        if(PlayerPrefs.GetString("MainSave") != string.Empty)
        {
            sav = ToolBox.DoLoad("MainSave");
        }

        Text_Prepare.text = "<color=#9AF7FFFF>x </color>" + sav.Prepare_Have;

        Draw_Item();

		FontManager.Instance.ChangeFont(TextS, MeshS);
        
        Text_Bag.text = doc.SelectSingleNode("root").SelectSingleNode("Bag").InnerText;

    }
  
    private void OnTriggerEnter2D(Collider2D COL)
    {
        // Entering shows the prompt and sets Player_Control.Event_Trigger, which Jump needs to
        // open the shop, and leaving undoes both.
        if(COL.gameObject.CompareTag("Player"))
        {
            SR.enabled = true;
            Text.enabled = true;
            Player_Control.Event_Trigger = true;
            TriggerED = true;
        }
    }

    private void OnTriggerExit2D(Collider2D COL)
    {
        if(COL.gameObject.CompareTag("Player"))
        {
            SR.enabled = false;
            Text.enabled = false;
            Player_Control.Event_Trigger = false;
            TriggerED = false;
        }
    }

    // Update is called once per frame
    void Update()
    {


        // All input handling is skipped unless the player is inside the trigger.
        if (!TriggerED)
            return;
        
        //Print text
        if(Bagging)
        {
            Text.enabled = false;
        }
        else
        {
            Text.enabled = true;
        }

        if(CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            //子啊背包外，并且玩家在门口，按下上
            if (Player_Control.Event_Trigger && !Bagging)
            {
                // Opening enables Collider4Player, starts on slot 2, and refreshes the currency
                // display and item text.
                for(int a = 0; a < Collider4Player.Length; a++)
                {
                    Collider4Player[a].enabled = true;
                }
                Bag_Int = 2;
                Bagging = true;
                ANIME.Play("Select_2");
                ANIME.SetInteger("Which", 2);
                Text_Prepare.text = "<color=#9AF7FFFF>x </color>" + sav.Prepare_Have;
                PrintText();
                Shop_Manager.Instance.PlaySE_UIEnter();
            }
            //如果已经在包包内部，直接关掉
            else if (Bagging)
            {
                //离开
                if (Bag_Int == 0)
                {
                    // Slot 0 is the exit, so it closes the shop, shows the prompt again and
                    // disables the player colliders.
                    ANIME.Play("Shelter_Idle");
                    Bagging = false;
                    Text.enabled = true;
                    for (int a = 0; a < Collider4Player.Length; a++)
                    {
                        Collider4Player[a].enabled = false;
                    }
                }
                //购买商品
                else if ((ANIME_Sprite[Bag_Int - 1].sprite != null) && (sav.Prepare_Have >= Cost))
                {
                    // A purchase needs a sprite still in the slot and Prepare_Have of at least
                    // Cost, and otherwise Jump does nothing. Prepare_Have 3 with Cost 2 leaves 1
                    // and raises Cost to 3.
                    sav.Prepare_Have -= Cost;
                    Text_Prepare.text = "<color=#9AF7FFFF>x </color>" + sav.Prepare_Have;

                    Cost++;
                    // Selled_Item is indexed by item id, so it needs an entry for every index of
                    // Selling_Sprites.
                    Level_Manager.Selled_Item[SellingItem[Bag_Int - 1]] = true;
                    ANIME_Sprite[Bag_Int - 1].sprite = null;
                    Text_Name.text = doc.SelectSingleNode("root").SelectSingleNode("SoldOut").InnerText;
                    Text_Des.text = string.Empty;

                    //刷新玩家页面的道具
                    ComponentGetter.HayUI.ScreenLight_Refresh(false);

                    //特殊道具
                    //血量瓶
                    if (SellingItem[Bag_Int - 1] == 6)
                    {
                        // Item id 6 raises maximum HP by 2 and refreshes the HP display.
                        Player_Status.Player_HP_Max += 2;
                        ComponentGetter.HayUI.HP_Refresh();
                    }
                    //枢机体
                    else if (SellingItem[Bag_Int - 1] == 8)
                    {
                        // Item id 8 sets both the bullet maximum and the current count to 2.
                        Player_Control.Bullet_Max = 2;
                        Player_Control.Bullet_Count = 2;
                        ComponentGetter.HayUI.AttackTime_Refresh();
                    }
                    else if (SellingItem[Bag_Int - 1] == 12 && Player_Skill.Select_Skill != 4)
                    {
                        // Item id 12 lowers SkillPow_Full by 3, except when Select_Skill is 4.
                        Player_Skill.SkillPow_Full -= 3;
                        ComponentGetter.HayUI.SkillCharge_Refresh();
                    }
                    //刷新暂停页面的项链
                    ComponentGetter.PauseP.Necklace_Add(Shop_Manager.Instance.Selling_Sprites[SellingItem[Bag_Int - 1]]);

                    // 898 is above 100, so PrintText shows this slot as sold out and LoadSprite
                    // leaves its sprite alone.
                    SellingItem[Bag_Int - 1] = 898;
                    Event_System.Selled_HowMuch++;
                    // LoadSprite only reassigns unsold slots, so the null sprite set above stays
                    // and blocks a second purchase.
                    LoadSprite();
                    // Progress goes to QuickSave, which the next shop's Start deletes.
                    ToolBox.DoSave("QuickSave", sav);
                    Shop_Manager.Instance.PlaySE_Buy();
                }
            }
        }

        //在包包界面的话，去看左右
        if (Bagging)
        {
            if (CrossPlatformInputManager.GetButtonDown("Left"))
            {
                //如果没到头
                if (Bag_Int > 0)
                {
                    // Left from 0 wraps to 3 and Right from 3 wraps to 0, giving four positions:
                    // the exit plus three items.
                    Bag_Int -= 1;
                }
                else
                {
                    Bag_Int = 3;
                }
                ANIME.SetInteger("Which", Bag_Int);
                
                PrintText();
                Shop_Manager.Instance.PlaySE_UISelect();
            }

            if (CrossPlatformInputManager.GetButtonDown("Right"))
            {
                //如果没到头
                if (Bag_Int < 3)
                {
                    Bag_Int += 1;
                }
                else
                {
                    Bag_Int = 0;
                }
                ANIME.SetInteger("Which", Bag_Int);
                PrintText();
                Shop_Manager.Instance.PlaySE_UISelect();
            }
        }
    }

    void PrintText()
    {
        // Slot 0 shows the exit text, and other slots index the arrays at Bag_Int - 1.
        if (Bag_Int == 0)
        {
            Text_Name.text = doc.SelectSingleNode("root").SelectSingleNode("Exit").InnerText;
        }
        else if((ANIME_Sprite[Bag_Int - 1].sprite == null) || SellingItem[Bag_Int - 1] > 100)
        {
            // A slot counts as sold when its sprite is null or its id is above 100.
            Text_Name.text = doc.SelectSingleNode("root").SelectSingleNode("SoldOut").InnerText;
            Text_Des.text = string.Empty;
        }
        else
        {
            //设置名字
            Text_Name.text = doc.SelectSingleNode("root").SelectSingleNode("Item_Namae").SelectSingleNode("a" + SellingItem[Bag_Int - 1]).InnerText + "  <size=30><color=white>"
                + doc.SelectSingleNode("root").SelectSingleNode("Cost").InnerText + " : " + Cost + "</color></size>";
            //设置文本
            Text_Des.text = doc.SelectSingleNode("root").SelectSingleNode("Item_Des").SelectSingleNode("a" + SellingItem[Bag_Int - 1]).InnerText;
        }
        
        // SelectIcon moves to the point for Bag_Int, so SelectPointS needs four entries.
        SelectPointSorting();
    }

    //抽取道具
    void Draw_Item()
    {
        //生成随机数
        for (int a = 0; a < 3; a++)
        {
            // Ids range from 0 to Selling_Sprites.Length - 1. Slot 0 rerolls only on 5, slot 1
            // also rerolls on slot 0's id, and slot 2 on either earlier id, so the three ids are
            // distinct and never 5.
            SellingItem[a] = Random.Range(0, Shop_Manager.Instance.Selling_Sprites.Length);
            
            if (a == 0)
            {
                while (SellingItem[0] == 5)
                {
                    SellingItem[a] = Random.Range(0, Shop_Manager.Instance.Selling_Sprites.Length);
                }
            }
            //检查 1 和 0 号道具是不是重复了，以及不是血瓶道具
            else if (a == 1)
            {
                while (SellingItem[a] == SellingItem[a - 1] || SellingItem[a] == 5)
                {
                    SellingItem[a] = Random.Range(0, Shop_Manager.Instance.Selling_Sprites.Length);
                }
            }
            //检查 2 和 1 和 0 号道具是不是重复了，以及不是血瓶道具
            else if (a == 2)
            {
                while ((SellingItem[a] == SellingItem[a - 1]) || (SellingItem[a] == SellingItem[a - 2]) || SellingItem[a] == 5)
                {
                    SellingItem[a] = Random.Range(0, Shop_Manager.Instance.Selling_Sprites.Length);
                }
            }
        }

        LoadSprite();

        // The loaded or default save is written back to MainSave right after the draw.
        ToolBox.DoSave("MainSave", sav);
    }

    //设置道具图标
    void LoadSprite()
    {
        for (int a = 0; a < 3; a++)
        {
            // Slots with ids of 100 or more keep whatever sprite they already have.
            if (SellingItem[a] < 100)
            {
                ANIME_Sprite[a].sprite = Shop_Manager.Instance.Selling_Sprites[SellingItem[a]];
            }
        }
    }

    public void SelectPointSorting()
    {
        SelectIcon.localPosition = SelectPointS[Bag_Int].localPosition;
    }
}
