/*
 * Keeps the list of store products, built in Awake from fixed ids with the jewels marked
 * consumable. InappPurchase looks up a known id and asks StoreStandIn to buy it; a paid purchase
 * is consumed if consumable and then raises PurchaseSucceedEvent. RestorePurchasedItem raises
 * RestoreSucceedEvent for each owned id that is known and not consumable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game's in-app store: buys and restores products through the store and tells the shops
/// which product was paid for.
/// </summary>
public class BecomeInappManager : SA_Singleton<BecomeInappManager>
{
	public class Product
	{
		public string product_id;
		// Consumables (jewels) are used up when bought, so a restore never returns them.
		public bool consumable;

		public Product(string id, bool consumable_)
		{
			product_id = id;
			consumable = consumable_;
		}
	}

	public static event Action<Product> PurchaseSucceedEvent;
	public static event Action<Product> RestoreSucceedEvent;

	public List<Product> ProductList = new List<Product>();

	void Awake()
	{
		string[] premiums = { "bf_pm_3000", "bf_pm_10000", "bf_pm_20000", "bf_pm_30000", "bf_pm_50000", "bf_pet_10000", "bf_pet_50000", "bf_spm_30000" };
		string[] jewels = { "bf_jewels_3000", "bf_jewels_10000", "bf_jewels_30000", "bf_jewels_50000", "bf_jewels_70000", "bf_jewels_100000" };

		foreach (string id in premiums)
			ProductList.Add(new Product(id, false));
		foreach (string id in jewels)
			ProductList.Add(new Product(id, true));
	}

	/// <summary>
	/// Linear search by exact id; an unknown id gives null.
	/// </summary>
	Product findProduct(string productId)
	{
		foreach (Product product in ProductList)
		{
			if (product.product_id.Equals(productId))
				return product;
		}
		return null;
	}

	public void InappPurchase(string productId)
	{
		Product product = findProduct(productId);
		// Unknown ids are logged and never reach the store.
		if (product == null)
		{
			Debug.LogError("InappPurchase : unknown product " + productId);
			return;
		}

		StoreStandIn.Purchase(productId, (bool paid) => {
			if (!paid)
			{
				Debug.Log("InappPurchase failed : " + productId);
				return;
			}

			// A consumable is consumed before the listeners hear of it.
			if (product.consumable)
				StoreStandIn.Consume(productId);

			if (PurchaseSucceedEvent != null)
				PurchaseSucceedEvent(product);
		});
	}

	public void RestorePurchasedItem()
	{
		StoreStandIn.Restore((List<string> owned) => {
			foreach (string id in owned)
			{
				Product product = findProduct(id);
				if (product != null && !product.consumable && RestoreSucceedEvent != null)
					RestoreSucceedEvent(product);
			}
		});
	}
}
