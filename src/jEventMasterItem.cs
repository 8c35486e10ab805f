/*
 * An event shop entry that sells the next level of a masters item (itemIndex 3 to 5) or of ghost
 * shop item 13 (itemIndex 6). OnEnable loads that item's level table once, reads the saved level
 * and shows that level's name, description and price. It asks jEventManager to remove the entry
 * once every level is owned. purchaseCurrentLevel applies the shown level, then calls OnEnable
 * again so the next level is displayed.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class jEventMasterItem : jEventPremiumItem
{
	/// <summary>
	/// The numeric effect is taken from the digits of the current level's effect text. For example,
	/// "+15%" becomes 15. Level + 1 and that value are then saved together.
	/// </summary>
	public void purchaseCurrentLevel()
	{
		int index = 0;
		string effectValue = "0";
		switch(itemIndex)
		{
		case 3:
		case 4:
		case 5:
			index = MonoSingleton<jUserData>.inst.getMastersItemLevel(itemIndex-2);
			effectValue = Regex.Replace(Data_Master[index].effect, @"\D", string.Empty);
			MonoSingleton<jUserData>.inst.setMastersItemLevel(index + 1, itemIndex-2);
			MonoSingleton<jUserData>.inst.setMastersItemValue(int.Parse(effectValue),itemIndex-2);
			break;

		case 6:
			index = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(13);
			effectValue = Regex.Replace(Data_Master[index].effect, @"\D", string.Empty);
			MonoSingleton<jUserData>.inst.setGhostShopItemLevel(index + 1, 13, false);
			MonoSingleton<jUserData>.inst.setGhostShopItemValue(int.Parse(effectValue), 13, false);
			break;
		}
		
		OnEnable();
	}

	[HideInInspector]
	public UILabel label_Name;
	[HideInInspector]
	public UILabel label_Desc;
	[HideInInspector]
	public UILabel label_Price;
	[HideInInspector]
	public UISprite sprite_Item;
	private System.Collections.Generic.List<GhostShopItemData> Data_Master;
	/// <summary>
	/// Item 3 to 5 loads MastersItemData1 to 3, and item 6 loads GhostShopItemData13. The table is
	/// cached after the first load.
	/// </summary>
	void OnEnable()
	{
		if(Data_Master == null)
		{
			switch(itemIndex)
			{
			case 3:
			case 4:
			case 5:
				Data_Master = XmlParser.Read<GhostShopItemData>(jUserDefine.localeCode + "/MastersItemData" + (itemIndex-2), false, false);
				break;
			case 6:
				Data_Master = XmlParser.Read<GhostShopItemData>(jUserDefine.localeCode + "/GhostShopItemData/GhostShopItemData13", false, false);
				break;
			}
		}
		
		int level = 0;
		
		switch(itemIndex)
		{
		case 3:
		case 4:
		case 5:
			level = MonoSingleton<jUserData>.inst.getMastersItemLevel(itemIndex-2);
			break;
		case 6:
			level = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(13);
			break;
		}
		
		// A level equal to the table size means every level is bought, so nothing is displayed and
		// the entry is removed.
		if(level >= Data_Master.Count)
		{
			// item is max
			MonoSingleton<jEventManager>.inst.removeMastersItem(itemIndex - 2);
			
			return;
		}
		
		GhostShopItemData tempData = Data_Master[level];
		
		if(itemIndex == 4)
		{
			// Only item 4 changes its sprite per level, using one-based level numbers.
			sprite_Item.spriteName = "p21_master_2_lv" + (level + 1);
		}
		
		label_Name.text = tempData.level + " " + tempData.name;
		switch(itemIndex)
		{
		case 3:
		case 4:
		case 5:
			label_Desc.text = Data_Master[level].desc;
			break;
		case 6:
			label_Desc.text = "어선 판매 시\n흑진주 획득량 " + Data_Master[level].effect + " 증가";
			break;
		}
		label_Price.text = tempData.money.ToString();
		itemPrice = tempData.money;
		Debug.Log("on enable : BlackPearl ITem");
	}
}
