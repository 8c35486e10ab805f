/*
 * Schedules a recurring hint bubble. showGuideMent loads the hint list once and arms a timer of 60
 * to 80 seconds. playGuideMent shows one hint through the drip popup unless a dialogue, an event
 * or a drip popup is already active, and then arms the timer again. stopGuideMent cancels the
 * pending call. About one turn in four it tries a coupon quiz question instead, shown in red with
 * a quiz button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class jBeginnerGuideManager : MonoBehaviour {

	private List<GuideMent>		guideMent;
	private float				delay_min		= 60f;
	private float				delay_max		= 80f;
	
	/* guide manager */
	public void		showGuideMent()
	{
		if (!jUserDefine.isUsableGuide)
			return;
		
		if (guideMent == null)
			guideMent = XmlParser.Read<GuideMent>( jUserDefine.localeCode + "/BiginnerGuideMent", false, false );

		// The delay is drawn from delay_min to delay_max, so the first hint comes somewhere
		// between 60 and 80 seconds after this call.
		Invoke("playGuideMent", UnityEngine.Random.Range(delay_min, delay_max));
	}
	public void		stopGuideMent()
	{
		if (IsInvoking("playGuideMent"))
		{
			CancelInvoke("playGuideMent");
		}
	}
	private void	playGuideMent()
	{
		if (!MonoSingleton<jDialogueManager>.inst.isActive
			&& !jUserDefine.isPlayingEvent
			&& !MonoSingleton<jMainManager>.inst.dripPopupManager.isActive)
		{
			string	ment = string.Empty;
			bool	showQuizButton	= false;	
			// Random.Range with ints excludes the upper bound, so this picks from 0 to 3 and the
			// quiz branch runs about one time in four.
			if (UnityEngine.Random.Range(0, 4) == 0)
			{
				ment = MonoSingleton<jCouponQuizManager>.inst.getCouponQuizQuestion();
				// An empty question falls back to an ordinary hint, and the quiz button stays
				// hidden.
				if (ment.Length > 0)
				{
					// The NGUI color tag [ff0000] turns the question red and [-] restores the
					// previous color.
					ment = "[ff0000]" + ment + "[-]";
					showQuizButton = true;
				}
				else
				{
					ment = guideMent[UnityEngine.Random.Range(0, guideMent.Count)].ment;
				}
			}
			else
			{
				ment = guideMent[UnityEngine.Random.Range(0, guideMent.Count)].ment;
			}

			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup(ment, jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Long);
			if (showQuizButton)
				MonoSingleton<jMainManager>.inst.dripPopupManager.showCouponQuizButton();

			MonoSingleton<jAudioManager>.inst.playSfx("drip");
		}

		
		// The timer is re-armed whether or not a hint was shown, so a blocked turn only postpones
		// the next try; stopGuideMent ends the loop by cancelling this call.
		Invoke("playGuideMent", UnityEngine.Random.Range(delay_min, delay_max));
	}
}
