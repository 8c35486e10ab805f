/*
 * Plain data holders for ghost-shop entries: item texts, type and price, and a level paired with a
 * value.
 */
using UnityEngine;

public class GhostShopItemData {
	public string level = string.Empty;
	public string name = string.Empty;
	public string effect = string.Empty;
	public string desc = string.Empty;
	public string ment = string.Empty;
	public int type;
	public int money;
}





public class GhostShopSaleData {
	public int level;
	public int value;
}
