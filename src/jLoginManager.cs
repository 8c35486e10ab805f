/*
 * Starts a Google Play Games or Facebook login and then checks whether the server already has
 * UserData for the returned ID. If none exists, it closes and writes the guest data. If data
 * exists, a popup offers to load it or overwrite it. Overwrite asks the server to change three
 * data tables for that ID, and the UserData result decides whether to write the data and close or
 * to show a failure popup. Server results arrive through static events that are subscribed in
 * OnEnable.
 */
using UnityEngine;
using System.Collections;

public class jLoginManager : MonoBehaviour 
{
	/// <summary>
	/// Set by loginSuccess and read by the overwrite requests.
	/// </summary>
	private string mUserId      = string.Empty;
	
	/// <summary>
	/// Both login buttons set isGuestLogin before logging in, and closeLogin clears it again.
	/// </summary>
	public void clickedButton_Native()
	{
		jUserDefine.isGuestLogin = true;
		
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		jParseManager.inst.login( jParseManager.LoginType.Type_GPG );
	}
	
	public void clickedButton_Facebook()
	{
		jUserDefine.isGuestLogin = true;
		
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		jParseManager.inst.login( jParseManager.LoginType.Type_FaceBook );
	}
	
	public void clickedButton_Close()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		closeLogin();
	}
	
	void closeLogin()
	{
		jUserDefine.isGuestLogin = false;
		
		Destroy(gameObject);
	}

	void callBack_Load( string param )
	{
		// closeLogin destroys this object, but Unity destroys it at the end of the frame, so the
		// lines below still run.
		closeLogin();
		
		MonoSingleton<jStartManager>.inst.object_LoginButton.SetActive (false);
		
		jParseManager.inst.loginFromGuest_Load();
	}

	void callBack_Overwrite( string param )
	{
		// Each request's result comes back through changeDelegate to changeUserIdNull, which acts
		// only on the UserData one.
		BecomeParseServer.Instance.ChangeData<UserData>   (new UserData(),     "UserID", mUserId);
		BecomeParseServer.Instance.ChangeData<FishData>   (new FishData(),     "UserID", mUserId);
		BecomeParseServer.Instance.ChangeData<MaterialData>(new MaterialData(), "UserID", mUserId);
	}

	IEnumerator showExistAlertPopup()
	{
		// Waits until the end of the frame before opening the popup.
		yield return new WaitForEndOfFrame();

		string ment_ = string.Empty;
		
		if( MonoSingleton<jUIManager>.inst.isJapanese() )
		{
			ment_ = "すでにデータが存在します。上書き保存をしますか。\n（元のデータでプレイする場合は、\n読み込みボタンを押してください。）";
			
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup( ment_ ,  2.0f , jSimplePopupManager.PopupType.PopupType_Select  , callBack_Overwrite, "", callBack_Load, "" , "読み込み", "上書き保存");
		}
		else
		{
			ment_ = "We found your previous game data.\nWould you like to overwrite it with new data?\n(If you want to continue your previous game, please touch the load button.)";
			
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup( ment_ ,  2.0f , jSimplePopupManager.PopupType.PopupType_Select  , callBack_Overwrite, "", callBack_Load, "" , "Load", "Overwrite");
		}
	}

	void parseDataExist( bool isExist )
	{
		Debug.Log("parseDataExist : " + isExist);
		
		if(isExist)			StartCoroutine("showExistAlertPopup");
		else
		{
			closeLogin();
			
			MonoSingleton<jStartManager>.inst.object_LoginButton.SetActive (false);
			
			jParseManager.inst.loginFromGuest_Write();
		}
	}

	void changeUserIdNull( string type, bool isSuccess )
	{
		Debug.Log("changeUserIdNull : " + isSuccess);
		
		// Results for FishData and MaterialData are ignored.
		if(type.Equals("UserData"))
		{
			if(isSuccess)
			{
				// Here the data is written before closeLogin, so isGuestLogin is still true during
				// the call, unlike the load path and the no-data path.
				jParseManager.inst.loginFromGuest_Write();

				closeLogin();
				
				MonoSingleton<jStartManager>.inst.object_LoginButton.SetActive (false);
			}
			else
			{
				if( MonoSingleton<jUIManager>.inst.isJapanese() )
				{
					MonoSingleton<jSimplePopupManager>.inst.showSimplePopup( "上書き保存に失敗しました。" ,  2.0f , jSimplePopupManager.PopupType.PopupType_Normal  , null, "", null, "", "Cancel", "OK");
				}
				else
				{
					MonoSingleton<jSimplePopupManager>.inst.showSimplePopup( "Failed to overwrite." ,  2.0f , jSimplePopupManager.PopupType.PopupType_Normal  , null, "", null, "", "Cancel", "OK");
				}
			}
		}
	}
	
	
	// =====================================================================
	// Event
	// =====================================================================
	public void OnEnable()
	{	
		// Every handler added here is removed in OnDisable, which also runs when closeLogin
		// destroys the object.
		jParseManager.LoginSuccessEvent          += loginSuccess;
		
		BecomeParseServer.dataExist += parseDataExist;
		BecomeParseServer.changeDelegate   += changeUserIdNull;
	}

	public void OnDisable()
	{
		jParseManager.LoginSuccessEvent          -= loginSuccess;
		
		BecomeParseServer.dataExist -= parseDataExist;
		BecomeParseServer.changeDelegate   -= changeUserIdNull;
	}
	
	//	서버 로그인 성공  - 중복되지 않은 파스 계정 세팅이 완료 됨.
	void loginSuccess( string userID )
	{
		mUserId = userID;
		
		// The answer arrives through dataExist at parseDataExist.
		BecomeParseServer.Instance.isExistData<UserData>   (new UserData(),     "UserID", mUserId);
	}
}
