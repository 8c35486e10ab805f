/*
 * Fetches the player's time-limited events from a server, grants their rewards locally and
 * confirms each claimed event back to the server. checkTimeEvent starts a coroutine that POSTs the
 * player name and package name, unescapes the reply and hands it to TimeEventListCallback. On code
 * "310000" the callback walks the events and skips those already recorded in ES2 under
 * "EVENT"+evtId. For each remaining event it grants the rewards through rewardTimeEvent, records
 * the event and starts a second coroutine to confirm it. A popup then lists the granted rewards,
 * and other result codes are only logged.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;

public class jTimeEventManager : MonoSingleton<jTimeEventManager> {

	// 유니티패키지네임.
	public string packageName = "com.example.bigfisherman";

	// 뉴이벤트 URL.
	public static string ServerURL_TimeEventList = "https://events.example/becomeEventNew/evt/excuteGetEvt.ctv";
	/// <summary>
	/// Endpoint that TimeEventRewardVerification posts to, once for each event claimed.
	/// </summary>
	public static string ServerURL_TimeEventReward = "https://events.example/becomeEventNew/evt/excuteConfEvtOne.ctv";

	/// <summary>
	/// Receives the reply text after Regex.Unescape has turned its escape sequences back into
	/// characters.
	/// </summary>
	public delegate void EventCallBack( string packet );
	
	/// <summary>
	/// The coroutine runs on this component, so Unity stops it if the object is disabled or
	/// destroyed.
	/// </summary>
	public void checkTimeEvent()
	{
    	StartCoroutine( TimeEventListVerification(ServerURL_TimeEventList, new EventCallBack(TimeEventListCallback)));
	}

	public IEnumerator TimeEventListVerification(string url, EventCallBack callback)
	{		
		string userID = MonoSingleton<jUserData>.inst.getName();
		
		// A missing or empty player name ends the coroutine without a request, so the callback
		// never runs.
		if( userID == null || userID.Length == 0 )
		{
			yield break;
		}

		if( packageName == null || packageName.Length == 0 )
		{
			yield break;
		}
		
		WWWForm form = new WWWForm();
		form.AddField( "userId", userID );
		form.AddField( "appPackage", packageName );
		WWW www = new WWW( url, form );
		
		yield return www;

		// On a transport error only a log is written and the callback is skipped.
		if(www.error != null){
			Debug.Log("www.error : " + www.error);
			yield break;
		}
		
		string unescapeText = Regex.Unescape( www.text );
		
		callback( unescapeText );
	}

	/** 시간제한 이벤트 리스트 콜백. */
	void TimeEventListCallback( string packet )
	{
		Debug.LogError( "TimeEvent : " + packet );
			
		// 에러코드 검사.
		JSONObject json = new JSONObject( packet );
		if( json == null ) return;
		// A reply without a code field yields null, and processing stops.
		string code = json.GetField("code") != null ? json.GetField("code").str : null;
		if( code == null ) return;
		// 결과 획득.
		if( code.Equals("310000") )
		{
			List<JSONObject> data = json.GetField("data").list;
			if( data == null ) return;			
			// An empty event list ends processing, so no popup or refresh happens.
			if( data.Count <= 0 ) return;

			// 팝업에 출력할 문자열.
			string reward = string.Empty;
			if( MonoSingleton<jUIManager>.inst.isJapanese() ) 	reward = "イベント :D\n";
			else 												reward = "Time Event :D\n";
						
			// 보상갯수 체크.
			int rewardCnt = 0;
			for( int i = 0 ; i < data.Count ; i++ )
			{
				string evtId = data[i].GetField("evtId").str;
				string appId = data[i].GetField("appId").str;

				// An event lacking either id is skipped without being recorded, so the next check
				// sees it again.
				if (evtId == null) continue;
				if (appId == null) continue;
				// An evtId of 12 gives the key EVENT12; if that key is already saved, the event
				// was claimed before and is skipped.
				if (ES2.Exists(string.Format("EVENT{0}", evtId))) continue;

				// 보상 리스트 가져오기.
				List<JSONObject> reList = data[i].GetField("compList").list;
				if( reList == null ) continue;
				// An event with no reward list is neither recorded nor confirmed.
				if( reList.Count <= 0 ) continue;

				for( int j = 0 ; j < reList.Count ; j++ )
				{
					// 보상정보.
					int compIdx = (int)reList[j].GetField("compIdx").n;
					// compIdx selects the reward kind in rewardTimeEvent; the numeric fields are
					// truncated to int.
					int compCnt = (int)reList[j].GetField("compCnt").n;
					// For compIdx 1 with compCnt 500, this adds 500 gold and appends "500 Gold";
					// counts of zero or less are ignored.
					if( compCnt > 0 )
					{
						// 보상 문구 만들기.
						reward += "\n" + rewardTimeEvent( compIdx, compCnt );
						// An unknown compIdx still counts here and appends an empty line, because
						// rewardTimeEvent returns an empty string for it.
						++rewardCnt;
					}
				}

				// The event is recorded before the confirmation request is sent, so a failed
				// confirmation does not grant the reward again later.
				ES2.Save("Y", string.Format("EVENT{0}", evtId) );

				// 보상처리.
				StartCoroutine( TimeEventRewardVerification( ServerURL_TimeEventReward, new EventCallBack(TimeEventRewardCallback), appId, evtId ) );
			}

			// 보상 리스트 출력.
			if( rewardCnt > 0 )
			{
				// The popup appears only when at least one reward line was counted.
				MonoSingleton<jSimplePopupManager>.inst.showSimplePopup( reward, 5.0f, jSimplePopupManager.PopupType.PopupType_Normal, null, "", null, "", "Cancel", "OK" );
				
				// 인게임일때만 처리.
				if(MonoSingleton<jUIManager>.inst.cur_scene == jUIManager.SCENELIST.scMain)
				{
					// The displays are refreshed only on the main scene; black pearl and potion
					// rewards get no refresh call here.
					MonoSingleton<jMainManager>.inst.itemBagManager.refreshTotalCount();
					MonoSingleton<jMainManager>.inst.refreshData_Gold();
					MonoSingleton<jMainManager>.inst.refreshData_Jewel();
					MonoSingleton<jMainManager>.inst.refreshData_Lottery();
				}
			}
		}
		// 이벤트 정보가 존재하지 않을 경우.
		else if( code.Equals("300000") )
		{
			// 정보가 존재하지 않습니다.
			Debug.LogError ("실패 하였습니다. 다시 시도해 주세요...");
		}
		else if( code.Equals("300001") )
		{
			// 어뷰징.
			Debug.LogError ("중복 되었습니다. 확인 후 다시 입력해주세요...");
		}
		else if( code.Equals("300002") )
		{
			// 잘못된 입력.
			Debug.LogError ("입력값이 올바르지 않습니다. 확인 후 다시 입력해주세요...");
		}
		else if( code.Equals("300101") )
		{
			// 이벤트 리스트 조회 실패.
			Debug.LogError ("이벤트 리스트 조회에 실패 하였습니다. 다시 시도해 주세요...");
		}
		else if( code.Equals("300201") )
		{
			// 이벤트 보상 리스트 조회 실패.
			Debug.LogError ("이벤트 보상 리스트 조회에 실패 하였습니다. 다시 시도해 주세요...");
		}
		else if( code.Equals("300301") )
		{
			// 데이터 저장 실패.
			Debug.LogError ("데이터 저장에 실패 하였습니다. 다시 시도해 주세요...");
		}
	}

	/** 보상 문구 만들기. */
	string rewardTimeEvent( int index, int count )
	{
		string rewardText = string.Empty;
		// Each case both grants the reward through jUserData and builds its text, so each call has
		// side effects.
		switch ( index )
		{
			case 1 :
				MonoSingleton<jUserData>.inst.addGold (count, false);
				// Gold uses N0 group separators, for example 12500 becomes "12,500" in English
				// cultures; other kinds print the raw count.
				if( MonoSingleton<jUIManager>.inst.isJapanese() ) rewardText = count.ToString("N0") + " ゴールド";
				else rewardText = count.ToString("N0") + " Gold";
				break;
			case 2 :
				MonoSingleton<jUserData>.inst.addJewel (count, false);
				if( MonoSingleton<jUIManager>.inst.isJapanese() ) rewardText = count + " 宝石";
				else rewardText = count + " Jewels";
				break;
			case 3 :
				MonoSingleton<jUserData>.inst.addBlackPearl(count);
				if( MonoSingleton<jUIManager>.inst.isJapanese() ) rewardText = count + " 黒真珠";
				else rewardText = count + " Black Pearl";
				break;
			case 4 :
				MonoSingleton<jUserData>.inst.addLottery(count, false);
				if( MonoSingleton<jUIManager>.inst.isJapanese() ) rewardText = count + " 宝くじ";
				else rewardText = count + " Lottery";
				break;
			case 5 :
				// For indexes 5 to 8, the first argument selects potion kind 1 to 4.
				MonoSingleton<jUserData>.inst.addPosion(1, count);
				if( MonoSingleton<jUIManager>.inst.isJapanese() ) rewardText = count + " レッドポーション";
				else rewardText = count + " Red Potion";
				break;
			case 6 :
				MonoSingleton<jUserData>.inst.addPosion(2, count);
				if( MonoSingleton<jUIManager>.inst.isJapanese() ) rewardText = count + " ブルーポーション";
				else rewardText = count + " Blue Potion";
				break;
			case 7 :
				MonoSingleton<jUserData>.inst.addPosion(3, count);
				if( MonoSingleton<jUIManager>.inst.isJapanese() ) rewardText = count + " グリーンポーション";
				else rewardText = count + " Green Potion";
				break;
			case 8 :
				MonoSingleton<jUserData>.inst.addPosion(4, count);
				if( MonoSingleton<jUIManager>.inst.isJapanese() ) rewardText = count + " 無限のポーション";
				else rewardText = count + " Infinite Potion";
				break;
			// An unknown index grants nothing and returns an empty string.
			default:
				break;
		}
		
		return rewardText;
	}

	/** 보상 획득 요청. */
	public IEnumerator TimeEventRewardVerification( string url, EventCallBack callback, string appID_, string eventID_ )
	{		
		string userID = MonoSingleton<jUserData>.inst.getName();
		
		if( userID == null || userID.Length == 0 )
		{
			yield break;
		}
		
		if( packageName == null || packageName.Length == 0 )
		{
			yield break;
		}
		
		WWWForm form = new WWWForm();
		form.AddField( "userId", userID );
		form.AddField( "appPackage", packageName );
		// appId and evtId identify the claimed event, in addition to the player and package
		// fields.
		form.AddField( "appId", appID_ );
		form.AddField( "evtId", eventID_ );		
		WWW www = new WWW( url, form );
		
		yield return www;
		
		// A failed confirmation is only logged; the local record from TimeEventListCallback stays
		// in place.
		if(www.error != null){
			Debug.Log("www.error : " + www.error);
			yield break;
		}
		
		string unescapeText = Regex.Unescape( www.text );
		
		callback( unescapeText );
	}
	
	/** 이벤트 보상 콜백. */
	void TimeEventRewardCallback( string packet )
	{
		Debug.LogError( "TimeEventReward : " + packet );
		
		// 에러코드 검사.
		JSONObject json = new JSONObject( packet );
		if( json == null ) return;
		string code = json.GetField("code") != null ? json.GetField("code").str : null;
		// The success branch does nothing, because the reward was already granted in
		// TimeEventListCallback.
		if( code == null ) return;
		// 결과 획득.
		if( code.Equals("310000") )
		{
			// success.
		}
	}
}
