// Stand-in for the app store's in-app billing (Google Play / App Store) that BecomeInappManager
// and FenrivikBilling buy through. It answers unpaid: every purchase is cancelled, on the next
// frame, so the player owns nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StoreStandIn
{
	/// <summary>Asks the player to pay; the answer (not paid) comes on the next frame.</summary>
	public static void Purchase(string productId, Action<bool> answer)
	{
		Debug.Log("Store: purchase " + productId + " cancelled, not paid");
		ServiceCallbacks.Later(() => answer(false));
	}

	/// <summary>A consumable bought is used up; nothing is ever bought here.</summary>
	public static void Consume(string productId) { }

	/// <summary>The products the player owns (none), on the next frame.</summary>
	public static void Restore(Action<List<string>> answer)
	{
		Debug.Log("Store: restore, 0 owned");
		ServiceCallbacks.Later(() => answer(new List<string>()));
	}
}
