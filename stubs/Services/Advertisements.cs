// Stand-in for Unity Ads (UnityEngine.Advertisements): every ad is ready and runs to Finished,
// answered on the next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ads: showing " + (placementId ?? "default") + " ad");
			ServiceCallbacks.Later(() => { if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished); });
		}
	}
}
