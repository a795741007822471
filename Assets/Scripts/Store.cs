/*
 * Buys a store item for the user: an owned item is refused, an IAP item goes to the payment
 * plugin, and any other is paid with coins.
 */
using System;

public class Store
{
	public enum BuyResult
	{
		Succeeded,
		AlreadyBought,
		InsufficientCoins,
		CoinOfferNotAvailable,
		IapStarted,
		IapSucceeded,
		IapFailed
	}

	public void Buy(StoreItem storeItem, Action<BuyResult> done)
	{
		var user = App.User;
		if (user.Inventory[storeItem.Item].Amount > 0)
		{
			done(BuyResult.AlreadyBought);
		}
		else if (storeItem.IapId != null)
		{
			// done can run twice here: IapStarted now, then IapSucceeded from the payment
			// callback.
			done(BuyResult.IapStarted);
			Adunion4Unity.Instance.Pay(new Iap.Transaction { Id = storeItem.IapId });
			AdPayCallback.Instance.SetCallback(transaction =>
			{
				user.Inventory.Add(storeItem.Item, 1);
				App.SaveGame();
				done(BuyResult.IapSucceeded);
			});
		}
		else if (user.SoftCurrency >= storeItem.SoftCurrencyCost)
		{
			user.SoftCurrency -= storeItem.SoftCurrencyCost;
			user.Inventory.Add(storeItem.Item, 1);
			App.SaveGame();
			done(BuyResult.Succeeded);
		}
		else
		{
			done(BuyResult.InsufficientCoins);
		}
	}
}
