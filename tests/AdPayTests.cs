/*
 * Drives Adunion4Unity and its two callback objects against the stub SDKs, which log each request,
 * report every video as watched and every charge as unpaid. Most assertions search the console
 * text returned by Log or Run, so a change in the stubs' log wording breaks them. Answers that a
 * real SDK would send back are posted as UnitySendMessage calls and arrive on a later frame, which
 * is why a "wait" follows most requests. Other answers are fed straight into handleResult.
 */
using System.Linq;
using com.sdkUnity;
using com.unity3d.player;
using pay.unity;
using UnityEngine;
using Xunit;

/// <summary>The ad and pay layer, through Adunion4Unity and its callback objects.</summary>
public class AdPayTests : Play
{
	private readonly Adunion4Unity ads = Adunion4Unity.Instance;

	[Fact]
	public void FirstUseStartsBothSdksWithTheirCallbackObjects()
	{
		Assert.Same(UnityPlayer.currentActivity, UnityApiAbuse.activity);
		Assert.Same(UnityPlayer.currentActivity, UnityPayAbuse.activity);
		Assert.Same(AdVedioCallBack.Instance, GameObject.Find(UnityApiAbuse.handleName).GetComponent<AdVedioCallBack>());
		Assert.Same(AdPayCallback.Instance, GameObject.Find(UnityPayAbuse.handleName).GetComponent<AdPayCallback>());
	}

	[Fact]
	public void DelayedInterstitialsWaitByTypeUnlessCancelled()
	{
		// Each first wait stops just short of that type's delay and the further 0.2 s passes it.
		// For example, type "11" has not appeared after 4.9 s but has appeared by 5.1 s.
		foreach (var (type, delay) in new[] { ("11", "4.9"), ("12", "3.9"), ("14", "0.2") })
		{
			AdVedioCallBack.Instance.ShowDelayFullScreen(type);
			Assert.DoesNotContain("interstitial " + type, Run("wait " + delay));
			Assert.Contains("interstitial " + type, Run("wait 0.2"));
		}
		// A delayed "13" that is cancelled before its time must show nothing even a full second
		// later.
		AdVedioCallBack.Instance.ShowDelayFullScreen("13");
		AdVedioCallBack.Instance.CancelPauseAd();
		Assert.DoesNotContain("interstitial", Run("wait 1"));
	}

	[Fact]
	public void AWatchedVideoRunsItsCallbackOnceAndAnyOtherAnswerDropsIt()
	{
		int watched = 0;
		bool? rewarded = null;
		// The stub's showVideo posts "1" back through UnitySendMessage, which is delivered on the
		// next frame. A callback set right after the show is therefore still in place when the
		// wait delivers it.
		Assert.Contains("video 20 watched", Log(() => ads.ShowVideoAd("20")));
		AdVedioCallBack.Instance.SetCallback_T(() => watched++);
		Run("wait 0.1");
		ads.ShowVideoAd("21");
		AdVedioCallBack.Instance.SetCallback(b => rewarded = b);
		Run("wait 0.1");
		// Both posted answers have already run their callbacks, so watched is 1 and rewarded is
		// true. This extra "1" must not run the first callback again.
		AdVedioCallBack.Instance.handleResult("1");
		Assert.Equal(1, watched);
		Assert.True(rewarded);
		AdVedioCallBack.Instance.SetCallback_T(() => watched++);
		// "0" drops the pending callback, so the "1" after it finds nothing to run and watched
		// stays 1.
		AdVedioCallBack.Instance.handleResult("0");
		AdVedioCallBack.Instance.handleResult("1");
		Assert.Equal(1, watched);
	}

	[Fact]
	public void ToastsDialogsBannersAndMoreGames()
	{
		var log = Log(() =>
		{
			ads.Toast("Hello");
			ads.ExitGame();
			ads.ShowVideoRewardDlg(10, 3);
			ads.ShowBanner("top");
			ads.CloseBanner();
			ads.MoreGame();
		});
		Assert.Contains("toast: Hello", log);
		Assert.Contains("exit dialog: Are you sure exit game?", log);
		Assert.Contains("toast: Congratulations! Get a double rewards, Gold: 20, Cash: 6", log);
		Assert.Contains("ShowBanner: top", log);
		Assert.Contains("CloseBanner", log);
		Assert.Contains("MoreGame", log);
	}

	[Fact]
	public void PaymentsAreUnpaidUntilPaidAndAPaidOneTurnsAdsOff()
	{
		Iap.Transaction paid = null;
		var transaction = new Iap.Transaction { Id = "airplane03" };
		AdPayCallback.Instance.SetCallback(t => paid = t);
		var log = Log(() =>
		{
			// The three forms of Pay all reach doCharge, with pay ids 5, 2 and 7. The transaction
			// with Id "airplane03" is charged as 2.
			ads.Pay(ads.products[5]);
			ads.Pay(transaction);
			ads.Pay(7);
		}) + Run("wait 0.1");
		Assert.Contains("charge 5: not paid", log);
		Assert.Contains("charge 2: not paid", log);
		Assert.Contains("charge 7: not paid", log);
		Assert.Null(paid);
		Assert.Contains("interstitial 14", Log(() => ads.ShowFullScreenAd("14")));

		// The paid answer is "status,pay id,product id". Once a paid answer arrives, interstitials
		// and banners stop appearing.
		AdPayCallback.Instance.handleResult("1,2," + transaction.ProductId);
		Assert.Same(transaction, paid);
		Assert.DoesNotContain("interstitial", Log(() => ads.ShowFullScreenAd("14")));
		Assert.DoesNotContain("ShowBanner", Log(() => ads.ShowBanner("top")));
	}

	[Fact]
	public void PricesComeFromTheProductList()
	{
		var bonusJet = App.User.Inventory.GetItemsData<AirplaneData>().First(p => p.UniqueId == "a4b9144d");
		Assert.Equal("US$7.49", ads.getPrice(ads.products[2]));
		Assert.Equal("US$4.99", ads.SetProductsPrice(ads.products[0]));
		Assert.Equal("US$5.99", ads.SetProductsPrice(bonusJet));
		Assert.Equal("Can't Buy!", ads.SetProductsPrice("airplane01"));
	}

	[Fact]
	public void TheVideoIconTakesOnlyATouchBeginningInsideIt()
	{
		// The rectangle spans x 60 to 318 and y 94 to 214. (100,100) falls inside it; (330,100)
		// lies past its right edge.
		ads.ShowVideoIcon("randomReward_0", "23", 60, 94, 259, 121, false);
		Host.Touch(100, 100);
		Assert.True(ads.CheckInVideoIconArea());
		Host.Touch(330, 100);
		Assert.False(ads.CheckInVideoIconArea());
		// The argument-less form places an icon that covers (50,50).
		ads.ShowVideoIcon();
		Host.Touch(50, 50);
		Assert.True(ads.CheckInVideoIconArea());
		ads.HiddenVideoIcon();
		Assert.False(ads.CheckInVideoIconArea());
	}

	[Fact]
	public void WatchedVideosAreCountedAcrossARestart()
	{
		Assert.Equal(0, AdVedioCallBack.WatchAdNum);
		AdVedioCallBack.WatchAdNum = 2;
		// Quit writes the prefs and forgets them, so the count read afterwards comes back from the
		// saved file.
		Host.Quit();
		Assert.Equal(2, AdVedioCallBack.WatchAdNum);
	}
}
