/*
 * Shows one ghost-shop slot. Start sets its name, then refreshItemData draws its level and icon,
 * with the 1-based index choosing both the saved data and the sprite. hideBlind only hides the
 * overlay.
 */
using UnityEngine;

public class jGhostShopItem : MonoBehaviour {

	public int index;

	public UILabel label_Name;
	public UILabel label_Level;
	public UISprite sprite_Item;
	public GameObject object_Blind;
	public UILabel label_Blind_Level;





	public void hideBlind() {
		object_Blind.SetActive(false);
	}

	public void refreshItemData() {
		int itemLevel = MonoSingleton<jUserData>.inst.getGhostShopItemLevel(index);
		if(itemLevel > 0) {
			label_Level.gameObject.SetActive(true);
			// Index is 1-based, so the cap is read at index-1; reaching it appends MAX, and level
			// 0 hides the label.
			if(itemLevel >= jUserData.GhostShopItem_Level_Max[index-1]) {
				label_Level.text = "Lv."+itemLevel+" MAX";
			} else {
				label_Level.text = "Lv."+itemLevel;
			}
		} else {
			label_Level.gameObject.SetActive(false);
		}

		// sprite_Item
		if(index == 6 || index == 8 || index == 11) {
			sprite_Item.spriteName = "p10_item"+index+"_0_"+jUserDefine.localeCode;
		} else {
			sprite_Item.spriteName = "p10_item"+index+"_0";
		}
		sprite_Item.MakePixelPerfect();
	}



	// Use this for initialization
	void Start () {
		label_Name.text = MonoSingleton<jUserData>.inst.getGhostShopItemName(index);
		refreshItemData();
	}
}
