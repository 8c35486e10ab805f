/*
 * Drives the fishing upgrade panel for three tracks (fisherman, net and bait), reading their
 * levels from jUserData and their per-level tables from jUpgradeDataManager. showFishing loads the
 * three tables and must run first, because refreshData and every button handler index into them.
 * The panel switches among the three object_State groups. refreshData shows the overview, and
 * clikcedButton_Manufacture picks a track, stores it in currentUpgrade_Index and currentData, and
 * shows its price. The gold, jewel and material handlers then pay for and apply the upgrade.
 * Prices are reduced by ghost-shop percentages both when shown and when paid, so the formulas in
 * those places must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;


public class jFishingManager : MonoBehaviour
{
	public UISprite[] sprite_TabImage;
	public GameObject[] object_ButtonBlind;

	public UILabel[] label_TabLevel;

	public UILabel[] label_TabName;
	public UILabel[] label_TabDesc;

	public GameObject[] object_State;		// button, Manufacture, Material

	public UISprite sprite_UpgradeMentImage;
	public UILabel label_UpgradeGold;
	public GameObject object_UpgradeJewel;
	public UILabel label_UpgradeJewel;
	public GameObject object_UpgradeDesc;
	public UILabel label_UpgradeDesc;			// 요구 재료 or 조건

	public UISprite sprite_ThumbNail1;
	public UISprite sprite_ThumbNail2;

	public UILabel label_NextLevel;
	public UILabel label_NextName;
	public UILabel label_NextDesc;
	public UILabel label_NextRequire;

	public UISprite sprite_NextMaterial;
	public UILabel label_NextMaterialCount;

	public GameObject object_FisherMan;



	/// <summary>
	/// Per-level tables indexed from level 1: entry level-1 describes the current level and entry
	/// level describes the next one. clikcedButton_Manufacture returns before reading entry level
	/// once a track is at its cap.
	/// </summary>
	private List<UpgradeData> upgradeData_FisherMan;
	private List<UpgradeData> upgradeData_FishNet;
	private List<UpgradeData> upgradeData_Bait;
	/// <summary>
	/// Next-level entry for the chosen track. It is set by clikcedButton_Manufacture and read by
	/// the gold, jewel, material and purchase handlers, which assume it has been set.
	/// </summary>
	private UpgradeData currentData;
	/// <summary>
	/// 1 is the fisherman and 2 the net; any other value is handled as bait. It is taken from the
	/// last character of the pressed button's name.
	/// </summary>
	private int currentUpgrade_Index;



	/// <summary>
	/// Loads the tables before refreshData indexes them; a button handler called before this would
	/// read null lists.
	/// </summary>
	public void showFishing() {
		upgradeData_FisherMan = jUpgradeDataManager.getUpgradeData_FisherMan();
		upgradeData_FishNet = jUpgradeDataManager.getUpgradeData_FishNet();
		upgradeData_Bait = jUpgradeDataManager.getUpgradeData_Bait();

		refreshData();
	}



	/// <summary>
	/// Rebuilds the overview tab from the current levels and returns the panel to state 0. Blind
	/// overlays are only activated here; none is hidden by this method.
	/// </summary>
	private void refreshData() {
		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		int fishNetLevel = MonoSingleton<jUserData>.inst.getFishNetLevel();
		int fishingBaitLevel = MonoSingleton<jUserData>.inst.getBaitLevel();

		// 특수로켈 해금 체크
		int blindLevel = 0;
		// Finds the first special fisherman not yet owned. blindLevel stays 0 only when all
		// SpecialFisherMan_Count entries are owned; for example, [true, false, ...] gives 2 and
		// does not activate blind 0.
		bool[] specialFisherman = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
		for(int i=0 ; i<jUserData.SpecialFisherMan_Count ; ++i) {
			if(!specialFisherman[i]) {
				blindLevel = i + 1;
				break;
			}
		}
		if(blindLevel == 0) {
			object_ButtonBlind[0].SetActive(true);
		}

		// 륙트만 블라인드 체크
		if(fisherManLevel == jUserData.FisherMan_Level_Max) {
			// Blind 1 covers the fisherman tab at its own cap, while net and bait below share
			// Fishing_Level_Max.
			object_ButtonBlind[1].SetActive(true);
		}

		// 그물 블라인드 체크
		if(fishNetLevel == jUserData.Fishing_Level_Max) {
			object_ButtonBlind[2].SetActive(true);
		}

		// 미끼 블라인드 체크
		if(fishingBaitLevel == jUserData.Fishing_Level_Max) {
			object_ButtonBlind[3].SetActive(true);
		}

		// 이미지
		sprite_TabImage[0].spriteName = "fs_man" + fisherManLevel;
		// Net sprites are numbered one below the level, while fisherman and bait sprites use the
		// level itself. The next-level net thumbnail in clikcedButton_Manufacture follows the same
		// offset.
		sprite_TabImage[1].spriteName = "fs_net" + (fishNetLevel-1);
		sprite_TabImage[2].spriteName = "bait" + fishingBaitLevel;
		sprite_TabImage[2].MakePixelPerfect();
		// Fits the bait icon so its longer side is 80 and keeps its proportions: 120x60 becomes
		// 80x40, and 50x100 becomes 40x80. The int casts drop any fraction.
		if(sprite_TabImage[2].height > sprite_TabImage[2].width) {
			sprite_TabImage[2].SetDimensions((int)(sprite_TabImage[2].width*80.0f/sprite_TabImage[2].height), 80);
		} else {
			sprite_TabImage[2].SetDimensions(80, (int)(sprite_TabImage[2].height*80.0f/sprite_TabImage[2].width));
		}

		label_TabLevel[0].text = "Lv."+fisherManLevel.ToString();
		label_TabLevel[1].text = "Lv."+fishNetLevel.ToString();
		label_TabLevel[2].text = "Lv."+fishingBaitLevel.ToString();

		// Entry level-1 is the current level's data, so levels are assumed to start at 1.
		label_TabName[0].text = upgradeData_FisherMan[fisherManLevel-1].name;
		label_TabName[1].text = upgradeData_FishNet[fishNetLevel-1].name;
		label_TabName[2].text = upgradeData_Bait[fishingBaitLevel-1].name;

		if(MonoSingleton<jUIManager>.inst.isJapanese()) {
			// Up to 8, the fisherman level is shown as a head count. Above 8, the text caps at 8
			// and adds that level's description.
			if(fisherManLevel > 8) {
				label_TabDesc[0].text = "8人、保有中\n"+upgradeData_FisherMan[fisherManLevel-1].desc;
			} else {
				label_TabDesc[0].text = fisherManLevel+"人、保有中";
			}
			label_TabDesc[1].text = upgradeData_FishNet[fishNetLevel-1].desc + "\nイベント取得ゴールドUP";

		} else {
			if(fisherManLevel > 8) {
				label_TabDesc[0].text = "8 men available,\n"+upgradeData_FisherMan[fisherManLevel-1].desc;
			} else {
				label_TabDesc[0].text = fisherManLevel+" men available";
			}
			label_TabDesc[1].text = upgradeData_FishNet[fishNetLevel-1].desc + "\nEvent Encounter Possibility UP";
		}
		label_TabDesc[2].text = upgradeData_Bait[fishingBaitLevel-1].desc;



		// state
		object_State[0].SetActive(true);
		// Hides the extra condition text that clikcedButton_Manufacture may have shown while on
		// the price screen.
		object_State[1].SetActive(false);
		object_State[2].SetActive(false);
		object_UpgradeDesc.SetActive(false);
	}



	public void clikcedButton_SpecialFisherman() {
		MonoSingleton<jMainManager>.inst.popupMenuManager.clickedButton_ClosePopupMenu();
		MonoSingleton<jEventManager>.inst.showEvent(2);
	}



	/// <summary>
	/// Opens the price screen for one track. The track comes from the last character of the button
	/// name, so a name ending in 2 selects the net; only one digit is read.
	/// </summary>
	public void clikcedButton_Manufacture(GameObject button) {
		int index = int.Parse(button.name.Substring(button.name.Length-1, 1));
		// Stored before the cap checks below, so it changes even when the method returns early and
		// leaves the panel as it was.
		currentUpgrade_Index = index;

		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		int fishNetLevel = MonoSingleton<jUserData>.inst.getFishNetLevel();
		int fishingBaitLevel = MonoSingleton<jUserData>.inst.getBaitLevel();
		object_UpgradeDesc.SetActive(false);

		if(index == 1) {
			// Each track returns at its cap, before any next-level entry (index level) is read.
			if(fisherManLevel >= jUserData.FisherMan_Level_Max) return;
			// From level 8, the fisherman screen uses another caption image and shows the next
			// entry's desc as a condition text.
			if(fisherManLevel >= 8) {
				sprite_UpgradeMentImage.spriteName = "p8_text4_"+jUserDefine.localeCode;
				object_UpgradeDesc.SetActive(true);
				label_UpgradeDesc.text = upgradeData_FisherMan[fisherManLevel].desc;
			} else {
				sprite_UpgradeMentImage.spriteName = "p8_text1_"+jUserDefine.localeCode;
			}
			object_FisherMan.GetComponent<jFishingFisherman>().setCharacterLook();

		} else if(index == 2) {
			if(fishNetLevel >= jUserData.Fishing_Level_Max) return;
			sprite_UpgradeMentImage.spriteName = "p8_text2_"+jUserDefine.localeCode;

		} else {
			if(fishingBaitLevel >= jUserData.Fishing_Level_Max) return;
			sprite_UpgradeMentImage.spriteName = "p8_text3_"+jUserDefine.localeCode;
		}
		sprite_UpgradeMentImage.MakePixelPerfect();

		// state
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		object_State[0].SetActive(false);
		object_State[1].SetActive(true);
		object_State[2].SetActive(false);



		// The fisherman path sets no material text and hides both thumbnails; it is paid with gold
		// or jewels only.
		if(index == 1) {
			object_FisherMan.SetActive(true);

			// At level 11 and above no jewel price is shown; below that, the jewel price is the
			// next entry's reuireJewel.
			if(fisherManLevel >= 11) {
				object_UpgradeJewel.SetActive(false);
			} else {
				object_UpgradeJewel.SetActive(true);
				label_UpgradeJewel.text = upgradeData_FisherMan[fisherManLevel].reuireJewel.ToString("N0");
			}
			
			sprite_ThumbNail1.gameObject.SetActive(false);
			sprite_ThumbNail2.gameObject.SetActive(false);
			
			label_NextLevel.text = "Lv."+(fisherManLevel+1);
			label_NextName.text = upgradeData_FisherMan[fisherManLevel].name;
			label_NextDesc.text = upgradeData_FisherMan[fisherManLevel].desc;
			
			
			


			/// gold
			currentData = upgradeData_FisherMan[fisherManLevel];
			// The gold price gets the ghost-shop discount, with getGhostShopItemValue(10) taken as
			// percent off. For example, 1000 at 20 gives 1000*80/100f = 800, and the cast to long
			// drops any fraction. clikcedButton_Gold and clikcedButton_Material repeat this
			// formula.
			long requireGold = currentData.requireGold;

			int goldOption = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
			requireGold = (long)(requireGold*(100-goldOption)/100f);
			Debug.Log("어업 업그레이드 골드 : "+goldOption+"%감소");

			label_UpgradeGold.text = requireGold.ToString("N0");

		} else if(index == 2) {		// 그물
			object_FisherMan.SetActive(false);

			// Net and bait stop offering a jewel price from level 14.
			if(fishNetLevel >= 14) {
				object_UpgradeJewel.SetActive(false);
			} else {
				object_UpgradeJewel.SetActive(true);
				label_UpgradeJewel.text = upgradeData_FishNet[fishNetLevel].reuireJewel.ToString("N0");
			}
			
			// The net shows its next image in thumbnail 1; bait uses thumbnail 2, so the other one
			// is hidden.
			sprite_ThumbNail1.gameObject.SetActive(true);
			sprite_ThumbNail2.gameObject.SetActive(false);
			
			// 다음렙 이미지
			sprite_ThumbNail1.spriteName = "fs_net"+fishNetLevel;
			
			label_NextLevel.text = "Lv."+(fishNetLevel+1);
			label_NextName.text = upgradeData_FishNet[fishNetLevel].name;
			label_NextDesc.text = upgradeData_FishNet[fishNetLevel].desc;
			
			// The material sprite and the owned count use materialIndex directly, while the
			// material-name list below is read at materialIndex-1.
			sprite_NextMaterial.spriteName = "material"+upgradeData_FishNet[fishNetLevel].materialIndex;
			int hasMaterial = MonoSingleton<jUserData>.inst.getMaterialCount(upgradeData_FishNet[fishNetLevel].materialIndex);






			/// gold
			currentData = upgradeData_FishNet[fishNetLevel];
			long requireGold = currentData.requireGold;

			int goldOption = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
			requireGold = (long)(requireGold*(100-goldOption)/100f);
			Debug.Log("어업 업그레이드 골드 : "+goldOption+"%감소");
			
			label_UpgradeGold.text = requireGold.ToString("N0");


			
			// 재료 요구치
			int materialCount = currentData.materialCount;

			// The material discount works the same way but rounds. For example, 7 at 10 gives
			// 630/100 = 6.3, which rounds to 6; 5 at 10 gives 4.5, which Mathf.RoundToInt rounds
			// to the even number 4.
			int materialOption = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
			materialCount = Mathf.RoundToInt(materialCount * (100-materialOption)/100.0f);
			Debug.Log("어업 업그레이드 재료 : "+materialOption+"%감소");

			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				label_NextRequire.text = "製作のために、"+MonoSingleton<jFishAndMaterialData>.inst.getMaterialData()[currentData.materialIndex-1].name + materialCount +"個"+"が必要です。";
			} else {
				label_NextRequire.text = "You need "+materialCount+" "+MonoSingleton<jFishAndMaterialData>.inst.getMaterialData()[currentData.materialIndex-1].name+" to Upgrade.";
			}

			// Shows min(needed, owned)/needed, e.g. 4/6 when short and 6/6 once enough is held.
			// clikcedButton_Material parses this text back and requires both numbers to be equal,
			// so the "a/b" format must stay.
			label_NextMaterialCount.text = Mathf.Min(materialCount, hasMaterial) +"/"+materialCount;


			
		} else {		// 미끼
			object_FisherMan.SetActive(false);

			if(fishingBaitLevel >= 14) {
				object_UpgradeJewel.SetActive(false);
			} else {
				object_UpgradeJewel.SetActive(true);
				label_UpgradeJewel.text = upgradeData_Bait[fishingBaitLevel].reuireJewel.ToString("N0");
			}
			
			// The bait next image is bait+(level+1), matching the tab's unshifted bait numbering.
			// It keeps pixel-perfect size instead of the 80-pixel fit used on the tab.
			sprite_ThumbNail1.gameObject.SetActive(false);
			sprite_ThumbNail2.gameObject.SetActive(true);
			
			// 다음렙 이미지
			sprite_ThumbNail2.spriteName = "bait"+(fishingBaitLevel+1);
			sprite_ThumbNail2.MakePixelPerfect();
			
			label_NextLevel.text = "Lv."+(fishingBaitLevel+1);
			label_NextName.text = upgradeData_Bait[fishingBaitLevel].name;
			label_NextDesc.text = upgradeData_Bait[fishingBaitLevel].desc;
			
			sprite_NextMaterial.spriteName = "material"+upgradeData_Bait[fishingBaitLevel].materialIndex;
			int hasMaterial = MonoSingleton<jUserData>.inst.getMaterialCount(upgradeData_Bait[fishingBaitLevel].materialIndex);






			/// gold
			currentData = upgradeData_Bait[fishingBaitLevel];
			long requireGold = currentData.requireGold;

			int goldOption = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
			requireGold = (long)(requireGold*(100-goldOption)/100f);
			Debug.Log("어업 업그레이드 골드 : "+goldOption+"%감소");
			
			label_UpgradeGold.text = requireGold.ToString("N0");





			// 재료 요구치
			int materialCount = currentData.materialCount;

			int materialOption = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
			materialCount = Mathf.RoundToInt(materialCount * (100-materialOption)/100.0f);
			Debug.Log("어업 업그레이드 재료 : "+materialOption+"%감소");

			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				label_NextRequire.text = "製作のために、"+MonoSingleton<jFishAndMaterialData>.inst.getMaterialData()[currentData.materialIndex-1].name + materialCount +"個"+"が必要です。";
			} else {
				label_NextRequire.text = "You need "+materialCount+" "+MonoSingleton<jFishAndMaterialData>.inst.getMaterialData()[currentData.materialIndex-1].name+" to Upgrade.";
			}

			label_NextMaterialCount.text = Mathf.Min(materialCount, hasMaterial) +"/"+materialCount;
		}
		// Resizes the material icon after it is set; on the fisherman path it keeps whatever
		// sprite it had before.
		sprite_NextMaterial.MakePixelPerfect();
	}

	/// <summary>
	/// The button's last digit picks the step back: 2 returns to the overview, and 3 goes from the
	/// material screen to the price screen. Other digits only play the sound.
	/// </summary>
	public void clikcedButton_ManufactureCancel(GameObject button) {
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		int index = int.Parse(button.name.Substring(button.name.Length-1, 1));
		if(index == 2) {
			object_State[0].SetActive(true);
			object_State[1].SetActive(false);
			object_State[2].SetActive(false);
		} else if(index == 3) {
			object_State[0].SetActive(false);
			object_State[1].SetActive(true);
			object_State[2].SetActive(false);
		}
	}





	/// <summary>
	/// Pays in gold after recomputing the discounted price; on a shortage only a sound plays. The
	/// fisherman is paid for and upgraded here, while net and bait only move to the material screen
	/// and have their gold taken in clikcedButton_Material.
	/// </summary>
	public void clikcedButton_Gold() {
		long requireGold = currentData.requireGold;
		long hasGold = MonoSingleton<jUserData>.inst.getGold();

		int goldOption = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		requireGold = (long)(requireGold*(100-goldOption)/100f);

		if(requireGold > hasGold) {
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		if(currentUpgrade_Index == 1) {
			// Gold is removed as a negative add, then the level rises, and the main screen and
			// this tab refresh in that order.
			MonoSingleton<jUserData>.inst.addGold(-1*requireGold, true);
			
			MonoSingleton<jUserData>.inst.addFisherManLevel();
			MonoSingleton<jMainManager>.inst.refreshManagementData();
			
			MonoSingleton<jMainManager>.inst.refreshFisherMan(true);

			// The level is read after the increase, so > 8 here matches >= 8 before it in
			// clikcedButton_Jewel: going from 8 to 9 reports an upgrade, and from 7 to 8 an
			// addition.
			int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				if(fisherManLevel > 8) {
					MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("漁師をアップグレードしました。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
				} else {
					MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("漁師を追加しました。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
				}

			} else {
				if(fisherManLevel > 8) {
					MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Fisherman upgraded.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
				} else {
					MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Fisherman added.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
				}
			}
			MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
			
			refreshData();
			
			// state
			object_State[0].SetActive(true);
			object_State[1].SetActive(false);
			object_State[2].SetActive(false);

			MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();
		} else {
			// material
			object_State[0].SetActive(false);
			object_State[1].SetActive(false);
			object_State[2].SetActive(true);
		}
	}

	/// <summary>
	/// Checks the undiscounted jewel price and asks for confirmation. No jewels are taken until the
	/// popup calls purchaseFishing.
	/// </summary>
	public void clikcedButton_Jewel() {
		int requireJewel = currentData.reuireJewel;
		int hasJewel = MonoSingleton<jUserData>.inst.getJewel();

		if(requireJewel > hasJewel) {
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		MonoSingleton<jAudioManager>.inst.playSfx("button");





		string messageString = string.Empty;
		// The level is read before the purchase, hence >= 8 here rather than the > 8 used
		// afterwards.
		if(currentUpgrade_Index == 1) {
			int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				if(fisherManLevel >= 8) {
					messageString = "漁師をアップグレードしますか？";
				} else {
					messageString = "漁師を追加しますか？";
				}

			} else {
				if(fisherManLevel >= 8) {
					messageString = "Upgrade fisherman?";
				} else {
					messageString = "Add a fisherman?";
				}
			}
		} else if(currentUpgrade_Index == 2) {
			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				messageString = currentData.name + "を購入しますか？";
			} else {
				messageString = "Buy "+currentData.name+"?";
			}
		} else {
			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				messageString = currentData.name + "を購入しますか？";
			} else {
				messageString = "Buy "+currentData.name+"?";
			}
		}
		MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(messageString, 2.0f, jSimplePopupManager.PopupType.PopupType_Select, purchaseFishing, string.Empty, null, string.Empty, "Cancel", "OK");
	}
	/// <summary>
	/// Confirmation callback; param is not read. It takes the jewels without checking the balance
	/// again, relies on the check in clikcedButton_Jewel, raises the level of the track in
	/// currentUpgrade_Index and sends a retention event with the new level.
	/// </summary>
	private void purchaseFishing(string param) {
		int requireJewel = currentData.reuireJewel;
		MonoSingleton<jUserData>.inst.addJewel(-1*requireJewel, true);

		if(currentUpgrade_Index == 1) {
			MonoSingleton<jUserData>.inst.addFisherManLevel();

			FenrivikStats.sendRetention(""+MonoSingleton<jUserData>.inst.getFisherManLevel()+"렙 어부구매");

			// Only the fisherman path refreshes the main management data and the fisherman
			// display.
			MonoSingleton<jMainManager>.inst.refreshManagementData();
			MonoSingleton<jMainManager>.inst.refreshFisherMan(true);

			int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
			if(fisherManLevel > 8) {
				if(MonoSingleton<jUIManager>.inst.isJapanese()) {
					MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("漁師をアップグレードしました。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
				} else {
					MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Fisherman upgraded.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
				}

			} else {
				if(MonoSingleton<jUIManager>.inst.isJapanese()) {
					MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("漁師を追加しました。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
				} else {
					MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Fisherman added.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
				}
			}

		} else if(currentUpgrade_Index == 2) {
			MonoSingleton<jUserData>.inst.addFishNetLevel();

			FenrivikStats.sendRetention(""+MonoSingleton<jUserData>.inst.getFishNetLevel()+"렙 그물구매");

			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("網をアップグレードしました。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
			} else {
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Net upgraded.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
			}

		} else {
			MonoSingleton<jUserData>.inst.addBaitLevel();

			FenrivikStats.sendRetention(""+MonoSingleton<jUserData>.inst.getBaitLevel()+"렙 미끼구매");

			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("餌をアップグレードしました。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
			} else {
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Bait upgraded.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
			}
		}
		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		
		// Each path ends by rebuilding the tab, returning to the overview state and calling
		// setUpgradeReq.
		refreshData();
		
		// state
		object_State[0].SetActive(true);
		object_State[1].SetActive(false);
		object_State[2].SetActive(false);

		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();
	}






	/// <summary>
	/// Final step for net and bait: it goes on only when the count label reads a/b with a equal to
	/// b. It then takes the discounted gold and materials and raises the level. Gold is not
	/// compared with the balance here; that comparison is made in clikcedButton_Gold.
	/// </summary>
	public void clikcedButton_Material() {
		string[] separators = {"/"};
		// Splitting "4/6" on '/' gives ["4", "6"]. Because the label caps the first number at the
		// need, equal numbers mean enough material is held.
		string[] materiris = label_NextMaterialCount.text.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
		if(int.Parse(materiris[0]) != int.Parse(materiris[1])) {
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		long requireGold = currentData.requireGold;

		int goldOption = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		requireGold = (long)(requireGold*(100-goldOption)/100f);

		MonoSingleton<jUserData>.inst.addGold(-1*requireGold, true);

		int materialCount = currentData.materialCount;

		int materialOption = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
		Debug.Log("어업 업그레이드 재료 : "+materialOption+"%감소");
		// Uses the same rounding as the shown need, so the amount removed matches the label.
		materialCount = Mathf.RoundToInt(materialCount * (100-materialOption)/100.0f);

		MonoSingleton<jUserData>.inst.addMaterialCount(currentData.materialIndex, -1*materialCount, true);
		// Any index other than 2 is treated as bait. The fisherman is settled in
		// clikcedButton_Gold without opening the material screen.
		if(currentUpgrade_Index == 2) {
			MonoSingleton<jUserData>.inst.addFishNetLevel();
			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("網をアップグレードしました。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
			} else {
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Net upgraded.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
			}

		} else {
			MonoSingleton<jUserData>.inst.addBaitLevel();
			if(MonoSingleton<jUIManager>.inst.isJapanese()) {
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("餌をアップグレードしました。", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
			} else {
				MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Bait upgraded.", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
			}
		}
		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		
		refreshData();
		
		// state
		object_State[0].SetActive(true);
		object_State[1].SetActive(false);
		object_State[2].SetActive(false);

		MonoSingleton<jMainManager>.inst.upgradeBadgeManager.setUpgradeReq();
	}
}
