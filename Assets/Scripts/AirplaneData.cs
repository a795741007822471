using UnityEngine;

public class AirplaneData : ItemData
{
	/// <summary>Its bundle's name; empty when the plane is built in.</summary>
	public string AirplaneResourceName;
	public bool LotteryReward;
	public bool SpecificMissionOnly;
	public bool IsGlider;
	public bool IsWater;
	public bool IsAmphibius;
	public int PassengersCapacity;
	public float[] Stats; // max speed, handling, weight, camera distance min and max

	private static GameObject _models;
	private GameObject _hangar;

	public bool IsIAP { get { return StoreItem.IapId != null; } }
	public bool CanBuyWithSoftCurrency { get { return StoreItem.SoftCurrencyCost > 0; } }
	public bool IsReady { get { return string.IsNullOrEmpty(AirplaneResourceName) || App.Bundles.IsLoaded(AirplaneResourceName); } }

	public void Request()
	{
		App.Bundles.Request(AirplaneResourceName);
	}

	/// <summary>
	/// The hangar model, a blank placeholder kept out of the scene under an inactive holder, as a
	/// prefab is.
	/// </summary>
	public GameObject AirplaneHangar
	{
		get
		{
			if (_models == null)
			{
				_models = new GameObject("HangarModels");
				_models.SetActive(false);
				DontDestroyOnLoad(_models);
			}
			if (_hangar == null)
			{
				_hangar = new GameObject(name);
				_hangar.transform.parent = _models.transform;
				var stats = _hangar.AddComponent<HangarAirplane>();
				stats.MaxSpeed = Stats[0];
				stats.Handling = Stats[1];
				stats.Weight = Stats[2];
				stats.CameraDistanceMin = Stats[3];
				stats.CameraDistanceMax = Stats[4];
			}
			return _hangar;
		}
	}
}
