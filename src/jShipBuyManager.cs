using UnityEngine;

/// <summary>
/// The ghost shop's items. Each value is the item's index in the shop (1 to
/// jUserData.GhostShopItem_Index_Max), under which jUserData keeps its level and value.
/// </summary>
public class jShipBuyManager : MonoBehaviour
{
	public enum ShipItemType
	{
		shipItemType_None = 0,
		shipItemType_FishBoatSpeed = 1,			// Turbo Engine
		shipItemType_GoldTurtleRadar = 2,
		shipItemType_TreasureRadar = 3,
		shipItemType_Harpoon = 4,				// sea monster damage
		shipItemType_FishingPole = 5,			// material odds
		shipItemType_MonsterHunter = 6,
		shipItemType_GoldHunter = 7,
		shipItemType_FishMarket = 8,			// sale price
		shipItemType_QuestMaster = 9,
		shipItemType_FishBoatLevelReduce = 10,	// Upgrade Master: gold cost cut
		shipItemType_FishBoatMaterialMining = 11,	// Master Creator: material cost cut
		shipItemType_MaterialConverter = 12,
		shipItemType_BlackPearlMaster = 13,
		shipItemType_MaterialKing = 14,
	}
}
