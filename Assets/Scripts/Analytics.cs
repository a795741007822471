using UnityEngine;

/// <summary>
/// The analytics service is outside this code: each event is one log line.
/// </summary>
public static class Analytics
{
	public static void PurchaseItem(StoreItem storeItem)
	{
		Debug.Log("[analytics] purchase " + storeItem.Item.UniqueId);
	}

	public static void CurrencyVariation(string reason, StoreItem storeItem, int amount)
	{
		Debug.Log("[analytics] coins " + amount + " for " + reason + " " + storeItem.Item.UniqueId);
	}
}
