/*
 * Shows a once-per-second countdown of a potion's remaining time while this object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class jItemIconDesc : MonoBehaviour
{
	public int itemIndex = 0;
	public UILabel label_Timer;

	IEnumerator countDown ()
	{
		// Stops at once when the potion for itemIndex is not in use, leaving the label unchanged.
		if(!MonoSingleton<jMainManager>.inst.itemBagManager.getUsingItem(itemIndex))
		{
			yield break;
		}
		
		int remainTime = (int)MonoSingleton<jMainManager>.inst.itemBagManager.getRemainTime(itemIndex);

		while(remainTime > 0)
		{
			// Formats seconds as hours, minutes and seconds; 3725 shows "(01:02:05)".
			label_Timer.text = "(" + (remainTime/60/60).ToString("00") + ":" + 
				(remainTime/60%60).ToString("00") + ":" + 
				(remainTime%60).ToString("00") + ")";
			remainTime--;

			yield return new WaitForSeconds(1f);
		}
	}

	void OnEnable ()
	{
		// Started by name, which lets OnDisable stop it with StopCoroutine(string).
		StartCoroutine("countDown");
	}

	void OnDisable()
	{
		StopCoroutine("countDown");
	}
}
