/*
 * Drives the example's scenes through the engine loop and checks level behaviour: the chopper
 * drop-off handing control to the player, the weapon try and recommend dialogs, HUD shakes and tip
 * timing, the demo purchase screen, the mission-failed texts and pausing. Each test loads a level
 * with Application.LoadLevel, advances simulated time with EngineLoop.Step or EngineLoop.Run, then
 * reads scene objects, menu visibility, PlayerPrefs, the Wallet and the captured Log. LoadInstant
 * and ShowDemoAfterUziTrial build shared starting points on top of the fresh state EngineTest sets
 * up.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
	/// <summary>
	/// Attached to the player so a test can see which respawn messages arrive and in what order;
	/// each handler appends its own name, so got holds one entry per call.
	/// </summary>
	class RespawnRecorder : MonoBehaviour
	{
		public List<string> got = new List<string>();
		void OnRespawn(bool instant) { got.Add("OnRespawn"); }
		void OnRespawnLate(bool instant) { got.Add("OnRespawnLate"); }
	}

	/// <summary>
	/// Searches only under the named menu's transform, so the same child name can be checked on
	/// different menus without clashing with other scene objects.
	/// </summary>
	static GameObject Child(string menu, string name)
	{
		return UIMenuManager.GetInstance().GetMenu(menu).transform.FindChildRecursive(name).gameObject;
	}

	/// <summary>
	/// instantDropOff is set after the load but before the first step, so the chopper ride is
	/// skipped from the very first frame; one 0.1 second step then leaves the level ready for the
	/// checks that follow.
	/// </summary>
	static void LoadInstant(int level)
	{
		Application.LoadLevel(level);
		Find<ChopperDropOff>("Chopper").instantDropOff = true;
		EngineLoop.Step(0.1f);
	}

	[Fact]
	public void ChopperRideHandsControlToHeroThenFliesAwayAndCountsPlay()
	{
		PlayerPrefs.SetInt("Coins", 500);
		Application.LoadLevel(4);
		GameObject chopper = GameObject.Find("Chopper");
		Transform model = GameObject.Find("HeroModel").transform, cam = GameObject.Find("CameraContainer").transform;
		PlayerMovement hero = Find<PlayerMovement>("Player");
		EngineLoop.Step(0.1f);
		Assert.Equal("HeroAttatchPoint", model.parent.name);
		Assert.Equal("CameraAttachNode", cam.parent.name);
		Assert.Equal(LanguageConstants.LEVEL_1, InfoMessage.GetInstance().GetComponent<TextMesh>().text);
		Assert.True(Shown("HUDPauseOnly"));
		Assert.False(hero.enabled || Find<PlayerShooting>("Player").enabled);

		// Timeline in simulated seconds: at 0.1 the ride is on; by 2.3 the hero and camera are
		// back under the player at zero local offset and running; by 2.8 the chopper flies away
		// and the full HUD shows; by 5.0 the chopper is inactive and the playcount has gone from 0
		// to 1.
		EngineLoop.Run(2.2f);
		Assert.Equal("Player", model.parent.name);
		Assert.Equal("CameraParent", cam.parent.name);
		Assert.Equal(Vector3.zero, model.localPosition);
		Assert.Equal(Vector3.zero, cam.localPosition);
		Assert.True(hero.enabled && Find<PlayerShooting>("Player").enabled);
		Assert.Equal(PlayerMovement.MovementState.Run, hero.State);
		Assert.False(Shown("HUD"));

		EngineLoop.Run(0.5f);
		Assert.True(chopper.animation["ChopperFlyAway"].enabled);
		Assert.Contains("Achievement completed: drop_off", Log);
		Assert.True(Shown("HUD"));
		Assert.True(chopper.activeSelf);
		// Playcount is still 0 here, so it is counted only once the chopper has finished flying
		// away, not when the hero takes over.
		Assert.Equal(0, PersistantLevelDataManager.GetInstance().GetLevelPlaycount(4));

		EngineLoop.Run(2.2f);
		Assert.Equal("商店里有1件物品可以购买了!", InfoMessage.GetInstance().GetComponent<TextMesh>().text);
		Assert.False(chopper.activeSelf);
		Assert.Equal(1, PersistantLevelDataManager.GetInstance().GetLevelPlaycount(4));
	}

	[Fact]
	public void TryDialogOnFirstPlayOfMission3EquipsUziAsTrialAndResumes()
	{
		Application.LoadLevel(6);
		// Five seconds covers the drop-off so the dialog is up; a time scale of 0 shows the game
		// is paused behind it.
		EngineLoop.Run(5.0f);
		WeaponTryRecHandler dialog = UIMenuManager.GetInstance().GetMenu("weaponTryNewDlg").GetComponent<WeaponTryRecHandler>();
		StoreItem uzi = Store.GetStoreItem("uzi"), pistol = Store.GetStoreItem("pistol");
		Assert.True(Shown("weaponTryNewDlg"));
		Assert.Equal(uzi.displayTitle, dialog.title.text);
		Assert.True(dialog.tryButton.activeSelf);
		Assert.False(dialog.recommendButton.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Child("HUD", "Supply0").activeSelf || Child("HUD", "PauseButton").activeSelf || Child("HUD", "WeaponButton").activeSelf);

		// Try equips the uzi but keeps the pistol in HudHandling.curWeapon so it can be
		// re-equipped when the trial ends, as the demo-screen tests check; iDemo becomes 1 and
		// time scale returns to 1.
		dialog.Try();
		Assert.True(uzi.equipment.IsEquipped());
		Assert.Same(pistol.equipment, HudHandling.curWeapon);
		Assert.True(HudHandling.bIsTrying);
		Assert.Equal(1, HudHandling.iDemo);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("HUD"));
		Assert.False(Shown("weaponTryNewDlg"));
		Assert.True(Child("HUD", "Supply3").activeSelf && Child("HUD", "PauseButton").activeSelf && Child("HUD", "WeaponButton").activeSelf);
	}

	[Fact]
	public void NoTryDialogWhenUziOwnedOrOnReplay()
	{
		// With the uzi owned no dialog appears; the second load clears ownership but is the
		// level's second play, as playcount 2 shows, so again the HUD is shown and the game keeps
		// running.
		PlayerPrefs.SetInt("StoreItemOwned_uzi", 1);
		Application.LoadLevel(6);
		EngineLoop.Run(5.0f);
		Assert.True(Shown("HUD"));
		Assert.Equal(1f, Time.timeScale);

		PlayerPrefs.SetInt("StoreItemOwned_uzi", 0);
		Application.LoadLevel(6);
		EngineLoop.Run(5.0f);
		Assert.Equal(2, PersistantLevelDataManager.GetInstance().GetLevelPlaycount(6));
		Assert.True(Shown("HUD"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RecommendDialogOnMission10OpensStoreOnUnownedWeaponOrCancelResumes()
	{
		PlayerPrefs.SetInt("StoreItemOwned_minigun", 1);
		Application.LoadLevel(13);
		EngineLoop.Run(5.0f);
		WeaponTryRecHandler dialog = UIMenuManager.GetInstance().GetMenu("weaponTryNewDlg").GetComponent<WeaponTryRecHandler>();
		Assert.True(Shown("weaponTryNewDlg"));
		Assert.True(dialog.recommendButton.activeSelf);
		Assert.False(dialog.tryButton.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// The dialog exposes only a title, so the recommended item is found by matching
		// displayTitle against every store item.
		StoreItem recommended = System.Array.Find(Store.GetStoreItems(), i => i.displayTitle == dialog.title.text);
		Assert.Contains(recommended.storeItemID, new[] { "automatic_shotgun", "plasma_rifle", "quadzooka", "auto_launcher" });

		dialog.CancelRecommend();
		Assert.False(Shown("weaponTryNewDlg"));
		Assert.True(Shown("HUD"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Child("HUD", "Supply0").activeSelf);

		// Loading again rebuilds the dialog, so it is fetched anew. Recommend opens the weapons
		// store, and after two seconds the list is scrolled so the item's position node lands on
		// startPosition: with the node at (0,-500,0) and startPosition (0,100,0), the scroller
		// sits at (0,600,0).
		Application.LoadLevel(13);
		EngineLoop.Run(5.0f);
		dialog = UIMenuManager.GetInstance().GetMenu("weaponTryNewDlg").GetComponent<WeaponTryRecHandler>();
		Assert.True(Shown("weaponTryNewDlg"));
		recommended = System.Array.Find(Store.GetStoreItems(), i => i.displayTitle == dialog.title.text);
		dialog.Recommend();
		EngineLoop.Run(2.0f);
		Assert.True(Shown("StoreWeapons"));
		StoreMenu store = Find<StoreMenu>("StoreWeapons");
		StoreMenuItem item = System.Array.Find(store.scroller.GetComponentsInChildren<StoreMenuItem>(true), i => i.StoreItem == recommended);
		// A node at the origin would make the expected scroller position equal startPosition
		// alone, so this rules out a trivial match.
		Assert.NotEqual(Vector3.zero, item.positionNode.localPosition);
		Assert.Equal(-(item.positionNode.localPosition - store.startPosition), store.scroller.transform.localPosition);
	}

	[Fact]
	public void InstantDropOffHandsOverAtOnceAndShowsHud()
	{
		Application.LoadLevel(4);
		GameObject chopper = GameObject.Find("Chopper");
		chopper.GetComponent<ChopperDropOff>().instantDropOff = true;
		// The recorder is attached before the first step so it catches the respawn messages sent
		// during the instant hand-over, which must come as OnRespawn then OnRespawnLate.
		RespawnRecorder recorder = GameObject.Find("Player").AddComponent<RespawnRecorder>();
		GameObject skip = Child("HUDPauseOnly", "SkipButton");
		EngineLoop.Step(0.1f);
		Assert.False(chopper.activeSelf);
		Assert.True(Find<PlayerMovement>("Player").enabled && Find<PlayerShooting>("Player").enabled);
		Assert.Equal(new[] { "OnRespawn", "OnRespawnLate" }, recorder.got);
		Assert.True(Shown("HUD"));
		Assert.False(skip.activeSelf);
	}

	[Fact]
	public void InstantDropOffOnBriefingShowsPauseOnlyHudAndSkipOnlyWhenNextUnlocked()
	{
		LoadInstant(3);
		Assert.True(Shown("HUDPauseOnly"));
		Assert.False(Child("HUDPauseOnly", "SkipButton").activeSelf);

		// The skip button follows HighestLevelUnlocked: with the default it stays hidden, and at
		// 4, one above the loaded level 3, it is shown.
		PlayerPrefs.SetInt("HighestLevelUnlocked", 4);
		LoadInstant(3);
		Assert.True(Shown("HUDPauseOnly"));
		Assert.True(Child("HUDPauseOnly", "SkipButton").activeSelf);
	}

	[Fact]
	public void HudShakesSupplyButtonsInTurnForThreeSecondsAndShowsTipForTwelve()
	{
		LoadInstant(4);
		Animation[] shakes = new Animation[4];
		for (int i = 0; i < 4; i++)
		{
			shakes[i] = Child("HUD", "Supply" + i).animation;
			// A 100 second clip means a shake cannot end by running out of clip during the test,
			// so any stop seen comes from the HUD.
			shakes[i].clip.length = 100f;
		}
		System.Func<int> playing = () => System.Array.FindAll(shakes, a => a.isPlaying).Length;
		Assert.Equal(0, playing());
		// Counting from after the load: none shaking at 0, one at 2.1, still one at 4.8, none at
		// 5.3 and one again at 12.3 seconds.
		EngineLoop.Run(2.1f);
		Assert.Equal(1, playing());
		EngineLoop.Run(2.7f);
		Assert.Equal(1, playing());
		EngineLoop.Run(0.5f);
		Assert.Equal(0, playing());
		EngineLoop.Run(7.0f);
		Assert.Equal(1, playing());

		// With showTip on, the tip button is up within 0.2 seconds and still up at 11.7, but gone
		// by 12.3, while Supply2 is the button shaking at that point.
		HudHandling.showTip = true;
		EngineLoop.Run(0.2f);
		Assert.True(Child("HUD", "TipButton").activeSelf);
		Assert.True(shakes[2].isPlaying);
		EngineLoop.Run(11.5f);
		Assert.True(Child("HUD", "TipButton").activeSelf);
		EngineLoop.Run(0.6f);
		Assert.False(Child("HUD", "TipButton").activeSelf);
	}

	/// <summary>
	/// Rebuilds the state the try dialog leaves (pistol held in curWeapon, uzi equipped, trial flag
	/// set, iDemo 1), then pushes the Demo menu and steps once so it fills its texts.
	/// </summary>
	static DemoScreen ShowDemoAfterUziTrial()
	{
		LoadInstant(4);
		HudHandling.curWeapon = Store.GetStoreItem("pistol").equipment;
		Store.GetStoreItem("uzi").equipment.Equip(true);
		HudHandling.bIsTrying = true;
		HudHandling.iDemo = 1;
		UIMenuManager.GetInstance().TransitionToMenu("Demo", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
		EngineLoop.Step(0.1f);
		return Find<DemoScreen>("Demo");
	}

	[Fact]
	public void DemoScreenShowsUziOfferAndUnpaidBuyRestoresWeaponAndTallies()
	{
		DemoScreen demo = ShowDemoAfterUziTrial();
		StoreItem uzi = Store.GetStoreItem("uzi");
		Assert.Equal(uzi.displayTitle, demo.name.text);
		Assert.Equal(uzi.description, demo.desc.text);
		Assert.Equal("r1500", demo.price.text);
		Assert.Equal("2000", demo.bonusText.text);

		// Without payResultCode set to 1 as in the next test, the buy does not go through: the uzi
		// stays unowned and coins stay 0, yet the trial still ends, the pistol is re-equipped and
		// the score tally follows.
		demo.buyItem();
		EngineLoop.Step(0.1f);
		Assert.False(uzi.GetOwned());
		Assert.Equal(0, Wallet.GetCoins());
		Assert.True(Store.GetStoreItem("pistol").equipment.IsEquipped());
		Assert.False(HudHandling.bIsTrying);
		Assert.True(Shown("ScoreTally"));
	}

	[Fact]
	public void DemoScreenPaidBuyOwnsUziAndAddsBonus()
	{
		DemoScreen demo = ShowDemoAfterUziTrial();
		// A pay result of 1 counts as paid: the uzi becomes owned and the 2000 bonus shown on the
		// screen is added to the empty wallet.
		UnityPlayerNativeActivity.currentActivity.payResultCode = 1;
		demo.buyItem();
		EngineLoop.Step(0.1f);
		Assert.True(Store.GetStoreItem("uzi").GetOwned());
		Assert.Equal(2000, Wallet.GetCoins());
		Assert.True(Shown("ScoreTally"));
	}

	[Fact]
	public void MissionFailedShowsHostageTextsOnlyForKilledHostage()
	{
		// Each reason gets a fresh load; the tip shows in both cases, the two hostage texts only
		// for KilledHostage, and failedReason is back to Normal once the menu has shown.
		foreach (FailReasons reason in new[] { FailReasons.KilledHostage, FailReasons.Normal })
		{
			LoadInstant(4);
			UIMenuManager.failedReason = reason;
			UIMenuManager.GetInstance().TransitionToMenu("MissionFailed", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear);
			EngineLoop.Step(0.1f);
			bool hostage = reason == FailReasons.KilledHostage;
			Assert.True(Child("MissionFailed", "Tip").activeSelf);
			Assert.Equal(hostage, Child("MissionFailed", "KilledText").activeSelf);
			Assert.Equal(hostage, Child("MissionFailed", "FireText").activeSelf);
			Assert.Equal(FailReasons.Normal, UIMenuManager.failedReason);
		}
	}

	[Fact]
	public void PauseMenuPausesAndResumesAndDoneGoesToBottomMenu()
	{
		LoadInstant(4);
		PauseGame pause = Find<PauseGame>("HUD");
		UIMenuManager manager = UIMenuManager.GetInstance();
		// pushMenu stops time and popMenu restarts it. The second half stacks ScoreTally over
		// Pause, unpauses, and popDoneMenu then returns to the HUD at the bottom with both upper
		// menus hidden.
		pause.pushMenu(manager.GetMenu("Pause"), UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("Pause"));
		pause.popMenu();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("HUD"));

		pause.pushMenu(manager.GetMenu("Pause"), UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
		manager.TransitionToMenu("ScoreTally", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
		PauseGameControl.UnpauseStatic();
		pause.popDoneMenu();
		Assert.True(Shown("HUD"));
		Assert.False(Shown("Pause") || Shown("ScoreTally"));
		Assert.Equal(1f, Time.timeScale);
	}
}
