/*
 * Starts analytics plugin sessions tied to a user id stored on the device, and forwards buy and
 * retention events. Awake initialises the plugin, Start opens a session with the id, and pause
 * events end or restart the session.
 */
using UnityEngine;
using IgaworksUnityAOS;
using System;

public class FenrivikStats : MonoBehaviour
{
    public static string getUserId()
    {
        // A GUID is created once and saved at once, so later calls return the same string until
        // PlayerPrefs is cleared.
        string userId = PlayerPrefs.GetString("SYSTEM_GUID", string.Empty);
        if (userId.Length == 0)
        {
            userId = Guid.NewGuid().ToString();
            PlayerPrefs.SetString("SYSTEM_GUID", userId);
            PlayerPrefs.Save();
        }
        return userId;
    }

    void Awake()
    {
        IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.Common.startApplication();
    }

    void Start(){
	    		
        string app_key = "YOUR_APP_KEY";
        string hash_key = "YOUR_HASH_KEY";
        string userId = getUserId();
        
        IgaworksUnityPluginAOS.Common.startSession();
        IgaworksUnityPluginAOS.Common.setUserId(userId);
        IgaworksUnityPluginAOS.LiveOps.initialize();
	}
	
	void OnApplicationPause(bool pauseStatus) {
		// Going to the background ends the session; returning starts a new one without setting the
		// user id again.
		if (pauseStatus) {
			Debug.Log ("go to Background");
			IgaworksUnityPluginAOS.Common.endSession();
		} else {
			Debug.Log ("go to Foreground");
			IgaworksUnityPluginAOS.Common.startSession();
			IgaworksUnityPluginAOS.LiveOps.resume();
		}
	}
	
	public static void sendBuy(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.buy(name);
	}
	
	public static void sendBuy(string name, string param)
	{
		IgaworksUnityPluginAOS.Adbrix.buy(name, param);
	}

	public static void sendRetention(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.retention(name);
	}
	
	public static void sendRetention(string name, string param)
	{
		IgaworksUnityPluginAOS.Adbrix.retention(name, param);
	}
		
}
