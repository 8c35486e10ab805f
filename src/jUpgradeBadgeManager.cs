/*
 * Shows or hides three upgrade badges depending on whether the player can afford the next level of
 * five upgrade kinds. setUpgradeReq loads each upgrade table once, picks the entry at the player's
 * current level or marks that kind as maxed, then calls refreshUpgradeReq. refreshUpgradeReq
 * applies the gold and material discount percentages from ghost shop items 10 and 11 and compares
 * the discounted costs with the player's gold and material counts. Badges 0 and 1 follow kinds 0
 * and 1, while badge 2 lights if any of kinds 2 to 4 is affordable.
 */
using System.Collections.Generic;
using UnityEngine;

public class jUpgradeBadgeManager : MonoBehaviour {
	public GameObject[] object_UpgradeBadge;
	
	List<UpgradeData> upgradeData_Fishery;
	List<UpgradeData> upgradeData_FishBoat;
	List<UpgradeData> upgradeData_FisherMan;
	List<UpgradeData> upgradeData_FishNet;
	List<UpgradeData> upgradeData_Bait;
	
	/// <summary>
	/// Index order for isMax, req_Data and the level checks: 0 fishery, 1 fish boat, 2 fisherman, 3
	/// fish net, 4 bait.
	/// </summary>
	public bool[] isMax = new bool[5];
	
	/// <summary>
	/// Holds the upgrade entry at each kind's current level; once a kind is maxed, its slot is left
	/// unchanged and no longer read.
	/// </summary>
	UpgradeData[] req_Data = new UpgradeData[5];
	
	/// <summary>
	/// Each table is fetched only while its field is null, so it is loaded once per component and
	/// later table changes are not picked up.
	/// </summary>
	public void setUpgradeReq()
	{
		if(upgradeData_Fishery == null)
		{
			upgradeData_Fishery = jUpgradeDataManager.getUpgradeData_Fishery();
		}
		
		if(upgradeData_FishBoat == null)
		{
			upgradeData_FishBoat = jUpgradeDataManager.getUpgradeData_FishBoat();
		}
		
		if(upgradeData_FisherMan == null)
		{
			upgradeData_FisherMan = jUpgradeDataManager.getUpgradeData_FisherMan();
		}
		
		if(upgradeData_FishNet == null)
		{
			upgradeData_FishNet = jUpgradeDataManager.getUpgradeData_FishNet();
		}
		
		if(upgradeData_Bait == null)
		{
			upgradeData_Bait = jUpgradeDataManager.getUpgradeData_Bait();
		}
		
		int fisheryLevel = MonoSingleton<jUserData>.inst.getFisheryLevel();
		
		int fishBoatLevel = MonoSingleton<jUserData>.inst.getFishBoatLevel();
		
		int fisherManLevel = MonoSingleton<jUserData>.inst.getFisherManLevel();
		
		int fishNetLevel = MonoSingleton<jUserData>.inst.getFishNetLevel();
		
		int baitLevel = MonoSingleton<jUserData>.inst.getBaitLevel();
		
		// A level equal to or past the table's length means no further upgrade, e.g. level 10 with
		// 10 entries is max; otherwise the entry at position level holds the next cost.
		if(fisheryLevel < upgradeData_Fishery.Count)
		{
			req_Data[0] = upgradeData_Fishery[fisheryLevel];
			
			isMax[0] = false;
		}else{
			isMax[0] = true;
		}
		
		if(fishBoatLevel < upgradeData_FishBoat.Count)
		{
			req_Data[1] = upgradeData_FishBoat[fishBoatLevel];
			
			isMax[1] = false;
		}else{
			isMax[1] = true;
		}
		
		if(fisherManLevel < upgradeData_FisherMan.Count)
		{
			req_Data[2] = upgradeData_FisherMan[fisherManLevel];
			
			isMax[2] = false;
		}else{
			isMax[2] = true;
		}
		
		if(fishNetLevel < upgradeData_FishNet.Count)
		{
			req_Data[3] = upgradeData_FishNet[fishNetLevel];
			
			isMax[3] = false;
		}else{
			isMax[3] = true;
		}
		
		if(baitLevel < upgradeData_Bait.Count)
		{
			req_Data[4] = upgradeData_Bait[baitLevel];
			
			isMax[4] = false;
		}else{
			isMax[4] = true;
		}
		
		refreshUpgradeReq();
	}
	
