// The start's levels: each builder makes the objects that the screens' serialized fields name and
// wires them, as the level's scene would in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.UI.Screens;
using UnityEngine;

public static class Levels
{
	public static void Hangar()
	{
		var root = Make<UIRoot>("UIRoot").gameObject;
		var topBar = Make<TopBarController>("TopBar", root);
		// Both top-bar buttons are children of the bar and call its methods on click.
		Button("backButton", topBar.gameObject, topBar.BackPressed, "Back");
		Button("coinsButton", topBar.gameObject, topBar.MoreCoinsPressed, "More coins");
		// MusicContainer plays through an AudioSource on its own object, so one is added here.
		Make<MusicContainer>("Music").gameObject.AddComponent<AudioSource>();
		var screens = Make<ScreenController>("Screens", root).gameObject;

		// The hangar is the only screen that starts active.
		var hangar = Make<AirplaneSelectUIController>("Hangar", screens);
		var h = hangar.gameObject;
		// A parentless, inactive template, passed below as _listItem.
		var listItem = Labelled<AirplaneButton>("listItem", null, false).gameObject;
		listItem.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
		var list = Make<UIScrollView>("list", h);
		list.width = 6;
		list.horizontalScrollBar = Make<UIProgressBar>("scrollBar", h);
		var info = Make("infoWindow", h);
		// Pairs of private field name and object for the hangar controller; the equip button calls
		// its EquipAirplane.
		Wire(hangar, "_hangarCamera", Make<HangarCamera>("HangarCamera"), "_spawnPoint", Make("SpawnPoint").transform,
			"_buyButton", Labelled<BuyButton>("buyButton", h), "_equipButton", Button("equipButton", h, hangar.EquipAirplane, "Equip"),
			"_equippedButton", Label("equippedButton", h, "Equipped"), "_lotteryPrizeButton", Label("lotteryPrizeButton", h, "Lottery prize"),
			"_specificMissionsButton", Label("specificMissionsButton", h, "Specific missions"), "_infoWindow", info,
			"_maxSpeedBar", Make<UIProgressBar>("maxSpeedBar", info), "_handlingBar", Make<UIProgressBar>("handlingBar", info),
			"_weightBar", Make<UIProgressBar>("weightBar", info), "_seatsLabel", Make<UILabel>("seatsLabel", info),
			"_listItem", listItem, "_listAnchor", list, "_requiredLabel", Label("requiredLabel", h, "Required airplanes"),
			"_buyParticle", Make<ParticleSystem>("buyParticle", h), "_airplaneDownloadStatus", Labelled<AirplaneDownloadStatus>("downloadStatus", h));

		// The store, info and coins popups are built hidden.
		var store = Make<StoreBoxScreen>("StoreBox", screens, false);
		Wire(store, "_coinsPage", Label("coinsPage", store.gameObject, "Coin packs", false));
		// The pack button buys the first plane pack through the store screen.
		Button("packButton", store.gameObject, store.BuyPlanePack, "Cargo pack");
		var popup = Make<InfoPopupScreen>("InfoPopup", screens, false);
		Wire(popup, "_title", Make<UILabel>("title", popup.gameObject), "_text", Make<UILabel>("text", popup.gameObject),
			"_button", Button("gotItButton", popup.gameObject, popup.ButtonPressed, "").GetComponent<UILabel>());
		Button("cancelButton", popup.gameObject, popup.CancelPressed, "Cancel");
		var coins = Make<CoinsPopUp>("CoinsPopUp", screens, false);
		// Both popups name their button cancelButton, so click takes an index to tell them apart
		// when both are active.
		Button("cancelButton", coins.gameObject, coins.Cancel, "No thanks");
	}

