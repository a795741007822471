using System;
using System.Linq;
using UnityEngine;

public class StoreBoxScreen : UIScreen
{
	[SerializeField] private GameObject _coinsPage;

	public event Action EventBoughtPlanePack;

	public void ShowCoins()
	{
		_coinsPage.SetActive(true);
	}

	/// <summary>Buys the plane pack; the event is raised once it is paid.</summary>
	public void BuyPlanePack()
	{
		var pack = App.User.Inventory.GetItemsData<PlanePackData>().First();
		App.Store.Buy(pack.StoreItem, result =>
		{
			if (result == Store.BuyResult.IapSucceeded && EventBoughtPlanePack != null)
			{
				EventBoughtPlanePack();
			}
		});
	}
}
