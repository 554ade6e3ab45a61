/*
 * Awake resets every static counter and flag used by the shop, spawning, gems and shelters to a
 * fresh run. Update then publishes deltaTime and the player position as statics each frame for
 * other scripts to read. Update also turns completed stages into level progress.
 */
using UnityEngine;

public class Level_Manager : MonoBehaviour
{
	public static int Level_Progress;
	public static int Level_Direction;
    public static int Level_Direction_4Battle;
	public static int Level_Change;
	public int P;
	public int Dir;
	public int Change;
	public int Level_HowMuch;
	public static bool BossBattle;
	
	public static int Level_Progress_ARY = 1;
	public static int Level = 1;
	
	public int Sell_HowMuch;
	public static bool[] Selled_Item;
	
	public bool[] Selled_4Test;
	
	public int Level_Porgress4Test;
    
	public static float MinnaNoDeltaTime;
	public static Vector3 MinnaNoPlayerPosition;

	public GameObject Partical_GameClear;

    void Awake ()
    {
	    Application.targetFrameRate = 60;
	    
		Event_System.Story_Progress = 0;
		Event_System.Selled_HowMuch = 0;
		BossBattle = false;
		
		Level = 1;
		Level_Progress = 0;
		Level_Change = 0;
		Level_Direction = 0;
		Level_Direction_4Battle = 0;
		Level_Progress_ARY = 1;
		
		Spawn_Wall.Prev_Dir = 0;
		Spawn_Wall.Shelter_SpawnPos = 898;
		Spawn_Wall.Hajime = false;
		Spawn_Wall.Shelter_Ignore = false;
		
		Gem_Bouncing.SkillIng_Charge = false;
		Gem_Bouncing.SkillIng_Suck = false;
		
		// Sold flags are seeded from Selled_4Test, which needs at least Sell_HowMuch entries.
		// Selled_HowMuch then counts the true flags so shops draw fewer items when some are
		// pre-sold.
		Selled_Item = new bool[ Sell_HowMuch ];
		for(int i = 0; i < Sell_HowMuch; i++)
		{
			Selled_Item[i] = false;
		}
		
		for(int i = 0; i < Sell_HowMuch; i++) //複製紀錄
		{
			Selled_Item[i] = Selled_4Test[i];
		}
		
		Spawn_Enermy.DontRunOnFirstTime_Enermy = false;
		
		Level_EnterShelter.Is_First = true;
		
		for(int i = 0; i < Sell_HowMuch; i++)
		{
			Selled_4Test[i] = Selled_Item[i];
			if(Selled_4Test[i])
			{
				Event_System.Selled_HowMuch += 1;
			}
		}
		Event_System.Shopping = false;
		Event_System.Resting = false;
		Kaban_Chan.Bagging = false;
		SkillKaban.Skilling = false;
		
		MinnaNoDeltaTime = Time.deltaTime;
		
		if(PlayerPrefs.HasKey("GameClear"))
		{
			Partical_GameClear.SetActive(true);
		}
		
		// A fixed start position is used until Update first copies the real player position.
		MinnaNoPlayerPosition = new Vector3(-14, 27, 0);
		
		EndlessModeManager.EndlessMode_Level = 1;
		EndlessModeManager.EndlessMode_EnermyBuff = 0;
	}

	void Update()
	{
		MinnaNoDeltaTime = Time.deltaTime;
		MinnaNoPlayerPosition = Player_Control.PlayerTransform.position;
		Level_Porgress4Test = Level_Progress;
		// Finishing Level_HowMuch stages sets Level_Change to 2. Every third pass raises Level: at
		// Level 1, Level_Progress_ARY goes 2, 3, then 4, which gives Level 2 with ARY 1.
		if(Level_Progress >= Level_HowMuch)
		{
			Level_Change = 2;
			Level_Progress = 0;
			
			if(Level != 10)
			{
				Level_Progress_ARY++;

				// At Level 2, ARY reaching 4 returns early, so that level needs one more pass (ARY
				// 5) before it rises to 3. Level 10 never advances.
				if(Level == 2 && Level_Progress_ARY == 4) { return; }

				if(Level_Progress_ARY > 3)
				{
					Level++;
					Level_Progress_ARY = 1;
				}
			}
		}
	}
}
