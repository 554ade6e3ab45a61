/*
 * Holds static references to scene objects and object pools, so other scripts reach them through
 * ComponentGetter. Awake fills the four main references with FindObjectOfType and then starts
 * GetAllComponent, which finds each pool by its GameObject name and takes the ObjectPool
 * component. Scripts that read these fields before this Awake runs see null.
 */
using UnityEngine;
using System.Collections;

public class ComponentGetter : MonoBehaviour
{
    //场景里面的各个对象
    public static Player_Control PC;
    public static UI_Manager HayUI;
    public static Camera_Follow CF;
    public static PausePatten PauseP;

	//获取各种龙套对象池
	public static ObjectPool Pool_RunDust;
	public static ObjectPool Pool_JumpDust;
	public static ObjectPool Pool_PlayerShadow;
	public static ObjectPool Pool_EffectSlash;
	public static ObjectPool Pool_CH;
	public static ObjectPool Pool_Level;
	public static ObjectPool Pool_Platform;
    public static ObjectPool Pool_PlatformR;
    public static ObjectPool Pool_Ruins;
    public static ObjectPool Pool_RuinsR;
    public static ObjectPool Pool_Enermy;
    public static ObjectPool Pool_Light;
    public static ObjectPool Pool_Gem;
    public static ObjectPool Pool_DmgBall;
    public static ObjectPool Pool_BluExplo1;
    public static ObjectPool Pool_BluExplo2;
    public static ObjectPool Pool_Cropse;

	/// <summary>
	/// The array has 15 slots, and GetAllComponent fills indices 0 to 14 from Enermy_Dachi_Name, so
	/// that array needs at least 15 names.
	/// </summary>
	public static ObjectPool[] Pool_EnermyDachi = new ObjectPool[15];
	public string[] Enermy_Dachi_Name;


     void Awake() 
     {

        //获取角色
        PC = FindObjectOfType<Player_Control>();
        HayUI = FindObjectOfType<UI_Manager>();
        CF = FindObjectOfType<Camera_Follow>();
        PauseP = FindObjectOfType<PausePatten>();
        //获取龙套
        StartCoroutine("GetAllComponent");

     }


     /// <summary>
     /// Every lookup comes before the single yield, so the whole body runs inside the
     /// StartCoroutine call during Awake.
     /// </summary>
     IEnumerator GetAllComponent()
     {

        // Each Find needs an active object with exactly this name. If none exists, Find returns
        // null and GetComponent throws, which stops the assignments after it.
        Pool_Light = GameObject.Find("SwimmingPool_SunLight").GetComponent<ObjectPool>();
        Pool_Enermy = GameObject.Find("SwimmingPool_Enermy").GetComponent<ObjectPool>();
        Pool_Level = GameObject.Find("SwimmingPool_Backgorund").GetComponent<ObjectPool>();
        Pool_PlayerShadow = GameObject.Find("SwimmingPool_PlayerShadow").GetComponent<ObjectPool>();
        Pool_Platform = GameObject.Find("SwimmingPool_Platform").GetComponent<ObjectPool>();
        Pool_Ruins = GameObject.Find("SwimmingPool_Ruins").GetComponent<ObjectPool>();
        Pool_JumpDust = GameObject.Find("SwimmingPool_JumpDust").GetComponent<ObjectPool>();
        Pool_RunDust = GameObject.Find("SwimmingPool_RunDust").GetComponent<ObjectPool>();
        Pool_EffectSlash = GameObject.Find("SwimmingPool_EffectSlash").GetComponent<ObjectPool>();

		for(int a = 0; a <= 14; a ++)
		{
			// Entry a of Enermy_Dachi_Name selects the pool named SwimmingPool_Enermy_ followed by
			// that entry.
			Pool_EnermyDachi[a] = GameObject.Find("SwimmingPool_Enermy_" + Enermy_Dachi_Name[a]).GetComponent<ObjectPool>();
		}

		Pool_DmgBall = GameObject.Find("SwimmingPool_DmgBall").GetComponent<ObjectPool>();
		Pool_Gem = GameObject.Find("SwimmingPool_Gem").GetComponent<ObjectPool>();
		Pool_BluExplo1 = GameObject.Find("SwimmingPool_BlueExplo1").GetComponent<ObjectPool>();
		Pool_BluExplo2 = GameObject.Find("SwimmingPool_BlueExplo2").GetComponent<ObjectPool>();
		Pool_Cropse = GameObject.Find("SwimmingPool_Cropse").GetComponent<ObjectPool>();
		Pool_PlatformR = GameObject.Find("SwimmingPool_Platform_R").GetComponent<ObjectPool>();
		Pool_RuinsR = GameObject.Find("SwimmingPool_Ruins_R").GetComponent<ObjectPool>();
		Pool_CH = GameObject.Find("SwimmingPool_CropseHit").GetComponent<ObjectPool>();

        yield return null;
     }

}
