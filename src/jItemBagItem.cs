/*
 * Drives one potion slot in the item bag: shows how many the user owns and offers Use or Purchase.
 * Using goes through the item bag manager, which is expected to call back usedItem to consume the
 * potion and show a message.
 */
using UnityEngine;

public class jItemBagItem : MonoBehaviour
{
	public int itemIndex;
	
	public UILabel label_Count;
	public UILabel label_Name;
	public UILabel label_Desc;
	
	public GameObject object_UseButton;
	public GameObject object_PurchaseButton;
	
	/// <summary>
	/// A positive count shows Use; zero or less shows Purchase instead.
	/// </summary>
	public void refreshItem()
	{
		int count = MonoSingleton<jUserData>.inst.getPosionCount(itemIndex);
		label_Count.text = count.ToString("N0");
		
		if(count > 0)
		{
			object_UseButton.SetActive(true);
			object_PurchaseButton.SetActive(false);
		}
		else
		{
			object_UseButton.SetActive(false);
			object_PurchaseButton.SetActive(true);
		}
	}
	
	public void clickedButton_UseItem()
	{
		// Counts again here because the display may be out of date; with none owned the click does
		// nothing.
		int count = MonoSingleton<jUserData>.inst.getPosionCount(itemIndex);
		if(count <= 0)
			return;
		
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		MonoSingleton<jMainManager>.inst.itemBagManager.usedItem(itemIndex);
		
		object_UseButton.SetActive(false);
	}
	
	/// <summary>
	/// Consumes the potion and then refreshes, so the buttons match the new count. The popup text
	/// is the item's name plus its description on a single line.
	/// </summary>
	public void usedItem()
	{
		MonoSingleton<jUserData>.inst.usePosion(itemIndex);
		
		refreshItem();

		if (MonoSingleton<jUIManager>.inst.isJapanese()) 
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup(label_Name.text + "を服用しました。\n" + label_Desc.text.Replace("\n", " "), jDripPopupManager.FaceType.FaceType_Pleasure, 
				                                                                jDripPopupManager.DurationType.DurationType_Short, 0.0f);
		} 
		else 
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("You took " + label_Name.text + ".\n" + label_Desc.text.Replace("\n", " "), jDripPopupManager.FaceType.FaceType_Pleasure, 
				                                                                jDripPopupManager.DurationType.DurationType_Short, 0.0f);
		}
	}
	
	/// <summary>
	/// Buying closes the bag and opens event 3.
	/// </summary>
	public void clickedButton_PurchaseItem()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		MonoSingleton<jMainManager>.inst.itemBagManager.closeItemBag();
		MonoSingleton<jEventManager>.inst.showEvent(3);
	}
}
