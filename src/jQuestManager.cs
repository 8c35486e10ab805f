/*
 * Runs three repeating villager quests, keeping each one's state, goal and progress in ES2 storage
 * and mirroring the states into currentQuestState. Each quest cycles through Standby, Ing and Done
 * in three tiers. showQuest opens the prologue, contents or epilogue according to the state.
 * Opening the prologue moves a quest to Ing, completeQuest1/2/3 move it to Done through
 * checkCount, and showResult pays gold and moves it to the next tier's Standby, wrapping from tier
 * 3 back to tier 1. Quest 1 measures fish held in inventory and can fall back from Done to Ing,
 * while quests 2 and 3 count events one call at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class jQuestManager : MonoSingleton<jQuestManager>
{

	//저장되는 데이터
	public enum QuestState
	{
		/// <summary>
		/// addQuestState and minusQuestState step through these values with ++ and --, so each
		/// tier's Standby, Ing and Done must stay consecutive and the tiers must stay in order.
		/// </summary>
		QuestState_1_Standby, // 진행 가능
		QuestState_1_Ing, // 진행 중
		QuestState_1_Done, // 진행 완료

		QuestState_2_Standby,
		QuestState_2_Ing,
		QuestState_2_Done,

		QuestState_3_Standby,
		QuestState_3_Ing,
		QuestState_3_Done
	}
	/// <summary>
	/// Cached copy of the stored states, element 0 to 2 for quests 1 to 3; refreshQuestState fills
	/// it, setQuestState keeps it current, and the mark, dialogue and completion code read only
	/// this cache.
	/// </summary>
	public QuestState[] currentQuestState = new QuestState[3];


	/*
	저장되는 ES2 데이터의 종류

	UserData_Quest_State1, 2, 3 -> 퀘스트 상태
	UserData_Quest_Count1, 2, 3 -> 퀘스트 재료 진행도
	UserData_Quest_Request1, 2, 3 -> 퀘스트 목표
	UserData_Quest_RequestIndex -> 현재 진행중인 퀘스트의 물고기 재료가 몇 번째의 물고기인지를 뜻함
	*/

	static string UserData_Quest_State = "UserData_Quest_State";
	/// <summary>
	/// Each of these keys except the request index gets the quest number appended, e.g.
	/// UserData_Quest_Count2 for quest 2.
	/// </summary>
	static string UserData_Quest_Count = "UserData_Quest_Count";
	static string UserData_Quest_Request = "UserData_Quest_Request";
	static string UserData_Quest_RequestIndex = "UserData_Quest_RequestIndex";

	
	/// <summary>
	/// Deletes the stored state, count and goal for quests 1 up to questButtons.Length, plus the
	/// shared request index; afterwards the getters fall back to their defaults (state 1_Standby,
	/// count 0, goal 9 for quest 1 and 1 for the others).
	/// </summary>
	public void resetQuestData()
	{
		//퀘스트 초기화
		for (int i = 0; i < questButtons.Length; i++)
		{
			ES2.Delete(UserData_Quest_State + (i+1));
			ES2.Delete(UserData_Quest_Count + (i+1));
			ES2.Delete(UserData_Quest_Request + (i+1));
			ES2.Delete(UserData_Quest_RequestIndex);
		}
	}

	/// <summary>
	/// Reloads the cache from storage; a quest with no saved state reads as QuestState_1_Standby.
	/// </summary>
	public void refreshQuestState()
	{
		currentQuestState[0] = getQuestState(1);
		currentQuestState[1] = getQuestState(2);
		currentQuestState[2] = getQuestState(3);
	}

	/// <summary>
	/// Only the phase matters, not the tier: Standby shows the exclamation mark, Ing hides all
	/// marks and Done shows the question mark. Needs at least three questButtons.
	/// </summary>
	public void refreshQuestMark()
	{
		//주민 1
		switch (currentQuestState[0])
		{
		case QuestState.QuestState_1_Standby:
		case QuestState.QuestState_2_Standby:
		case QuestState.QuestState_3_Standby:
			questButtons[0].showExclamationMark();
			break;
		case QuestState.QuestState_1_Ing:
		case QuestState.QuestState_2_Ing:
		case QuestState.QuestState_3_Ing:
			questButtons[0].hideAllMarks();
			break;
		case QuestState.QuestState_1_Done:
		case QuestState.QuestState_2_Done:
		case QuestState.QuestState_3_Done:
			questButtons[0].showQuestionMark();
			break;
		}

		//주민 2
		switch (currentQuestState[1])
		{
		case QuestState.QuestState_1_Standby:
		case QuestState.QuestState_2_Standby:
		case QuestState.QuestState_3_Standby:
			questButtons[1].showExclamationMark();
			break;
		case QuestState.QuestState_1_Ing:
		case QuestState.QuestState_2_Ing:
		case QuestState.QuestState_3_Ing:
			questButtons[1].hideAllMarks();
			break;
		case QuestState.QuestState_1_Done:
		case QuestState.QuestState_2_Done:
		case QuestState.QuestState_3_Done:
			questButtons[1].showQuestionMark();
			break;
		}

		//주민 3
		switch (currentQuestState[2])
		{
		case QuestState.QuestState_1_Standby:
		case QuestState.QuestState_2_Standby:
		case QuestState.QuestState_3_Standby:
			questButtons[2].showExclamationMark();
			break;
		case QuestState.QuestState_1_Ing:
		case QuestState.QuestState_2_Ing:
		case QuestState.QuestState_3_Ing:
			questButtons[2].hideAllMarks();
			break;
		case QuestState.QuestState_1_Done:
		case QuestState.QuestState_2_Done:
		case QuestState.QuestState_3_Done:
			questButtons[2].showQuestionMark();
			break;
		}
	}


	//내가 낚시로 잡은 개수
	public void completeQuest1(int index)
	{
		// index is the tier the caller expects, and nothing happens unless quest 1's cached state
		// is that tier's Ing or Done. Ing moves to Done once the held fish reach the goal. Done
		// steps back to Ing if they drop below it, because the goal is checked against current
		// inventory rather than a stored count.
		switch (index)
		{
		case 1:
			if (currentQuestState[0] == QuestState.QuestState_1_Ing)
			{
				//완료된게 하나일 때랑 비교
				if (checkCount(1))
				{
					//퀘스트 1 진행 완료
					addQuestState(1);
					refreshQuestMark();
				}
			}
			else if (currentQuestState[0] == QuestState.QuestState_1_Done)
			{
				if (!checkCount(1))
				{
					minusQuestState(1);
					refreshQuestMark();
				} 
			}
				
			break;
		case 2:
			
			if (currentQuestState[0] == QuestState.QuestState_2_Ing)
			{
				//완료된게 하나일 때랑 비교
				if (checkCount(1))
				{
					//퀘스트 1 진행 완료
					addQuestState(1);
					refreshQuestMark();
				}
			}
			else if (currentQuestState[0] == QuestState.QuestState_2_Done)
			{
				if (!checkCount(1))
				{
					minusQuestState(1);
					refreshQuestMark();
				} 
			}
			break;
		case 3:
		
			if (currentQuestState[0] == QuestState.QuestState_3_Ing)
			{
				//완료된게 하나일 때랑 비교
				if (checkCount(1))
				{
					//퀘스트 1 진행 완료
					addQuestState(1);
					refreshQuestMark();
				}
			}
			else if (currentQuestState[0] == QuestState.QuestState_3_Done)
			{
				if (!checkCount(1))
				{
					minusQuestState(1);
					refreshQuestMark();
				} 
			}
			break;
		}
	}

	//몇마리 사냥했나
	public void completeQuest2(int index)
	{
		// Each call counts one event through checkCount, but only while quest 2 is in the given
		// tier's Ing state; when the goal is reached the quest moves to Done.
		switch (index)
		{
		case 1:
			if (currentQuestState[1] == QuestState.QuestState_1_Ing)
			{
				if (checkCount(2))
				{
					addQuestState(2);
					refreshQuestMark();
				}
			}
			break;
		case 2:
			if (currentQuestState[1] == QuestState.QuestState_2_Ing)
			{
				if (checkCount(2))
				{
					addQuestState(2);
					refreshQuestMark();
				}
			}
			break;
		case 3:
			if (currentQuestState[1] == QuestState.QuestState_3_Ing)
			{
				if (checkCount(2))
				{
					addQuestState(2);
					// Finishing tier 3 raises quest 2's goal by one, from the default 1 to 2 the
					// first time. The next cycle, which starts at tier 1 after showResult wraps
					// the state, then needs one more event.
					addRequest(2);
					refreshQuestMark();
				}
			}
			break;
		}
	}

	//몇 킬 했나
	public void completeQuest3(int index)
	{
		// Same flow as completeQuest2, applied to quest 3 and its own count and goal.
		switch (index)
		{
		case 1:
			if (currentQuestState[2] == QuestState.QuestState_1_Ing)
			{
				if (checkCount(3))
				{
					addQuestState(3);
					refreshQuestMark();
				}
			}
			break;
		case 2:
			if (currentQuestState[2] == QuestState.QuestState_2_Ing)
			{
				if (checkCount(3))
				{
					addQuestState(3);
					refreshQuestMark();
				}
			}
			break;
		case 3:
			if (currentQuestState[2] == QuestState.QuestState_3_Ing)
			{
				if (checkCount(3))
				{
					addQuestState(3);
					addRequest(3);
					refreshQuestMark();
				}
			}
			break;
		}
	}

	
	
	/// <summary>
	/// For quest 1 it only compares the goal with the held count of the fish at the stored request
	/// index and has no side effect. For quests 2 and 3 each call first adds one to the stored
	/// count, then returns true and resets the count to 0 once it reaches the goal. For example,
	/// with goal 2 the first call stores 1 and returns false, and the second returns true and
	/// stores 0. It must therefore be called once per event.
	/// </summary>
	public bool checkCount(int index)
	{
		if (index == 1) //내가 잡은 숫자 기준
		{
			if (getRequest(index) <= jUserData.inst.getFishCount(getRequestIndex()))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			//클릭하거나 적을 쓰러뜨렸을 때 count 증가
			addCount(index);
			UnityEngine.Debug.Log(getRequest(index)+"번 중에, "+ getCount(index) + "번 완료");

			if (getRequest(index) <= getCount(index))
			{
				//종료시 count 초기화
				setCount(index, 0);
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public static void setRequest(int index, int request)
	{
		ES2.Save(request, UserData_Quest_Request + index);
		jParseManager.inst.setUserData();
	}

	/// <summary>
	/// A missing goal counts as 1, so the first increment stores 2; unlike getRequest it does not
	/// use quest 1's default of 9.
	/// </summary>
	static void addRequest(int index)
	{
		int request = 1;
		if (ES2.Exists(UserData_Quest_Request + index))
		{
			request = ES2.Load<int>(UserData_Quest_Request + index);
		}

		++request;
		setRequest(index, request);
	}

	/// <summary>
	/// When nothing is saved the goal is 9 for quest 1 and 1 for the others; this default is not
	/// written back until setRequest runs.
	/// </summary>
	public static int getRequest(int index)
	{
		
		int request = 1;

		if (ES2.Exists(UserData_Quest_Request + index))
		{
			request = ES2.Load<int>(UserData_Quest_Request + index);
		}
		else
		{
			if (index == 1)
			{
				request = 9;
			}
		}

		return request;
	}

	void setCount(int index, int count)
	{
		ES2.Save(count, UserData_Quest_Count + index);
	}

	void addCount(int index)
	{
		int count = 0;
		if (ES2.Exists(UserData_Quest_Count + index))
		{
			count = ES2.Load<int>(UserData_Quest_Count + index);
		}

		++count;
		setCount(index, count);
	}

	int getCount(int index)
	{
		int count = 0;
		if (ES2.Exists(UserData_Quest_Count + index))
		{
			count = ES2.Load<int>(UserData_Quest_Count + index);
		}

		return count;
	}

	void setRequestIndex(int index)
	{
		ES2.Save(index, UserData_Quest_RequestIndex);
	}

	/// <summary>
	/// Returns the saved fish index, or 0 when none is saved; showResult also stores 0 after paying
	/// quest 1.
	/// </summary>
	public int getRequestIndex()
	{
		if (ES2.Exists(UserData_Quest_RequestIndex))
		{
			return ES2.Load<int>(UserData_Quest_RequestIndex);
		}
		else
		{
			return 0; // 1-based index
		}
	}
	
	QuestState getQuestState(int index)
	{
		if (!ES2.Exists(UserData_Quest_State + index))
		{
			return QuestState.QuestState_1_Standby;
		}
		else
		{
			return ES2.Load<QuestState>(UserData_Quest_State + index);
		}
		
	}

	/// <summary>
	/// Refreshing right after saving keeps currentQuestState in step with storage, which the
	/// completion, dialogue and mark code depend on.
	/// </summary>
	void setQuestState(int index, QuestState state)
	{
		ES2.Save(state, UserData_Quest_State + index);
		refreshQuestState();
	}

	/// <summary>
	/// Reads the stored state rather than the cache, then steps one value forward and wraps 3_Done
	/// to 1_Standby; e.g. 2_Ing becomes 2_Done, and 3_Done becomes 1_Standby.
	/// </summary>
	void addQuestState(int index)
	{
		QuestState currentState;
		if (!ES2.Exists(UserData_Quest_State + index))
		{
			currentState = QuestState.QuestState_1_Standby;
		}
		else
		{
			currentState = ES2.Load<QuestState>(UserData_Quest_State + index);
		}

		if (currentState == QuestState.QuestState_3_Done)
		{
			currentState = QuestState.QuestState_1_Standby;
		}
		else
		{
			currentState++;
		}

		setQuestState(index, currentState);
	}

	/// <summary>
	/// Reverse of addQuestState, wrapping 1_Standby to 3_Done; completeQuest1 calls it to take a
	/// Done quest back to Ing.
	/// </summary>
	void minusQuestState(int index)
	{
		QuestState currentState;
		if (!ES2.Exists(UserData_Quest_State + index))
		{
			currentState = QuestState.QuestState_1_Standby;
		}
		else
		{
			currentState = ES2.Load<QuestState>(UserData_Quest_State + index);
		}

		if (currentState == QuestState.QuestState_1_Standby)
		{
			currentState = QuestState.QuestState_3_Done;
		}
		else
		{
			currentState--;
		}
		
		setQuestState(index, currentState);
	}

	
	//퀘스트 내용. 설정에 따라 내용이 바뀐다.
	QuestData currentQuestData;
	/// <summary>
	/// Quest number 1 to 3 of the open dialogue, set by showQuest; showContents and showResult read
	/// it when the dialogue buttons call them.
	/// </summary>
	int currentQuestIndex = 1;
	
	/// <summary>
	/// Buttons for quests 1 to 3 in order, indexed by quest number minus 1.
	/// </summary>
	public jQuestButton[] questButtons;

	/// <summary>
	/// Loads the locale's XML list for the quest on every call and picks entry 0, 1 or 2 by the
	/// tier of the cached state, so the file needs at least three entries and the cache must be
	/// current.
	/// </summary>
	QuestData getQuestData(int index)
	{
		List<QuestData> questDataList = XmlParser.Read<QuestData>(jUserDefine.localeCode + "/QuestData/QuestData"+index);
		
		QuestData data = new QuestData();

		switch (currentQuestState[index-1])
		{
		case QuestState.QuestState_1_Standby:
		case QuestState.QuestState_1_Ing:
		case QuestState.QuestState_1_Done:
			data = questDataList[0];
			break;
		case QuestState.QuestState_2_Standby:
		case QuestState.QuestState_2_Ing:
		case QuestState.QuestState_2_Done:
			data = questDataList[1];
			break;
		case QuestState.QuestState_3_Standby:
		case QuestState.QuestState_3_Ing:
		case QuestState.QuestState_3_Done:
			data = questDataList[2];
			break;
		}

		return data;
	}

	





	/// <summary>
	/// Ends the dialogue event that showQuest began with eventPlay.
	/// </summary>
	void closeQuest(object obj)
	{
		MonoSingleton<jMainManager>.inst.hideShadowBox();
		MonoSingleton<jDialogueManager>.inst.hideDialogue();
		MonoSingleton<jMainManager>.inst.eventEnd();
	}
	/// <summary>
	/// Same as closeQuest plus one quest achievement count, so only the closing of a reward
	/// dialogue counts.
	/// </summary>
	void closeQuest_ForEpilogue(object obj)
	{
		MonoSingleton<jMainManager>.inst.hideShadowBox();
		MonoSingleton<jDialogueManager>.inst.hideDialogue();
		MonoSingleton<jMainManager>.inst.eventEnd();
		
		MonoSingleton<jAchievementManager>.inst.addAchievementCount(1, jAchievementManager.AchieveType.AchieveType_Quest);
	}


	/// <summary>
	/// Loads the tier's text and records the quest index before branching, because the prologue,
	/// contents and epilogue all read currentQuestData and currentQuestIndex.
	/// </summary>
	public void showQuest(int index)
	{
		MonoSingleton<jMainManager>.inst.eventPlay();
		currentQuestData = getQuestData(index);
		currentQuestIndex = index;
		
		
		switch (currentQuestState[index - 1])
		{
		case QuestState.QuestState_1_Standby:
		case QuestState.QuestState_2_Standby:
		case QuestState.QuestState_3_Standby:
			showPrologue(index);
			break;
		case QuestState.QuestState_1_Ing:
		case QuestState.QuestState_2_Ing:
		case QuestState.QuestState_3_Ing:
			// The string "true" makes showContents append the progress line.
			showContents("true");
			break;
		case QuestState.QuestState_1_Done:
		case QuestState.QuestState_2_Done:
		case QuestState.QuestState_3_Done:
			showEpilogue(index);
			break;
		}

	}


	/// <summary>
	/// Quest 1's text is replaced with the fish name and goal, while other quests fill "(#$%)" with
	/// their goal. When progress is requested it appends held fish or the stored count over the
	/// goal, e.g. "(4/10)".
	/// </summary>
	void showContents(object withProgress)
	{
		string contents = currentQuestData.contents;
		if (currentQuestIndex == 1)
		{
			UnityEngine.Debug.Log(currentQuestState[0]);
			contents = MonoSingleton<jMainManager>.inst.getFishData()[getRequestIndex() - 1].name + " : " + getRequest(1);
		}
		else
		{
			if (contents.Contains("(#$%)"))
			{
				contents = contents.Replace("(#$%)", getRequest(currentQuestIndex).ToString());
			}
		}

		if (withProgress.Equals("true"))
		{
			if (currentQuestIndex == 1)
			{
				contents += "\n(" + jUserData.inst.getFishCount(getRequestIndex())+"/"+getRequest(currentQuestIndex) + ")";
			}
			else
			{
				contents += "\n(" + getCount(currentQuestIndex) + "/" + getRequest(currentQuestIndex) + ")";
			}
		}
		


		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.hideNameBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, contents, true);
		MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.white, new jDialogueManager.CALLBACK(closeQuest), 1);
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

		// Rechecks quest 1 against current inventory whichever quest was opened. Because the
		// prologue has already moved it to Ing, fish held beforehand can complete it as soon as
		// its contents show.
		switch (currentQuestState[0])
		{
		case QuestState.QuestState_1_Ing:
			completeQuest1(1);
			break;
		case QuestState.QuestState_2_Ing:
			completeQuest1(2);
			break;
		case QuestState.QuestState_3_Ing:
			completeQuest1(3);
			break;
		}
	}

	void showPrologue(int index)
	{

		string prologue = currentQuestData.prologue;

		if (index == 1)
		{
			// Quest 1's goal grows by 10 percent, rounded up and capped at 100000, each time its
			// prologue opens: the default 9 becomes 10, then 11, then 13. A random fish index is
			// then chosen from max(1, net level - 1) to net level + 3, because Random.Range
			// excludes its upper bound, capped at Fish_Index_Max; e.g. net level 5 gives 4 to 8.
			setRequest(1, Mathf.Min(Mathf.CeilToInt(getRequest(1) * 1.1f), 100000));
			//간어 수
			setRequestIndex(Mathf.Min(UnityEngine.Random.Range(Mathf.Max(1, jUserData.inst.getFishNetLevel() - 1), jUserData.inst.getFishNetLevel() + 4), jUserData.Fish_Index_Max));

			// Japanese text puts the fish name before the count with no separator; other locales
			// write the count, a space, then the name.
			if (prologue.Contains("(#$%)"))
			{
				if (MonoSingleton<jUIManager>.inst.isJapanese())
				{
					prologue = prologue.Replace("(#$%)", MonoSingleton<jMainManager>.inst.getFishData()[getRequestIndex() - 1].name + string.Empty + getRequest(currentQuestIndex));
				}
				else
				{
					prologue = prologue.Replace("(#$%)", getRequest(currentQuestIndex) + " " + MonoSingleton<jMainManager>.inst.getFishData()[getRequestIndex() - 1].name);
					
				}
				
			}
		}




		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue(currentQuestData.name, prologue, true);
		MonoSingleton<jDialogueManager>.inst.showButton_Next(new jDialogueManager.CALLBACK(showContents));

		if (index == 1)
		{
			MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Quest_Oldman", 0, 0, "Character_Quest_Oldman_Request");
		}
		else if (index == 2)
		{
			MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Quest_Hok", 0, 0, "Character_Quest_Hok_Request");
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Quest_Kancho", 0, 0, "Character_Quest_Kancho_Request");
		}


		
		// Showing the prologue by itself moves the quest from Standby to Ing and clears its mark,
		// even if the player never reaches the contents.
		addQuestState(index);
		questButtons[index - 1].hideAllMarks();

	}

	/// <summary>
	/// Advances the state first, from Done to the next tier's Standby, before paying. The
	/// multiplier combines two percentage bonuses with the fishery value; e.g. bonuses of 10% and
	/// 0% give 1.1 times that value.
	/// </summary>
	void showResult(object obj)
	{
		addQuestState(currentQuestIndex);
		
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.hideNameBox();

		long addGold = 0;

		int itemEffect = jUserData.inst.getGhostShopItemValue(9);
		UnityEngine.Debug.Log("퀘스트 보상 : " + itemEffect + "%증가");

		int mastersEffect = jUserData.inst.getMastersItemValue(1);
		UnityEngine.Debug.Log("베리베리 마스터 : " + mastersEffect + "%증가");

		float priceItemEffect = (100 + itemEffect) / 100.0f * ((100 + mastersEffect) / 100.0f) * jUserDefine.ghostShopItemValue_Fishery;

		if (currentQuestIndex == 1)
		{
			// Quest 1 pays the fish's boosted price, truncated, times reward × goal, also
			// truncated. For example, price 50, a combined multiplier of 1.1, reward 1.5 and goal
			// 10 give 55 × 15 = 825. That many of the fish are then removed and the fish index is
			// cleared.
			addGold = (long)(MonoSingleton<jMainManager>.inst.getFishData()[getRequestIndex() - 1].price * priceItemEffect) * (long)(currentQuestData.reward * getRequest(1));

			jUserData.inst.addFishCount(getRequestIndex(), -1*getRequest(1));
			setRequestIndex(0);


		}
		else
		{
			// Other quests pay the boosted current highest fish price, truncated, times the reward
			// truncated to a whole number; e.g. a reward of 2.7 counts as 2.
			addGold = (long)(jUserData.inst.getCurrentHighestFishPrice() * priceItemEffect) * (long)currentQuestData.reward;

		}
		
		jUserData.inst.addGold(addGold, true);



		
		if (MonoSingleton<jUIManager>.inst.isJapanese())
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "[ffff00]" + addGold.ToString("N0") + "[-]ゴールドをゲットした。", true);
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showDialogue(string.Empty, "You got [ffff00]" +addGold.ToString("N0") + "[-] Gold!", true);
		}
		

		MonoSingleton<jDialogueManager>.inst.showButton2("OK", Color.white, new jDialogueManager.CALLBACK(closeQuest_ForEpilogue), 1);
		MonoSingleton<jDialogueManager>.inst.hideMainCharacter();

		refreshQuestMark();

	}

	/// <summary>
	/// The Next button leads to showResult, which pays the reward; the state stays Done until then.
	/// </summary>
	void showEpilogue(int index)
	{
		MonoSingleton<jMainManager>.inst.showShadowBox();
		MonoSingleton<jDialogueManager>.inst.showNameBox();
		MonoSingleton<jDialogueManager>.inst.showDialogue(currentQuestData.name, currentQuestData.epilogue ,true);
		MonoSingleton<jDialogueManager>.inst.showButton_Next(new jDialogueManager.CALLBACK(showResult));
		
		if (index == 1)
		{
			MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Quest_Oldman", 0, 0, "Character_Quest_Oldman_Clear");
		}
		else if (index == 2)
		{
			MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Quest_Hok", 0, 0, "Character_Quest_Hok_Clear");
		}
		else
		{
			MonoSingleton<jDialogueManager>.inst.showMainCharacter_Supporter("Character_Quest_Kancho", 0, 0, "Character_Quest_Kancho_Clear");
		}
	}
}

/// <summary>
/// One XML entry of quest text; reward is the multiplier used by showResult, and contents and
/// prologue may hold the "(#$%)" placeholder.
/// </summary>
public class QuestData
{
	public int index;
	public string name = string.Empty;
	public string contents = string.Empty;
	public string prologue = string.Empty;
	public string epilogue = string.Empty;
	public float reward;
}
