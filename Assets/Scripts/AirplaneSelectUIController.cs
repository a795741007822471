/*
 * Drives the hangar screen where the player picks an airplane for the selected mission. Start
 * orders the mission's airplanes and the inventory into a horizontal list of buttons, shows the
 * first owned mission airplane (or the list head), and may start a back-and-forth auto scroll.
 * Picking a button calls SpawnAirplane, which either instantiates the hangar model at once or
 * requests its bundle and finishes in InstantiatePlane. SetupBuyButton picks which of the equip,
 * buy, lottery or mission-restricted buttons to show, and store purchases refresh the buttons and
 * that choice. A video-ad icon counts watched ads and grants a bonus airplane after the third.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class AirplaneSelectUIController : UIScreen
{
	[SerializeField] private HangarCamera _hangarCamera;
	[SerializeField] private Transform    _spawnPoint;
	[SerializeField] private BuyButton _buyButton;
	[SerializeField] private GameObject _equipButton;
	[SerializeField] private GameObject _equippedButton;
	[SerializeField] private GameObject _specificMissionsButton;
	[SerializeField] private GameObject _lotteryPrizeButton;
	[SerializeField] private GameObject _infoWindow;
	[SerializeField] private UIProgressBar _maxSpeedBar;
	[SerializeField] private UIProgressBar _handlingBar;
	[SerializeField] private UIProgressBar _weightBar;
	[SerializeField] private UILabel _seatsLabel;
	
	[SerializeField] private GameObject _listItem;
	[SerializeField] private UIScrollView _listAnchor;
	[SerializeField] private GameObject _requiredLabel;
	[SerializeField] private ParticleSystem _buyParticle;
	[SerializeField] private AirplaneDownloadStatus _airplaneDownloadStatus;
	
	
	
	/// <summary>
	/// Airplane currently shown in the hangar; SpawnAirplane sets it, and InstantiatePlane,
	/// SetupBuyButton and the buy flow all read it.
	/// </summary>
	private AirplaneData  _selected;
	/// <summary>
	/// Hangar model of _selected, destroyed and replaced on each SpawnAirplane; stays null while a
	/// bundle download is pending.
	/// </summary>
	private GameObject    _instance;
	private TopBarController _topbar;
	private ScreenController _screenController;
	/// <summary>
	/// Mission of the selected level, set in Start; SetupBuyButton reads its support flags, so it
	/// must run after Start.
	/// </summary>
	private MissionData _mission;
	/// <summary>
	/// First airplane of the mission, if any; BuildHorizontalList marks its button as recommended.
	/// </summary>
	private AirplaneData _recommended;
	
    /// <summary>
    /// Auto-scroll state used by LateUpdate: _autoScrollTime is the 0..1 lerp factor between
    /// _autoScrollInitial and _autoScrollTarget.
    /// </summary>
    private bool _autoScroll;
    private float _autoScrollTime;
    private float _autoScrollTarget;
    private float _autoScrollInitial;

    /// <summary>
    /// PlayerPrefs key; 1 (the default when absent) allows auto scroll, 0 turns it off for good.
    /// </summary>
    public static readonly string StartAutoScrollSaveKey = "StartAutoScrollSaveKey";



	/// <summary>
	/// Looks up the top bar and screen controller, so both must exist in the scene before this
	/// screen wakes, then hooks back, more-coins and buy events.
	/// </summary>
	private void Awake()
	{
		_topbar = FindObjectOfType<TopBarController>();
		_topbar.RegisterBack(TopBarBackPressed);
		_topbar.EventMoreCoinsPressed += MoreCoinsPressed;

		_screenController = FindObjectOfType<ScreenController>();

		_buyButton.EventButtonPressed += BuyAirplane;
	}
	



	/// <summary>
	/// Opens the store on its coin page only when it is not already open, so repeated presses don't
	/// stack it.
	/// </summary>
	private void MoreCoinsPressed()
	{
		var storeScreen = _screenController.GetScreen<StoreBoxScreen>();
		if(!storeScreen.IsActive())
		{
			_screenController.ShowScreen<StoreBoxScreen>();
			storeScreen.ShowCoins();
		}
	}


    private void Start()
    {
        Debug.Log("AirplaneSelectUIController  +++++");
    	Adunion4Unity.Instance.ShowFullScreenAd("14");
    	_screenController.ShowScreen<AirplaneSelectUIController>();
		
        float pos = 0.0f;
        // The cast throws if the selected level is not a MissionData.
        _mission = (MissionData)App.User.Regions.Selected.SelectedLevel;  
        if (_mission.MissionAirplanes.Count() > 0) 
        { 
            _recommended = _mission.MissionAirplanes[0]; 
        }
		
		Debug.Log(!_mission.AirplanesRequired+"+++++");
        // When the mission requires specific airplanes only those are listed; otherwise every
        // airplane in the inventory is.
        var list = _mission.AirplanesRequired ? new List<AirplaneData>(_mission.MissionAirplanes) :
			new List<AirplaneData>(App.User.Inventory.GetItemsData<AirplaneData>());
		
		var iapGroup = App.ABTestManager.GetGroup(ABTestManager.TestGroup.iapPlanesGoFirst);
		// AB test groups 2 and 3 put IAP airplanes ahead of the other required ones; every other
		// group puts non-IAP ones first.
		bool iapGoFirst = ((iapGroup == 2) || (iapGroup == 3));
		
		// Each mission airplane is moved to the front in turn, so they end up in reverse order:
		// mission [A,B,C] gives C,B,A,... If no entry matches, Remove does nothing and the plane
		// is still inserted.
		foreach(var plane in _mission.MissionAirplanes)
		{
			list.Remove(list.Find(x => x.UniqueId == plane.UniqueId));
			list.Insert(0, plane);
		}
		
		// A second pass over required airplanes pulls just one kind (IAP or non-IAP) in front of
		// the rest, again reversed among themselves.
		if (_mission.AirplanesRequired)
		{
			if (iapGoFirst)
			{
				foreach(var plane in _mission.MissionAirplanes)
				{
					if (plane.IsIAP)
					{
						list.Remove(list.Find(x => x.UniqueId == plane.UniqueId));
						list.Insert(0, plane);
					}
				}
			}
			else
			{
				foreach(var plane in _mission.MissionAirplanes)
				{
					if (!plane.IsIAP)
					{
						list.Remove(list.Find(x => x.UniqueId == plane.UniqueId));
						list.Insert(0, plane);
					}
				}
			}
		}		
		
        // The player's current airplane, if it is in the list, goes first; the implicit bool is
        // false when Find returns null.
        var owned = list.Find(x => x.UniqueId == App.User.SelectedAirplane.UniqueId);
        if (owned)
        {
            list.Remove(owned);
            list.Insert(0, owned);
        }
		
		BuildHorizontalList(list, ref pos);	
		
		_listAnchor.ResetPosition();		
		
		// The scroll bar is reset only when the content is wider than the view; otherwise the list
		// does not scroll.
		if(_listAnchor.shouldMoveHorizontally)
		{
			_listAnchor.horizontalScrollBar.value = 0.0f;
		}
		
        _requiredLabel.SetActive(_mission.AirplanesRequired);
		
		//Get always the first plane owned from the required ones
		var index = 0;

		// Index defaults to 0, the list head; the first mission airplane the player owns (Amount >
		// 0) overrides it.
		foreach(var p in _mission.MissionAirplanes)
		{
			if (App.User.Inventory[p].Amount > 0)
			{
				index = list.IndexOf(p);
				break;
			}
		}
		
        SpawnAirplane(list[index]);
		// Buying a plane pack from the store updates the buttons and the buy state here.
		_screenController.GetScreen<StoreBoxScreen>().EventBoughtPlanePack += RefreshItems;
		
		MusicContainer.PlayMusic();
		
		StartAutoScroll();


		
		//视频联盟
		int vedioCallNum = AdVedioCallBack.WatchAdNum;
		// The bonus airplane is looked up by its id among the inventory's airplanes.
		AirplaneData bonusPlane  = new List<AirplaneData>(App.User.Inventory.GetItemsData<AirplaneData>()).Find (x => x.UniqueId == "a4b9144d");
		// The ad icon is offered only while fewer than three ads have been watched and the bonus
		// airplane is not owned; its button name carries the watched count.
		if (vedioCallNum <= 2 && App.User.Inventory [bonusPlane].Amount <= 0) {
			string buttonName = "planeButton_"+vedioCallNum;
			Adunion4Unity.Instance.ShowVideoIcon (buttonName, "26", -1, 18, 260, 155, false);
		}
		
    }



	/// <summary>
	/// Back with the info or coins popup open only re-offers the ad icon; with the store open it
	/// re-offers it and steps back one screen; otherwise it hides the icon and returns to mode
	/// select, passing no region when the selected one is hidden.
	/// </summary>
	private void TopBarBackPressed()
	{
		if(_screenController.GetScreen<InfoPopupScreen>().IsActive() || _screenController.GetScreen<CoinsPopUp>().IsActive())
		{


			//视频联盟
			int vedioCallNum = AdVedioCallBack.WatchAdNum;
			AirplaneData bonusPlane  = new List<AirplaneData>(App.User.Inventory.GetItemsData<AirplaneData>()).Find (x => x.UniqueId == "a4b9144d");
			if (vedioCallNum <= 2 && App.User.Inventory [bonusPlane].Amount <= 0) {
				string buttonName = "planeButton_"+vedioCallNum;
				Adunion4Unity.Instance.ShowVideoIcon (buttonName, "26", -1, 18, 260, 155, false);
			}
		}
        else if (_screenController.GetScreen<StoreBoxScreen>().IsActive())
        {

			//视频联盟
			int vedioCallNum = AdVedioCallBack.WatchAdNum;
			AirplaneData bonusPlane  = new List<AirplaneData>(App.User.Inventory.GetItemsData<AirplaneData>()).Find (x => x.UniqueId == "a4b9144d");
			if (vedioCallNum <= 2 && App.User.Inventory [bonusPlane].Amount <= 0) {
				string buttonName = "planeButton_"+vedioCallNum;
				Adunion4Unity.Instance.ShowVideoIcon (buttonName, "26", -1, 18, 260, 155, false);
			}
			
            _screenController.Back();
        }
		else
		{
			if(App.User.Regions.Selected.Hidden)
			{
				Adunion4Unity.Instance.HiddenVideoIcon ();
				App.GotoModeSelect(null);
			}
			else
			{
				Adunion4Unity.Instance.HiddenVideoIcon ();
				App.GotoModeSelect(App.User.Regions.Selected);
			}
		}
	}
	
    /// <summary>
    /// The InstantiatePlane handler is removed first so at most one pending download handler is
    /// ever attached, and a late bundle for a previously chosen plane can't spawn it. A ready plane
    /// is spawned at once; otherwise the stats window is hidden, the bundle requested and the
    /// download status shown until InstantiatePlane runs.
    /// </summary>
    private void SpawnAirplane(AirplaneData airplane)
    {
		Destroy(_instance);
		_selected = airplane;
		_airplaneDownloadStatus.SelectedAirplane = null;
		HighlightSelected();
		SetupBuyButton(airplane);
		
		App.Bundles.EventFinishedRequest -= InstantiatePlane;
			
		if (airplane.IsReady)
		{
			_instance = Instantiate(airplane.AirplaneHangar, _spawnPoint.position, _spawnPoint.rotation) as GameObject;

			var hangarAirplane = _instance.GetComponent<HangarAirplane>();
			_hangarCamera.DistanceMax = hangarAirplane.CameraDistanceMax;
			_hangarCamera.DistanceMin = hangarAirplane.CameraDistanceMin;

			_maxSpeedBar.value = hangarAirplane.MaxSpeed;
			_handlingBar.value = hangarAirplane.Handling;
			_weightBar.value   = hangarAirplane.Weight;
			_seatsLabel.text   = airplane.PassengersCapacity.ToString();

			_infoWindow.SetActive(true);
		}
		else
		{
			_infoWindow.SetActive(false);
			airplane.Request();
			_airplaneDownloadStatus.SelectedAirplane = airplane;
			App.Bundles.EventFinishedRequest += InstantiatePlane;
		}
    }
	
	/// <summary>
	/// Names count as equal if identical, or if both differ after TrimString and their trimmed
	/// forms match. Example: "Jet_1" and "JetIap" both trim to "Jet" and match; "Jet_1" and "Jet"
	/// do not, because "Jet_1" trims to exactly the other name.
	/// </summary>
	private bool DoBundleNamesMatch(string bundle1, string bundle2)
	{
		var match = false;
		
		// Basic check
		if(bundle1 == bundle2) // Names match
		{
			match = true;
		}
		else
		{
			var a = TrimString(bundle1);
			var b = TrimString(bundle2);
			
			if((a != bundle2) && (b != bundle1))
			{
				if(TrimString(bundle1) == TrimString(bundle2)) // But they match after trimming
				{
					match = true;
				}
			}
		}
		
		return match;
	}
	
	/// <summary>
	/// Removes every "Iap" and then every "_1" substring, case-sensitively: "Jet_1Iap" becomes
	/// "Jet".
	/// </summary>
	private string TrimString(string s)
	{
		s = s.Replace("Iap", string.Empty);
		s = s.Replace("_1", string.Empty);
		
		return s;
	}

	/// <summary>
	/// Ignores bundles for other airplanes and ones not yet ready, keeping the subscription for a
	/// later event; once the selected plane's bundle arrives it unsubscribes and builds the model
	/// and stats as SpawnAirplane does.
	/// </summary>
	private void InstantiatePlane(string bundleName)
	{
		if(!DoBundleNamesMatch(bundleName, _selected.name))
		{
			Debug.Log("[BundleTest] Bundle names did not match: " + bundleName + " and " + _selected.name);
			return;
		}
		else if(!_selected.IsReady)
		{
			Debug.Log("[BundleTest] Bundle received is not ready");
			return;
		}

		Debug.Log("[BundleTest] Instantiating bundle: " + bundleName);
		
		SetupBuyButton(_selected);
		App.Bundles.EventFinishedRequest -= InstantiatePlane;

		_instance = Instantiate(_selected.AirplaneHangar, _spawnPoint.position, _spawnPoint.rotation) as GameObject;

		var hangarAirplane = _instance.GetComponent<HangarAirplane>();
		_hangarCamera.DistanceMax = hangarAirplane.CameraDistanceMax;
		_hangarCamera.DistanceMin = hangarAirplane.CameraDistanceMin;

		_maxSpeedBar.value = hangarAirplane.MaxSpeed;
		_handlingBar.value = hangarAirplane.Handling;
		_weightBar.value   = hangarAirplane.Weight;
		_seatsLabel.text   = _selected.PassengersCapacity.ToString();

		_infoWindow.SetActive(true);
	}

	/// <summary>
	/// Of the five action buttons at most one is active: none while the plane is downloading, then
	/// in order the restricted button, equip when owned, lottery when the plane is a lottery reward
	/// not buyable with soft currency, else buy.
	/// </summary>
	private void SetupBuyButton(AirplaneData airplane)
	{
		// A specific-mission-only plane is restricted only on missions that don't require
		// airplanes.
		var specificMissionOnlyAirplane = !_mission.AirplanesRequired && airplane.SpecificMissionOnly;
		var unsuportedGameplayType =
			(!_mission.SupportsGlider && airplane.IsGlider) ||
		    (!_mission.SupportsSeaAirplanes && airplane.IsWater) ||
			(!_mission.SupportsAmphibiusAirplanes && airplane.IsAmphibius);

		if (!airplane.IsReady)
		{
			_specificMissionsButton.SetActive(false);
			_equippedButton.SetActive(false);
			_equipButton.SetActive(false);
			_buyButton.gameObject.SetActive(false);
			_lotteryPrizeButton.SetActive(false);
			return;
		}


		if (specificMissionOnlyAirplane || unsuportedGameplayType)
		{
			_specificMissionsButton.SetActive(true);
			_equippedButton.SetActive(false);
			_equipButton.SetActive(false);
			_buyButton.gameObject.SetActive(false);
			_lotteryPrizeButton.SetActive(false);
		
			if(unsuportedGameplayType)
			{
				// For an unsupported type, the label names the first region whose mission at index
				// 4 supports that type; the label is left unchanged if none does.
				foreach(var r in App.User.Regions)
				{
					var m = r[4] as MissionData;
					if( (airplane.IsGlider && m.SupportsGlider) ||
						(airplane.IsWater && m.SupportsSeaAirplanes) ||
						(airplane.IsAmphibius && m.SupportsAmphibiusAirplanes))
					{
						var lb = _specificMissionsButton.GetComponentInChildren<UILabel>();
						if(lb != null)
						{
							lb.text = string.Format(Localization.Get("AirplaneSelectUnlocksOn"), r.Title);
						}
						break;
					}
				}
			}
		}
		else
        {
	        if (App.User.Inventory[airplane].Amount > 0)
	        {
	            _specificMissionsButton.SetActive(false);
	            _equippedButton.SetActive(false);
	            _equipButton.SetActive(true);
	            _buyButton.gameObject.SetActive(false);
	            _lotteryPrizeButton.SetActive(false);
	        }
			else if (airplane.LotteryReward && !airplane.CanBuyWithSoftCurrency)
			{
	            _specificMissionsButton.SetActive(false);
	            _equippedButton.SetActive(false);
	            _equipButton.SetActive(false);
	            _buyButton.gameObject.SetActive(false);
	            _lotteryPrizeButton.SetActive(true);
			}
	        else
	        {
	            _specificMissionsButton.SetActive(false);
	            _equippedButton.SetActive(false);
	            _equipButton.SetActive(false);
	            _buyButton.gameObject.SetActive(true);

				var item = airplane.StoreItem;
				_buyButton.Setup(item);
				_lotteryPrizeButton.SetActive(false);
			}
		}
	}

    public void EquipAirplane()
    {
        EquipAndPlay(_selected);
    }
	
	/// <summary>
	/// The callback may arrive after this screen is destroyed; Unity's overloaded == makes a
	/// destroyed component compare equal to null, so it returns early.
	/// </summary>
	public void BuyAirplane()
	{
		Debug.Log("+++ AirplaneSelectUIController.BuyAirplane()");
		App.Store.Buy(_selected.StoreItem,
		(result) =>
		{
				if(this == null)
				{
					return;
				}

				switch(result)
				{
				// Not enough coins: the ad icon is hidden while the coins popup shows, and
				// DeclinedCoinsOffer is subscribed to bring it back if the offer is cancelled.
				case Store.BuyResult.InsufficientCoins:
						 Debug.Log("BUY SUCCESS ++++++++");
						 Adunion4Unity.Instance.HiddenVideoIcon ();
						 CoinsPopUp popup = _screenController.GetScreen<CoinsPopUp>();
						 popup.Show();
						 popup.EventCancelled += DeclinedCoinsOffer;
						 RefreshItems();
						break;
				case Store.BuyResult.CoinOfferNotAvailable:
						break;
					case Store.BuyResult.Succeeded:
						Debug.Log("dont know what for ++++++");
						_buyParticle.Play();
						RefreshItems();
						
						Analytics.PurchaseItem(_selected.StoreItem);
						// Soft-currency spending is reported only for items without an IAP id, as
						// a negative change of the coin cost.
						if( _selected.StoreItem.IapId == null)
						{  
						     Debug.Log("demo++++++++");
							Analytics.CurrencyVariation("Airplane", _selected.StoreItem, -_selected.StoreItem.SoftCurrencyCost);
						}
						
						break;
						
					case Store.BuyResult.AlreadyBought:
					case Store.BuyResult.IapSucceeded:
						RefreshItems();
                		break;
					
				case Store.BuyResult.IapStarted:
					case Store.BuyResult.IapFailed:
						break;
				}
        });
	}
	
	/// <summary>
	/// Re-offers the ad icon under the same rule as Start, then unsubscribes itself so each coins
	/// popup calls it once.
	/// </summary>
	private void DeclinedCoinsOffer()
	{
	//视频联盟
		int vedioCallNum = AdVedioCallBack.WatchAdNum;
		AirplaneData bonusPlane  = new List<AirplaneData>(App.User.Inventory.GetItemsData<AirplaneData>()).Find (x => x.UniqueId == "a4b9144d");
		if (vedioCallNum <=2 && App.User.Inventory [bonusPlane].Amount <= 0) {
			string buttonName = "planeButton_"+vedioCallNum;
			Adunion4Unity.Instance.ShowVideoIcon (buttonName, "26", -1, 18, 260, 155, false);
		}
		
		_screenController.GetScreen<CoinsPopUp>().EventCancelled -= DeclinedCoinsOffer;
	}
	
	/// <summary>
	/// Detaches itself and MoreCoinsPressed from the info popup, then shows the tip after 0.3 s;
	/// Invoke finds the method by name, so the string must match NoCoinstTip.
	/// </summary>
	private void NoCoinsRegisters()
	{
		Adunion4Unity.Instance.HiddenVideoIcon ();
		var scr  = _screenController.GetScreen<InfoPopupScreen>();
		scr.EventButtonPressed -= MoreCoinsPressed;
		scr.EventCancelPressed -= NoCoinsRegisters;
		
		Invoke("NoCoinstTip", 0.3f);
	}

	private void NoCoinstTip()
	{
		Adunion4Unity.Instance.HiddenVideoIcon ();
		// The earn-coins tip is shown at most twice per device, counted in PlayerPrefs.
		int count = PlayerPrefs.GetInt("NoCoinsTipCount",0);
		if(count < 2)
		{
			PlayerPrefs.SetInt("NoCoinsTipCount",count + 1);
			PlayerPrefs.Save();
			
			var scr  = _screenController.GetScreen<InfoPopupScreen>();
			scr.Setup(Localization.Get("PopupTitleInfo"), Localization.Get("PopupEarnCoins"), InfoPopupScreen.PopupButtonGotIt);
			scr.Show();
		}
	}




    private void OnAirplaneSelected(AirplaneData airplane)
    {
        Debug.Log(airplane.AirplaneResourceName+" +++++++");
        Debug.Log(airplane.UniqueId+"++++");
        Debug.Log(airplane.IsIAP);
        Debug.Log(airplane.IsReady);
        Debug.Log(App.User.Inventory[airplane].Amount+"++++++");

		SpawnAirplane(airplane);
	}

	#region Auto Scroll When Pressed
	
	/// <summary>
	/// Any press on a list button stops the current auto scroll and may turn it off permanently.
	/// </summary>
	private void OnPress() 
	{ 
		StopAutoScroll();
		DisableAutoScroll();
	}

	private void LateUpdate()
	{
		if (_autoScroll)
		{
			// Mathf.Lerp clamps its factor, so an overshoot past 1 still lands on the target. The
			// factor grows by DeltaTime × 0.01, so a sweep ends once GameTime.DeltaTime has summed
			// to 100; the ends then swap so the bar runs back and forth.
			_listAnchor.horizontalScrollBar.value = Mathf.Lerp(_autoScrollInitial, _autoScrollTarget, _autoScrollTime);
			_autoScrollTime += GameTime.DeltaTime * 0.01f;

			if (_autoScrollTime >= 1)
			{
				_autoScrollTime = 0;
				var i = _autoScrollInitial;
				_autoScrollInitial = _autoScrollTarget;
				_autoScrollTarget = i;
			}
		}
	}
	
	public void StartAutoScroll()
	{
		// Runs only while the saved flag allows it and the list is wider than its view; each call
		// restarts from the left end.
		if (PlayerPrefs.GetInt(StartAutoScrollSaveKey, 1) == 1)
		{
			if (_listAnchor.shouldMoveHorizontally)
			{
				_autoScrollTime = 0.0f;
				_autoScrollInitial = 0.0f;
				_autoScrollTarget = 1.0f;
				_autoScroll = true;
			}
		}
	}
	
	public void StopAutoScroll()
	{
		_autoScroll = false;
	}
	
	public void DisableAutoScroll()
	{
		if (PlayerPrefs.GetInt(StartAutoScrollSaveKey, 1) == 1)
		{
			// The flag is cleared only once the top region's Number exceeds 0; earlier presses
			// stop the scroll just for this visit.
			if (App.User.Regions.Top.Number > 0)
			{
				//Only disable after Mission 2-3 completion to avoid misclicks
				PlayerPrefs.SetInt(StartAutoScrollSaveKey, 0);
				PlayerPrefs.Save();
			}
		}
	}
	
	#endregion
	
	private void BuildHorizontalList(IEnumerable<AirplaneData> items, ref float pos)
	{
		foreach(var item in items)
		{
            // Water airplanes get no button while App.SavedObjectives is set; the list passed in
            // keeps them.
            if (App.SavedObjectives != null && item.IsWater)
            {
                continue;
            }

			var newItem = InstantiateListItem(ref pos, _listItem, _listAnchor.transform);
			var airplaneButton = newItem.GetComponent<AirplaneButton>();

            if (item == _recommended)
                airplaneButton.Setup(item, true);
            else
                airplaneButton.Setup(item, false);

            airplaneButton.EventAirplaneSelected += OnAirplaneSelected;
			// EventPress is assigned rather than added, replacing any earlier handler on that
			// button.
			airplaneButton.EventPress = OnPress;
		}
	}
	
	/// <summary>
	/// Lays items end to end: each is parented at the origin, shifted by pos along its x axis, and
	/// pos advances by its collider width. Widths 2, 3 give positions 0 and 2, then pos 5.
	/// </summary>
	private GameObject InstantiateListItem(ref float pos, GameObject item, Transform parent)
	{
		var newItem = Instantiate(item) as GameObject;
		newItem.SetActive(true);
		newItem.transform.parent        = parent;
		newItem.transform.localPosition = Vector3.zero;
		newItem.transform.localScale    = Vector3.one;
		
		var size = newItem.collider2D.bounds.size.x * newItem.transform.localScale.x;
		newItem.transform.Translate(new Vector3(pos, 0, 0));
		pos += size;
		return newItem;
	}
	
	/// <summary>
	/// Refreshes every button, then recomputes the action button for the current selection, since
	/// ownership may have changed.
	/// </summary>
	private void RefreshItems()
	{
		foreach(var b in _listAnchor.GetComponentsInChildren<AirplaneButton>())
		{
			b.Refresh();
		}
		
		SetupBuyButton(_selected);
	}
	
	private void HighlightSelected()
	{
		foreach(var b in _listAnchor.GetComponentsInChildren<AirplaneButton>())
		{
			b.SetSelected(_selected);
		}
	}

	/// <summary>
	/// The choice is saved before the level starts.
	/// </summary>
	private void EquipAndPlay(AirplaneData airplane)
	{
		Adunion4Unity.Instance.HiddenVideoIcon ();
		MusicContainer.StopMusic();
		App.User.SelectedAirplane = airplane;
		App.SaveGame();

		App.PlayLevel(App.User.Regions.SelectedLevel);
	}

    /// <summary>
    /// Same handling as the callback in BuyAirplane, except the insufficient-coins case leaves the
    /// ad icon as it is.
    /// </summary>
    private void OnBuyResult(Store.BuyResult result)
    {
        if (this == null)
        {
            return;
        }

        switch (result)
        {
            case Store.BuyResult.InsufficientCoins:
                Debug.Log("BUY SUCCESS ++++++++");
                CoinsPopUp popup = _screenController.GetScreen<CoinsPopUp>();
                popup.Show();
                popup.EventCancelled += DeclinedCoinsOffer;
                RefreshItems();
                break;
            case Store.BuyResult.CoinOfferNotAvailable:
                break;
            case Store.BuyResult.Succeeded:
                Debug.Log("dont know what for ++++++");
                _buyParticle.Play();
                RefreshItems();

                Analytics.PurchaseItem(_selected.StoreItem);
                if (_selected.StoreItem.IapId == null)
                {
                    Debug.Log("demo++++++++");
                    Analytics.CurrencyVariation("Airplane", _selected.StoreItem, -_selected.StoreItem.SoftCurrencyCost);
                }

                break;

            case Store.BuyResult.AlreadyBought:
            case Store.BuyResult.IapSucceeded:
                RefreshItems();
                break;

            case Store.BuyResult.IapStarted:
            case Store.BuyResult.IapFailed:
                break;
        }
    }

    /// <summary>
    /// Each frame the ad icon is hidden once the bonus airplane is owned, and a tap inside the icon
    /// area plays a video ad.
    /// </summary>
    private void Update()
    {

		AirplaneData bonusPlane  = new List<AirplaneData>(App.User.Inventory.GetItemsData<AirplaneData>()).Find (x => x.UniqueId == "a4b9144d");
		if (App.User.Inventory [bonusPlane].Amount > 0) 
		{
			Adunion4Unity.Instance.HiddenVideoIcon ();
		}

	if (Adunion4Unity.Instance.CheckInVideoIconArea ()) {
			Adunion4Unity.Instance.ShowVideoAd ("26");
			// On completion the watched count rises; at 3 the bonus airplane is added once and the
			// icon hidden, below 3 a toast gives the remaining count (after the first ad, 3 − 1 =
			// 2) and the icon is shown under the new count's name.
			AdVedioCallBack.Instance.SetCallback_T (() => {
				AdVedioCallBack.WatchAdNum ++;
				int vedioTempCallNum = AdVedioCallBack.WatchAdNum;
				if (vedioTempCallNum == 3) {
					AdVedioCallBack.WatchAdNum = 3;
					AirplaneData bonusPlane1  = new List<AirplaneData>(App.User.Inventory.GetItemsData<AirplaneData>()).Find (x => x.UniqueId == "a4b9144d");
					
					App.User.Inventory.Add (bonusPlane1, 1);
					Adunion4Unity.Instance.Toast ("Congratulations to get the plane , Code:leerjet55");
					Adunion4Unity.Instance.HiddenVideoIcon ();
				} else if (vedioTempCallNum < 3) {
					Adunion4Unity.Instance.Toast ("watch another " + (3 - vedioTempCallNum) + "ads to get reward");
					string buttonName = "planeButton_"+vedioTempCallNum;
					Adunion4Unity.Instance.ShowVideoIcon (buttonName, "26", -1, 18, 260, 155, false);
				}
			});
		}
	}
	
	
}
