/*
 * Shows one fish or material row in the fishery sale list with its count and sale price, and sells
 * the whole stack on click. Normal fish and materials are priced in gold as base price times the
 * market ratio from setMarketPrice times jUserDefine.ghostShopItemValue_Fishery; special fish are
 * priced at their base price in jewels. Each refresh or setMarketPrice call writes label_price,
 * and clickedButton_Sale credits whatever that label shows before zeroing the stored count.
 */
using UnityEngine;
using System.Globalization;

public class jFisheryItem : MonoBehaviour
{
	public int fisheryItemType;
	public int fisheryItemIndex;
	public int fisheryItemCount;

	FisheryItemData fisheryData;
	/// <summary>
	/// Holds 1 plus the last ratio passed to setMarketPrice; it stays 1 until that is called.
	/// </summary>
	float marketPriceRatio = 1f;

	public UISprite sprite_bg;
	public UISprite sprite_item;
	public UILabel label_name;
	public UISprite sprite_price;
	public UILabel label_price;

	public UILabel label_unitPrice;
	public UISprite sprite_upDown;
	public UILabel label_upDown;
	public GameObject object_QuestMark;

	public void setItemData_Fish( FisheryItemData data )
	{
		fisheryData = data;

		fisheryItemType = (int)jUserData.Fish_Type.Fish_Type_Normal;
		fisheryItemIndex = data.level;

		// Indexes above Fish_Index_Max - SpecialFish_Count are special fish and have no
		// price-trend widgets.
		if( fisheryItemIndex > jUserData.Fish_Index_Max - jUserData.SpecialFish_Count )
		{
			fisheryItemType = (int)jUserData.Fish_Type.Fish_Type_Special;
			label_unitPrice.gameObject.SetActive( false );
			sprite_upDown.gameObject.SetActive( false );
			label_upDown.gameObject.SetActive( false );
		}
		
		// 특수어(유령주식) 시세 고정
		if( fisheryItemIndex == jUserData.Fish_Index_Max - jUserData.SpecialFish_Count )
		{
			label_unitPrice.gameObject.SetActive( false );
			sprite_upDown.gameObject.SetActive( false );
			label_upDown.gameObject.SetActive( false );
		}


		setBoxBg();
		sprite_item.spriteName = "fish" + fisheryItemIndex;
	}

	public void setItemData_Material( FisheryItemData data )
	{
		fisheryData = data;

		fisheryItemType = (int)jUserData.Fish_Type.Fish_Type_Material;
		fisheryItemIndex = data.level;

		setBoxBg();
		sprite_item.spriteName = "material" + fisheryItemIndex;
	}

	public void refreshItemData_Fish( int count )
	{
		fisheryItemCount = count;
		label_name.text = "[45360b]" + fisheryData.name + " [ff0000]" + fisheryItemCount.ToString("N0") + "[-][-]";
		
		long price = 0;
		if( fisheryItemType == (int)jUserData.Fish_Type.Fish_Type_Special )
		{
			// A special fish's shown price is its count times its jewel price, as setMarketPrice shows it.
			price = (long)fisheryItemCount * fisheryData.price;
		}
		else
		{
			// The multiplied unit price is truncated before it is multiplied by the count: base
			// 10, ratio 1.15 and multiplier 1 give 11 per fish, so 3 fish show 33.
			price = fisheryItemCount * (long)(fisheryData.price * marketPriceRatio * jUserDefine.ghostShopItemValue_Fishery);
		}

		label_price.text = price.ToString("N0");
	}

	public void refreshItemData_Material( int count )
	{
		fisheryItemCount = count;
		label_name.text = "[45360b]" + fisheryData.name + " [ff0000]" + fisheryItemCount.ToString("N0") + "[-][-]";

		long price = fisheryItemCount * (long)(fisheryData.price * marketPriceRatio * jUserDefine.ghostShopItemValue_Fishery);
		label_price.text = price.ToString("N0");
	}

