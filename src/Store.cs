/*
 * Builds the catalogue lazily: the first GetStoreItems or GetStoreItem call, or one made after the
 * kept Store object has been destroyed, creates a GameObject marked DontDestroyOnLoad. It then
 * adds one child with a StoreItem per AddItem row, caches those components and raises
 * onStoreDataLoaded. Lookups by id scan the cached array in order.
 * RequestOnlineProductInformationIfNeeded raises onVendorStoreItemDataReceived once per build,
 * because Build clears vendorDataSent.
 */
using UnityEngine;

/// <summary>
/// The store catalogue: on first use builds one kept GameObject with a StoreItem child per row.
/// </summary>
public static class Store
{
	/// <summary>
	/// Aliases for the enum values used in the AddItem rows below.
	/// </summary>
	private const StoreItem.Category Coins = StoreItem.Category.Coins;
	private const StoreItem.Category Weapons = StoreItem.Category.Weapons;
	private const StoreItem.Category Items = StoreItem.Category.Items;
	private const StoreItem.PurchaseType Consumable = StoreItem.PurchaseType.Consumable;
	private const StoreItem.PurchaseType Equip = StoreItem.PurchaseType.Equipment;
	private const StoreItem.PurchaseType Owned = StoreItem.PurchaseType.Owned;

	public static event System.Action onStoreDataLoaded;
	public static event System.Action onVendorStoreItemDataReceived;

	private static GameObject storeObject;
	private static StoreItem[] storeItems;
	private static bool vendorDataSent;

	public static StoreItem GetStoreItem(string id)
	{
		StoreItem[] items = GetStoreItems();
		for (int i = 0; i < items.Length; i++)
		{
			// Exact, case-sensitive match. When ids repeat, the first row wins, and an unknown id
			// falls through to null.
			if (items[i].storeItemID == id)
			{
				return items[i];
			}
		}
		return null;
	}

	public static StoreItem[] GetStoreItems()
	{
		if (storeObject == null)
		{
			Build();
		}
		return storeItems;
	}

	/// <summary>
	/// The catalogue holds all product information, so this only reports it, the first time.
	/// </summary>
	public static void RequestOnlineProductInformationIfNeeded()
	{
		GetStoreItems();
		if (!vendorDataSent)
		{
			// Set before raising the event, so a handler that calls back in here does not raise it
			// a second time.
			vendorDataSent = true;
			if (onVendorStoreItemDataReceived != null)
			{
				onVendorStoreItemDataReceived();
			}
		}
	}

	private static void Build()
	{
		storeObject = new GameObject("Store");
		Object.DontDestroyOnLoad(storeObject);
		// A rebuilt catalogue reports its vendor data again.
		vendorDataSent = false;

		// id, category, purchase type, quantity, show quantity, unlock rank, coin cost, money price, pay code, owned at start, title, description
		AddItem("pistol", Weapons, Equip, 1, false, 1, 0, "", 0, 1, "手枪", "可靠的随身武器,弹药无限。");
		AddItem("uzi", Weapons, Equip, 1, false, 1, 1500, "", 0, 0, "乌兹冲锋枪", "射速极快的冲锋枪,近战利器。");
		AddItem("light_machine_gun", Weapons, Equip, 1, false, 2, 3000, "", 0, 0, "轻机枪", "弹匣容量大,火力持续压制敌人。");
		AddItem("quadzooka", Weapons, Equip, 1, false, 3, 5000, "", 0, 0, "四联火箭筒", "一次发射四枚火箭,炸飞成群的敌人。");
		AddItem("automatic_shotgun", Weapons, Equip, 1, false, 4, 7000, "", 0, 0, "自动霰弹枪", "连发霰弹,近距离威力惊人。");
		AddItem("minigun", Weapons, Equip, 1, false, 5, 9000, "", 0, 0, "加特林机枪", "转管机枪,子弹如暴雨般倾泻。");
		AddItem("plasma_rifle", Weapons, Equip, 1, false, 6, 12000, "", 0, 0, "等离子步枪", "发射高能等离子弹,穿透力极强。");
		AddItem("auto_launcher", Weapons, Equip, 1, false, 7, 15000, "", 0, 0, "自动榴弹发射器", "连续发射榴弹,覆盖大片区域。");
		// For example, coins_1 has coin cost 0 and a money price, so StoreItem.Selected takes the
		// money path with pay code 1 and, on success, adds 2000 coins.
		AddItem("coins_1", Coins, Consumable, 2000, false, 1, 0, "¥2", 1, 0, "金币", "一小袋金币。");
		AddItem("coins_2", Coins, Consumable, 5000, false, 1, 0, "¥4", 2, 0, "金币", "一袋金币。");
		AddItem("coins_3", Coins, Consumable, 12000, false, 1, 0, "¥8", 3, 0, "金币", "一箱金币,九折优惠!");
		AddItem("coins_4", Coins, Consumable, 30000, false, 1, 0, "¥16", 4, 0, "金币", "一大箱金币,八折优惠!");
		AddItem("coins_5", Coins, Consumable, 50000, false, 1, 0, "¥25", 5, 0, "金币", "满满一车金币,八折优惠!");
		AddItem("medkit_pack", Items, Consumable, 5, true, 1, 500, "", 0, 0, "急救包", "战斗中立即恢复生命值。");
		// Purchase type Owned: once the saved count is above 0, CanPurchase is false.
		AddItem("armor_upgrade", Items, Owned, 1, false, 1, 4000, "", 0, 0, "防弹衣升级", "永久提高你的防护能力。");

		// The StoreItem components, in the order the rows were added.
		storeItems = storeObject.GetComponentsInChildren<StoreItem>();
		// Raised after storeObject and storeItems are set, so a handler that calls GetStoreItems
		// gets this array instead of starting another build.
		StoreDataLoaded();
	}

	/// <summary>
	/// Tells every built store menu to refresh: once the catalogue is built, and after a paid purchase.
	/// </summary>
	public static void StoreDataLoaded()
	{
		if (onStoreDataLoaded != null)
		{
			onStoreDataLoaded();
		}
	}

	private static void AddItem(string id, StoreItem.Category category, StoreItem.PurchaseType purchaseType, int quantity, bool showQuantity, int unlockRanking, int cost, string storePrice, int payCode, int owned, string title, string description)
	{
		GameObject itemObject = new GameObject(id);
		// Parented under the kept root, so the items survive level loads along with it.
		itemObject.transform.parent = storeObject.transform;
		StoreItem item = itemObject.AddComponent<StoreItem>();
		item.storeItemID = id;
		item.displayTitle = title;
		item.description = description;
		item.category = category;
		item.purchaseType = purchaseType;
		item.purchaseQuantity = quantity;
		item.showConsumableQuantity = showQuantity;
		item.unlockRanking = unlockRanking;
		item.cost = cost;
		item.storePrice = storePrice;
		item.payCode = payCode;
		item.defaultQuantity = owned;
		// Only weapons get an Equipment. For the rest, equipment stays null and Selected has
		// nothing to equip.
		if (category == Weapons)
		{
			item.equipment = itemObject.AddComponent<Equipment>();
		}
	}
}
