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
		shipItemType_FishBoatLevelReduce = 10,	// Upgrade Master: gold cost cut
		shipItemType_FishBoatMaterialMining = 11,	// Master Creator: material cost cut
	}
}
