// Stand-in for the sign-in services: Unity's Social API (UnityEngine.SocialPlatforms), Google
// Play Games (GooglePlayGames), Game Center (GameCenterManager, ISN_Result) and Facebook
// (SPFacebook, FB_Result, FB_PostResult). Each answers on the next frame as the service would
// for one signed-in local player, whose id is EngineSettings.PlayerId (GAME_PLAYER_ID).
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string id { get { return authenticated ? EngineSettings.PlayerId : "0"; } }
			public void Authenticate(Action<bool> callback)
			{
				ServiceCallbacks.Later(() => { authenticated = true; Debug.Log("Social: signed in " + id); callback?.Invoke(true); });
			}
		}

		static readonly LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			Debug.Log("Social: ReportProgress " + achievementID + " " + progress + (ok ? "" : " refused, not signed in"));
			ServiceCallbacks.Later(() => callback?.Invoke(ok));
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

		/// <summary>
		/// It only hands back the instance; the Play Games plugin also makes this platform
		/// Social.Active.
		/// </summary>
		public static PlayGamesPlatform Activate() { return Instance; }
		public bool IsAuthenticated() { return Social.localUser.authenticated; }
		/// <summary>
		/// No screen opens; only a log line is written.
		/// </summary>
		public void ShowAchievementsUI() { Debug.Log("Play Games: achievements shown"); }
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

public class ISN_Result
{
	public bool IsSucceeded { get; private set; }
	public bool IsFailed { get { return !IsSucceeded; } }
	public ISN_Result(bool succeeded) { IsSucceeded = succeeded; }
}

public class GK_Player
{
	public string Id { get; private set; }
	public GK_Player(string id) { Id = id; }
}

public static class GameCenterManager
{
	public static event Action<ISN_Result> OnAuthFinished;
	public static bool IsInitialized { get; private set; }
	public static GK_Player Player { get; private set; }

	public static void Init()
	{
		IsInitialized = true;
		ServiceCallbacks.Later(() =>
		{
			Player = new GK_Player(EngineSettings.PlayerId);
			Debug.Log("Game Center: signed in " + Player.Id);
			OnAuthFinished?.Invoke(new ISN_Result(true));
		});
	}

	/// <summary>
	/// No screen opens here either, unlike Game Center's achievements view.
	/// </summary>
	public static void ShowAchievements() { Debug.Log("Game Center: achievements shown"); }
}

public class FB_Result
{
	public bool IsSucceeded { get; private set; }
	public bool IsFailed { get { return !IsSucceeded; } }
	public FB_Result(bool succeeded) { IsSucceeded = succeeded; }
}

public class FB_PostResult : FB_Result
{
	public FB_PostResult(bool succeeded) : base(succeeded) { }
}

public class FB_UserInfo
{
	public string Id { get; private set; }
	public FB_UserInfo(string id) { Id = id; }
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
	public static event Action OnInitCompleteAction;
	public static event Action<FB_Result> OnAuthCompleteAction;
	public static event Action<FB_Result> OnUserDataRequestCompleteAction;
	public static event Action<FB_PostResult> OnPostingCompleteAction;

	public bool IsLoggedIn { get; private set; }
	public FB_UserInfo userInfo { get; private set; }

	public void Init() { ServiceCallbacks.Later(() => OnInitCompleteAction?.Invoke()); }

	public void Login()
	{
		ServiceCallbacks.Later(() =>
		{
			IsLoggedIn = true;
			Debug.Log("Facebook: signed in " + EngineSettings.PlayerId);
			OnAuthCompleteAction?.Invoke(new FB_Result(true));
		});
	}

	public void Logout() { IsLoggedIn = false; userInfo = null; }

	public void LoadUserData()
	{
		ServiceCallbacks.Later(() =>
		{
			if (IsLoggedIn) userInfo = new FB_UserInfo(EngineSettings.PlayerId);
			OnUserDataRequestCompleteAction?.Invoke(new FB_Result(IsLoggedIn));
		});
	}

	public void FeedShare(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "")
	{
		bool ok = IsLoggedIn;
		string post = "link=" + link + " | name=" + linkName + " | caption=" + linkCaption + " | description=" + linkDescription + " | picture=" + picture;
		Debug.Log("Facebook: " + (ok ? "posted " : "not signed in, refused ") + post);
		ServiceCallbacks.Later(() => OnPostingCompleteAction?.Invoke(new FB_PostResult(ok)));
	}
}