	/// <summary>
	/// Needs req_Data from setUpgradeReq: before that call isMax is all false and req_Data[0] is
	/// null, so calling this first throws.
	/// </summary>
	public void refreshUpgradeReq()
	{
		// Both values are percentages, e.g. 20 means paying 80% of the listed cost.
		int discountGoldPercent = MonoSingleton<jUserData>.inst.getGhostShopItemValue(10);
		
		int discountMaterialPercent = MonoSingleton<jUserData>.inst.getGhostShopItemValue(11);
		
		if(isMax[0])
		{
			object_UpgradeBadge[0].SetActive(false);
		}else{
			// Computed in float and then truncated by the cast: 999 gold with a 10% discount gives
			// 899.1, which becomes 899.
			long discountedGold = (long)(req_Data[0].requireGold * (100 - discountGoldPercent) / 100.0f);
			
			// Materials are rounded rather than truncated: 7 with a 30% discount gives 4.9, which
			// rounds to 5.
			int discountedMaterial = (int)Mathf.Round(req_Data[0].materialCount * (100 - discountMaterialPercent) / 100.0f);
			
			if(discountedGold > MonoSingleton<jUserData>.inst.getGold() || discountedMaterial > MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[0].materialIndex)){
				object_UpgradeBadge[0].SetActive(false);
			}else{
				// The alert sound plays only when the badge turns on from off, not on every
				// refresh while it is already on.
				if(!object_UpgradeBadge[0].activeSelf)
				{
					MonoSingleton<jAudioManager>.inst.playSfx("alert");
				}
				
				object_UpgradeBadge[0].SetActive(true);
			}
		}
		
		if(isMax[1])
		{
			object_UpgradeBadge[1].SetActive(false);
		}else{
			long discountedGold = (long)(req_Data[1].requireGold * (100 - discountGoldPercent) / 100.0f);
			
			int discountedMaterial = (int)Mathf.Round(req_Data[1].materialCount * (100 - discountMaterialPercent) / 100.0f);
			
			if(discountedGold > MonoSingleton<jUserData>.inst.getGold() || discountedMaterial > MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[1].materialIndex)){
				object_UpgradeBadge[1].SetActive(false);
			}else{
				if(!object_UpgradeBadge[1].activeSelf)
				{
					MonoSingleton<jAudioManager>.inst.playSfx("alert");
				}
			
				object_UpgradeBadge[1].SetActive(true);
			}
		}
		
		// Badge 2 covers kinds 2 to 4 together: it lights if any one of them is affordable, and
		// maxed kinds are skipped.
		bool isEnabledSkillUpgrade = false;
		
		if(isMax[2])
		{
		}else{
			long discountedGold = (long)(req_Data[2].requireGold * (100 - discountGoldPercent) / 100.0f);
			
			int discountedMaterial = (int)Mathf.Round(req_Data[2].materialCount * (100 - discountMaterialPercent) / 100.0f);
			
			// The same test as for the first two kinds, written the other way round: a kind is
			// affordable when both discounted costs are within the player's holdings.
			if(discountedGold <= MonoSingleton<jUserData>.inst.getGold() && discountedMaterial <= MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[2].materialIndex)){
				isEnabledSkillUpgrade = true;
			}
		}
		
		if(isMax[3])
		{
		}else{
			long discountedGold = (long)(req_Data[3].requireGold * (100 - discountGoldPercent) / 100.0f);
			
			int discountedMaterial = (int)Mathf.Round(req_Data[3].materialCount * (100 - discountMaterialPercent) / 100.0f);
			
			if(discountedGold <= MonoSingleton<jUserData>.inst.getGold() && discountedMaterial <= MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[3].materialIndex)){
				isEnabledSkillUpgrade = true;
			}
		}
		
		if(isMax[4])
		{
		}else{
			long discountedGold = (long)(req_Data[4].requireGold * (100 - discountGoldPercent) / 100.0f);
			
			int discountedMaterial = (int)Mathf.Round(req_Data[4].materialCount * (100 - discountMaterialPercent) / 100.0f);
			
			if(discountedGold <= MonoSingleton<jUserData>.inst.getGold() && discountedMaterial <= MonoSingleton<jUserData>.inst.getMaterialCount(req_Data[4].materialIndex)){
				isEnabledSkillUpgrade = true;
			}
		}
		
		if(isEnabledSkillUpgrade)
		{
			if(!object_UpgradeBadge[2].activeSelf)
			{
				MonoSingleton<jAudioManager>.inst.playSfx("alert");
			}
			
			object_UpgradeBadge[2].SetActive(true);
		}else{
			object_UpgradeBadge[2].SetActive(false);
		}
	}
}
