/*
 * Builds the catalogue from the comma-separated lines of the GameData text asset and keeps
 * progress in PlayerPrefs, where each getter falls back to a start value. Items go to the
 * Inventory and to a dictionary by id, which packs, missions and the selected airplane look up, so
 * a plane line must come before any line naming it. XP thresholds give the level, rank, badge and
 * progress.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player: the game's data from Resources/GameData.txt, and the progress, which lives in
/// PlayerPrefs (coins, XP, items, completed missions, the selected airplane).
/// </summary>
public class User
{
	public readonly Regions Regions = new Regions();
	public readonly Inventory Inventory = new Inventory();
	public bool LeveledUp;

	private readonly int _startCoins;
	private readonly AirplaneData _startAirplane;
	private readonly Dictionary<string, ItemData> _items = new Dictionary<string, ItemData>();
	private readonly List<int> _levelXP = new List<int>();
	private readonly List<string> _ranks = new List<string>();
	private readonly List<Texture> _badges = new List<Texture>();

	public User()
	{
		foreach (var line in ((TextAsset)Resources.Load("GameData")).text.Split('\n'))
		{
			var f = line.Trim().Split(',');
			// Lines with an unknown first field, blank ones included, are skipped.
			switch (f[0])
			{
			case "coins":
				_startCoins = int.Parse(f[1]);
				break;
			case "plane":
				// The fields are plane, id, name, passengers, flag letters and bundle, then five
				// stats, then price and IAP id; an o flag marks a plane owned at start.
				var plane = new AirplaneData { UniqueId = f[1], name = f[2], PassengersCapacity = int.Parse(f[3]), AirplaneResourceName = f[5] };
				plane.IsGlider = f[4].Contains("g");
				plane.IsWater = f[4].Contains("w");
				plane.IsAmphibius = f[4].Contains("a");
				plane.SpecificMissionOnly = f[4].Contains("s");
				plane.LotteryReward = f[4].Contains("l");
				plane.Stats = f.Skip(6).Take(5).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				AddItem(plane, f, f[4].Contains("o"));
				// The start airplane is the first plane flagged o; later ones don't replace it.
				_startAirplane = _startAirplane ?? (f[4].Contains("o") ? plane : null);
				break;
			case "pack":
				var pack = new PlanePackData { UniqueId = f[1], name = f[2] };
				pack.Airplanes.AddRange(f[3].Split(' ').Select(id => (AirplaneData)_items[id]));
				AddItem(pack, f, false);
				break;
			case "region":
				Regions.Add(new Region { Number = int.Parse(f[1]), Title = f[2], Hidden = f[3] == "1" });
				break;
			case "mission":
				var mission = new MissionData { UniqueId = f[1], name = f[1], AirplanesRequired = f[3].Contains("r") };
				// Empty ids are dropped, so an empty plane list gives an empty list.
				mission.MissionAirplanes.AddRange(f[2].Split(' ').Where(id => id != "").Select(id => (AirplaneData)_items[id]));
				mission.SupportsGlider = f[3].Contains("g");
				mission.SupportsSeaAirplanes = f[3].Contains("w");
				mission.SupportsAmphibiusAirplanes = f[3].Contains("a");
				// A mission joins the last region read, so its line must follow a region line.
				Regions.Last().Add(mission);
				break;
			case "xp":
				_levelXP.Add(int.Parse(f[1]));
				_ranks.Add(f[2]);
				_badges.Add(new Texture { name = f[2] + "Badge" });
				break;
			}
		}
	}

	/// <summary>An item line ends with its price in coins and its IAP id (empty: sold for coins).</summary>
	private void AddItem(ItemData item, string[] f, bool ownedAtStart)
	{
		var iap = f[f.Length - 1];
		item.StoreItem = new StoreItem { Item = item, SoftCurrencyCost = int.Parse(f[f.Length - 2]), IapId = iap == "" ? null : iap };
		_items[item.UniqueId] = item;
		Inventory.Register(item, ownedAtStart);
	}

	public int SoftCurrency
	{
		get { return PlayerPrefs.GetInt("SoftCurrency", _startCoins); }
		set { PlayerPrefs.SetInt("SoftCurrency", value); }
	}

	public AirplaneData SelectedAirplane
	{
		// With no saved choice, this is the start airplane, so at least one plane must be flagged
		// o.
		get { return (AirplaneData)_items[PlayerPrefs.GetString("SelectedAirplane", _startAirplane.UniqueId)]; }
		set { PlayerPrefs.SetString("SelectedAirplane", value.UniqueId); }
	}

	public int XP
	{
		get { return PlayerPrefs.GetInt("XP"); }
	}

	/// <summary>Adding XP that reaches a new level sets LeveledUp.</summary>
	public void AddXP(int xp)
	{
		var level = LevelFromXP(XP);
		PlayerPrefs.SetInt("XP", XP + xp);
		// |= keeps an earlier level-up flagged.
		LeveledUp |= LevelFromXP(XP) > level;
	}

	public int LevelFromXP(int xp)
	{
		// With thresholds 0, 100 and 300, 250 XP reaches two of them, so it is level 2.
		return _levelXP.Count(min => min <= xp);
	}

	public string RankForXP(int xp)
	{
		// Levels count from 1, so level n's rank is entry n-1.
		return _ranks[LevelFromXP(xp) - 1];
	}

	public Texture SmallBadgeForXP(int xp)
	{
		return _badges[LevelFromXP(xp) - 1];
	}

	/// <summary>0..1 through the current level; 1 at the top level.</summary>
	public float ProgressForXP(float xp)
	{
		var level = LevelFromXP((int)xp);
		if (level == _levelXP.Count)
		{
			return 1;
		}
		// With thresholds 0, 100 and 300, 250 XP gives (250-100)/(300-100) = 0.75.
		return (xp - _levelXP[level - 1]) / (_levelXP[level] - _levelXP[level - 1]);
	}
}
