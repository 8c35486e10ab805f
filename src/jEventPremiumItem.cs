/*
 * Base for event shop entries. It holds the index, price and reward fields that subclasses fill
 * when enabled.
 */
using UnityEngine;

public class jEventPremiumItem : MonoBehaviour {
	// elemental eventItem class
	public int itemIndex;
	public int itemPrice;
	public int itemReward;
	public long itemReward_Gold;
}
