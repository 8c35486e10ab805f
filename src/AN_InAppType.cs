/*
 * In-app product kinds, explicitly numbered 0 to 2 so integer casts stay stable.
 */
using UnityEngine;

public enum AN_InAppType
{
	Consumable = 0,
	NonConsumable = 1,
	Subscription = 2
}
