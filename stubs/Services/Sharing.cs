// Stand-in for the Twitter plugin (SPTwitter, TWResult): sign-in and posts are accepted on the
// next frame for the local player; each post is kept in SPTwitter.Posts and logged.
using System;
using System.Collections.Generic;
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
	/// <summary>Every tweet accepted (an image one ends with " [image]").</summary>
	public static readonly List<string> Posts = new List<string>();

	public bool IsAuthed { get; private set; }

	public void Init() { ServiceCallbacks.Later(() => OnTwitterInitedAction?.Invoke(new TWResult(true))); }

	public void AuthenticateUser()
	{
		ServiceCallbacks.Later(() =>
		{
			IsAuthed = true;
			Debug.Log("Twitter: signed in " + EngineSettings.PlayerId);
			OnAuthCompleteAction?.Invoke(new TWResult(true));
		});
	}

	public void Post(string status) { Post(status, null); }

	public void Post(string status, Texture2D texture)
	{
		bool ok = IsAuthed;
		string post = status + (texture != null ? " [image]" : "");
		if (ok) Posts.Add(post);
		Debug.Log("Twitter: " + (ok ? "posted " : "not signed in, refused ") + post);
		ServiceCallbacks.Later(() => OnPostingCompleteAction?.Invoke(new TWResult(ok)));
	}
}
