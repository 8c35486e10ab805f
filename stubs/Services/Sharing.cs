// Stand-in for the Twitter plugin (SPTwitter, TWResult): sign-in and posts are accepted on the
// next frame for the local player; each post is logged.
using System;
using UnityEngine;

public class TWResult
{
	public bool IsSucceeded { get; private set; }
	public bool IsFailed { get { return !IsSucceeded; } }
	public TWResult(bool succeeded) { IsSucceeded = succeeded; }
}

public class SPTwitter : SA_Singleton<SPTwitter>
{
	public event Action<TWResult> OnTwitterInitedAction;
	public event Action<TWResult> OnAuthCompleteAction;
	public event Action<TWResult> OnPostingCompleteAction;

	public void Init() { ServiceCallbacks.Later(() => OnTwitterInitedAction?.Invoke(new TWResult(true))); }

	public void AuthenticateUser()
	{
		ServiceCallbacks.Later(() =>
		{
			Debug.Log("Twitter: signed in " + EngineSettings.PlayerId);
			OnAuthCompleteAction?.Invoke(new TWResult(true));
		});
	}

	public void Post(string status) { Post(status, null); }

	/// <summary>The game posts only once signed in, so every post is accepted.</summary>
	public void Post(string status, Texture2D texture)
	{
		Debug.Log("Twitter: posted " + status + (texture != null ? " [image]" : ""));
		ServiceCallbacks.Later(() => OnPostingCompleteAction?.Invoke(new TWResult(true)));
	}
}
