/*
 * Shows a lottery gift slot, either as a closed, clickable box or as the revealed reward with an
 * icon and amount text.
 */
using UnityEngine;

public class jLotteryGiftButton : MonoBehaviour
{
	/// <summary>
	/// Values are numbered in order from zero, so None is 0 and Special is 8.
	/// </summary>
	public enum Gift_Type : int
	{
		Gift_Type_None,
		Gift_Type_Gold,
		Gift_Type_Jewel,
		Gift_Type_Lottery,
		Gift_Type_BlackPearl,
		Gift_Type_Posion_Red,
		Gift_Type_Posion_Blue,
		Gift_Type_Posion_Green,
		Gift_Type_Special,
	}

	public UISprite sprite_Gift_Item;
	public UISprite sprite_Gift_Box;
	public UISprite sprite_Gift_Twinkle;
	public UILabel label_Gift_Desc;

	public Gift_Type currentGiftType = Gift_Type.Gift_Type_None;

	/// <summary>
	/// Restores the clickable closed-box look, including the normal button background, and
	/// re-enables the collider.
	/// </summary>
	public void resetGift()
	{
		sprite_Gift_Item.gameObject.SetActive(false);
		label_Gift_Desc.gameObject.SetActive(false);

		sprite_Gift_Box.gameObject.SetActive(true);
		sprite_Gift_Twinkle.gameObject.SetActive(true);

		GetComponent<UISprite>().spriteName = "btn_present_select";
		GetComponent<UIButton>().normalSprite = "btn_present_select";
		
		GetComponent<BoxCollider2D>().enabled = true;
	}

	/// <summary>
	/// The value is shown as the amount in the current culture's N0 format, with grouped thousands
	/// and no decimals, so 12345 may read "12,345". Jewel, black pearl and potion rewards add a
	/// counter suffix, and lottery rewards add a different one. For Special, the value is instead
	/// an id: it picks sprite "special_"+value and the name from jUserData. For None, the item
	/// sprite and label are shown but keep their previous contents.
	/// </summary>
	public void setGift(Gift_Type type, int value, bool isSelected = false)
	{
		currentGiftType = type;

		sprite_Gift_Item.gameObject.SetActive(true);
		label_Gift_Desc.gameObject.SetActive(true);
		sprite_Gift_Box.gameObject.SetActive(false);
		sprite_Gift_Twinkle.gameObject.SetActive(false);

		if(type == Gift_Type.Gift_Type_Gold)
		{
			sprite_Gift_Item.spriteName = "p21_item_gold1";
            label_Gift_Desc.text = value.ToString ("N0");
        }
		else if(type == Gift_Type.Gift_Type_Jewel)
		{
			sprite_Gift_Item.spriteName = "p21_item_jewel1";
            label_Gift_Desc.text = value.ToString ("N0") + "개";
        }
		else if(type == Gift_Type.Gift_Type_Lottery)
		{
			sprite_Gift_Item.spriteName = "present_lotto";
            label_Gift_Desc.text = value.ToString ("N0") + "장";
        }
		else if(type == Gift_Type.Gift_Type_BlackPearl)
		{
			sprite_Gift_Item.spriteName = "present_blackpearl";
            label_Gift_Desc.text = value.ToString ("N0") + "개";
        }
		else if(type == Gift_Type.Gift_Type_Posion_Red || type == Gift_Type.Gift_Type_Posion_Blue || type == Gift_Type.Gift_Type_Posion_Green)
		{
			sprite_Gift_Item.spriteName = type == Gift_Type.Gift_Type_Posion_Red ? "present_red" : type == Gift_Type.Gift_Type_Posion_Blue ? "present_blue" : "present_green";
            label_Gift_Desc.text = value.ToString ("N0") + "개";
        }
		else if(type == Gift_Type.Gift_Type_Special)
		{
			sprite_Gift_Item.spriteName = "special_" + value;
			label_Gift_Desc.text = MonoSingleton<jUserData>.inst.getSpecialFisherMan_Name(value);
        }
		
		sprite_Gift_Item.MakePixelPerfect();
		
		// Only switches to the selected background; resetGift is what puts the normal one back.
		if(isSelected)
		{
			GetComponent<UISprite>().spriteName = "btn_present_select2";
			GetComponent<UIButton>().normalSprite = "btn_present_select2";
		}
		
		// Turns off clicks until resetGift runs.
		GetComponent<BoxCollider2D>().enabled = false;
	}
}
