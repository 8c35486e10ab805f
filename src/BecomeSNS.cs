/*
 * Posts text or images to Twitter and link feeds to Facebook through plugin singletons. When the
 * user is not yet signed in, it stores the request, starts a login, and replays the stored post
 * from the login handler. Handlers are attached in OnEnable and removed in OnDisable, and each
 * successful post raises a static finished event. The sign-in flags are static, so all instances
 * share them, and nothing here ever sets them back to false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BecomeSNS : MonoBehaviour
{
	/// <summary>
	/// Set true only by the login and init handlers.
	/// </summary>
	private static bool IsTwitterAuthenticated = false;
	private static bool IsFacebookAuthenticated = false;

	/// <summary>
	/// The pending Twitter post waiting for login; a second request made before login finishes
	/// overwrites it.
	/// </summary>
	private Sprite twitter_Image;
	private string twitter_Message = "";

	/// <summary>
	/// The pending Facebook feed values, with one slot, so only the latest call's values are kept.
	/// </summary>
	private string facebook_Link = "";
	private string facebook_LinkName = "";
	private string facebook_LinkCaption = "";
	private string facebook_LinkDesc = "";
	private string facebook_Image = "";
	
	
	public static event System.Action FacebookPostFinished;
	public static event System.Action TwitterPostFinished;

	
	
	
	
	private static BecomeSNS _instance = null;
	
	public static BecomeSNS Instance
	{
		get {
			// Searches the scene on each access until an instance is found, then caches it.
			if(_instance == null)
			{
				_instance = (BecomeSNS)GameObject.FindObjectOfType(typeof(BecomeSNS));
			}
			
			return _instance;
		}
	}
	
	
	// Use this for initialization
	void Start ()
	{
		// Unity runs OnEnable before Start, so the handlers are already attached when the init
		// results arrive.
		SA_Singleton<SPTwitter>.Instance.Init();
		
		SA_Singleton<SPFacebook>.instance.Init();
	}
	
	//Automatic subscriptions to plugin events
	void OnEnable() {		
		//Twitter actions
		SA_Singleton<SPTwitter>.Instance.OnTwitterInitedAction 	+= OnTwitterInit;
		SA_Singleton<SPTwitter>.Instance.OnAuthCompleteAction 	+= OnTwitterAuth;		
		SA_Singleton<SPTwitter>.Instance.OnPostingCompleteAction += OnTwitterPost;
		
		//Facebook actions
		SPFacebook.OnInitCompleteAction 					+= OnFacebookInit;
		SPFacebook.OnPostingCompleteAction 					+= OnFacebookPost;
	}
	
	
	//Removing all cool delegates to free up memory
	void OnDisable() {
		
		//Twitter actions
		SA_Singleton<SPTwitter>.Instance.OnTwitterInitedAction 		-= OnTwitterInit;
		SA_Singleton<SPTwitter>.Instance.OnAuthCompleteAction 		-= OnTwitterAuth;
		SA_Singleton<SPTwitter>.Instance.OnPostingCompleteAction 	-= OnTwitterPost;
		
		//Facebook actions
		SPFacebook.OnInitCompleteAction 					-= OnFacebookInit;
		SPFacebook.OnPostingCompleteAction 					-= OnFacebookPost;
		
	}
	
	public void TwitterTextSend(string message)
	{
		if(IsTwitterAuthenticated == false)
		{
			// Kept so OnTwitterAuth can send this post after login succeeds; no image goes with it.
			twitter_Image = null;
			twitter_Message = message;

			SA_Singleton<SPTwitter>.Instance.AuthenticateUser();
			
			return;
		}
		
		//Do twitter post
		SA_Singleton<SPTwitter>.Instance.Post(message);
	}
	
	private IEnumerator TwitterScreenShotSend(string message) 
	{
		// When not signed in, this only starts a login and stores no message, so nothing is posted
		// afterwards.
		if(IsTwitterAuthenticated == false)
		{
			SA_Singleton<SPTwitter>.Instance.AuthenticateUser();
		}
		else
		{
			// Waiting for the end of the frame lets ReadPixels read the finished frame.
			yield return new WaitForEndOfFrame();
			
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
			// Read screen contents into the texture
			tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
			tex.Apply();
			
			
			//Do twitter posting
			SA_Singleton<SPTwitter>.Instance.Post(message,tex);
			// The texture is destroyed right after Post returns.
			Destroy(tex);
		}
	}
	
	public void TwitterImageSend(string message, Sprite Image)
	{
		if(IsTwitterAuthenticated == false)
		{
			twitter_Image = Image;
			twitter_Message = message;
			
			SA_Singleton<SPTwitter>.Instance.AuthenticateUser();

			return;
		}

		// Copies the sprite's whole texture; the sprite's rect is not applied.
		Texture2D tempTex = Instantiate(Image.texture);

		tempTex.Apply();
		SA_Singleton<SPTwitter>.Instance.Post(message,tempTex);
		Destroy(tempTex);
	}
	
	
	
	void OnTwitterInit(TWResult res) 
	{
		Debug.Log("OnTwitterInit : "+res.IsSucceeded);
	}
	
	void OnTwitterAuth(TWResult res) 
	{
		Debug.Log("OnTwitterAuth : "+res.IsSucceeded);
		
		// On failure nothing is retried and the pending post stays stored.
		if(res.IsSucceeded) 
		{
			IsTwitterAuthenticated = true;

			if(twitter_Image == null) TwitterTextSend(twitter_Message);
			else TwitterImageSend(twitter_Message,twitter_Image);
		} 
	}
	
	void OnTwitterPost(TWResult res) 
	{

		Debug.Log("OnTwitterPost : "+res.IsSucceeded);
		
		if(res.IsSucceeded) 
		{
			//send finished code
			if(TwitterPostFinished != null) TwitterPostFinished();
		} 
	}

	public void FacebookTextSend(string link, string linkName, string linkCaption, string linkDescription, string picture)
	{
		if(IsFacebookAuthenticated == false)
		{
			// Subscribed once however many calls wait for the login; OnFacebookAuth removes it on
			// its first call. The stored link fields hold only the latest call's values.
			SPFacebook.OnAuthCompleteAction -= OnFacebookAuth;
			SPFacebook.OnAuthCompleteAction += OnFacebookAuth;
			SA_Singleton<SPFacebook>.Instance.Login();
			
			facebook_Link = link;
			facebook_LinkName = linkName;
			facebook_LinkCaption = linkCaption;
			facebook_LinkDesc = linkDescription;
			facebook_Image = picture;


			return;
		}
		
		//Do facebook post
		SA_Singleton<SPFacebook>.Instance.FeedShare(link: link,
		                                            linkName: linkName,
		                                            linkCaption: linkCaption,
		                                            linkDescription: linkDescription,
		                                            picture: picture);
	}

	void OnFacebookInit() 
	{
		Debug.Log("OnFacebookInit");
		
		
		// An existing session at init marks the user as signed in, so the first FacebookTextSend
		// posts directly.
		if(SA_Singleton<SPFacebook>.instance.IsLoggedIn)
		{
			IsFacebookAuthenticated = true;

		}
	}
	
	void OnFacebookAuth(FB_Result res) 
	{
		Debug.Log("OnFacebookAuth : "+res.IsSucceeded);
		
		// Success is judged by IsLoggedIn rather than by res. If that check fails, the handler is
		// already removed and the next FacebookTextSend attaches it again.
		SPFacebook.OnAuthCompleteAction -= OnFacebookAuth;
		
		if(SA_Singleton<SPFacebook>.instance.IsLoggedIn)
		{
			IsFacebookAuthenticated = true;

			FacebookTextSend(facebook_Link,facebook_LinkName,facebook_LinkCaption,facebook_LinkDesc,facebook_Image);
		}
		
	}
	
	void OnFacebookPost(FB_PostResult res) 
	{
		Debug.Log("OnFacebookPost : "+res.IsSucceeded);
		
		// FacebookPostFinished fires only on success; failures are only logged.
		if(res.IsSucceeded) 
		{
			if(FacebookPostFinished != null) FacebookPostFinished();
		}
	}
}
