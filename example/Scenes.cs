using UnityEngine;

/// <summary>
/// The host's part of the scenes: the objects a Unity scene would hold, with their inspector values.
/// Level 0 is the start menu; levels from 3 on are missions.
/// </summary>
public static class Scenes
{
	public static void Build(int level)
	{
		if (GameObject.Find("nativeJNI") == null)
			Add<nativeJNI>(Make("nativeJNI"));
		if (level == 0)
			BuildStartMenu();
		else
			BuildMission();
	}

	public static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	static TextMesh Text(string name, GameObject parent, string text = "")
	{
		TextMesh mesh = Add<TextMesh>(Make(name, parent));
		mesh.text = text;
		return mesh;
	}

	static UIMenu Menu(string name, GameObject manager, bool active = false)
	{
		return Add<UIMenu>(Make(name, manager, active));
	}

	static AnimationClip Clip(string name, float length, string eventName = null, float eventTime = 0)
	{
		var clip = new AnimationClip { name = name, length = length };
		if (eventName != null)
			clip.AddEvent(new AnimationEvent { time = eventTime, functionName = eventName });
		return clip;
	}

	static void BuildStartMenu()
	{
		GameObject control = Make("MissionControl");
		Add<MissionControl>(control);
		Add<EndScreenSceneTransition>(control);
		GameObject manager = Make("Menus");
		Add<UIMenuManager>(manager);
		UIMenu start = Menu("StartScreen", manager, true);
		StartScreen screen = Add<StartScreen>(start.gameObject);
		screen.aboutButton = Make("AboutButton", start.gameObject, false);
		screen.moreGameBtn = Make("MoreGameButton", start.gameObject);
		Menu("MainMenu", manager);
		BuildStore("StoreWeapons", manager, StoreItem.Category.Weapons);
		BuildStore("StoreCoins", manager, StoreItem.Category.Coins);
	}

	static void BuildStore(string name, GameObject manager, StoreItem.Category category)
	{
		// Active at load, as StoreMenu needs its Awake before it is opened; the manager hides it at Start.
		UIMenu menu = Menu(name, manager, true);
		StoreMenu store = Add<StoreMenu>(menu.gameObject);
		store.storeMenu = menu;
		store.displayCategory = category;
		store.coinsDisplay = Text("Coins", menu.gameObject);
		store.scroller = Add<UIDragScroll>(Make("Scroller", menu.gameObject));
		store.storeItemParent = Make("Items", store.scroller.gameObject).transform;
		store.itemSpacing = new Vector3(0, -2, 0);
		store.storeMenuItem = StoreMenuItemPrefab(Make("Prefabs", menu.gameObject, false));
	}

	static GameObject StoreMenuItemPrefab(GameObject prefabs)
	{
		GameObject root = Make("StoreMenuItem", prefabs);
		StoreMenuItem item = Add<StoreMenuItem>(root);
		GameObject node = Make("Position", root);
		item.positionNode = node.transform;
		item.heading = Text("Heading", node);
		item.description = Text("Description", node, "xxxxxxxxxxxx");
		item.costText = Text("Cost", node);
		item.appStoreCostText = Text("StoreCost", node);
		item.quantityDisplay = Text("Quantity", node);
		item.buyText = Make("Buy", node);
		item.icon = Add<MeshRenderer>(Make("Icon", node));
		item.purchasedIcon = Add<MeshRenderer>(Make("Tick", node));
		item.uiElement = Add<UIElement>(root);
		item.confirmOnOff = Add<SlideOnOff>(Make("Confirm", node));
		item.confirmRenderers = new Renderer[] { Add<MeshRenderer>(Make("Yes", item.confirmOnOff.gameObject)) };
		item.promotOff = Make("Promotion", node);
		item.promotOffIcon = Add<MeshRenderer>(Make("Badge", item.promotOff));
		item.promotOff9 = new Texture { name = "off9" };
		item.promotOff8 = new Texture { name = "off8" };
		item.canAffordMaterial = new Material { name = "canAfford" };
		item.cantAffordMaterial = new Material { name = "cantAfford" };
		item.equippedMaterial = new Material { name = "equipped" };
		return root;
	}

