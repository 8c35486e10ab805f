/*
 * An event shop entry that sells the next level of pet itemIndex. It reads the level table from
 * XML on first use and shows the localised pet name, description, jewel price and black pearl
 * price. Both prices are copied into itemPrice and itemPrice2.
 */
using UnityEngine;

public class jEventPetItem : jEventPremiumItem
{
	[HideInInspector]
	public int itemPrice2;
	[HideInInspector]
	public UILabel label_PetName;
	[HideInInspector]
	public UISprite sprite_PetImage;
	[HideInInspector]
	public UILabel label_PetDesc;
	[HideInInspector]
    public UILabel label_PetPrice1;
    [HideInInspector]
    public UILabel label_PetPrice2;
	private System.Collections.Generic.List<PetData> Data_Pet;
	void OnEnable()
	{
		int level = jPetManager.getPetLevel((jPetManager.PetType)itemIndex);
		// At max level it returns before loading, so the labels keep whatever they last showed.
		if(level >= jPetManager.PetData_MaxLevel)
			return;
		
		if(Data_Pet == null)
		{
			Data_Pet = XmlParser.Read<PetData>(jUserDefine.localeCode + "/PetData" + itemIndex, false, false);
		}
		PetData tempData = Data_Pet[level];
		
		
		string[] petNames;
		if(MonoSingleton<jUIManager>.inst.isJapanese())
		{
			petNames = new string[] { "ドルフィン", "フルーティ", "ラバーダック", "人魚姫" };
		}
		else
		{
			petNames = new string[] { "Dolphin", "Fruti", "Rubber Duck", "Princess Mermaid" };
		}
		
		// itemIndex 1 to 4 picks the pet name from the array. The level is shown one-based, so
		// stored level 0 appears as "Lv.1".
		label_PetName.text = "Lv." + (level + 1) + " " + petNames[itemIndex - 1];
		label_PetDesc.text = tempData.desc;
		itemPrice = tempData.requestJewel;
		label_PetPrice1.text = itemPrice.ToString("N0");
        itemPrice2 = tempData.requestBlackPearl;
        label_PetPrice2.text = itemPrice2.ToString("N0");
		Debug.Log("on enable : Pet ITem");
	}
}
