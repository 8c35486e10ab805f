using UnityEngine;

/// <summary>
/// Buys a product by its place in InAppProducts; the purchase goes through BecomeInappManager, so
/// the same shops hear of it.
/// </summary>
public class FenrivikBilling : SA_Singleton<FenrivikBilling>
{
	public static string[] InAppProducts = {
		"bf_pm_3000", "bf_pm_10000", "bf_pm_20000", "bf_pm_30000", "bf_pm_50000",
		"bf_jewels_3000", "bf_jewels_10000", "bf_jewels_30000", "bf_jewels_50000", "bf_jewels_70000", "bf_jewels_100000",
		"bf_pet_10000", "bf_pet_50000",
		"bf_spm_30000"
	};

	public void InappPurchaseProduct(string productId)
	{
		Debug.Log("InappPurchaseProduct : " + productId);
		BecomeInappManager.Instance.InappPurchase(productId);
	}
}
