/*
 * Tracks potion items for the item bag panel and the timed effects of potions in use. Per-potion
 * counts come from jUserData, and the total label sums them. Each active potion's time is saved
 * through ES2 as a DateTime binary under Posion_Item_Time plus a 1-based index. That stored time
 * is compared with the device clock to decide whether the potion is still running and how much
 * time is left. posionVerification fetches a time packet over HTTP, and on failure
 * showErrorMessage hides every potion image and shows an error popup.
 */
using Parse;
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Security.Cryptography;

public class jItemBagManager : MonoBehaviour
{
	/// <summary>
	/// Key prefix for saved potion times; index 3 gives "Posion_Item_Time_3".
	/// </summary>
	static public string Posion_Item_Time = "Posion_Item_Time_";
	
	public GameObject object_ItemBag;
	public UILabel label_ItemTotalCount;
	public UIGrid grid_Icons;
	public jPosion[] potions_Icon;

	public jItemBagItem[] itemBagItems;

	// Use this for initialization
	void Start ()
	{
		refreshTotalCount();
	}
	
	/// <summary>
	/// Item indices are 1-based, so slot i asks for count i+1; counts 2, 0 and 3 show "5".
	/// </summary>
	public void refreshTotalCount()
	{
		int count = 0;
		for(int i=0; i<itemBagItems.Length; i++)
		{
			int itemCount = MonoSingleton<jUserData>.inst.getPosionCount (i + 1);
			count += itemCount;
		}

		label_ItemTotalCount.text = count.ToString();
	}
	
	public void showItemBag()
	{
		object_ItemBag.SetActive (true);

		for(int i=0; i<itemBagItems.Length; i++)
		{
			itemBagItems[i].refreshItem();
		}
	}

	public void clickedButton_CloseItemBag()
	{
		MonoSingleton<jAudioManager>.inst.playSfx ("button");
		closeItemBag();
	}
	
	public void closeItemBag()
	{
		object_ItemBag.SetActive (false);
	}
	

	/// <summary>
	/// If the potion's stored time is still running, the potion icon's addPosionTime is called,
	/// otherwise setPosionTime.
	/// </summary>
	public void usedItem(int index)
	{
		refreshTotalCount();

		if(index == 4)
		{
			if(getUsingItem(index))
			{
				addUsingItem(index);
			}
			else
			{
				setUsingItem(index);
			}
		}
		else
		{
			if(getUsingItem(index))
			{
				addUsingItem(index);
			}
			else
			{
				setUsingItem(index);
			}
		}
	}
	
	public void refreshItem()
	{
		refreshItemIcon();
	}
	
	public void refreshItemIcon()
	{
		grid_Icons.repositionNow = true;

		grid_Icons.Reposition();
	}
	
	/// <summary>
	/// Gives the stored time minus now in seconds; the result is negative once that time has
	/// passed.
	/// </summary>
	public double getRemainTime(int index)
	{
		DateTime startDate = DateTime.FromBinary(ES2.Load<Int64>(jItemBagManager.Posion_Item_Time + index));
		System.DateTime currentDateTime = DateTime.Now;
		Debug.Log ("남은 시간 : " + (startDate - currentDateTime).TotalSeconds);

		TimeSpan timePassed = startDate - currentDateTime;

		return timePassed.TotalSeconds;
	}
	
	public bool isUsingItem(int index)
	{
		return potions_Icon[index-1].isUse;
	}
	
	/// <summary>
	/// True only when a time is saved for this index and that time is not earlier than now; a
	/// missing key or a passed time gives false.
	/// </summary>
	public bool getUsingItem(int index)
	{
		Debug.Log (index);

		if(!ES2.Exists(jItemBagManager.Posion_Item_Time + index))
			return false;
		
		DateTime startDate = DateTime.FromBinary(ES2.Load<Int64>(jItemBagManager.Posion_Item_Time + index));
		System.DateTime currentDateTime = DateTime.Now;

		Debug.Log(startDate.ToShortTimeString ());
		Debug.Log(currentDateTime.ToShortTimeString ());


		if(currentDateTime.CompareTo(startDate) > 0)
		{
			return false;
		}
				
		return true;
	}


	/// <summary>
	/// Also triggers index-specific effects: 3 turns on the green potion effect, and 4 makes the
	/// main manager refresh fishery percent.
	/// </summary>
	public void posionItemUsed(int index)
	{
		itemBagItems[index-1].usedItem();
		refreshTotalCount();

		if(index == 3)
		{
			MonoSingleton<jMainManager>.inst.fisherManManager.setGreenPosionEffect(true);	
		}
		else if(index == 4)
		{
			MonoSingleton<jMainManager>.inst.refreshFisheryPercent();
		}
	}

	public void addUsingItem(int index)
	{
		potions_Icon[index-1].addPosionTime();
	}

	public void setUsingItem(int index)
	{
		potions_Icon[index-1].setPosionTime();
	}

	public DateTime getEndTime(int index)
	{
		DateTime getDate = DateTime.FromBinary(ES2.Load<Int64>(jItemBagManager.Posion_Item_Time + index));
		Debug.Log ("남은 시간 : " + getDate.ToLongDateString ());

		return getDate;
	}

	public delegate void posionTimeCallBack(string packet);

	/// <summary>
	/// Must be run with StartCoroutine, because it yields until the request finishes. On a request
	/// error it calls showErrorMessage and ends without calling the callback. Otherwise it
	/// unescapes the response body with Regex.Unescape and passes it to the callback.
	/// </summary>
	public System.Collections.IEnumerator posionVerification (posionTimeCallBack callback)
	{
		string url = "https://timeserver.example/init/getCurrentTime.ctv";
		WWW www = new WWW(url);

		yield return www;

		Debug.Log ("www.error : " + www.error);

		if(www.error != null)
		{
			showErrorMessage();
			yield break;
		}
		
		string unescaped = Regex.Unescape(www.text);

		callback(unescaped);
	}

	/// <summary>
	/// Besides the popup, sets the global disconnected flag and zeroes the pet time. The popup is
	/// in Japanese or English, depending on isJapanese.
	/// </summary>
	public void showErrorMessage()
	{
		jUserDefine.isNetworkDisconnected = true;
		MonoSingleton<jMainManager>.inst.petManager.setPetTimeZero();

		for(int i=0; i<potions_Icon.Length; i++)
		{
			potions_Icon[i].hidePosionImage();
		}

		if(MonoSingleton<jUIManager>.inst.isJapanese ())
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("インターネットに接続できません。\nインターネットの状態が円滑なところでもう一度試してください。", jDripPopupManager.FaceType.FaceType_Angry, jDripPopupManager.DurationType.DurationType_Short, 0f);
		}
		else
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Cannot connect to the internet.\nTry again when you have a good connection.", jDripPopupManager.FaceType.FaceType_Angry, jDripPopupManager.DurationType.DurationType_Short, 0f);
		}
	}
}
