/*
 * Holds a static Instance set in Awake plus provider IDs, and routes Initialize, Is_AdReady,
 * AdShow and Is_AdShowing by the Using string ("Unity", "Yomob" or "Viidle"). The Unity branch
 * initializes Unity Ads with UnityAppID and TestMod, and checks and shows the UnitySceneID
 * placement, handing the result to AdM.AdCallBack. The Yomob and Viidle branches initialize and
 * show nothing and report false, and only the Viidle branch of AdShow prints a message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdProxy : MonoBehaviour
{
    public static AdProxy Instance;
    public Ad_Manager AdM;

    //For Build
    public string Using;
    public bool TestMod;

    [Header("Unity")]
    public string UnityAppID;
    public string UnitySceneID;

    [Header("Yomob")]
    public string YomobAppID;
    public string YomobSceneID;
    public string YomobChannelID;

    [Header("Viidle")]
    public string ViidleAppID;

    void Awake()
    {
        Instance = this;
    }

    public void Initialize()
    {
        switch(Using)
        {
            case "Unity":
                Advertisement.Initialize(UnityAppID, TestMod);
                break;

            case "Yomob":
                break;

            case "Viidle":
                break;
        }
    }
        
    /// <summary>
    /// Values of Using that match no case fall to default and yield false.
    /// </summary>
    public bool Is_AdReady()
    {
        switch(Using)
        {
            case "Unity":
                return Advertisement.IsReady(UnitySceneID);

            case "Yomob":
                return false;

			case "Viidle":
				return false;

            default:
                return false;
        }
    }

    public void AdShow()
    {
        switch(Using)
        {
            case "Unity":
                Advertisement.Show(UnitySceneID, new ShowOptions { resultCallback = AdM.AdCallBack });
                break;

            case "Yomob":
                break;

			case "Viidle":
				print("Showw");
				break;
            
        }
    }

    public bool Is_AdShowing()
    {
        return Using == "Unity" && Advertisement.isShowing;
    }

}
