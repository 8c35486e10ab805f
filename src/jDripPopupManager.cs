/*
 * Drives a small character popup that shows a line of text with a face sprite. showDripPopup sets
 * the text and face, then either restarts the popup and plays a short or long animation, or defers
 * to showDripPopup_Delayed, which plays the long one. The coupon quiz button is hidden on every
 * show, so callers turn it on afterwards with showCouponQuizButton.
 */
using UnityEngine;
		
public class jDripPopupManager : MonoBehaviour {
	
	public enum DurationType
	{
		DurationType_Short,
		DurationType_Long,
	}
	public enum FaceType
	{
		FaceType_Default,
		FaceType_Angry,
		FaceType_Pleasure,
	}
	
	public GameObject	object_DripPopup;
	public UILabel		label_Ment;
	public UISprite		sprite_Face;
	public GameObject	sprite_Bg;
	public GameObject	button_CouponQuiz;
	
	
	/// <summary>
	/// Reports the state of sprite_Bg, not object_DripPopup, so callers checking this flag go by
	/// the background object.
	/// </summary>
	public bool		isActive
	{
		get
		{
			return sprite_Bg.activeSelf;
		}
	}
	
	
	/* drip popup */
	public void		showDripPopup(string ment, FaceType faceType, DurationType DurationType = DurationType.DurationType_Short, float delay = 0f)
	{
		button_CouponQuiz.SetActive(false);
		label_Ment.text			= ment;
		// The sprite name comes from the enum's integer value, so FaceType_Pleasure (2) selects
		// fm0_face2; reordering the enum changes which sprite is used.
		sprite_Face.spriteName	= "fm0_face" + (int)faceType;
		// On the delayed path the DurationType argument is not used, and the popup always plays
		// the long animation.
		if (delay > 0f)
		{
			Invoke("showDripPopup_Delayed", delay);
		}
		else
		{
			// Turning the object off and then on restarts it, so a popup already on screen begins
			// again with the new text.
			object_DripPopup.SetActive(false);
			object_DripPopup.SetActive(true);
			if (DurationType == DurationType.DurationType_Long)
			{
				object_DripPopup.GetComponent<Animation>().Play("ShowDripPopup_Long");
			}
			else
			{
				object_DripPopup.GetComponent<Animation>().Play("ShowDripPopup_Short");
			}
		}
	}
	public void		hideDripPopup()
	{
		object_DripPopup.SetActive(false);
	}
	public void		clickedButton_CouponQuiz()
	{
		MonoSingleton<jCouponQuizManager>.inst.showCouponPopup();
		MonoSingleton<jCouponQuizManager>.inst.couponType = jCouponQuizManager.CouponType.CouponType_Quiz;
	}
	public void		showCouponQuizButton()
	{
		button_CouponQuiz.SetActive(true);
	}
	public void		showDripPopup_Delayed()
	{
		object_DripPopup.SetActive(false);
		object_DripPopup.SetActive(true);
		object_DripPopup.GetComponent<Animation>().Play("ShowDripPopup_Long");
	}
}