	public static void Mission()
	{
		var root = Make<UIRoot>("UIRoot").gameObject;
		// Both mission screens start hidden; LevelController shows one when the flight ends.
		var complete = Make<MissionCompleteScreen>("MissionComplete", root, false);
		var c = complete.gameObject;
		c.AddComponent<AudioSource>();
		var videoReward = Make("videoReward", c);
		// The level-up popup starts hidden; LevelUpPopup.Show activates it, and Close hides it and
		// raises its event.
		var levelUp = Labelled<LevelUpPopup>("levelUpPopup", c, false);
		Button("closeButton", levelUp.gameObject, levelUp.Close, "OK");
		var xpBackground = Make<UIWidget>("xpBackgroundBar", c);
		xpBackground.localSize = new Vector2(300, 20);
		var xpLabels = new List<XpGainedLabel>();
		// Three hidden +xp labels, all named xpGainedLabel, passed as one list.
		for (var i = 0; i < 3; i++)
		{
			xpLabels.Add(Labelled<XpGainedLabel>("xpGainedLabel", c, false));
		}
		Wire(complete, "_reward", Labelled<AnimatedNumericalText>("reward", c), "_star1", Star("star1", c), "_star2", Star("star2", c),
			"_star3", Star("star3", c), "_videoReward", videoReward, "_videoRewardLabel", Labelled<AnimatedNumericalText>("videoRewardLabel", videoReward),
			"_smallBadge", Make<UITexture>("smallBadge", c), "_badgeHighlight", Make("badgeHighlight", c, false),
			"_rankLabel", Make<UILabel>("rankLabel", c), "_xpBar", Make<UIProgressBar>("xpBar", c), "_blockingPanel", Make("blockingPanel", c),
			"_levelUpPopup", levelUp, "_continueButton", Button("continueButton", c, complete.Continue, "Continue"),
			"_xpBackgroundBar", xpBackground.gameObject, "_xpGainedLabels", xpLabels, "_victorySound", new AudioClip());

		var fail = Make<MissionFailScreen>("MissionFail", root, false);
		var f = fail.gameObject;
		var retryGroup = Make("retryGroup", f);
		// The offer gets its own BuyButton child, and the fail screen receives the offer as
		// _offerScreen.
		var offer = Labelled<AirplaneOffer>("airplaneOffer", f);
		Wire(offer, "_buyButton", Labelled<BuyButton>("offerBuyButton", offer.gameObject));
		Wire(fail, "_retryPriceLabel", Make<UILabel>("retryPrice", retryGroup), "_causeLabel", Make<UILabel>("cause", f),
			"_retryButton", Button("retryButton", retryGroup, fail.RetryMission, "Retry").GetComponent<UIButton>(),
			"_offerScreen", offer, "_retryGroup", retryGroup, "_noRetryGroup", Label("noRetryGroup", f, "No retry"));
		Button("restartButton", f, fail.RestartMission, "Restart");
		Button("continueButton", f, fail.Continue, "Continue");
		// Wired last, once both screens it listens to exist.
		Wire(Make<LevelController>("LevelController"), "_missionCompleteScreen", complete, "_missionFailScreen", fail);
	}

	/// <summary>
	/// Makes a named object, optionally under a parent; passing false for active builds it hidden.
	/// </summary>
	private static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var o = new GameObject(name);
		if (parent != null)
		{
			o.transform.parent = parent.transform;
		}
		o.SetActive(active);
		return o;
	}

	private static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	/// <summary>A T with a UILabel beside it.</summary>
	private static T Labelled<T>(string name, GameObject parent, bool active = true) where T : Component, new()
	{
		// Used for components that write their text to a UILabel on the same object, as
		// AirplaneButton's Refresh does.
		var t = Make<T>(name, parent, active);
		t.gameObject.AddComponent<UILabel>();
		return t;
	}

	private static GameObject Label(string name, GameObject parent, string text, bool active = true)
	{
		var label = Make<UILabel>(name, parent, active);
		label.text = text;
		return label.gameObject;
	}

	private static GameObject Button(string name, GameObject parent, Action click, string text)
	{
		var button = Label(name, parent, text);
		// The click action is registered on the UIButton; the label text is the button's caption.
		button.AddComponent<UIButton>().onClick.Add(click);
		return button;
	}

	private static UIWidget Star(string name, GameObject parent)
	{
		// Stars start hidden, each with its own AudioSource.
		var star = Make<UIWidget>(name, parent, false);
		star.gameObject.AddComponent<AudioSource>();
		return star;
	}

	/// <summary>Sets serialized fields, given as pairs of name and value.</summary>
	private static void Wire(object target, params object[] fields)
	{
		// Pairs are read two at a time: an even index holds the field name, and the next holds its
		// value.
		for (var i = 0; i < fields.Length; i += 2)
		{
			// Only non-public instance fields are looked up, by exact name; a misspelt name gives
			// null, and SetValue then throws.
			target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
		}
	}
}
