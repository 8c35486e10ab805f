/*
 * Runs the fish bowl screen. showFishBowl loads upgrade and sea monster data once, opens the main
 * panel and calls refreshFishBowl, which sets capacity, background and title for the current level
 * and spawns a jFishBowlMonster for each stored monster that has no object yet. An upgrade starts
 * with clickedButton_FishBowlUpgrade, which fills the next-level panel and caches currentData; a
 * gold check then opens the make panel, and either a jewel purchase or a material payment raises
 * the level and reopens the bowl. The reward, detail, sell and break-down handlers act on monster
 * objects and keep the berry mark and count label in step with jUserData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
		
public class jFishBowlManager : MonoBehaviour {

	public	GameObject	object_FishBowl;
	public	UILabel		label_FishBowlTitle;
	public	UILabel		label_FishCount;
	public	GameObject	object_FishBowl_Sub1;
	public	GameObject	object_FishBowl_Sub2;
	public	GameObject	object_FishBowl_Sub2_Upgrade;
	public	GameObject	object_FishBowl_Sub2_Make;
	public	GameObject	object_FishBowl_FishDetail;
	
	public	GameObject	prefab_FishBowlMonster;
	public	Transform	transform_FishBowlMonsterParent;
	
	public	GameObject	object_UpgradeButton;
	public	GameObject	object_RewardAllButton;
	
	public	UILabel		label_NextName;
	public	UILabel		label_NextGold;
	public	UILabel		label_NextJewel;
	public	UILabel		label_NextDesc;
	public	UILabel		label_NextRequire;
	public	UILabel		label_NextMaterialCount;
	public	UISprite	sprite_NextMaterial;
	
	public	Sprite[]	sprite_Bg;
	public	UI2DSprite	sprite_FishBowlBg;

	public	Sprite[]	sprite_MiniBg;
	public	UI2DSprite	sprite_FishBowlMiniBg;
	
	private	List<UpgradeData>		fishBowlUpgradeData;
	private	List<SeaMonsterData>	seaMonsterData;
	private	UpgradeData				currentData;

	/* monster popup */
	public	UISprite	sprite_Monster;
	public	UILabel		label_Name;
	public	UILabel		label_HP;
	public	UILabel		label_Desc;
	public	UILabel		label_Price;
	private	jFishBowlMonster		selectedMonster;

	/// <summary>
	/// Fills the next-level panel from fishBowlUpgradeData[level], which is the entry after the
	/// current one, since refreshFishBowl reads the current level at level - 1. At the top level
	/// nothing here runs, and the labels keep their earlier values.
	/// </summary>
	private void	refreshUpgradeData()
	{
		int		fishBowlLevel	= MonoSingleton<jUserData>.inst.getFishBowlLevel();

		if (fishBowlLevel < fishBowlUpgradeData.Count)
		{
			sprite_FishBowlMiniBg.sprite2D	= sprite_MiniBg[fishBowlLevel];
			// The mini background is prepared here but stays hidden until the gold check in
			// clickedButton_FishBowlUpgrade_Gold passes.
			sprite_FishBowlMiniBg.gameObject.SetActive(false);

			currentData						= fishBowlUpgradeData[fishBowlLevel];
			label_NextName.text				= currentData.name;
			label_NextJewel.text			= currentData.reuireJewel.ToString("N0");
			label_NextDesc.text				= currentData.desc;
			// The requirement line is built from materialDesc in Japanese or English, depending on
			// jUIManager.
			if (MonoSingleton<jUIManager>.inst.isJapanese())
				label_NextRequire.text	= "製作のために" + currentData.materialDesc + "個が必要です。";
			else
				label_NextRequire.text	= "You need " + currentData.materialDesc + " to upgrade.";

			long	requireGold	= currentData.requireGold;
			int		additionalValue		= MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
			// Ghost shop item 10 is a percent discount on gold: a cost of 1,000 with value 20
			// gives 1,000 * 80 / 100 = 800, and the cast to long drops any fraction.
			requireGold		= (long)(requireGold * (100 - additionalValue) / 100f);
			label_NextGold.text			= requireGold.ToString("N0");
			
			int		materialCount		= currentData.materialCount;
			additionalValue		= MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
			// Item 11 discounts materials in the same way but rounds to the nearest whole number:
			// 7 with value 30 gives 4.9, which rounds to 5.
			materialCount		= (int)Mathf.Round(materialCount * (100 - additionalValue) / 100f);
			int		currentMaterialCount	= MonoSingleton<jUserData>.inst.getMaterialCount(currentData.materialIndex);
			// The held count is capped at the need, so the label reads 5/5 once enough is held;
			// clickedButton_FishBowlUpgrade_Material parses this label to decide whether the
			// upgrade may go ahead.
			label_NextMaterialCount.text	= Mathf.Min(currentMaterialCount, materialCount) + "/" + materialCount;
			sprite_NextMaterial.spriteName	= "material" + currentData.materialIndex;
			sprite_NextMaterial.MakePixelPerfect();
		}
	}
	private void	refreshFishBowl()
	{
		int		fishBowlLevel	= MonoSingleton<jUserData>.inst.getFishBowlLevel();
		// Capacity is read from the current level's description by deleting every non-digit and
		// parsing what remains, so "Holds 12 fish" gives 12. Separate numbers run together, so
		// "Lv2 holds 12" gives 212, and a description with no digits makes int.Parse throw.
		int		maxCount		= int.Parse(Regex.Replace(fishBowlUpgradeData[fishBowlLevel - 1].desc, @"\D", ""));
		MonoSingleton<jUserData>.inst.setMaxMonsterCount(maxCount);
		sprite_FishBowlBg.sprite2D	= sprite_Bg[fishBowlLevel - 1];
		label_FishBowlTitle.text	= fishBowlUpgradeData[fishBowlLevel - 1].name;
		setSeaMonster();
		// The upgrade button stays visible only while fishBowlUpgradeData has a next level.
		if (fishBowlLevel < fishBowlUpgradeData.Count)
		{
			object_UpgradeButton.SetActive(true);
		}
		else
		{
			object_UpgradeButton.SetActive(false);
		}
	}
	/// <summary>
	/// Only adds objects. Each stored key is matched by monsterKey against existing children, and a
	/// prefab is spawned for each key with no match. Objects whose key is no longer stored are left
	/// in place; soldMonster and transformMaterial destroy their own objects directly.
	/// </summary>
	private void	setSeaMonster()
	{
		Dictionary<string, int>		monsterDict	= MonoSingleton<jUserData>.inst.getFishBowlMonster();
		label_FishCount.text	= "(" + monsterDict.Count + "/" + MonoSingleton<jUserData>.inst.getMaxMonsterCount() + ")";
		if (monsterDict.Count > 0)
		{
			jFishBowlMonster[]		monsterArray	= transform_FishBowlMonsterParent.GetComponentsInChildren<jFishBowlMonster>();
			foreach (KeyValuePair<string, int> kvp in monsterDict)
			{
				Debug.Log("monster : " + kvp.Key);
				bool        found   = false;

				foreach (jFishBowlMonster m in monsterArray)
				{
					Debug.Log(string.Empty + m.monsterKey);
					if (kvp.Key.Equals(m.monsterKey))
					{
						found = true;
						break;
					}
				}
				
				if (!found)
				{
					// Setting transform.parent keeps the world scale, so the local scale is reset
					// to one under the new parent.
					GameObject			monsterObject	= Instantiate(prefab_FishBowlMonster) as GameObject;
					monsterObject.transform.parent		= transform_FishBowlMonsterParent;
					monsterObject.transform.localScale	= Vector3.one;
					
					jFishBowlMonster	monster			= monsterObject.GetComponent<jFishBowlMonster>();
					monster.monsterKey					= kvp.Key;
					monster.monsterIndex				= kvp.Value;

					
					// The stored value is a 1-based monster index, so index 3 reads
					// seaMonsterData[2]; the same index picks the sprite in jFishBowlMonster.
					// monsterKey and monsterIndex are assigned first because setMonsterData uses
					// both.
					monster.setMonsterData(seaMonsterData[kvp.Value - 1]);
					
					
					
					/* button callback */
					EventDelegate		onClick_Desc		= new EventDelegate(this, "clickedButton_ShowFishDetail");
					// The parameter carries this monster, so a tap on its description button calls
					// clickedButton_ShowFishDetail with it; parameters[0] matches that method's
					// single argument.
					EventDelegate.Parameter		param1	= new EventDelegate.Parameter();
					param1.obj							= monster;
					param1.expectedType					= typeof(jFishBowlMonster);
					onClick_Desc.parameters[0]			= param1;
					EventDelegate.Add(monster.button_Desc.onClick, onClick_Desc);
					
					// The gold button is wired in the same way and routes to
					// clickedButton_GetReward for this monster.
					EventDelegate		onClick_Gold		= new EventDelegate(this, "clickedButton_GetReward");
					EventDelegate.Parameter		param2	= new EventDelegate.Parameter();
					param2.obj							= monster;
					param2.expectedType					= typeof(jFishBowlMonster);
					onClick_Gold.parameters[0]			= param2;
					EventDelegate.Add(monster.button_Gold.onClick, onClick_Gold);
					Debug.LogError("monster : " + kvp.Key);
				}
			}
		}
	}
	/// <summary>
	/// Turns the berry mark on if any stored monster's saved start time is at least
	/// SeaMonster_RewardTime seconds old; the time is kept in ES2 under the monster key as DateTime
	/// binary. Keys with no saved time are skipped, and this method never turns the mark off.
	/// </summary>
	public void		checkFishBowlMark()
	{
		Dictionary<string, int>		monsterDict	= MonoSingleton<jUserData>.inst.getFishBowlMonster();		// 보상을 받지 않은 몬스터가 있는지 검사
		if (monsterDict.Count > 0)
		{
			foreach (KeyValuePair<string, int> kvp in monsterDict)
			{
				if (ES2.Exists(kvp.Key))
				{
					DateTime 	startTime	= DateTime.FromBinary(ES2.Load<long>(kvp.Key));
					int			interval	= (int)((DateTime.Now - startTime).TotalSeconds);
					if (interval >= jUserData.SeaMonster_RewardTime)
					{
						MonoSingleton<jMainManager>.inst.object_FishBowl_BerryMark.SetActive(true);
					}
				}
			}
		}
	}
	
	
	/* fish bowl */
	public void		showFishBowl()
	{
		if (jUserDefine.isFightingSeaMonser)	// 바닷가 몬스터와 싸우는 중에 어항 버튼을 누를 경우...
		{
			MonoSingleton<jDialogueManager>.inst.object_Dialogue.SetActive(false);
			// The fight's dialogue and result panel stay hidden while the bowl is open;
			// clickedButton_CloseFishBowl shows them again under the same flag.
			jSeaMonsterManager		seaMonsterManager	= (jSeaMonsterManager)FindObjectOfType(typeof(jSeaMonsterManager));
			if (seaMonsterManager != null)
			{
				seaMonsterManager.object_FightResult.SetActive(false);
			}
		}
		
		MonoSingleton<jMainManager>.inst.hideSideButtons();
		
		// Both lists load on the first open only and stay cached for later opens, including the
		// reopen after an upgrade.
		if (fishBowlUpgradeData == null)
		{
			fishBowlUpgradeData	= jUpgradeDataManager.getUpgradeData_FishBowl();
		}
		if (seaMonsterData == null)
		{
			seaMonsterData		= XmlParser.Read<SeaMonsterData>( jUserDefine.localeCode + "/SeaMonsterData", false, false );
		}

		// Opening always starts on the main panel with the upgrade screen hidden, which is how the
		// cancel and upgrade handlers return here.
		object_FishBowl.SetActive(true);
		object_FishBowl_Sub1.SetActive(true);
		object_FishBowl_Sub2.SetActive(false);
		object_RewardAllButton.SetActive(true);
		
		refreshFishBowl();
	}
	public void		clickedButton_CloseFishBowl()
	{
		if (jUserDefine.isFightingSeaMonser)	// 바닷가 몬스터와 싸우는 중에 어항 버튼을 누를 경우...
		{
			MonoSingleton<jDialogueManager>.inst.object_Dialogue.SetActive(true);
			jSeaMonsterManager	seaMonsterManager	= (jSeaMonsterManager)FindObjectOfType(typeof(jSeaMonsterManager));
			if (seaMonsterManager != null)
			{
				seaMonsterManager.object_FightResult.SetActive(true);
			}
		}
		
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		object_FishBowl.SetActive(false);
		object_FishBowl_Sub1.SetActive(false);
		object_FishBowl_Sub2.SetActive(false);

		MonoSingleton<jMainManager>.inst.showSideButtons();
	}
	public void		clickedButton_RewardAll()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		// Each monster whose gold button is shown pays as tapping that button would.
		foreach (jFishBowlMonster m in transform_FishBowlMonsterParent.GetComponentsInChildren<jFishBowlMonster>())
		{
			if (m.button_Gold.gameObject.activeSelf)
			{
				clickedButton_GetReward(m);
			}
		}
	}
	/// <summary>
	/// This handler sets currentData, and the gold, jewel and material handlers read it, so it has
	/// to run before any of them.
	/// </summary>
	public void		clickedButton_FishBowlUpgrade()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");

		refreshUpgradeData();

		object_FishBowl_Sub1.SetActive(false);
		object_FishBowl_Sub2.SetActive(true);
		object_FishBowl_Sub2_Upgrade.SetActive(true);
		object_FishBowl_Sub2_Make.SetActive(false);
		object_RewardAllButton.SetActive(false);
	}
	/// <summary>
	/// Only checks gold; nothing is deducted here. Passing the check opens the make panel, where
	/// the material button charges the gold.
	/// </summary>
	public void		clickedButton_FishBowlUpgrade_Gold()
	{
		long	requireGold		= currentData.requireGold;
		long	currentGold		= MonoSingleton<jUserData>.inst.getGold();
		int		additionalValue	= MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		// The discount uses the same formula as refreshUpgradeData, so the check matches the price
		// shown on the panel.
		requireGold				= (long)(requireGold * (100 - additionalValue) / 100f);
		if (requireGold > currentGold)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}

		MonoSingleton<jAudioManager>.inst.playSfx("button");

		object_FishBowl_Sub2_Upgrade.SetActive(false);
		object_FishBowl_Sub2_Make.SetActive(true);
		
		sprite_FishBowlMiniBg.gameObject.SetActive(true);
	}
	/// <summary>
	/// Compares jewels against reuireJewel and passes purchaseFishBowl as the popup's callback.
	/// Gold and materials are neither checked nor spent on this path.
	/// </summary>
	public void		clickedButton_FishBowlUpgrade_Jewel()
	{
		int		requireGold		= currentData.reuireJewel;
		int		currentGold		= MonoSingleton<jUserData>.inst.getJewel();
		if (requireGold > currentGold)
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
		
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		string		message		= string.Empty;
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			message				= currentData.name + "を購入しますか？";
		else
			message				= "Buy " + currentData.name + "?";
		MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(	message,
																2.0f,
																jSimplePopupManager.PopupType.PopupType_Select,
																purchaseFishBowl,
																string.Empty,
																null,
																string.Empty,
																"Cancel", "OK");	
	}
	/// <summary>
	/// Charges the jewel price from currentData and raises the level by one. showFishBowl and
	/// refreshFishBowl then rebuild the bowl for the new level, and the drip popup announces the
	/// upgrade.
	/// </summary>
	private void	purchaseFishBowl(string pram)
	{
		object_FishBowl_Sub2_Upgrade.SetActive(true);
		object_FishBowl_Sub2_Make.SetActive(false);
		
		int		requireJewel		= currentData.reuireJewel;
		
		MonoSingleton<jUserData>.inst.addJewel(-1 * requireJewel, true);			
		MonoSingleton<jUserData>.inst.addFishBowlLevel();
		

		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		showFishBowl();
		refreshFishBowl();
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("水槽をアップグレードしました！", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
		else
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Upgrade fish tank to the next level!", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
	}
	/// <summary>
	/// The label holds held/needed with the held count capped, so equal numbers mean enough
	/// material. Gold was checked in clickedButton_FishBowlUpgrade_Gold before this panel opened.
	/// Both costs are recomputed with the same discounts the panel showed, then deducted as
	/// negative amounts before the level is raised.
	/// </summary>
	public void		clickedButton_FishBowlUpgrade_Material()
	{
		string[]			token				= { "/" };
		string[]			materialArray		= label_NextMaterialCount.text.Split(token, StringSplitOptions.RemoveEmptyEntries);
		if (int.Parse(materialArray[0]) != (int.Parse(materialArray[1])))
		{
			MonoSingleton<jAudioManager>.inst.playSfx("lack");
			return;
		}
			
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		object_FishBowl_Sub2_Upgrade.SetActive(true);
		object_FishBowl_Sub2_Make.SetActive(false);

		long	requireGold		= currentData.requireGold;
		int		additionalValue		= MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		Debug.Log("어항 업그레이드 골드 : " + additionalValue + "%감소");
		requireGold		= (long)(requireGold * (100 - additionalValue) / 100f);
		MonoSingleton<jUserData>.inst.addGold(-1 * requireGold, true);
		
		int		materialCount		= currentData.materialCount;
		additionalValue		= MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
		Debug.Log("어항 업그레이드 재료 : " + additionalValue + "%감소");
		materialCount		= (int)Mathf.Round(materialCount * (100 - additionalValue) / 100f);
		MonoSingleton<jUserData>.inst.addMaterialCount(currentData.materialIndex, -1 * materialCount, true);

		MonoSingleton<jUserData>.inst.addFishBowlLevel();

		MonoSingleton<jAudioManager>.inst.playSfx("upgrade");
		showFishBowl();
		refreshFishBowl();
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("水槽をアップグレードしました！", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
		else
			MonoSingleton<jMainManager>.inst.dripPopupManager.showDripPopup("Upgrade fish tank to the next level!", jDripPopupManager.FaceType.FaceType_Pleasure, jDripPopupManager.DurationType.DurationType_Short);
	}
	/// <summary>
	/// Goes back through showFishBowl, which shows the main panel and hides the upgrade screen.
	/// </summary>
	public void		clickedButton_Cancel_Gold()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		showFishBowl();
	}
	/// <summary>
	/// Steps back from the make panel to the upgrade panel and hides the mini background that the
	/// gold check revealed.
	/// </summary>
	public void		clickedButton_Cancel_Material()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		object_FishBowl_Sub2_Upgrade.SetActive(true);
		object_FishBowl_Sub2_Make.SetActive(false);

		sprite_FishBowlMiniBg.gameObject.SetActive(false);
	}
	/// <summary>
	/// Pays monsterData.reward times the current highest fish price, raised by the item 6 percent
	/// and truncated before the multiply: reward 3, price 200 and value 10 give 3 * (long)(200 *
	/// 1.1) = 3 * 220 = 660. hideRewardButton then restarts that monster's timer.
	/// </summary>
	public void		clickedButton_GetReward(jFishBowlMonster monster)
	{
		SeaMonsterData		monsterData		= monster.monsterData;
		int		additionalValue		= MonoSingleton<jUserData>.inst.getGhostShopItemValue(6);
		Debug.Log("바다괴물 보상 : " + additionalValue + "%증가");
		long				reward			= monsterData.reward * (long)(MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * ((100 + additionalValue) / 100f));
		MonoSingleton<jUserData>.inst.addGold(reward, true);
		monster.hideRewardButton(reward);

		// The scan runs after hideRewardButton, so this monster's own button is already hidden and
		// cannot keep the mark on; the mark stays only if another monster still shows gold.
		jFishBowlMonster[]	monsterArray	= transform_FishBowlMonsterParent.GetComponentsInChildren<jFishBowlMonster>();
		if (monsterArray.Length > 0)
		{
			bool	found	= false;
			foreach (jFishBowlMonster m in monsterArray)
			{
				if (m.button_Gold.gameObject.activeSelf)
				{
					found	= true;
					break;
				}
			}
			MonoSingleton<jMainManager>.inst.object_FishBowl_BerryMark.SetActive(found);
		}
		else
		{
			MonoSingleton<jMainManager>.inst.object_FishBowl_BerryMark.SetActive(false);
		}
	}
	/// <summary>
	/// Stores the monster in selectedMonster, which soldMonster and transformMaterial act on after
	/// their confirmation popups.
	/// </summary>
	public void		clickedButton_ShowFishDetail(jFishBowlMonster monster)
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		object_FishBowl_FishDetail.SetActive(true);
		
		selectedMonster		= monster;
		
		SeaMonsterData		monsterData		= monster.monsterData;
		
		sprite_Monster.spriteName	= "monster"+ monster.monsterIndex;
		label_Name.text		= monsterData.name;
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			label_HP.text			= "体力 : " + monsterData.hp.ToString("N0");
		else
			label_HP.text			= "Hp : " + monsterData.hp.ToString("N0");
		int		additionalValue		= MonoSingleton<jUserData>.inst.getGhostShopItemValue(6);
		// The same figure clickedButton_GetReward pays.
		long	reward				= monsterData.reward * (long)(MonoSingleton<jUserData>.inst.getCurrentHighestFishPrice() * ((100 + additionalValue) / 100f));
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			label_Desc.text			= "5分に[ffff00]" + reward.ToString("N0") + "ゴールド[-]獲得";
		else
			label_Desc.text			= "Get [ffff00]" + reward.ToString("N0") + " Gold[-] in 5 minutes";
		label_Price.text	= monsterData.gold.ToString("N0");					// 가격
	}
	public void		clickedButton_CloseFishDetail()
	{
		MonoSingleton<jAudioManager>.inst.playSfx("button");
		
		object_FishBowl_FishDetail.SetActive(false);
	}
	/// <summary>
	/// The sale acts on selectedMonster, so this button assumes clickedButton_ShowFishDetail set it
	/// first.
	/// </summary>
	public void		clickedButton_SellMonster()
	{
		string		message		= string.Empty;
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			message				= "販売しますか？";
		else
			message				= "Sell this monster?";
		MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(	message,
																2.0f,
																jSimplePopupManager.PopupType.PopupType_Select,
																soldMonster,
																string.Empty,
																null,
																string.Empty,
																"Cancel", "OK");	
	}
	/// <summary>
	/// Pays the monster's listed gold price, removes its key from jUserData and destroys its
	/// object. The count label is refreshed here directly because setSeaMonster does not remove
	/// objects.
	/// </summary>
	private void	soldMonster(string pram)
	{
		// reward
		SeaMonsterData		monsterData		= selectedMonster.monsterData;
		long			  	value			= monsterData.gold;
		MonoSingleton<jUserData>.inst.addGold(value, true);
		
		// selectedMonster still refers to the monster after the detail panel closes, so the steps
		// below can use it.
		clickedButton_CloseFishDetail();
		
		// remove data
		MonoSingleton<jUserData>.inst.removeFishbowlMonster(selectedMonster.GetComponent<jFishBowlMonster>().monsterKey);
		
		// remove object
		Destroy(selectedMonster.gameObject);

		// Destroy runs at the end of the frame, but the count comes from jUserData, where the key
		// is already gone, so the label drops by one at once.
		Dictionary<string, int>		monsterDict	= MonoSingleton<jUserData>.inst.getFishBowlMonster();
		label_FishCount.text	= "(" + monsterDict.Count + "/" + MonoSingleton<jUserData>.inst.getMaxMonsterCount() + ")";
	}
	public void		clickedButton_TransformMaterial()
	{
		string		message		= string.Empty;
		if (MonoSingleton<jUIManager>.inst.isJapanese())
			message				= "分解しますか？";
		else
			message				= "Break down to materials?";
		MonoSingleton<jSimplePopupManager>.inst.showSimplePopup(	message,
																2.0f,
																jSimplePopupManager.PopupType.PopupType_Select,
																transformMaterial,
																string.Empty,
																null,
																string.Empty,
																"Cancel", "OK");	
	}
	/// <summary>
	/// Removes the monster in the same way as soldMonster but pays no gold. It then closes the bowl
	/// and passes the monster's index to the treasure screen in material-transform mode.
	/// </summary>
	private void	transformMaterial(string pram)
	{
		clickedButton_CloseFishDetail();
		
		// remove data
		MonoSingleton<jUserData>.inst.removeFishbowlMonster(selectedMonster.GetComponent<jFishBowlMonster>().monsterKey);
		
		// remove object
		Destroy(selectedMonster.gameObject);
		object_FishBowl.SetActive(false);
		object_FishBowl_Sub1.SetActive(false);
		object_FishBowl_Sub2.SetActive(false);
		// selectedMonster is read after Destroy; Unity destroys objects at the end of the frame,
		// so monsterIndex still reaches showTreasure.
		MonoSingleton<jMainManager>.inst.showTreasure(jTreasureManager.TreasureMode.TreasureMode_Material_Transform_FisherBowl, selectedMonster.monsterIndex);
	}
	/// <summary>
	/// Destroys every child under the monster parent without touching jUserData, so the stored
	/// monsters remain and a later setSeaMonster spawns them again.
	/// </summary>
	public void		removeAllMonster()
	{
		foreach (Transform t in transform_FishBowlMonsterParent)
		{
			Destroy(t.gameObject);
		}
	}
}
