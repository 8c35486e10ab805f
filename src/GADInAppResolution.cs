using UnityEngine;



/// <summary>
/// Used by GoogleAdMobInAppPurchaseUtils to determine the result of an in-app purchase request.
/// </summary>
public enum GADInAppResolution
{
	/// <summary>
	/// Success is 0, so an unset result reads as success.
	/// </summary>
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}
