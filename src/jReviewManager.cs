/*
 * Shows a review prompt once and opens the store page when the player agrees. When the app resumes
 * after that, it pays 100,000 gold and marks the prompt as shown so showReview skips it afterward.
 */
using UnityEngine;

public class jReviewManager : MonoBehaviour
{
	public GameObject object_Review;
	bool isWriteReview_;
	
	void OnApplicationPause(bool isPause)
	{
		// The flag is cleared first so a later resume cannot pay again.
		if (!isPause && isWriteReview_)
		{
			isWriteReview_ = false;
			jUserData.inst.setShownReview(true);
			jUserData.inst.addGold(100000, true);
			object_Review.SetActive(false);

			if (MonoSingleton<jUIManager>.inst.isJapanese())
			{
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("100,000ゴールド、ゲット。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 1.2f);
			}
			else
			{
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("You got 100,000 Gold.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short, 1.2f);
			}
		}
	}

	public void showReview()
	{
		if (jUserData.inst.getShownReview())
		{
			return;
		}

		// Reset so that only an OK press during this showing arms the reward.
		isWriteReview_ = false;
		object_Review.SetActive(true);
	}
	
	public void ClickedButton_reviewOk()
	{
		isWriteReview_ = true;
		MonoSingleton<jMainManager>.inst.dripPopupManager.hideDripPopup();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.fishinggame");
	}

	public void ClickedButton_reviewCancel()
	{
		object_Review.SetActive(false);
	}
}
