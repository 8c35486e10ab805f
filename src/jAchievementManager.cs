/*
 * Tracks ten achievement categories of five tiers each, storing each category's tier and progress
 * in two int arrays that are saved with ES2. Progress arrives through addAchievementCount, which
 * adds to a stored count, or through setAchievementCount, which checks a total supplied by the
 * caller. When the current tier's request is reached, sendAchievement advances the tier, saves
 * both arrays, reports progress to Social for the Type_GPG login, and opens the share popup. The
 * Twitter and Facebook buttons reuse the title and icon name that showAchievementShare stores in
 * static fields. A finished post sets a static flag that makes closing the popup start fever time
 * instead of ending the event.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row read from the locale's AchievementData XML. request is the count a tier needs, and
/// key_Android is the id sent to Social.ReportProgress.
/// </summary>
public class AchievementData
{
	public int index = 0;
	public int tabIndex = 0;
	public string title = string.Empty;
	public string desc = string.Empty;
	public long request = 0;
	public string key_iOS = string.Empty;
	public string key_Android = string.Empty;
}

public class jAchievementManager : MonoSingleton<jAchievementManager> {
	
	/// <summary>
	/// The value of each category times five is the start of its block of five tiers in
	/// Data_Achievement. Its ten members match the length of the two state arrays.
	/// </summary>
	public enum AchieveType
	{
		AchieveType_Fish = 0,
		AchieveType_Material,
		AchieveType_SeaMonster,
		AchieveType_Treasure,
		AchieveType_Nature,
		AchieveType_Mystery,
		AchieveType_Pirate,
		AchieveType_Tuna,
		AchieveType_Quest,
		AchieveType_Berry,
	}
	
	List<AchievementData> Data_Achievement;

	public GameObject object_Achievement;
	public GameObject object_Achievement_Table;
	public GameObject object_Achievement_Share;
	public jAchievementItem[] object_AchievementItem;
	[HideInInspector]
	public int[] achievementState = new int[10];
	[HideInInspector]
	public int[] achievementCount = new int[10];
	
	AchievementData currentData;
	public UILabel label_Title;
	public UILabel label_Desc;
	public UISprite sprite_Icon;
	// share result
	static bool isAchievementShared = false;

	/// <summary>
	/// These are the ES2 keys for the two arrays. The load methods return early when a key has
	/// never been saved, so the zero-filled defaults stay in place.
	/// </summary>
	static string Achievement_State = "Achievement_State";
	static string Achievement_Count = "Achievement_Count";
	
	public void saveAchievementState()
	{
		Debug.LogError("Save Achievement");
		ES2.Save(achievementState, Achievement_State);
	}
	
	public void loadAchievementState()
	{
		Debug.LogError("Load Achievement");
		if(!ES2.Exists(Achievement_State)) return;
		
		achievementState = ES2.LoadArray<int>(Achievement_State);
	}
	
	public void saveAchievementCount()
	{
		ES2.Save(achievementCount, Achievement_Count);
	}
	
	public void loadAchievementCount()
	{
		if(!ES2.Exists(Achievement_Count)) return;
		
		achievementCount = ES2.LoadArray<int>(Achievement_Count);
	}
	
	public void addAchievementCount(int count, AchieveType type)
	{
		// A state above 4 means all five tiers of this category are cleared. Without this check,
		// the index below would reach into the next category's block.
		if(achievementState[(int)type] > 4)
		{
			return;
		}
		
		achievementCount[(int)type] += count;
		
		// For example, Material (1) at state 2 compares against Data_Achievement[2 + 5], the
		// request of row 7. The count is not reset after a tier is reached, so later tiers compare
		// against the same running total.
		if(achievementCount[(int)type] >= Data_Achievement[achievementState[(int)type] + ((int)type * 5)].request)
		{
			sendAchievement(achievementState[(int)type] + ((int)type * 5), type);
		}
		// save count
		else if(type != AchieveType.AchieveType_Fish)
		{
			// Fish progress is written only when a tier is reached, through sendAchievement. Every
			// other category is written on each increment.
			saveAchievementCount();
		}
	}
	
	/// <summary>
	/// The supplied total is only compared and never stored. At most one tier is granted per call,
	/// even if the total already passes several thresholds.
	/// </summary>
	public void setAchievementCount(long count, AchieveType type)
	{
		if(achievementState[(int)type] > 4)
		{
			return;
		}
		
		if(count < Data_Achievement[achievementState[(int)type] + ((int)type * 5)].request)
		{
			return;
		}
		
		sendAchievement(achievementState[(int)type] + ((int)type * 5), type);
	}
	
	/// <summary>
	/// Table row i is bound to Data_Achievement[i], so the rows must follow the data order of five
	/// tiers per category. Every progress method depends on this load having happened first.
	/// </summary>
	void Start()
	{
		if(Data_Achievement == null)
		{ 
			Data_Achievement = XmlParser.Read<AchievementData>(jUserDefine.localeCode + "/AchievementData", false, false);
		}
		
		for(int i = 0; i < object_AchievementItem.Length; i++)
		{
			object_AchievementItem[i].setData(Data_Achievement[i]);
		}
	}
	
	/// <summary>
	/// eventPlay pauses the main flow first. The share popup's close button later calls either
	/// eventEnd or startFeverTime. The tier is advanced and saved before the popup opens.
	/// </summary>
	void sendAchievement(int index, AchieveType type)
	{
		MonoSingleton<jMainManager>.inst.eventPlay();
		achievementState[(int)type] ++;
		
		saveAchievementState();
		saveAchievementCount();
		
		jParseManager.LoginType loginMethod = jParseManager.inst.getLoginType();
		if(loginMethod == jParseManager.LoginType.Type_GPG)
		{
			Social.ReportProgress(Data_Achievement[index].key_Android, 100, (bool success) => {
			});
		}

		// The icon number is the category value plus one. For example, Material (1) shows
		// achievement_icon2.
		showAchievementShare(Data_Achievement[index], (int)type + 1);
	}
	
	public void hideAchievement()
	{
		object_Achievement.SetActive(false);
		object_Achievement_Table.SetActive(false);
		object_Achievement_Share.SetActive(false);
	}
	
	public void showAchievementTable()
	{
		object_Achievement.SetActive(true);
		object_Achievement_Table.SetActive(true);
		object_Achievement_Share.SetActive(false);
		
		for (int i = 0; i < object_AchievementItem.Length; i++)
		{
			// Row i belongs to category i / 5 and tier i % 5. For example, row 7 is tier 2 of
			// Material and shows as cleared once that category's state reaches 3.
			if(i % 5 < achievementState[i / 5])
			{
				object_AchievementItem[i].setSuccessState(true);
			}
			else
			{
				object_AchievementItem[i].setSuccessState(false);
			}
		}
	}
	
	public void clickedButton_closeAchievementTable()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		hideAchievement();
	}
	
	#region Achievement Share
	public void showAchievementShare(AchievementData data, int index)
	{
		object_Achievement.SetActive(true);
		object_Achievement_Table.SetActive(false);
		object_Achievement_Share.SetActive(true);
		
		currentData = data;
		// The flag is reset here, so the share popup shows no post as finished until a handler
		// sets the flag again.
		isAchievementShared = false;
		
		sprite_Icon.spriteName = "achievement_icon" + index;
		label_Title.text = data.title;
		label_Desc.text = data.desc;
		
		MonoSingleton<jAudioManager>.inst.playSfx("achievement");
		
		// These values are kept in static fields for the share buttons. achieveName names both the
		// Resources sprite and the image file in the Facebook post.
		achieveName = sprite_Icon.spriteName;
		achieveTitle = data.title;
	}
	
	static string achieveName = string.Empty;
	static string achieveTitle = string.Empty;
	
	public void clickedButton_closeAchievementShare()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		hideAchievement();
		
		// After a finished post, closing the popup starts fever time. Without one, closing calls
		// eventEnd. Both paths close the eventPlay call made in sendAchievement.
		if(isAchievementShared == true)
		{
			MonoSingleton<jMainManager>.inst.startFeverTime();
		}
		else
		{
			MonoSingleton<jMainManager>.inst.eventEnd();
		}
	}
	
	public void clickedButton_Twitter()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		string tempString = string.Empty;
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			tempString = "大漁師時代で" + achieveTitle + "業績を共有します。" + "\nDownload▶▶https://play.google.com/store/apps/details?id=com.dalrovan.bigfisherman";
		}
		else
		{
			tempString = "Sharing " + achieveTitle + " achievement from Fishermans Adventure" + "\nDownload▶▶https://play.google.com/store/apps/details?id=com.dalrovan.bigfisherman";
		}
		
		// The sprite is loaded from the AchievementIcon folder under Resources, using the same
		// name the popup displays.
		Sprite resource = Resources.Load("AchievementIcon/" + achieveName, typeof(Sprite)) as Sprite;
		
		BecomeSNS.Instance.TwitterImageSend(tempString, resource);
	}
	
	public void clickedButton_Facebook()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			BecomeSNS.Instance.FacebookTextSend("https://play.google.com/store/apps/details?id=com.dalrovan.bigfisherman", "大漁師時代", "業績を達成！", "大漁師時代で" + achieveTitle + "業績を共有します。", "https://images.example/ImgServer/com.dalrovan.bigfisherman/AchievementIcon/" + achieveName + ".png");
		}
		else
		{
			BecomeSNS.Instance.FacebookTextSend("https://play.google.com/store/apps/details?id=com.dalrovan.bigfisherman", "Fishermans Adventure", "Achievement earned!", "Sharing " + achieveTitle + " achievement from Fishermans Adventure", "https://images.example/ImgServer/com.dalrovan.bigfisherman/AchievementIcon/" + achieveName + ".png");
		}
	}
	
	/// <summary>
	/// The handlers are attached only while this object is enabled. Their sole effect is to set
	/// isAchievementShared.
	/// </summary>
	void OnEnable()
	{
		BecomeSNS.FacebookPostFinished += facebookPostSuccess;
		BecomeSNS.TwitterPostFinished += twitterPostSuccess;
	}
	
	void OnDisable()
	{
		BecomeSNS.FacebookPostFinished -= facebookPostSuccess;
		BecomeSNS.TwitterPostFinished -= twitterPostSuccess;
	}
	
	void facebookPostSuccess()
	{
		isAchievementShared = true;
	}
	
	void twitterPostSuccess()
	{
		isAchievementShared = true;
	}
	#endregion
	
	#region ALL Share
	public static void sendFacebook()
	{
	}
	#endregion
}