	public void setMarketPrice( float newRatio )
	{
		// newRatio is an offset from the base price, so 0.15 gives a ratio of 1.15 and -0.1 gives
		// 0.9.
		marketPriceRatio = 1f+newRatio;

		long totalPrice = 0;
		int unitPrice = 0;
		int upDown = 0;
		if( fisheryItemType == (int)jUserData.Fish_Type.Fish_Type_Special )
		{
			totalPrice = (long)fisheryItemCount * fisheryData.price;
			unitPrice = fisheryData.price;
			upDown = (int)(fisheryData.price * jUserDefine.ghostShopItemValue_Fishery);
		}
		else
		{
			totalPrice = fisheryItemCount * (long)(fisheryData.price * marketPriceRatio * jUserDefine.ghostShopItemValue_Fishery);
			unitPrice = (int)(fisheryData.price * marketPriceRatio * jUserDefine.ghostShopItemValue_Fishery);
			// The up/down figure is the base price times the fishery multiplier, without the
			// market ratio.
			upDown = (int)(fisheryData.price * jUserDefine.ghostShopItemValue_Fishery);
		}
		
		// A zero or positive ratio shows the unit price in red with the up arrow; a negative one
		// shows it in blue with the down arrow.
		if( newRatio >= 0 )
		{
			label_unitPrice.text = "[ff0000]" + unitPrice.ToString("N0") + "[-]";
			label_upDown.text = upDown.ToString("N0");
			sprite_upDown.spriteName = "p6_price_up";
		}
		else
		{
			label_unitPrice.text = "[007fff]" + unitPrice.ToString("N0") + "[-]";
			label_upDown.text = upDown.ToString("N0");
			sprite_upDown.spriteName = "p6_price_down";
		}

		label_price.text = totalPrice.ToString("N0");
	}
	
	public void clickedButton_Sale()
	{
		if( MonoSingleton<jTutorialManager>.inst.isTutorial )
		{
			return;
		}

		// 판매
		if( fisheryItemType == (int)jUserData.Fish_Type.Fish_Type_Special )
		{
			// The amount is parsed back from the N0 text in label_price, so a refresh or
			// setMarketPrice call must have set it beforehand.
			int addJewel = int.Parse( label_price.text, NumberStyles.AllowThousands );
			MonoSingleton<jUserData>.inst.addJewel( addJewel, true );
		}
		else
		{
			long addGold = long.Parse( label_price.text, NumberStyles.AllowThousands );
			MonoSingleton<jUserData>.inst.addGold( addGold, true );
		}
		
		// 아이템 초기화
		if( fisheryItemType == (int)jUserData.Fish_Type.Fish_Type_Normal
		   || fisheryItemType == (int)jUserData.Fish_Type.Fish_Type_Special )
		{
			// Special fish share the fish counts with normal fish; only materials reset a material
			// count.
			label_name.text = "[45360b]" + fisheryData.name + " : [ff0000] 0[-][-]";
			MonoSingleton<jUserData>.inst.setFishCount( 0, fisheryItemIndex, true );
		}
		else
		{
			label_name.text = "[45360b]" + fisheryData.name + " : [ff0000] 0[-][-]";
			MonoSingleton<jUserData>.inst.setMaterialCount( 0, fisheryItemIndex, true );
		}
		
		label_price.text = "0";
		fisheryItemCount = 0;
	}

	public void clickedButton_SaleTenPercent()
	{
	}

	public void setBoxBg()
	{
		if( fisheryItemType == (int)jUserData.Fish_Type.Fish_Type_Special )
		{
			sprite_bg.spriteName = "p6_list_box4";
		}
		else
		{
			// Normal rows alternate between two backgrounds by even and odd index; special fish
			// use a third.
			if( fisheryItemIndex % 2 == 0 )
			{
				sprite_bg.spriteName = "p6_list_box2";
			}
			else
			{
				sprite_bg.spriteName = "p6_list_box1";
			}
		}
	}

	public void setSaleMark( int type = 0 )
	{
		// 0 shows gold; any other value shows jewels.
		if( type == 0 )
		{
			sprite_price.spriteName = "image_gold";
		}
		else
		{
			sprite_price.spriteName = "image_jewel";
		}
	}

	public void setQuestMark( bool isActive )
	{
		this.object_QuestMark.SetActive( isActive );
	}

	public bool isQuestItem()
	{
		// The quest mark's visibility is the only record of whether this is a quest item.
		return this.object_QuestMark.activeSelf;
	}
}
