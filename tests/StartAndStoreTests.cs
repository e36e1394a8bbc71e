/*
 * Checks the start screen, the native bridge and the store menus by loading the example's scenes
 * and driving them through the engine loop. The Activity property exposes the native activity
 * whose fields (market, platform, pay result, version, music status) steer what the game sees, and
 * OpenStore loads level 0 and opens a store menu that fills in over the following frames. Results
 * are read from scene objects, PlayerPrefs, the Wallet and lines the game writes to the captured
 * Log, such as pay and quit messages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartAndStoreTests : EngineTest
{
	private static UnityPlayerNativeActivity Activity { get { return UnityPlayerNativeActivity.currentActivity; } }

	/// <summary>
	/// Right after LoadMenuAsyncStatic exactly one item exists, since items are built one per
	/// frame; two seconds of steps finish the list, which is returned with inactive items included.
	/// focus, when given, is the item the store scrolls to.
	/// </summary>
	private static StoreMenuItem[] OpenStore(string menu, StoreItem focus = null)
	{
		Application.LoadLevel(0);
		EngineLoop.Step(0.1f);
		StoreMenu.LoadMenuAsyncStatic(UIMenuManager.GetInstance().GetMenu(menu), UIMenuManager.StackOptions.Push, UIMenuManager.TransitionOptions.TransitionBoth, focus);
		Assert.Single(Find<StoreMenu>(menu).scroller.GetComponentsInChildren<StoreMenuItem>(true));
		EngineLoop.Run(2.0f);
		return Find<StoreMenu>(menu).scroller.GetComponentsInChildren<StoreMenuItem>(true);
	}

	[Fact]
	public void StartScreenButtonsFollowMarketAndFirstTransitionLoadsBriefing()
	{
		StartScreen screen = null;
		// Each tuple is market, platform id and whether the about and more-games buttons should
		// show; of the three, only the first shows them.
		foreach (var (market, platform, shown) in new[] { (nativeJNI.MARKET_TELECOM, 1, true), (nativeJNI.MARKET_CM, 2, false), (nativeJNI.MARKET_UMENG, 0, false) })
		{
			Activity.operation = market;
			Activity.platformID = platform;
			Application.LoadLevel(0);
			EngineLoop.Step(0.1f);
			screen = Find<StartScreen>("StartScreen");
			Assert.Equal(shown, screen.aboutButton.activeSelf);
			Assert.Equal(shown, screen.moreGameBtn.activeSelf);
		}
		screen.moreGame();
		Assert.Contains("Activity: more games page", Log);

		// The first transition from the start screen loads level 3 and removes the start screen;
		// after reloading level 0 the same call stays in level 0 and only shows MainMenu.
		screen.TransitionToMenu(UIMenuManager.GetInstance().GetMenu("MainMenu"), UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Null(GameObject.Find("StartScreen"));

		Application.LoadLevel(0);
		EngineLoop.Step(0.1f);
		Find<StartScreen>("StartScreen").TransitionToMenu(UIMenuManager.GetInstance().GetMenu("MainMenu"), UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("StartScreen"));
	}

	[Fact]
	public void NativeJniBridgesPaySettingsAndQuit()
	{
		Application.LoadLevel(0);
		nativeJNI jni = nativeJNI.GetInstance();
		Activity.payResultCode = 1;
		int paid = -1, paidEx = -1, bonus = -1;
		// Pay callbacks do not run inside the call: the code is still -1 afterwards and arrives
		// after one engine step; payex also hands back its extra argument, here 300.
		jni.pay(3, code => paid = code);
		Assert.Equal(-1, paid);
		EngineLoop.Step(0.1f);
		Assert.Equal(1, paid);
		jni.payex(4, (code, extra) => { paidEx = code; bonus = extra; }, 300);
		EngineLoop.Step(0.1f);
		Assert.Equal((1, 300), (paidEx, bonus));

		Activity.version = "2.1";
		Activity.umengAppKey = "key";
		Activity.umengChannelID = "chan";
		// musicStatus 1 reads as not muted and 0 as muted.
		Activity.musicStatus = 1;
		Assert.Equal(("2.1", "key", "chan", false), (jni.GetVersion(), jni.GetUmengAppKey(), jni.GetUmengChannelId(), jni.isMuteSound()));
		Activity.musicStatus = 0;
		Assert.True(jni.isMuteSound());

		// On platforms 2 and 3 QuitGame defers Application.Quit to the next step; on platform 1 it
		// quits at once, making three quits in total.
		foreach (int platform in new[] { 2, 3 })
		{
			Activity.platformID = platform;
			int before = Quits();
			jni.QuitGame();
			Assert.Equal(before, Quits());
			EngineLoop.Step(0.1f);
			Assert.Equal(before + 1, Quits());
		}
		Activity.platformID = 1;
		jni.QuitGame();
		Assert.Equal(3, Quits());
	}

	private int Quits()
	{
		// Counts Application.Quit lines in the captured log, so each quit adds one whatever else
		// is logged.
		return Log.Split('\n').Count(l => l.Trim() == "Application.Quit");
	}

	[Fact]
	public void StoreBuildsOneItemPerFrameSpacedFocusedAndFreed()
	{
		PlayerPrefs.SetInt("Coins", 2500);
		// Items are laid out at startPosition + itemSpacing * index, and focusing the minigun
		// scrolls by five spacings: with spacing (0,-120,0) the item at index 5 sits 600 below the
		// start and the scroller moves to (0,600,0).
		StoreMenuItem[] items = OpenStore("StoreWeapons", Store.GetStoreItem("minigun"));
		StoreMenu store = Find<StoreMenu>("StoreWeapons");
		var ids = Store.GetStoreItems().Where(i => i.category != StoreItem.Category.Items).Select(i => i.storeItemID);
		Assert.Equal(ids, items.Select(i => i.StoreItem.storeItemID));
		for (int i = 0; i < items.Length; i++)
			Assert.Equal(store.startPosition + store.itemSpacing * i, items[i].positionNode.localPosition);
		Assert.Equal("r2500", store.coinsDisplay.text);
		Assert.Equal(-(store.itemSpacing * 5), store.scroller.transform.localPosition);
		Assert.True(Shown("StoreWeapons"));

		// Both data callbacks reread the coin balance into coinsDisplay, so 40 and then 50 show
		// straight away.
		PlayerPrefs.SetInt("Coins", 40);
		store.OnStoreDataLoaded();
		Assert.Equal("r40", store.coinsDisplay.text);
		PlayerPrefs.SetInt("Coins", 50);
		store.OnVendorStoreItemDataReceived();
		Assert.Equal("r50", store.coinsDisplay.text);

		// FreeMenu destroys the built items, so the saved references now test false under Unity's
		// destroyed-object check.
		store.FreeMenu();
		Assert.Empty(store.scroller.GetComponentsInChildren<StoreMenuItem>(true));
		Assert.All(items, i => Assert.False(i));

		UIMenu menu = UIMenuManager.GetInstance().GetMenu("StoreWeapons");
		// Two loads in a row still end with one copy of each item, so a repeated request does not
		// duplicate the list.
		StoreMenu.LoadMenuAsyncStatic(menu, UIMenuManager.StackOptions.Pop, UIMenuManager.TransitionOptions.TransitionBoth);
		StoreMenu.LoadMenuAsyncStatic(menu, UIMenuManager.StackOptions.Pop, UIMenuManager.TransitionOptions.TransitionBoth);
		EngineLoop.Run(2.0f);
		Assert.Equal(items.Length, store.scroller.GetComponentsInChildren<StoreMenuItem>(true).Length);

		// The coins store lists every store item, while the weapons store leaves out the Items
		// category.
		Assert.Equal(Store.GetStoreItems().Length, OpenStore("StoreCoins").Length);
	}

	[Fact]
	public void StoreMenuItemShowsStateAndBuysOrEquipsThroughConfirm()
	{
		PlayerPrefs.SetInt("Coins", 2000);
		PlayerPrefs.SetInt("StoreItemOwned_medkit_pack", 2);
		var items = OpenStore("StoreCoins").ToDictionary(i => i.StoreItem.storeItemID);
		StoreMenuItem pistol = items["pistol"], uzi = items["uzi"], lmg = items["light_machine_gun"], medkit = items["medkit_pack"];
		Assert.Equal(("已装备", true, UIElement.UIElementState.Disabled), (pistol.costText.text, pistol.purchasedIcon.enabled, pistol.uiElement.State));
		Assert.Equal("在2军衔等级才能解锁,加油!", lmg.description.text.Replace("\n", ""));
		Assert.Equal((lmg.cantAffordMaterial, UIElement.UIElementState.Disabled), (lmg.heading.renderer.sharedMaterial, lmg.uiElement.State));
		Assert.Same(uzi.promotOff9, Badge(items["coins_3"]));
		Assert.Same(uzi.promotOff8, Badge(items["coins_4"]));
		Assert.Same(uzi.promotOff8, Badge(items["coins_5"]));
		Assert.False(items["coins_1"].promotOff.activeSelf);
		Assert.False(uzi.promotOff.activeSelf);
		Assert.Equal(("5 X 急救包", "2", true), (medkit.heading.text, medkit.quantityDisplay.text, medkit.quantityDisplay.renderer.enabled));

		// Buying takes two presses: the first shows the confirm and buys nothing, the second
		// spends 1500 of 2000 coins and marks the uzi owned, and a third equips it, turning the
		// pistol back to an equip label in the Normal state.
		uzi.Pressed();
		Assert.True(uzi.confirmOnOff.OnScreen());
		Assert.True(uzi.confirmRenderers[0].enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("StoreItemOwned_uzi"));
		uzi.Pressed();
		Assert.Equal((500, 1, true), (Wallet.GetCoins(), PlayerPrefs.GetInt("StoreItemOwned_uzi"), uzi.purchasedIcon.enabled));
		Assert.Equal(("装备", UIElement.UIElementState.Normal), (uzi.costText.text, uzi.uiElement.State));
		uzi.Pressed();
		Assert.Equal(("uzi", "已装备", "装备"), (PlayerPrefs.GetString("EquippedWeapon"), uzi.costText.text, pistol.costText.text));
		Assert.Equal(UIElement.UIElementState.Normal, pistol.uiElement.State);

		// Pressing another item closes the first item's confirm. The coins pack goes through
		// nativeJNI pay, whose callback comes one step later; the wallet stays at 500 here.
		StoreMenuItem coins = items["coins_1"];
		medkit.Pressed();
		coins.Pressed();
		Assert.False(medkit.confirmOnOff.OnScreen());
		Assert.True(coins.confirmOnOff.OnScreen());
		coins.Pressed();
		Assert.Contains("nativeJNI:pay->start:1", Log);
		EngineLoop.Step(0.1f);
		Assert.Contains("nativeJNI:payCallback", Log);
		Assert.Equal(500, Wallet.GetCoins());

		medkit.Pressed();
		// A touch closes an open confirm only after a delay: still open at 0.2 seconds, closed by
		// 0.3.
		Input.touches = new Touch[1];
		EngineLoop.Run(0.2f);
		Assert.True(medkit.confirmOnOff.OnScreen());
		EngineLoop.Step(0.1f);
		Assert.False(medkit.confirmOnOff.OnScreen());
	}

	[Fact]
	public void StoreItemRankFromZeroShortWalletPaidBillingAndOwnedUpgrade()
	{
		// With Rank 1 the light machine gun is unlocked with its plain description and r3000
		// price, while quadzooka still shows its locked text.
		PlayerPrefs.SetInt("Rank", 1);
		PlayerPrefs.SetInt("Coins", 3000);
		var items = OpenStore("StoreCoins").ToDictionary(i => i.StoreItem.storeItemID);
		StoreMenuItem lmg = items["light_machine_gun"], armor = items["armor_upgrade"], coins = items["coins_2"];
		Assert.Equal((lmg.StoreItem.description, "r3000", UIElement.UIElementState.Normal), (lmg.description.text.Replace("\n", ""), lmg.costText.text, lmg.uiElement.State));
		Assert.Equal("在3军衔等级才能解锁,加油!", items["quadzooka"].description.text.Replace("\n", ""));

		// At 3000 coins two presses leave wallet and ownership untouched; at 4500 a third press,
		// confirm still open, buys it for 4000, leaving 500, and the entry turns Disabled with an
		// empty cost.
		armor.Pressed();
		armor.Pressed();
		Assert.Equal((3000, 0), (Wallet.GetCoins(), PlayerPrefs.GetInt("StoreItemOwned_armor_upgrade")));
		PlayerPrefs.SetInt("Coins", 4500);
		armor.Pressed();
		Assert.Equal((500, true, UIElement.UIElementState.Disabled, ""), (Wallet.GetCoins(), armor.purchasedIcon.enabled, armor.uiElement.State, armor.costText.text));

		// With payResultCode 1 the coins_2 purchase pays out only after one step: 500 becomes 5500
		// and the store's display follows.
		Activity.payResultCode = 1;
		coins.Pressed();
		coins.Pressed();
		Assert.Equal(500, Wallet.GetCoins());
		EngineLoop.Step(0.1f);
		Assert.Equal(5500, Wallet.GetCoins());
		Assert.Equal("r5500", Find<StoreMenu>("StoreCoins").coinsDisplay.text);
	}

	/// <summary>
	/// Fails the test unless the promotion badge is visible, then returns its texture so callers
	/// can compare which badge was picked.
	/// </summary>
	private static Texture Badge(StoreMenuItem item)
	{
		Assert.True(item.promotOff.activeSelf);
		return item.promotOffIcon.material.mainTexture;
	}

	[Fact]
	public void BuildParametersAwakeCopiesSettingsToStatics()
	{
		// staticsSet is cleared and the scene builder replaced so level 1 holds only a
		// BuildParameters set to Android and Debug; loading it copies those to the statics, with
		// content and quality coming out as Freemium and Mobile.
		BuildParameters.staticsSet = false;
		EngineLoop.SceneBuilder = level =>
		{
			BuildParameters p = Scenes.Add<BuildParameters>(Scenes.Make("Build"));
			p.platformSetting = Platform.Android;
			p.debugConfigSetting = DebugConfig.Debug;
		};
		Application.LoadLevel(1);
		Assert.Equal((Platform.Android, DebugConfig.Debug, Content.Freemium, Quality.Mobile, true), (BuildParameters.platform, BuildParameters.debugConfig, BuildParameters.content, BuildParameters.quality, BuildParameters.staticsSet));
		// EngineTest's constructor does not reset these statics, so they are set to iOS and
		// Release here; without this, tests run later would see Android and Debug.
		BuildParameters.platform = Platform.iOS;
		BuildParameters.debugConfig = DebugConfig.Release;
	}
}
