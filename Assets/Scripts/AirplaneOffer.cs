using System;
using UnityEngine;

/// <summary>
/// Offers the first plane of the last mission's planes that is not owned.
/// </summary>
public class AirplaneOffer : MonoBehaviour
{
	[SerializeField] private BuyButton _buyButton;
	private AirplaneData _airplane;

	public event Action EventBought;

	private void Awake()
	{
		_buyButton.EventButtonPressed += Buy;
	}

	public void ShowOffer()
	{
		var mission = (MissionData)App.LastPlayedLevel.Level;
		_airplane = mission.MissionAirplanes.Find(plane => App.User.Inventory[plane].Amount == 0);
		gameObject.SetActive(_airplane != null);
		if (_airplane != null)
		{
			GetComponent<UILabel>().text = _airplane.name;
			_buyButton.Setup(_airplane.StoreItem);
		}
	}

	/// <summary>Once paid, the plane is selected and EventBought is raised.</summary>
	private void Buy()
	{
		App.Store.Buy(_airplane.StoreItem, result =>
		{
			if (result == Store.BuyResult.Succeeded || result == Store.BuyResult.IapSucceeded)
			{
				App.User.SelectedAirplane = _airplane;
				App.SaveGame();
				if (EventBought != null)
				{
					EventBought();
				}
			}
		});
	}
}
