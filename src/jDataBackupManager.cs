/*
 * Drives an in-game account panel that registers, logs in, logs out, backs up and restores player
 * progress against a remote server. The login flag, login id and last backup time are persisted
 * under ES2 keys and read back by getters that return empty strings while logged out. Each button
 * handler checks the panel's input fields, then starts a coroutine that posts a WWWForm, unescapes
 * the response text and hands it to a matching callback, which treats a "code" field of "Y" as
 * success. Restore runs in two requests: a successful login callback starts the data download, and
 * that callback writes each game system's values back. Backup serialises the same systems into
 * per-category JSON objects keyed by 1-based index strings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class jDataBackupManager : MonoBehaviour
{
	/// <summary>
	/// Panel roots. The show and close methods toggle them so that at most one of the register,
	/// backup or restore sub-panels is visible at a time.
	/// </summary>
	public GameObject object_DataBackup, object_Reg, object_Backup, object_Restore;
	/// <summary>
	/// Registration inputs. Both password fields must be filled and equal before any request is
	/// sent.
	/// </summary>
	public UIInput input_Reg_Id, input_Reg_Pw1, input_Reg_Pw2;
	public UILabel label_Backup_Id, label_Backup_LastTime;
	public UIInput input_Restore_Id, input_Restore_Pw;
	/// <summary>
	/// Base address. Each coroutine appends its own endpoint path to this string.
	/// </summary>
	private string serverUrl = "https://fisherman.example/becomeFisherman/";

	/// <summary>
	/// ES2 keys for the persisted session: login flag, login id and the last backup time as a
	/// server-formatted string.
	/// </summary>
	private static string DataBackup_Is_Login = "DataBackup_Is_Login";
    private static string DataBackup_LoginID = "DataBackup_LoginID";
    private static string DataBackup_LoginTime = "DataBackup_LoginTime";

	public delegate void BackupCallBack(string packet);

	void Start ()
	{
	}

	public void setLoginState(bool isLogIn)
	{
		ES2.Save(isLogIn, DataBackup_Is_Login);
	}

	/// <summary>
	/// Returns false when the key has never been saved, so a fresh install counts as logged out.
	/// </summary>
	public bool getLoginState()
	{
		if(ES2.Exists(DataBackup_Is_Login))
		{
			return ES2.Load<bool>(DataBackup_Is_Login);
		}
		else
			return false;
	}

	public void setLoginID(string loginID)
	{
		ES2.Save(loginID, DataBackup_LoginID);
	}

	/// <summary>
	/// Returns the saved id only while the login flag is true. Otherwise, or when no id was saved,
	/// it returns an empty string, and LogOutVerification and BackUpVerification then send that
	/// empty string as the id.
	/// </summary>
	public string getLoginID()
	{
		if(getLoginState())
		{
			if(ES2.Exists(DataBackup_LoginID))
			{
				return ES2.Load<string>(DataBackup_LoginID);
			}
			else
				return string.Empty;
		}
		else
			return string.Empty;
	}

	/// <summary>
	/// Checks only that the key exists and ignores the login flag, unlike getLoginTime.
	/// </summary>
	public bool existLoginTime()
	{
		if(ES2.Exists(DataBackup_LoginTime))
		{
			return true;
		}
		else
			return false;
	}

	public void setLoginTime(string time_)
	{
		ES2.Save(time_, DataBackup_LoginTime);
	}

	/// <summary>
	/// Uses the same gating as getLoginID: an empty string unless the player is logged in and a
	/// time was saved.
	/// </summary>
	public string getLoginTime()
	{
		if(getLoginState())
		{
			if(ES2.Exists(DataBackup_LoginTime))
			{
				return ES2.Load<string>(DataBackup_LoginTime);
			}
			else
				return string.Empty;
		}
		else
			return string.Empty;
	}

	/// <summary>
	/// After this deletion existLoginTime returns false, so showDataBackup shows its placeholder
	/// text instead of a time.
	/// </summary>
	public void removeLoginTime()
	{
		if(ES2.Exists(DataBackup_LoginTime))
		{
			ES2.Delete(DataBackup_LoginTime);
		}
	}
	
	/// <summary>
	/// Opens the panel in register mode when logged out, or in backup mode when logged in, filling
	/// the id and last-backup labels. regUserCallBack also invokes it by name after a delay.
	/// </summary>
	public void showDataBackup()
	{
		object_DataBackup.SetActive(true);
		object_Restore.SetActive(false);

		if(!getLoginState())
		{
			object_Reg.SetActive(true);
			object_Backup.SetActive(false);
		}
		else
		{
			object_Reg.SetActive(false);
			object_Backup.SetActive(true);
			label_Backup_Id.text = getLoginID();
			// Before the first backup no time key exists, so a fixed placeholder string fills the
			// label.
			if(existLoginTime())
			{
				label_Backup_LastTime.text = getLoginTime();
			}
			else
				label_Backup_LastTime.text = "없음";
		}
	}

	/// <summary>
	/// Shows only the restore sub-panel. clickedButton_Restore ignores taps while logged in, so
	/// this mode is meant for a logged-out player.
	/// </summary>
	public void showDataRestore()
	{
		object_DataBackup.SetActive(true);
		object_Reg.SetActive(false);
		object_Backup.SetActive(false);
		object_Restore.SetActive(true);
	}

	/// <summary>
	/// Hides every panel and clears all five input fields, so ids and passwords typed earlier are
	/// not shown the next time the panel opens.
	/// </summary>
	public void closeDataBackup()
	{
		object_DataBackup.SetActive(false);
		object_Reg.SetActive(false);
		object_Backup.SetActive(false);
		object_Restore.SetActive(false);

		input_Reg_Id.value = string.Empty;
		input_Reg_Pw1.value = string.Empty;
		input_Reg_Pw2.value = string.Empty;
		input_Restore_Id.value = string.Empty;
		input_Restore_Pw.value = string.Empty;
	}
	
	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		closeDataBackup();
	}

	/// <summary>
	/// Empty fields make the tap end silently. Mismatched passwords, or an id without both '@' and
	/// '.', show a 2-second popup. Only input that passes every check starts the request.
	/// </summary>
	public void clickedButton_Reg()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		if(input_Reg_Id.value.Length == 0)
			return;
		if(input_Reg_Pw1.value.Length == 0)
			return;
		if(input_Reg_Pw2.value.Length == 0)
			return;

		if(!input_Reg_Pw1.value.Equals(input_Reg_Pw2.value))
		{
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("패스워드가 일치하지 않습니다.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
			return;
		}

		// Both characters must be present anywhere in the id. For example, "a@b" fails the '.'
		// test and "user.mail" fails the '@' test.
		if(!input_Reg_Id.value.Contains("@") || !input_Reg_Id.value.Contains("."))
		{
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("아이디는 이메일 형식으로 입력해주세요.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
			return;
		}

		StartCoroutine(RegUserVerification());
	}

	/// <summary>
	/// Works only while logged in. Logout is confirmed through a select popup, and
	/// logoutPopupCallback starts the request.
	/// </summary>
	public void clickedButton_Logout()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		if(!getLoginState())
			return;

		MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("로그아웃 시 일부 데이터가 손실될 수 있습니다.\n기기변경이나 부득이한 앱 삭제 시에만 사용해주세요.", 0f, jSimplePopupManager.PopupType.PopupType_Select, logoutPopupCallback, string.Empty, null, string.Empty, "Cancel", "OK");
	}

	/// <summary>
	/// Ignores its parameter: any call starts the logout request.
	/// </summary>
	private void logoutPopupCallback(string param)
	{
		StartCoroutine(LogOutVerification());
	}

	/// <summary>
	/// Backup needs a logged-in session, because the form's id comes from getLoginID.
	/// </summary>
	public void clickedButton_Backup()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		if(!getLoginState())
			return;

		StartCoroutine(BackUpVerification());
	}

	/// <summary>
	/// Allowed only while logged out and with both restore fields filled. It starts with a login
	/// request, and the data download follows from loginCallBack.
	/// </summary>
	public void clickedButton_Restore()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		if(getLoginState())
			return;
		
		if(input_Restore_Id.value.Length == 0)
			return;
		if(input_Restore_Pw.value.Length == 0)
			return;

		StartCoroutine(LogInVerification());
	}

	 /// <summary>
	 /// Parses the registration reply. On "Y" it marks the session logged in with the typed id and
	 /// shows backup mode. Any other code shows the server's "desc" text in a popup.
	 /// </summary>
	 void regUserCallBack(string packet) 
	 {
		Debug.LogError("regUserCallBack : "+packet);
		
		JSONObject jsonResult = new JSONObject(packet);
		if( jsonResult == null )
		{
			Debug.LogError("Failed Result:" + packet);
			return;
		}

		string code = jsonResult.GetField("code").str;
		if(code.Equals("Y"))
		{
			// All sub-panels stay hidden for 0.4 s until the delayed showDataBackup re-enables the
			// backup view.
			object_Reg.SetActive(false);
			object_Backup.SetActive(false);
			object_Restore.SetActive(false);

			setLoginState(true);
			setLoginID(input_Reg_Id.value);
			Invoke("showDataBackup", 0.4f);
		}
		else
		{
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonResult.GetField("desc").str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
		}
	 }

	 /// <summary>
	 /// Posts the id, the first password field and the player's name. A transport error shows a
	 /// connection popup and ends without calling regUserCallBack.
	 /// </summary>
	 private IEnumerator RegUserVerification()
	 {
		 	WWWForm form = new WWWForm();
			form.AddField("id", input_Reg_Id.value);
		 	form.AddField("passwd", input_Reg_Pw1.value);
		 	form.AddField("nick", MonoSingleton<jUserData>.inst.getName());
		 	WWW www = new WWW(serverUrl + "user/excuteRegUser.ctv", form);
		 	yield return www;
		 	Debug.Log("www.error : " + www.error);

		 	if( www.error != null )
			{
				MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
				yield break;
			}
		 	// Regex.Unescape turns backslash escape sequences in the body into literal characters
		 	// before the text is parsed as JSON.
		 	string json = Regex.Unescape(www.text);
			regUserCallBack(json);
	 }
	
	/// <summary>
	/// On "Y" it clears the login flag, id and backup time, then erases local progress and resets
	/// the fish and material stores. The panel closes 1 s after the success popup appears.
	/// </summary>
	void logoutCallBack(string packet) 
	 {
		Debug.LogError("logoutCallBack : "+packet);
		
		JSONObject jsonResult = new JSONObject(packet);
		if( jsonResult == null )
		{
			Debug.LogError("Failed Result:" + packet);
			return;
		}

		string code = jsonResult.GetField("code").str;
		
		if(code.Equals("Y"))
		{
			setLoginState(false);
			setLoginID(string.Empty);
			removeLoginTime();

			// Deletes all PlayerPrefs and then the ES2 data under the persistent path, so the
			// session keys written just above are removed along with it.
			PlayerPrefs.DeleteAll();
			ES2.Delete( ES2FilenameData.GetPersistentPath() + "/" );

			jUserData_Fish.resetFish();
			jUserData_Material.resetMaterial();
			MonoSingleton<jStartManager>.inst.setButtonLogoutState();

			// Runs after the deletions, so whatever it stores is not removed by them.
			MonoSingleton<jUserData>.inst.setShownIntro(true);
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("로그아웃에 성공하였습니다.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
			Invoke("closeDataBackup", 1f);
		}
		else
		{
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonResult.GetField("desc").str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
		}
	 }
	 
	 /// <summary>
	 /// Sends only the id from getLoginID. RestoreVerification also starts this when the data
	 /// download fails, to end the session that loginCallBack opened.
	 /// </summary>
	 private IEnumerator LogOutVerification()
	 {
		 	WWWForm form = new WWWForm();
			form.AddField("id", getLoginID());
		 	WWW www = new WWW(serverUrl + "user/excuteLogoutUser.ctv", form);
		 	yield return www;
		 	Debug.Log("www.error : " + www.error);

		 if( www.error != null )
		 {
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
			yield break;
		 }

		 	string json = Regex.Unescape(www.text);
			logoutCallBack(json);
	 }
	
	 /// <summary>
	 /// On "Y" it saves the server's "data" string as the last backup time and shows it on the
	 /// label immediately. Both outcomes show the server's "desc" text.
	 /// </summary>
	 void backupCallBack(string packet) 
	 {
		Debug.LogError("backupCallBack : "+packet);
		
		JSONObject jsonResult = new JSONObject(packet);
		if( jsonResult == null )
		{
			Debug.LogError("Failed Result:" + packet);
			return;
		}

		string code = jsonResult.GetField("code").str;
		if(code.Equals("Y"))
		{
			setLoginTime(jsonResult.GetField("data").str);
			label_Backup_LastTime.text = getLoginTime();

			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonResult.GetField("desc").str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
		}
		else
		{
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonResult.GetField("desc").str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
		}
	 }

	 /// <summary>
	 /// Collects the whole game state into form fields. Each nested category becomes a JSON object
	 /// whose keys are 1-based index strings and whose values are stringified numbers; for example,
	 /// pet 1 at level 3 becomes "1":"3".
	 /// </summary>
	 private IEnumerator BackUpVerification()
	 {
			// Only the highest owned special fisherman index, 1-based, is sent, and 0 means none.
			// For example, owned flags [true,false,true] give 3, and restoreCallBack then unlocks
			// indices 1 through 3.
			int specialFisherman = 0;
			bool[] special_ = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
			for(int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
			{
				if(special_[i])
					specialFisherman = i + 1;
			}

			JSONObject jsonPet = new JSONObject();
			for(int i = 0; i < jPetManager.PetData_Count; i++)
			{
				// Pet types are cast from i+1, so PetType values 1 through PetData_Count are
				// backed up.
				jsonPet.AddField((i+1).ToString(), jPetManager.getPetLevel((jPetManager.PetType)(i+1)).ToString());
			}

			JSONObject jsonGhostShop = new JSONObject();
			for(int i = 0; i < jUserData.GhostShopItem_Index_Max; i++)
			{
				jsonGhostShop.AddField((i+1).ToString(), MonoSingleton<jUserData>.inst.getGhostShopItemLevel((i+1)).ToString());
			}

			JSONObject jsonGhostShopValue = new JSONObject();
			for(int i = 0; i < jUserData.GhostShopItem_Index_Max; i++)
			{
				jsonGhostShopValue.AddField((i+1).ToString(), MonoSingleton<jUserData>.inst.getGhostShopItemValue((i+1)).ToString());
			}

			JSONObject jsonQuest = new JSONObject();
			// Exactly three quests are sent, under keys "1" to "3".
			jsonQuest.AddField("1", jQuestManager.getRequest(1).ToString());
			jsonQuest.AddField("2", jQuestManager.getRequest(2).ToString());
			jsonQuest.AddField("3", jQuestManager.getRequest(3).ToString());

			JSONObject jsonPosion = new JSONObject();
			// Four potion slots are sent, under indices 1 to 4.
			for(int i = 0; i < 4; i++)
			{
				jsonPosion.AddField((i+1).ToString(), MonoSingleton<jUserData>.inst.getPosionCount(i+1).ToString());
			}

			JSONObject jsonFish = new JSONObject();
			for(int i = 0; i < jUserData.Fish_Index_Max; i++)
			{
				jsonFish.AddField((i+1).ToString(), MonoSingleton<jUserData>.inst.getFishCount(i+1).ToString());
			}

			JSONObject jsonMaterial = new JSONObject();
			for(int i = 0; i < jUserData.Material_Index_Max; i++)
			{
				jsonMaterial.AddField((i+1).ToString(), MonoSingleton<jUserData>.inst.getMaterialCount(i+1).ToString());
			}

			JSONObject jsonAchievement = new JSONObject();
			// The loop length comes from the manager's own array. Restore writes each value back
			// at its key minus one.
			for(int i = 0; i < MonoSingleton<jAchievementManager>.inst.achievementState.Length; i++)
			{
				jsonAchievement.AddField((i+1).ToString(), MonoSingleton<jAchievementManager>.inst.achievementState[i].ToString());
			}

			JSONObject jsonAchievementCount = new JSONObject();
			for(int i = 0; i < MonoSingleton<jAchievementManager>.inst.achievementCount.Length; i++)
			{
				jsonAchievementCount.AddField((i+1).ToString(), MonoSingleton<jAchievementManager>.inst.achievementCount[i].ToString());
			}

			JSONObject jsonSeamonster = new JSONObject();
			Dictionary<string, int> monster_ = MonoSingleton<jUserData>.inst.getFishBowlMonster();
			// A "0":"0" entry is always present, so the object is non-empty even with no monsters.
			// restoreCallBack skips key "0".
			jsonSeamonster.AddField("0", "0");
			if(monster_.Count > 0)
			{
				// Monster entries use the dictionary's own string keys, not positional indices.
				foreach(var item in monster_ )
				{
					Debug.Log("monster : " + item.Key);
					jsonSeamonster.AddField(item.Key, item.Value.ToString());
				}
			}

			JSONObject jsonPuzzleReward = new JSONObject();
			// Five puzzle rewards are sent, each as "1" when its reward state is set and "0"
			// otherwise.
			for(int i = 0; i < 5; i++)
			{
				if(MonoSingleton<jUserData>.inst.getPuzzleRewardState((i+1)))
					jsonPuzzleReward.AddField((i+1).ToString(), "1");
				else
					jsonPuzzleReward.AddField((i+1).ToString(), "0");
			}

			JSONObject jsonQuiz = new JSONObject();
			List<string> quiz_ = MonoSingleton<jCouponQuizManager>.inst.getUsedCouponQuiz();
			// Uses the same "0" sentinel as the monster object. Used quiz entries start at key
			// "1", in list order.
			jsonQuiz.AddField("0", "0");
			if(quiz_.Count > 0)
			{
				for(int i = 0; i < quiz_.Count; i++)
				{
					jsonQuiz.AddField((i+1).ToString(), quiz_[i]);
				}
			}

			// Masters items are indexed 1 to 7 for both level and value.
			const int mastersCount = 7;
			JSONObject jsonMastersLevel = new JSONObject();
			for(int i = 0; i < mastersCount; i++)
			{
				jsonMastersLevel.AddField((i+1).ToString(), MonoSingleton<jUserData>.inst.getMastersItemLevel((i+1)).ToString());
			}

			JSONObject jsonMastersValue = new JSONObject();
			for(int i = 0; i < mastersCount; i++)
			{
				jsonMastersValue.AddField((i+1).ToString(), MonoSingleton<jUserData>.inst.getMastersItemValue((i+1)).ToString());
			}

		 	// restoreCallBack reads these fields back under lower camel case names; for example,
		 	// UserData_Gold returns as userData_Gold.
		 	WWWForm form = new WWWForm();
			form.AddField("id", getLoginID());
			form.AddField("UserData_Name", MonoSingleton<jUserData>.inst.getName());
			form.AddField("UserData_Distance", MonoSingleton<jUserData>.inst.getDistance().ToString());
			form.AddField("UserData_DistanceLevel", MonoSingleton<jUserData>.inst.getLevel().ToString());
			form.AddField("UserData_Level_Fishery", MonoSingleton<jUserData>.inst.getFisheryLevel().ToString());
			form.AddField("UserData_Level_Fishboat", MonoSingleton<jUserData>.inst.getFishBoatLevel().ToString());
		 	form.AddField("UserData_Level_SpecialFisherman", specialFisherman.ToString());
		 	form.AddField("UserData_Level_Fisherman", MonoSingleton<jUserData>.inst.getFisherManLevel().ToString());
			form.AddField("UserData_Level_Fishnet", MonoSingleton<jUserData>.inst.getFishNetLevel().ToString());
		 	form.AddField("UserData_Level_Bait", MonoSingleton<jUserData>.inst.getBaitLevel().ToString());
		 	form.AddField("UserData_Level_Pet", jsonPet.ToString());
			form.AddField("UserData_Level_GhostShop", jsonGhostShop.ToString());
			form.AddField("UserData_Level_GhostShopValue", jsonGhostShopValue.ToString());
		 	form.AddField("UserData_Level_Fishbowl", MonoSingleton<jUserData>.inst.getFishBowlLevel().ToString());
			form.AddField("UserData_Level_Quest", jsonQuest.ToString());
			form.AddField("UserData_Level_Puzzle", MonoSingleton<jUserData>.inst.getPuzzle().ToString());
			form.AddField("UserData_Gold", MonoSingleton<jUserData>.inst.getGold().ToString());
			form.AddField("UserData_Jewel", MonoSingleton<jUserData>.inst.getJewel().ToString());
			form.AddField("UserData_Blackpearl", MonoSingleton<jUserData>.inst.getBlackPearl().ToString());
			form.AddField("UserData_Lottery", MonoSingleton<jUserData>.inst.getLottery().ToString());
			form.AddField("UserData_Posion", jsonPosion.ToString());
			form.AddField("UserData_Fish", jsonFish.ToString());
			form.AddField("UserData_Material", jsonMaterial.ToString());
			form.AddField("UserData_Achievement", jsonAchievement.ToString());
			form.AddField("UserData_AchievementCount", jsonAchievementCount.ToString());
			form.AddField("UserData_Seamonster", jsonSeamonster.ToString());
			form.AddField("UserData_Reward_Puzzle", jsonPuzzleReward.ToString());
			form.AddField("UserData_Reward_Coupon", jsonQuiz.ToString());
			form.AddField("UserData_ResetCount", MonoSingleton<jUserData>.inst.getResetCount().ToString());
			form.AddField("UserData_MastersItem_Level", jsonMastersLevel.ToString());
			form.AddField("UserData_MastersItem_Value", jsonMastersValue.ToString());
		 	WWW www = new WWW(serverUrl + "userData/excuteBackUpData.ctv", form);
		 	yield return www;
		 	Debug.Log("www.error : " + www.error);

			if( www.error != null )
			{
				MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
				yield break;
			}

		 	string json = Regex.Unescape(www.text);
			backupCallBack(json);
	 }

	 /// <summary>
	 /// On "Y" it marks the session logged in with the typed restore id and starts the data
	 /// download at once, so the login flag is set before any data has arrived.
	 /// </summary>
	 void loginCallBack(string packet) 
	 {
		Debug.LogError("loginCallBack : "+packet);
		
		JSONObject jsonResult = new JSONObject(packet);
		if( jsonResult == null )
		{
			Debug.LogError("Failed Result:" + packet);
			return;
		}

		string code = jsonResult.GetField("code").str;
		if(code.Equals("Y"))
		{
			setLoginState(true);
			setLoginID(input_Restore_Id.value);

			StartCoroutine(RestoreVerification());
		}
		else
		{
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonResult.GetField("desc").str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
		}
	 }

	 /// <summary>
	 /// Posts the typed restore id and password. A transport error shows a connection popup and
	 /// skips loginCallBack.
	 /// </summary>
	 private IEnumerator LogInVerification()
	 {
		 	WWWForm form = new WWWForm();
			form.AddField("id", input_Restore_Id.value);
		 	form.AddField("passwd", input_Restore_Pw.value);
		 	WWW www = new WWW(serverUrl + "user/excuteLoginUser.ctv", form);
		 	yield return www;
		 	Debug.Log("www.error : " + www.error);

		 if( www.error != null )
		 {
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
			yield break;
		 }

		 	string json = Regex.Unescape(www.text);
			loginCallBack(json);
	 }

	/// <summary>
	/// On "Y" it reads every field from the "data" object, stores the backup time and session, then
	/// overwrites each game system from string values through int, long or float Parse. A missing
	/// field or a non-numeric string makes a Parse throw partway, leaving the setters that already
	/// ran applied.
	/// </summary>
	void restoreCallBack(string packet) 
	 {
		Debug.LogError("restoreCallBack : "+packet);
		
		JSONObject jsonResult = new JSONObject(packet);
		if( jsonResult == null )
		{
			Debug.LogError("Failed Result:" + packet);
			return;
		}

		string code = jsonResult.GetField("code").str;
		if(code.Equals("Y"))
		{
			JSONObject jsonData = jsonResult.GetField("data");

			string dataRegDt = jsonData.GetField("dataRegDt").str;	
			string userId = jsonData.GetField("userId").str;
			string userData_Name = jsonData.GetField("userData_Name").str;
			string userData_Distance = jsonData.GetField("userData_Distance").str;
			string userData_DistanceLevel = jsonData.GetField("userData_DistanceLevel").str;
			string userData_Level_Fishery = jsonData.GetField("userData_Level_Fishery").str;
			string userData_Level_Fishboat = jsonData.GetField("userData_Level_Fishboat").str;
			string userData_Level_SpecialFisherman = jsonData.GetField("userData_Level_SpecialFisherman").str;
			string userData_Level_Fisherman = jsonData.GetField("userData_Level_Fisherman").str;
			string userData_Level_Fishnet = jsonData.GetField("userData_Level_Fishnet").str;
			string userData_Level_Bait = jsonData.GetField("userData_Level_Bait").str;
			string userData_Level_Fishbowl = jsonData.GetField("userData_Level_Fishbowl").str;
			string userData_Level_Puzzle = jsonData.GetField("userData_Level_Puzzle").str;
			string userData_Gold = jsonData.GetField("userData_Gold").str;
			string userData_Jewel = jsonData.GetField("userData_Jewel").str;
			string userData_Blackpearl = jsonData.GetField("userData_Blackpearl").str;
			string userData_Lottery = jsonData.GetField("userData_Lottery").str;
			string userData_ResetCount = jsonData.GetField("userData_ResetCount").str;
			JSONObject userData_Pet = jsonData.GetField("userData_Level_Pet");
			JSONObject userData_GhostShopItem = jsonData.GetField("userData_Level_GhostShop");
			JSONObject userData_GhostShopItemValue = jsonData.GetField("userData_Level_GhostShopValue");
			JSONObject userData_Quest = jsonData.GetField("userData_Level_Quest");
			JSONObject userData_Posion = jsonData.GetField("userData_Posion");
			JSONObject userData_Fish = jsonData.GetField("userData_Fish");
			JSONObject userData_Material = jsonData.GetField("userData_Material");
			JSONObject userData_Reward_Puzzle = jsonData.GetField("userData_Reward_Puzzle");
			JSONObject userData_Achievement = jsonData.GetField("userData_Achievement");
			JSONObject userData_AchievementCount = jsonData.GetField("userData_AchievementCount");
			JSONObject userData_Monster = jsonData.GetField("userData_Seamonster");
			JSONObject userData_Reward_Coupon = jsonData.GetField("userData_Reward_Coupon");
			JSONObject userData_MastersItemLevel = jsonData.GetField("userData_MastersItem_Level");
			JSONObject userData_MastersItemValue = jsonData.GetField("userData_MastersItem_Value");

			string userData_LastTimeEvent = jsonData.GetField("userData_LastTimeEvent").str;

			// This becomes the last backup time label shown by showDataBackup.
			setLoginTime(dataRegDt);

			//로그인 체크
			setLoginState(true);
			// The session id is replaced with the server's userId, in place of the typed id saved
			// by loginCallBack.
			setLoginID(userId);
			MonoSingleton<jUserData>.inst.setShownTutorial(true);

			MonoSingleton<jUserData>.inst.setName(userData_Name);
			// Most values are parsed as int. Distance is parsed as float and gold as long.
			MonoSingleton<jUserData>.inst.setLevel( int.Parse(userData_DistanceLevel) );
			MonoSingleton<jUserData>.inst.setDistance( float.Parse(userData_Distance) );
			MonoSingleton<jUserData>.inst.setFisheryLevel( int.Parse(userData_Level_Fishery) );
			MonoSingleton<jUserData>.inst.setFishBoatLevel( int.Parse(userData_Level_Fishboat) );

			int specialFishermanCount = int.Parse(userData_Level_SpecialFisherman);
			// Unlocks indices 1 through the count in order, matching the highest-index encoding
			// used in BackUpVerification.
			for(int i = 0; i < specialFishermanCount; i++)
			{
				MonoSingleton<jUserData>.inst.setSpecialFisherman_New((i+1));
			}

			MonoSingleton<jUserData>.inst.setFisherManLevel( int.Parse(userData_Level_Fisherman) );
			MonoSingleton<jUserData>.inst.setFishNetLevel( int.Parse(userData_Level_Fishnet) );
			MonoSingleton<jUserData>.inst.setBaitLevel( int.Parse(userData_Level_Bait) );
			MonoSingleton<jUserData>.inst.setFishBowlLevel( int.Parse(userData_Level_Fishbowl) );
			MonoSingleton<jUserData>.inst.setPuzzle( int.Parse(userData_Level_Puzzle) );
			MonoSingleton<jUserData>.inst.setGold( long.Parse(userData_Gold) );
			MonoSingleton<jUserData>.inst.setJewel( int.Parse(userData_Jewel) );
			MonoSingleton<jUserData>.inst.setBlackPearl( int.Parse(userData_Blackpearl) );
			MonoSingleton<jUserData>.inst.setLottery( int.Parse(userData_Lottery) );
			MonoSingleton<jUserData>.inst.setResetCount( int.Parse(userData_ResetCount) );

			// Keyed categories are walked by the keys the server sent, so the restored indices
			// follow the reply rather than the current local counts.
			for(int i = 0; i < userData_Pet.keys.Count; i++)
			{
				int petLevel = int.Parse(userData_Pet.GetField(userData_Pet.keys[i]).str);
				int petIndex = int.Parse(userData_Pet.keys[i]);
				jPetManager.setPetLevel(petLevel, (jPetManager.PetType)(petIndex));
			}

			for(int i = 0; i < userData_GhostShopItem.keys.Count; i++)
			{
				int itemLevel = int.Parse(userData_GhostShopItem.GetField(userData_GhostShopItem.keys[i]).str);
				int itemIndex = int.Parse(userData_GhostShopItem.keys[i]);
				MonoSingleton<jUserData>.inst.setGhostShopItemLevel(itemLevel, itemIndex, false);
			}

			for(int i = 0; i < userData_GhostShopItemValue.keys.Count; i++)
			{
				int itemValue = int.Parse(userData_GhostShopItemValue.GetField(userData_GhostShopItemValue.keys[i]).str);
				int itemIndex = int.Parse(userData_GhostShopItemValue.keys[i]);
				MonoSingleton<jUserData>.inst.setGhostShopItemValue(itemValue, itemIndex, false);
			}

			for(int i = 0; i < userData_Quest.keys.Count; i++)
			{
				int questValue = int.Parse(userData_Quest.GetField(userData_Quest.keys[i]).str);
				int questIndex = int.Parse(userData_Quest.keys[i]);
				jQuestManager.setRequest(questIndex, questValue);
			}

			for(int i = 0; i < userData_Posion.keys.Count; i++)
			{
				int posionCount = int.Parse(userData_Posion.GetField(userData_Posion.keys[i]).str);
				int posionIndex = int.Parse(userData_Posion.keys[i]);
				MonoSingleton<jUserData>.inst.setPosion(posionIndex, posionCount);
			}

			for(int i = 0; i < userData_Fish.keys.Count; i++)
			{
				int fishCount = int.Parse(userData_Fish.GetField(userData_Fish.keys[i]).str);
				int fishIndex = int.Parse(userData_Fish.keys[i]);
				MonoSingleton<jUserData>.inst.setFishCount(fishCount, fishIndex, false);
			}
			// saveFish runs once, after every count has been set.
			jUserData_Fish.saveFish();

			for(int i = 0; i < userData_Material.keys.Count; i++)
			{
				int materialCount = int.Parse(userData_Material.GetField(userData_Material.keys[i]).str);
				int materialIndex = int.Parse(userData_Material.keys[i]);
				MonoSingleton<jUserData>.inst.setMaterialCount(materialCount, materialIndex, false);
			}
			// saveMaterial likewise runs once, after the loop.
			jUserData_Material.saveMaterial();

			for(int i = 0; i < userData_Reward_Puzzle.keys.Count; i++)
			{
				int state = int.Parse(userData_Reward_Puzzle.GetField(userData_Reward_Puzzle.keys[i]).str);
				int index = int.Parse(userData_Reward_Puzzle.keys[i]);
				// Only state 1 is applied. A "0" entry leaves the current reward state unchanged.
				if(state == 1)
					MonoSingleton<jUserData>.inst.setPuzzleRewardState(index);
			}

			for(int i = 0; i < userData_Achievement.keys.Count; i++)
			{
				int state = int.Parse(userData_Achievement.GetField(userData_Achievement.keys[i]).str);
				int index = int.Parse(userData_Achievement.keys[i]);
				// Keys are 1-based and the array is 0-based: key "5" writes achievementState[4]. A
				// key larger than the array length throws.
				MonoSingleton<jAchievementManager>.inst.achievementState[index-1] = state;
			}

			for(int i = 0; i < userData_AchievementCount.keys.Count; i++)
			{
				int count = int.Parse(userData_AchievementCount.GetField(userData_AchievementCount.keys[i]).str);
				int index = int.Parse(userData_AchievementCount.keys[i]);
				MonoSingleton<jAchievementManager>.inst.achievementCount[index-1] = count;
			}
			// The arrays are written directly above, so these calls persist both of them.
			MonoSingleton<jAchievementManager>.inst.saveAchievementState();
			MonoSingleton<jAchievementManager>.inst.saveAchievementCount();

			if(userData_Monster.keys.Count > 0)
			{
				for(int i = 0; i < userData_Monster.keys.Count; i++)
				{
					string monsterKey = userData_Monster.keys[i];
					// Skips the "0" sentinel that BackUpVerification always adds.
					if(monsterKey.Equals("0"))
						continue;

					int add = int.Parse(userData_Monster.GetField(userData_Monster.keys[i]).str);
					MonoSingleton<jUserData>.inst.addFishbowlMonster(monsterKey, add);
					MonoSingleton<jUserData>.inst.setShowFishBowl();
				}
			}

			// Rebuilds the used-coupon list in key order without the sentinel and replaces the
			// manager's list in one call.
			List<string> coupon = new List<string>();
			for(int i = 0; i < userData_Reward_Coupon.keys.Count; i++)
			{
				if(userData_Reward_Coupon.keys[i].Equals("0"))
					continue;

				string usedCoupon = userData_Reward_Coupon.GetField(userData_Reward_Coupon.keys[i]).str;
				int ind = int.Parse(userData_Reward_Coupon.keys[i]);
				coupon.Add(usedCoupon);
			}
			MonoSingleton<jCouponQuizManager>.inst.setUsedCouponQuiz(coupon);


			for(int i = 0; i < userData_MastersItemLevel.keys.Count; i++)
			{
				int itemLevel = int.Parse(userData_MastersItemLevel.GetField(userData_MastersItemLevel.keys[i]).str);
				int itemIndex = int.Parse(userData_MastersItemLevel.keys[i]);
				MonoSingleton<jUserData>.inst.setMastersItemLevel(itemLevel, itemIndex);
			}

			for(int i = 0; i < userData_MastersItemValue.keys.Count; i++)
			{
				int itemValue = int.Parse(userData_MastersItemValue.GetField(userData_MastersItemValue.keys[i]).str);
				int itemIndex = int.Parse(userData_MastersItemValue.keys[i]);
				MonoSingleton<jUserData>.inst.setMastersItemValue(itemValue, itemIndex);
			}

			MonoSingleton<jStartManager>.inst.setButtonLoginState();

			// The success popup appears at once, and the panel closes 1 s later.
			Invoke("closeDataBackup", 1f);
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonResult.GetField("desc").str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
		}
		else
		{
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(jsonResult.GetField("desc").str, 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
		}
	 }

	 /// <summary>
	 /// Downloads data for the typed restore id. On a transport error it starts a logout to undo
	 /// the login set by loginCallBack, then shows the connection popup.
	 /// </summary>
	 private IEnumerator RestoreVerification()
	 {

		 	WWWForm form = new WWWForm();
			form.AddField("id", input_Restore_Id.value);
		 	WWW www = new WWW(serverUrl + "userData/excuteRestoreData.ctv", form);
		 	yield return www;
		 	Debug.Log("www.error : " + www.error);

		 if( www.error != null )
		 {
			StartCoroutine(LogOutVerification());
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup("인터넷에 연결할 수 없습니다.\n인터넷상태가 원활한 곳에서 다시 시도해주십시오.", 2f, jSimplePopupManager.PopupType.PopupType_Normal, null, string.Empty, null, string.Empty, "Cancel", "OK");
			yield break;
		 }

		 	string json = Regex.Unescape(www.text);
			restoreCallBack(json);
	 }

}
