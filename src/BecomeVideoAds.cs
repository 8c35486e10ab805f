using UnityEngine;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Shows a rewarded video ad and tells the listeners when it was watched to the end.
/// </summary>
public class BecomeVideoAds : SA_Singleton<BecomeVideoAds>
{
	public static event Action BecomeVideoAdsFinished;

	public void showVideo()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = result => {
			Debug.Log("BecomeVideoAds : " + result);

			// Only a finished ad rewards; skipped or failed ones do nothing.
			if (result == ShowResult.Finished && BecomeVideoAdsFinished != null)
				BecomeVideoAdsFinished();
		};

		Advertisement.Show("rewardedVideo", options);
	}
}
