// Stand-in for the app store's in-app billing (Google Play / App Store) that BecomeInappManager
// and FenrivikBilling buy through. It answers unpaid: every purchase is cancelled, on the next
// frame, unless a test's own call PayNext(productId) set that one purchase paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StoreStandIn
{
	static readonly List<string> payNext = new List<string>();
	static readonly List<string> owned = new List<string>();
	/// <summary>Every purchase asked for, paid or not.</summary>
	public static readonly List<string> Requests = new List<string>();

	/// <summary>For tests only: the next purchase of this product is paid.</summary>
	public static void PayNext(string productId) { payNext.Add(productId); }

	/// <summary>Asks the player to pay; the answer (paid or not) comes on the next frame.</summary>
	public static void Purchase(string productId, Action<bool> answer)
	{
		Requests.Add(productId);
		bool paid = payNext.Remove(productId);
		if (paid) owned.Add(productId);
		Debug.Log("Store: purchase " + productId + (paid ? " paid" : " cancelled, not paid"));
		ServiceCallbacks.Later(() => answer(paid));
	}

	/// <summary>A consumable bought is used up: the store forgets it.</summary>
	public static void Consume(string productId) { owned.Remove(productId); }

	/// <summary>The products the player owns, on the next frame.</summary>
	public static void Restore(Action<List<string>> answer)
	{
		var list = new List<string>(owned);
		Debug.Log("Store: restore, " + list.Count + " owned");
		ServiceCallbacks.Later(() => answer(list));
	}
}