	static void BuildMission()
	{
		Add<InitialisationController>(Make("Initialisation"));
		TextMesh message = Text("InfoMessage", null);
		InfoMessage info = Add<InfoMessage>(message.gameObject);
		info.secondaryTextObject1 = Text("Secondary1", message.gameObject);
		info.secondaryTextObject2 = Text("Secondary2", message.gameObject);
		GameObject control = Make("MissionControl");
		Add<MissionControl>(control);
		Add<EndScreenSceneTransition>(control);

		GameObject player = Make("Player");
		player.tag = "Player";
		Add<PlayerMovement>(player);
		Add<PlayerShooting>(player);
		Add<Collider>(player);
		Make("HeroModel", player).tag = "HeroModel";
		GameObject cameraParent = Make("CameraParent");
		cameraParent.tag = "CameraParent";
		Make("CameraContainer", cameraParent).tag = "CameraContainer";
		Add<FollowXYZ>(Make("CameraFollowPlayer")).tag = "CameraFollowPlayer";
		Add<ComboCounter>(Make("ComboCounter")).tag = "ComboCounter";

		GameObject manager = Make("Menus");
		Add<UIMenuManager>(manager);
		UIMenu pauseOnly = Menu("HUDPauseOnly", manager, true);
		BuildHud(manager);
		BuildTryDialog(manager);
		BuildStore("StoreWeapons", manager, StoreItem.Category.Weapons);
		Menu("ScoreTally", manager);
		Menu("Pause", manager);
		UIMenu demo = Menu("Demo", manager);
		DemoScreen demoScreen = Add<DemoScreen>(demo.gameObject);
		demoScreen.desc = Text("Description", demo.gameObject);
		demoScreen.name = Text("Title", demo.gameObject);
		demoScreen.price = Text("Price", demo.gameObject);
		demoScreen.bonusText = Text("Bonus", demo.gameObject);
		demoScreen.icon = Add<MeshRenderer>(Make("Icon", demo.gameObject)).gameObject;
		demoScreen.demoTextures = new Texture[] { new Texture(), new Texture(), new Texture() };
		UIMenu failed = Menu("MissionFailed", manager);
		MissionFailed failedScreen = Add<MissionFailed>(failed.gameObject);
		failedScreen.tip = Make("Tip", failed.gameObject, false);
		failedScreen.killedText = Make("KilledText", failed.gameObject, false);
		failedScreen.fireText = Make("FireText", failed.gameObject, false);

		GameObject chopper = Make("Chopper");
		Animation ride = Add<Animation>(chopper);
		ride.clip = Clip("ChopperRide", 3.0f, "OnChopperDropOff", 2.0f);
		ChopperDropOff dropOff = Add<ChopperDropOff>(chopper);
		dropOff.chopperFlyAwayAnimation = Clip("ChopperFlyAway", 2.0f, "DisplayStoreNotification", 1.0f);
		ride.AddClip(dropOff.chopperFlyAwayAnimation, "ChopperFlyAway");
		Make("CameraAttachNode", chopper).transform.localPosition = new Vector3(0, 5, -3);
		Make("HeroAttatchPoint", Make("Seat", chopper)).transform.localPosition = new Vector3(1, 4, 0);
		dropOff.skipEnabler = Add<UIElementEnabler>(Make("SkipButton", pauseOnly.gameObject));

		BuildArena();
	}

	static void BuildHud(GameObject manager)
	{
		UIMenu menu = Menu("HUD", manager);
		HudHandling hud = Add<HudHandling>(menu.gameObject);
		Add<PauseGame>(menu.gameObject);
		Add<PauseGameControlHelper>(menu.gameObject);
		for (int i = 0; i < hud.supplyButtons.Length; i++)
		{
			hud.supplyButtons[i] = Make("Supply" + i, menu.gameObject);
			Animation shake = Add<Animation>(hud.supplyButtons[i]);
			shake.playAutomatically = false;
			shake.clip = Clip("Shake", 1.0f);
		}
		hud.tipButton = Make("TipButton", menu.gameObject, false);
		hud.pauseObj = Make("PauseButton", menu.gameObject);
		hud.weaponBtnObj = Make("WeaponButton", menu.gameObject);
		for (int i = 0; i < hud.weaponPoolTextures.Length; i++)
			hud.weaponPoolTextures[i] = new Texture { name = "pool" + i };
	}

	static void BuildTryDialog(GameObject manager)
	{
		UIMenu menu = Menu("weaponTryNewDlg", manager);
		WeaponTryRecHandler dialog = Add<WeaponTryRecHandler>(menu.gameObject);
		dialog.title = Text("Title", menu.gameObject);
		dialog.description = Text("Description", menu.gameObject);
		dialog.icon = Add<MeshRenderer>(Make("Icon", menu.gameObject)).gameObject;
		dialog.tryButton = Make("TryButton", menu.gameObject, false);
		dialog.recommendButton = Make("RecommendButton", menu.gameObject, false);
	}

	/// <summary>An arena trigger holding one zone set of one zone with two sets of two charlies, and a cover.</summary>
	static void BuildArena()
	{
		GameObject arena = Make("Arena");
		Add<CharlieZoneArenaActivator>(arena);
		GameObject zoneSet = Make("ZoneSet", arena);
		Add<CharlieZoneSet>(zoneSet);
		GameObject zoneObject = Make("Zone", zoneSet);
		CharlieZone zone = Add<CharlieZone>(zoneObject);
		zone.relateCoverObjects = new Cover[] { Add<Cover>(Make("Cover")) };
		foreach (string set in new[] { "Set A", "Set B" })
		{
			GameObject setObject = Make(set, zoneObject);
			Add<CharlieSet>(setObject);
			for (int i = 0; i < 2; i++)
				Add<Health>(Make(set + " charlie " + i, setObject)).HealthPoints = 10;
		}
	}
}
