/*
 * Runs the Hangar level through Play's script steps and checks the console log. "hangar R M" opens
 * it, with R as the region; "click", "press" and "tap" act on objects or points; "wait" advances
 * seconds; "show" prints the scene. The tests cover list order, the action button for each plane,
 * buying, bundle downloads, the auto-scroll and the bonus plane earned by watching videos. Items
 * and Owned turn the log and the inventory into values the tests can compare.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The hangar screen, through the start's Hangar level. Mission 0 0 lists every plane:
/// Cub (owned), Jet, Bomber, Racer_1 (IAP, bundle), Ghost (missing bundle), Glider, Seaplane, Duck,
/// Stunt (specific missions), Lucky (lottery), BonusJet.</summary>
public class HangarTests : Play
{
	/// <summary>
	/// Keeps only list-row lines, trimmed and in logged order, so index 0 is the top row.
	/// </summary>
	private static string[] Items(string log)
	{
		return log.Split('\n').Where(l => l.StartsWith("listItem(Clone)")).Select(l => l.Trim()).ToArray();
	}

	private static int Owned(string id)
	{
		// First throws if no item has that id. The count comes from the inventory entry for that
		// item's data.
		return App.User.Inventory[App.User.Inventory.GetItemsData<ItemData>().First(i => i.UniqueId == id)].Amount;
	}

	[Fact]
	public void OpeningTheHangar()
	{
		var log = Run("hangar 0 0", "show");
		Assert.Contains("interstitial 14", log);
		var items = Items(log);
		// Eleven rows, one per plane in the summary. Cub comes first as the owned and selected
		// plane.
		Assert.Equal(11, items.Length);
		Assert.Equal("listItem(Clone) \"Cub [owned] [selected]\"", items[0]);
		Assert.Equal("listItem(Clone) \"Jet [recommended]\"", items[1]);
		Assert.DoesNotContain("requiredLabel", log);
		Assert.Contains("Cub(Clone)", log);
		Assert.Contains("seatsLabel \"2\"", log);
		Assert.Equal(8, Object.FindObjectOfType<HangarCamera>().DistanceMax);
		Assert.Contains("Music (sound)", log);
		Assert.Contains("video icon planeButton_0", log);
		// The list scrolls by itself: ten seconds after opening, the bar reads 0.10.
		Assert.Contains("scrollBar 0.10", Run("wait 10", "show"));
	}

	[Fact]
	public void RequiredPlanesGoFirstByABGroupAndWaterPlanesStayOutWithSavedObjectives()
	{
		// AB group 3 puts the IAP plane Racer_1 first and shows the required label. Group 1 below
		// puts Jet first.
		PlayerPrefs.SetInt("ABTestiapPlanesGoFirst", 3);
		var log = Run("hangar 0 1", "show");
		Assert.Equal(2, Items(log).Length);
		Assert.StartsWith("listItem(Clone) \"Racer_1", Items(log)[0]);
		Assert.Contains("requiredLabel", log);
		PlayerPrefs.SetInt("ABTestiapPlanesGoFirst", 1);
		log = Run("hangar 0 1", "wait 1", "show");
		Assert.StartsWith("listItem(Clone) \"Jet", Items(log)[0]);
		Assert.Contains("Jet(Clone)", log);
		Assert.Contains("scrollBar 0.00", log);

		// Any non-null SavedObjectives keeps Seaplane out of the list.
		App.SavedObjectives = new object();
		Assert.DoesNotContain(Items(Run("hangar 0 0", "show")), i => i.Contains("Seaplane"));
	}

	[Fact]
	public void SelectingAPlaneShowsItOrDownloadsItsBundleFirst()
	{
		// Click indices count from 1, so 2 is Jet, the second row.
		var log = Run("hangar 0 0", "click listItem(Clone) 2", "show");
		Assert.Contains("Jet(Clone)", log);
		Assert.Contains("maxSpeedBar 0.80", log);
		Assert.Contains("\"Jet [recommended] [selected]\"", log);
		// Row 4 is Racer_1, whose bundle must load first. The first frame shows only the download
		// status; the next instantiates the plane. Ghost's bundle fails and its status stays.
		log = Run("click listItem(Clone) 4", "show");
		Assert.Contains("downloadStatus \"Downloading Racer_1...\"", log);
		Assert.DoesNotContain("Jet(Clone)", log);
		Assert.DoesNotContain("infoWindow", log);
		log = Run("wait 0.1", "show");
		Assert.Contains("Instantiating bundle: RacerIap", log);
		Assert.Contains("Racer_1(Clone)", log);
		log = Run("click listItem(Clone) 5", "wait 1", "show");
		Assert.Contains("Bundle Ghost failed", log);
		Assert.Contains("downloadStatus \"Downloading Ghost...\"", log);
	}

	[Fact]
	public void TheActionButtonFitsThePlane()
	{
		Run("hangar 0 0");
		Assert.Contains("equipButton", Run("click listItem(Clone) 1", "show"));
		// Rows by index: 2 Jet for coins, 11 BonusJet at its store price, 10 Lucky from the
		// lottery, 6 Glider, 8 Duck and 9 Stunt unlocked by missions.
		Assert.Contains("buyButton \"400 coins\"", Run("click listItem(Clone) 2", "show"));
		Assert.Contains("buyButton \"US$5.99\"", Run("click listItem(Clone) 11", "show"));
		Assert.Contains("lotteryPrizeButton", Run("click listItem(Clone) 10", "show"));
		Assert.Contains("specificMissionsButton \"Unlocks on Coast\"", Run("click listItem(Clone) 6", "show"));
		Assert.Contains("specificMissionsButton \"Unlocks on Islands\"", Run("click listItem(Clone) 8", "show"));
		var log = Run("click listItem(Clone) 9", "show");
		Assert.Contains("specificMissionsButton", log);
		Assert.DoesNotContain("buyButton", log);
	}

	[Fact]
	public void BuyingAPlane()
	{
		var log = Run("hangar 0 0", "click listItem(Clone) 2", "click buyButton", "show");
		// The log shows 400 coins spent, so the balance went from 1000 to 600.
		Assert.Equal(600, App.User.SoftCurrency);
		Assert.Equal(1, Owned("a2"));
		Assert.Contains("buyParticle (particles)", log);
		Assert.Contains("[analytics] purchase a2", log);
		Assert.Contains("[analytics] coins -400 for Airplane a2", log);
		Assert.Contains("\"Jet [owned] [recommended] [selected]\"", log);
		Assert.Contains("equipButton", log);
		Store.BuyResult? again = null;
		App.Store.Buy(App.User.SelectedAirplane.StoreItem, r => again = r);
		Assert.Equal(Store.BuyResult.AlreadyBought, again);

		// Bomber costs more than the remaining 600 coins. The coins pop-up opens, the video icon
		// hides and the balance stays unchanged; cancelling brings the icon back.
		log = Run("click listItem(Clone) 3", "click buyButton", "show");
		Assert.Contains("CoinsPopUp", log);
		Assert.Contains("video icon hidden", log);
		Assert.Equal(600, App.User.SoftCurrency);
		Assert.Contains("video icon planeButton_0", Run("click cancelButton"));

		// BonusJet is charged as pay id 1. The stub answers unpaid, so the plane is not owned
		// afterwards.
		log = Run("click listItem(Clone) 11", "click buyButton", "wait 0.1");
		Assert.Contains("charge 1: not paid", log);
		Assert.Equal(0, Owned("a4b9144d"));
	}

	[Fact]
	public void EquipSavesThePlaneAndPlaysTheMission()
	{
		Run("hangar 0 0", "click listItem(Clone) 2", "click buyButton", "click equipButton");
		// Quit saves the prefs, so the selected plane and level are read back from disk.
		Host.Quit();
		Assert.Equal("a2", App.User.SelectedAirplane.UniqueId);
		Assert.Equal("12885b86", App.LastPlayedLevel.Level.UniqueId);
		Assert.Contains("LevelController", Run("show"));
	}

	[Fact]
	public void MoreCoinsOpensTheStoreBoxAndBackLeavesItThenTheHangar()
	{
		var log = Run("hangar 1 0", "click coinsButton", "show");
		Assert.Contains("coinsPage \"Coin packs\"", log);
		Assert.DoesNotContain("equipButton", log);
		log = Run("click backButton", "show");
		Assert.DoesNotContain("StoreBox", log);
		Assert.Contains("equipButton", log);
		// Back from the hangar loads ModeSelect, which is not registered, so its name is logged.
		// Region 1 stays selected, while going back from region 2 selects region 0.
		Assert.Contains("Level 'ModeSelect'", Run("click backButton", "wait 0.1"));
		Assert.Equal(1, App.User.Regions.Selected.Number);
		Run("hangar 2 0", "click backButton");
		Assert.Equal(0, App.User.Regions.Selected.Number);
	}

	[Fact]
	public void APressStopsTheAutoScrollAndPastTheFirstRegionTurnsItOff()
	{
		Assert.Contains("scrollBar 0.90", Run("hangar 0 0", "wait 110", "show"));
		// A press stops the auto-scroll where it is. Reopening the hangar starts it again from the
		// beginning.
		var log = Run("press listItem(Clone) 3", "wait 1", "show");
		Assert.Contains("scrollBar 0.90", log);
		Assert.Contains("scrollBar 0.01", Run("hangar 0 0", "wait 1", "show"));

		foreach (var mission in App.User.Regions[0])
		{
			mission.Completed = true;
		}
		// With every mission of region 0 completed, the hangar in region 1 no longer scrolls by
		// itself.
		Run("hangar 1 0", "press Hangar");
		Assert.Contains("scrollBar 0.00", Run("hangar 1 0", "wait 1", "show"));
	}

	[Fact]
	public void ThreeWatchedVideosGiveTheBonusPlane()
	{
		// Each tap at (100,100) hits the video icon and plays video 26. After two, the icon shows
		// planeButton_2.
		var log = Run("hangar 0 0", "tap 100 100", "wait 0.1", "tap 100 100", "wait 0.1");
		Assert.Contains("video 26 watched", log);
		Assert.Contains("toast: watch another 2ads to get reward", log);
		Assert.Contains("video icon planeButton_2", log);
		// After two videos, leaving the coins offer or the store brings the icon back for the third.
		Assert.Contains("video icon planeButton_2", Run("click listItem(Clone) 3", "click buyButton", "click cancelButton"));
		Assert.Contains("video icon planeButton_2", Run("click buyButton", "click backButton"));
		Run("click cancelButton");
		Assert.Contains("video icon planeButton_2", Run("click coinsButton", "click backButton"));
		// The third watched video grants BonusJet, and the icon is gone on reopening.
		Assert.Contains("toast: Congratulations to get the plane", Run("tap 100 100", "wait 0.1"));
		Assert.Equal(1, Owned("a4b9144d"));
		Assert.DoesNotContain("planeButton", Run("hangar 0 0"));
	}

	[Fact]
	public void APlanePackPaidInTheStoreBoxRefreshesTheList()
	{
		// The pack button charges pay id 30. The manual paid answer for "cargopack" then gives
		// Seaplane and Duck, which the list shows as owned once the store box closes.
		Assert.Contains("charge 30: not paid", Run("hangar 0 0", "click coinsButton", "click packButton", "wait 0.1"));
		AdPayCallback.Instance.handleResult("1,30,cargopack");
		var log = Run("click backButton", "show");
		Assert.Contains("\"Seaplane [owned]\"", log);
		Assert.Contains("\"Duck [owned]\"", log);
	}
}
