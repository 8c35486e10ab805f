/*
 * Drives one row of the fishing-boat upgrade list: it spawns the boat model, shows stats, cost and
 * material progress, and turns clicks into an equip, a gold-and-material upgrade or a jewel
 * purchase. The owner sets itemUpgradeData, then calls initItemData once and setItemState whenever
 * ownership changes. Gold and material costs are cut by percentages read through
 * getGhostShopItemValue and are recomputed on each use, so the shown and charged amounts follow
 * the current values. Both purchase paths end in purchasedFishBoat, which raises the stored boat
 * level, equips this boat and refreshes the main screens.
 */
using UnityEngine;

public class jFishBoatItem : MonoBehaviour
{
	public int itemIndex;
	/// <summary>
	/// setItemState sets this: DEFAULT is a locked boat past the next one, USE is the equipped
	/// boat, PURCHASED is an owned spare, and PURCHASEWATING is the next boat that can be bought.
	/// </summary>
	public enum ITEM_STATE
	{
		ITEM_STATE_DEFAULT = 0,
		ITEM_STATE_USE,
		ITEM_STATE_PURCHASED,
		ITEM_STATE_PURCHASEWATING,
	}
	public ITEM_STATE itemState;
	/// <summary>
	/// Must be assigned before initItemData, which reads its name, costs, material and speeds.
	/// </summary>
	public UpgradeData itemUpgradeData;

	public UILabel label_LevelName;

	public GameObject object_Box;
	public GameObject object_Lock;

	public GameObject object_Info;
	public GameObject sprite_Info;
	public UILabel label_Info;

	public GameObject object_UseButton;
	public UILabel label_UseButton;

	public GameObject object_Manufacture;

	public GameObject object_UnderBox;
	public UILabel label_Gold;
	public UILabel label_Jewel;
	public UISprite sprite_Material;
	public UILabel label_Material;
	public UILabel label_Desc;

	// Use this for initialization
	void OnEnable()
	{
		// Each time the row is enabled, the info sprite and the payment box start hidden, whatever
		// state they were left in.
		sprite_Info.SetActive(false);
		object_UnderBox.SetActive(false);
	}

	public void initItemData( int index )
	{
		// The prefab path pads the index to two digits, so index 3 loads FishBoat/FishBoat_03; the
		// instance is parented under object_Box with unit scale and zero offset.
		GameObject temp = Instantiate(Resources.Load("FishBoat/FishBoat_" + index.ToString("00"), typeof(GameObject))) as GameObject;
		temp.transform.parent = object_Box.transform;
		temp.transform.localScale = Vector3.one;
		temp.transform.localPosition = Vector3.zero;
		
		itemIndex = index;
		name = "Item_FishBoat_" + itemIndex.ToString("00");

		label_LevelName.text = "Lv."+itemIndex+"  "+itemUpgradeData.name;
		
		// 업그레이드 비용 계산
		long requireGold = itemUpgradeData.requireGold;
		int itemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue( (int)jShipBuyManager.ShipItemType.shipItemType_FishBoatLevelReduce );
		Debug.Log("어선 업그레이드 골드 : "+itemValue + "%감소");
		// Percentage discount on the shown gold: with requireGold 1000 and itemValue 20, 1000 -
		// 200 leaves 800.
		requireGold -= (long)(requireGold * (itemValue / 100f));

		label_Gold.text = requireGold.ToString("N0");
		label_Jewel.text = itemUpgradeData.reuireJewel.ToString("N0");
		sprite_Material.spriteName = "material"+itemUpgradeData.materialIndex;

		label_Desc.text = itemUpgradeData.materialDesc;

		if( MonoSingleton<jUIManager>.inst.isJapanese() )
		{	// 일본어 적용
			// The text uses NGUI colour tags, where [rrggbb] opens a colour and [-] closes it.
			label_Info.text = "[5e3b28]移動速度: [ff0000]" + itemUpgradeData.boatSpeed.ToString("N0") + "[-] km" 
				+ "\n" + "釣りの速度: [ff0000]" + itemUpgradeData.fishingSpeed + "[-] k[-]";
		}
		else
		{	// 영어 적용
			label_Info.text = "[5e3b28]Speed: [ff0000]" + itemUpgradeData.boatSpeed.ToString("N0") + "[-] km" 
				+ "\n" + "Fishing Speed: [ff0000]" + itemUpgradeData.fishingSpeed + "[-] k[-]";
		}
	}

