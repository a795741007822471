/*
 * Drives mission completion and failure end to end through console commands sent by Play.Run, then
 * checks the printed log and the state on App.User. Most tests start with Fly, which enters the
 * hangar at a mission, clicks equip and issues a complete or fail command. Later Run calls
 * continue in that same scene, so the order of clicks and waits matters. Coins and XP build up
 * within one test. The last test calls the region and XP methods directly, without playing a
 * mission.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The mission's end, through the start's Mission level after equipping Cub in the hangar.
/// XP levels begin at 0, 100, 300 and 600.</summary>
public class MissionTests : Play
{
	private static string Fly(string mission, string end)
	{
		// The result holds only the log of this one run, so callers append a later Run to see what
		// follows.
		return Run("hangar " + mission, "click equipButton", end);
	}

	[Fact]
	public void CompletingAMission()
	{
		var log = Fly("0 0", "complete 1 1 0 300 0 150") + Run("show");
		Assert.Contains("ShowVideoAd: 12", log);
		Assert.Contains("star1 (sound)", log);
		Assert.Contains("star2 (sound)", log);
		Assert.DoesNotContain("star3", log);
		Assert.DoesNotContain("reward \"", log);
		Assert.Contains("rankLabel \"Cadet [FFCC00]Level 1[-]\"", log);
		// The reward label only appears after waiting past three seconds, which is why the earlier
		// show lacked it.
		Assert.Contains("reward \"300\"", Run("wait 3.1", "show"));
		log = Run("wait 1", "show");
		Assert.Contains("xpGainedLabel \"+15\"", log);
		Assert.Contains("rankLabel \"Pilot [FFCC00]Level 2[-]\"", log);
		// 150 XP falls in level 2, which spans 100 to 300, so the bar shows (150 - 100) / 200 =
		// 0.25.
		Assert.Contains("xpBar 0.25", log);
		Assert.Contains("levelUpPopup \"Level 2\"", log);
		// Continue stays hidden while the level-up popup is open and appears once closeButton
		// dismisses the popup.
		Assert.DoesNotContain("continueButton", log);
		log = Run("click closeButton", "show");
		Assert.Contains("video icon randomReward_", log);
		Assert.Contains("continueButton", log);
		Assert.Equal(1300, App.User.SoftCurrency);

		log = Fly("0 2", "complete 1 1 1 100 50 10") + Run("wait 4", "show");
		Assert.Contains("star3 (sound)", log);
		Assert.Contains("videoRewardLabel \"50\"", log);
		Assert.DoesNotContain("levelUpPopup", log);
		Assert.Contains("continueButton", log);
	}

	[Fact]
	public void TheRandomRewardIconPaysByItsTier()
	{
		Fly("0 0", "complete 1 0 0 100 0 10");
		Run("wait 4");
		var coins = App.User.SoftCurrency;
		Assert.Contains("video 23 watched", Run("tap 100 100", "wait 0.1"));
		// The payout is 100 coins times one more than RandomId, so tier 0 pays 100 and tier 2 pays
		// 300.
		Assert.Equal(coins + 100 * (MissionCompleteScreen.RandomId + 1), App.User.SoftCurrency);
	}

	[Fact]
	public void ContinuePaysForItsVideoAndGoesToTheModeSelect()
	{
		Fly("0 0", "complete 1 0 0 100 0 150");
		// The first Escape leaves the screen without playing the continue video; only the second
		// one triggers it.
		var log = Run("wait 4", "key Escape", "show");
		Assert.DoesNotContain("levelUpPopup", log);
		Assert.DoesNotContain("ShowVideoAd: 24", log);
		var coins = App.User.SoftCurrency;
		log = Run("key Escape", "wait 0.1");
		Assert.Contains("ShowVideoAd: 24", log);
		Assert.Contains("Level 'ModeSelect'", log);
		Assert.Equal(coins + 2000, App.User.SoftCurrency);

		Fly("0 2", "complete 1 0 0 100 0 0");
		Assert.Contains("ShowVideoAd: 25", Run("wait 4", "click continueButton"));
	}

	[Fact]
	public void FailingAMission()
	{
		var log = Fly("0 0", "fail 5000 1 Crashed into a hill") + Run("show");
		Assert.Contains("retryPrice \"5000\"", log);
		Assert.Contains("cause \"Crashed into a hill\"", log);
		Assert.DoesNotContain("noRetryGroup", log);
		Assert.Contains("airplaneOffer \"Jet\"", log);
		Assert.Contains("offerBuyButton \"400 coins\"", log);
		// A retry priced at 5000 keeps the fail screen up, and the balance stays at 1000.
		Assert.Contains("MissionFail", Run("click retryButton", "show"));
		Assert.Equal(1000, App.User.SoftCurrency);
		Assert.DoesNotContain("MissionFail", Run("click restartButton", "show"));

		Assert.Contains("noRetryGroup", Run("fail 100 0 Ice", "show"));
		Assert.Contains("Level 'ModeSelect'", Run("key Escape", "wait 0.1"));

		Fly("0 0", "fail 100 1 Ice");
		Assert.DoesNotContain("MissionFail", Run("click retryButton", "show"));
		// An affordable retry at 100 takes 1000 down to 900 and closes the screen.
		Assert.Equal(900, App.User.SoftCurrency);
		Run("fail 100 1 Ice", "click offerBuyButton");
		Assert.Equal("a2", App.User.SelectedAirplane.UniqueId);
		Assert.DoesNotContain("MissionFail", Run("show"));
	}

	[Fact]
	public void HidingTheFailScreenDropsTheOffer()
	{
		Fly("0 0", "fail 100 1 Ice");
		var offer = Object.FindObjectOfType<AirplaneOffer>();
		Object.FindObjectOfType<MissionFailScreen>().Hide();
		// EventBought is private, so the test reads it through reflection to check that Hide
		// leaves it null.
		Assert.Null(typeof(AirplaneOffer).GetField("EventBought", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(offer));
	}

	[Fact]
	public void ProgressIsKeptAcrossARestart()
	{
		Fly("0 0", "complete 1 1 1 300 0 150");
		// Coins, XP and completion must survive quitting the host.
		Host.Quit();
		Assert.Equal(1300, App.User.SoftCurrency);
		Assert.Equal(150, App.User.XP);
		Assert.True(App.User.Regions[0][0].Completed);
	}

	[Fact]
	public void RegionsAndXPRules()
	{
		var user = App.User;
		var regions = user.Regions;
		Assert.Same(regions[0], regions.Selected);
		Assert.Equal("12885b86", regions.SelectedLevel.UniqueId);
		regions[0][0].Completed = true;
		Assert.Equal("m02", regions.SelectedLevel.UniqueId);
		regions[0].ForEach(mission => mission.Completed = true);
		// Once region 0 is fully complete, Top becomes region 1 and region 0 keeps its fifth
		// mission selected.
		Assert.Equal(1, regions.Top.Number);
		Assert.Same(regions[0][4], regions[0].SelectedLevel);
		regions[1].ForEach(mission => mission.Completed = true);
		Assert.Same(regions[2], regions.Top);

		Assert.Equal(1, user.LevelFromXP(99));
		Assert.Equal(2, user.LevelFromXP(100));
		Assert.Equal("RankCaptain", user.RankForXP(599));
		// 200 XP is halfway through level 2, from 100 to 300; beyond 600 XP, progress is capped at
		// 1.
		Assert.Equal(0.5f, user.ProgressForXP(200));
		Assert.Equal(1f, user.ProgressForXP(900));
	}
}
