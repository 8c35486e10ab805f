using UnityEngine;

/// <summary>
/// The game's settings and run flags. The player's switches (sound, event, guide) are kept in
/// PlayerPrefs across restarts; the rest lives for one run.
/// </summary>
public static class jUserDefine
{
	/// <summary>The data folder under Resources: "jp" or "en".</summary>
	public static string localeCode
	{
		get { return MonoSingleton<jUIManager>.inst.isJapanese() ? "jp" : "en"; }
	}

	#region Settings

	static bool getSetting(string key) { return PlayerPrefs.GetInt(key, 1) == 1; }
	static void setSetting(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

	public static bool isUsableSound_Bgm
	{
		get { return getSetting("Setting_Bgm"); }
		set { setSetting("Setting_Bgm", value); }
	}

	public static bool isUsableSound_Sfx
	{
		get { return getSetting("Setting_Sfx"); }
		set { setSetting("Setting_Sfx", value); }
	}

	/// <summary>Random sea events on or off.</summary>
	public static bool isUsableEvent
	{
		get { return getSetting("Setting_Event"); }
		set { setSetting("Setting_Event", value); }
	}

	/// <summary>Beginner guide on or off.</summary>
	public static bool isUsableGuide
	{
		get { return getSetting("Setting_Guide"); }
		set { setSetting("Setting_Guide", value); }
	}

	#endregion

	#region Run flags

	/// <summary>Touch to start was passed in this run.</summary>
	public static bool isShowLoading = false;
	/// <summary>1 day, 2 night.</summary>
	public static int backgroundIndex = 1;
	public static bool isGuestLogin = false;

	public static bool isPlayingEvent = false;
	public static bool isFeverTime = false;
	public static bool isFightingSeaMonser = false;
	public static bool isWatingArriveIsland = false;
	public static bool isNetworkDisconnected = false;
	/// <summary>The premium popup may still open in this run.</summary>
	public static bool isUsableSPM = true;

	public static bool showTutorial = false;
	public static int checkFishCount = 0;

	/// <summary>The pirate ship stake.</summary>
	public static long currentGambleBerry = 0;

	/// <summary>Ghost shop multipliers: sale price, treasure odds, extra material odds.</summary>
	public static float ghostShopItemValue_Fishery = 1.0f;
	public static float ghostShopItemValue_Treasure = 1.0f;
	public static int ghostShopItemValue_Material = 0;

	#endregion
}
