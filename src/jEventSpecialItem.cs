/*
 * An event shop entry that offers the first special fisherman not yet bought. On enable it scans
 * the purchase flags, hides the sale panel when all are owned, and otherwise loads that
 * fisherman's data, background, labels and price. It replaces any previous preview under the
 * parent transform with a fresh instance of that fisherman's prefab.
 */
using UnityEngine;
using System.Collections.Generic;
public class SpecialFisherManData
{
	public int index = 1;
	public string name = string.Empty;
	public string title = string.Empty;
	public string desc = string.Empty;
	public int price = 0;
}

public class jEventSpecialItem : jEventPremiumItem
{
	List<SpecialFisherManData> Data_SpecialFisherMan;
	
	[HideInInspector]
	public UILabel label_Name;
	[HideInInspector]
	public UISprite sprite_Character;
	[HideInInspector]
	public UILabel label_Desc1;
	[HideInInspector]
	public UILabel label_Desc2;
	[HideInInspector]
	public UILabel label_Price;
	[HideInInspector]
	public GameObject[] prefab_SpecialCharacter;
	[HideInInspector]
	public Transform transform_SpecialCharacterParent;
	[HideInInspector]
	public GameObject object_Special_Sale;
	[HideInInspector]
	public GameObject object_Special_SoldOut;
	[HideInInspector]
	public UI2DSprite sprite_PurchaseBg;
	[HideInInspector]
	public Sprite[] sprite_bg;
	[HideInInspector]
	public UILabel label_Title;
	[HideInInspector]
	public UILabel label_Desc;
	void OnEnable()
	{
		int availableFisherIndex = 0;
		
		bool[] isPurchaseds = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		
		// The index is stored one-based, so 0 means every fisherman is already purchased.
		for(int i = 0; i < jUserData.SpecialFisherMan_Count; i++)
		{
			if(isPurchaseds[i] == false)
			{
				availableFisherIndex = i + 1;
				break;
			}
		}
		
		if(availableFisherIndex == 0)
		{
			object_Special_Sale.SetActive(false);
		}
		else
		{
			sprite_PurchaseBg.sprite2D = sprite_bg[availableFisherIndex - 1];
			
			object_Special_Sale.SetActive(true);
			if(Data_SpecialFisherMan == null)
			{
				Data_SpecialFisherMan = XmlParser.Read<SpecialFisherManData>(jUserDefine.localeCode + "/SpecialFisherManData", false, false);
			}
			
			// Subtracting one gives the shared zero-based position in the data list, the
			// background sprites and the character prefabs.
			SpecialFisherManData tempData = Data_SpecialFisherMan[availableFisherIndex - 1];
			
			label_Name.text = tempData.name;
			
			label_Title.text = tempData.title;
		label_Desc.text = tempData.desc;
			label_Price.text = tempData.price.ToString();
			
			itemIndex = availableFisherIndex;
			itemPrice = tempData.price;
			
			// The price is also written into the first jEventPremiumItem component on this object,
			// which may be this component itself.
			jEventPremiumItem tempPremiumItem = GetComponent<jEventPremiumItem>();
			if(tempPremiumItem != null)
			{
				tempPremiumItem.itemPrice = tempData.price;
			}
			
			if(transform_SpecialCharacterParent.childCount > 0)
			{
				// Destroy takes effect at the end of the frame, so childCount stays the same
				// during the loop and every old child is removed.
				for(int i = 0 ; i < transform_SpecialCharacterParent.childCount; i++)
				{
					Destroy(transform_SpecialCharacterParent.GetChild(i).gameObject);
				}
			}
			
			GameObject tempCharacter = (GameObject)Instantiate(prefab_SpecialCharacter[availableFisherIndex - 1]);
			tempCharacter.transform.parent = transform_SpecialCharacterParent;
			tempCharacter.transform.localScale = Vector3.one;
			// The fifth fisherman's preview is placed 32 units lower. All other previews sit at
			// the origin.
			if(availableFisherIndex == 5)
			{
				tempCharacter.transform.localPosition = new Vector3(0,-32.0f,0);
			}
			else
			{
				tempCharacter.transform.localPosition = Vector3.zero;
			}
			
			// The preview copy keeps no jFisherMan component, so it only displays the character.
			Destroy(tempCharacter.GetComponent<jFisherMan>());
			Debug.Log("on enable : Special FisherMan Item");
		}
	}
}