	public void setItemState( ITEM_STATE state )
	{
		int userMaterialCount = MonoSingleton<jUserData>.inst.getMaterialCount(itemUpgradeData.materialIndex);
		int requireCount = itemUpgradeData.materialCount;
		// 재료 비용 감소
		int itemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue((int)jShipBuyManager.ShipItemType.shipItemType_FishBoatMaterialMining);
		Debug.Log("어선 업그레이드 재료 : "+itemValue + "%감소");
		// Rounded discount on the material count, using the same formula that
		// clickedButton_Manufacture charges: 7 needed with itemValue 20 gives round(5.6) = 6.
		requireCount = (int)Mathf.Round(requireCount * (100 - itemValue) / 100f);

		// The owned count is capped at the requirement, so owning 10 of 6 shows 6/6.
		label_Material.text = Mathf.Min(requireCount, userMaterialCount) + "/" + requireCount;

		itemState = state;
		// The lock is cleared first and is shown again only in the DEFAULT case.
		object_Lock.SetActive(false);

		switch(itemState)
		{
		case ITEM_STATE.ITEM_STATE_DEFAULT:
			object_UseButton.SetActive(false);
			object_Manufacture.SetActive(true);
			object_Lock.SetActive(true);
			break;
		case ITEM_STATE.ITEM_STATE_USE:
			object_UseButton.SetActive(true);
			object_Manufacture.SetActive(false);
			object_UseButton.GetComponent<UISprite>().spriteName = "btn_beige";
			object_UseButton.GetComponent<UIButton>().normalSprite = "btn_beige";
			if( MonoSingleton<jUIManager>.inst.isJapanese() )
			{
				label_UseButton.text = "使用中";
			}
			else
			{
				label_UseButton.text = "In Use";
			}
			break;
		case ITEM_STATE.ITEM_STATE_PURCHASED:
			object_UseButton.SetActive(true);
			object_Manufacture.SetActive(false);
			object_UseButton.GetComponent<UISprite>().spriteName = "btn_yellow_2";
			object_UseButton.GetComponent<UIButton>().normalSprite = "btn_yellow_2";
			if( MonoSingleton<jUIManager>.inst.isJapanese() )
			{
				label_UseButton.text = "使用する";
			}
			else
			{
				label_UseButton.text = "Use";
			}
			break;
		// The next buyable boat shows the manufacture controls without the lock; buying goes
		// through clickedButton_Gold or clickedButton_Jewel.
		case ITEM_STATE.ITEM_STATE_PURCHASEWATING:
			object_UseButton.SetActive(false);
			object_Manufacture.SetActive(true);
			break;
		}
	}

