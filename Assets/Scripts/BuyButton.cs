using System;
using UnityEngine;

public class BuyButton : MonoBehaviour
{
	public event Action EventButtonPressed;

	/// <summary>Its label shows the price: coins, or the app store's price for an IAP item.</summary>
	public void Setup(StoreItem storeItem)
	{
		GetComponent<UILabel>().text = storeItem.IapId != null
			? Adunion4Unity.Instance.SetProductsPrice(storeItem.Item)
			: storeItem.SoftCurrencyCost + " " + Localization.Get("Coins");
	}

	private void OnClick()
	{
		if (EventButtonPressed != null)
		{
			EventButtonPressed();
		}
	}
}
