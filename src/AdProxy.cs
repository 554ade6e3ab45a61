/*
 * Holds a static Instance set in Awake plus provider IDs, and routes Initialize, Is_AdReady and
 * AdShow by the Using string ("Unity", "Yomob" or "Viidle"). In the shown branches nothing is
 * initialized or shown, readiness and showing always report false, and only the Viidle branch of
 * AdShow prints a message.
 */
using UnityEngine;
using UnityEngine.UI;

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
                break;

            case "Yomob":
                break;

            case "Viidle":
                break;
        }
    }
        
    /// <summary>
    /// Values of Using that match no case fall to default, so every input yields false.
    /// </summary>
    public bool Is_AdReady()
    {
        switch(Using)
        {
            case "Unity":
                return false;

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
        return false;
    }

}