	public void clickedButton_Info()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// Clicking toggles the info animation; stopping it midway also hides sprite_Info.
		if( object_Info.GetComponent<Animation>().isPlaying )
		{
			object_Info.GetComponent<Animation>().Stop();
			sprite_Info.SetActive( false );
		}
		else
		{
			object_Info.GetComponent<Animation>().Play();
		}
	}

	public void clickedButton_Use()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		int boatIndex = MonoSingleton<jUserData>.inst.getUsedFishBoat();
		// Clicking the boat already in use does nothing; otherwise the boat is equipped and both
		// the popup menu and the main screen are refreshed.
		if( boatIndex != itemIndex )
		{
			MonoSingleton<jUserData>.inst.setUsedFishBoat( itemIndex );
			MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFishBoat();
			MonoSingleton<jMainManager>.inst.refreshFishBoat();
		}
	}

	public void clickedButton_Gold()
	{
		// Gold only opens the payment box here; nothing is charged until
		// clickedButton_Manufacture.
		if( itemState == ITEM_STATE.ITEM_STATE_PURCHASEWATING )
		{
			long userGold = MonoSingleton<jUserData>.inst.getGold();
			long upgradeGold = itemUpgradeData.requireGold;
			// 업그레이드 비용을 계산한다.
			int itemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue( (int)jShipBuyManager.ShipItemType.shipItemType_FishBoatLevelReduce );
			Debug.Log("어선 업그레이드 골드 : "+itemValue + "%감소");
			// Same discount as initItemData, written as a product: 1000 with itemValue 20 gives
			// 800.
			upgradeGold = (long)(upgradeGold * (100 - itemValue) / 100f);
			
			if( userGold < upgradeGold )
			{
				MonoSingleton<jAudioManager>.inst.playSfx("lack");
				return;
			}
			
			MonoSingleton<jAudioManager>.inst.playSfx("button");

			object_UnderBox.SetActive(true);			
		}
	}

	public void clickedButton_Jewel()
	{
		if( itemState == ITEM_STATE.ITEM_STATE_PURCHASEWATING )
		{
			int userJewel = MonoSingleton<jUserData>.inst.getJewel();
			int upgradeJewel = itemUpgradeData.reuireJewel;
			
			if( userJewel < upgradeJewel )
			{
				MonoSingleton<jAudioManager>.inst.playSfx("lack");
				return;
			}
			
			MonoSingleton<jAudioManager>.inst.playSfx("button");

			string tempString = string.Empty;
			if( MonoSingleton<jUIManager>.inst.isJapanese() )
			{
				tempString = itemUpgradeData.name + "を購入しますか？";				
			}
			else
			{
				tempString = "Buy " + itemUpgradeData.name + "?";				
			}
			
			// purchaseFishBoat is handed to the popup as its callback; the jewels are only checked
			// here and are spent there.
			MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(
				tempString,
				2,
				jSimplePopupManager.PopupType.PopupType_Select,
				purchaseFishBoat,
				string.Empty,
				null,
				string.Empty,
				"Cancel",
				"OK");
		}
	}

	/// <summary>
	/// The popup's string argument is not used.
	/// </summary>
	void purchaseFishBoat( string pram )
	{
		int upgradeJewel = itemUpgradeData.reuireJewel;

		// The upgrade is applied before the jewels are deducted, and then a retention event tagged
		// with the boat index is sent.
		this.purchasedFishBoat();
		MonoSingleton<jUserData>.inst.addJewel( -1*upgradeJewel, true );
		FenrivikStats.sendRetention(this.itemIndex+"렙 어선구매");
	}

	public void clickedButton_Manufacture()
	{
		long userGold = MonoSingleton<jUserData>.inst.getGold();
		int userMaterialCount = MonoSingleton<jUserData>.inst.getMaterialCount(itemUpgradeData.materialIndex);
		int requireCount = itemUpgradeData.materialCount;
		// 재료 개수를 계산한다.
		int itemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue((int)jShipBuyManager.ShipItemType.shipItemType_FishBoatMaterialMining);
		Debug.Log("어선 업그레이드 재료 : "+itemValue + "%감소");
		requireCount = (int)Mathf.Round(requireCount * (100 - itemValue) / 100f);

		// 업그레이드 비용을 계산한다.
		long upgradeGold = itemUpgradeData.requireGold;
		itemValue = MonoSingleton<jUserData>.inst.getGhostShopItemValue((int)jShipBuyManager.ShipItemType.shipItemType_FishBoatLevelReduce);
		Debug.Log("어선 업그레이드 골드 : "+itemValue + "%감소");
		upgradeGold = (long)(upgradeGold * (100 - itemValue) / 100f);

		// Gold is checked before materials, and nothing is deducted unless both checks pass.
		if( userGold < upgradeGold )
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}

		if( userMaterialCount < requireCount )
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// The discounted amounts that were just checked are the ones charged.
		MonoSingleton<jUserData>.inst.addGold( -1 * upgradeGold, true );
		MonoSingleton<jUserData>.inst.addMaterialCount( itemUpgradeData.materialIndex, -1 * requireCount, true );

		purchasedFishBoat();
	}

	public void purchasedFishBoat()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// 확성기 문구 출력
		if( MonoSingleton<jUIManager>.inst.isJapanese() )
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup( 
				"漁船をアップグレードしました。", 
				jDripPopupManager.FaceType.FaceType_Pleasure,
				jDripPopupManager.DurationType.DurationType_Short );
		}
		else
		{
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup( 
				"You upgraded your boat.", 
				jDripPopupManager.FaceType.FaceType_Pleasure,
				jDripPopupManager.DurationType.DurationType_Short );
		}

		// The level goes up by exactly one per purchase, and this boat is equipped before the
		// main-screen refreshes below run.
		MonoSingleton<jUserData>.inst.addFishBoatLevel();

		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");

		MonoSingleton<jUserData>.inst.setUsedFishBoat( itemIndex );
		MonoSingleton<jMainManager>.inst.popupMenuManager.refreshFishBoat();
		MonoSingleton<jMainManager>.inst.refreshFishBoat();
		MonoSingleton<jMainManager>.inst.refreshManagementData();
		MonoSingleton<jMainManager>.inst.refreshQuestButton();
		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();
	}

	public void clickedButton_UnderBoxClose()
	{
		// Closes the payment box opened by clickedButton_Gold without charging anything.
		object_UnderBox.SetActive(false);
	}
}
