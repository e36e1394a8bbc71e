using UnityEngine;

/// <summary>
/// The store catalogue: on first use builds one kept GameObject with a StoreItem child per row.
/// </summary>
public static class Store
{
	private class Row
	{
		public string id;
		public StoreItem.Category category;
		public StoreItem.PurchaseType purchaseType;
		public int quantity;
		public bool showQuantity;
		public int unlockRanking;
		public int cost;
		public string storePrice;
		public int payCode;
		public int owned;
		public string title;
		public string description;

		public Row(string id, StoreItem.Category category, StoreItem.PurchaseType purchaseType, int quantity, bool showQuantity, int unlockRanking, int cost, string storePrice, int payCode, int owned, string title, string description)
		{
			this.id = id;
			this.category = category;
			this.purchaseType = purchaseType;
			this.quantity = quantity;
			this.showQuantity = showQuantity;
			this.unlockRanking = unlockRanking;
			this.cost = cost;
			this.storePrice = storePrice;
			this.payCode = payCode;
			this.owned = owned;
			this.title = title;
			this.description = description;
		}
	}

	private const StoreItem.Category Coins = StoreItem.Category.Coins;
	private const StoreItem.Category Weapons = StoreItem.Category.Weapons;
	private const StoreItem.Category Items = StoreItem.Category.Items;
	private const StoreItem.PurchaseType Consumable = StoreItem.PurchaseType.Consumable;
	private const StoreItem.PurchaseType Equip = StoreItem.PurchaseType.Equipment;
	private const StoreItem.PurchaseType Owned = StoreItem.PurchaseType.Owned;

	// id, category, purchase type, quantity, show quantity, unlock rank, coin cost, money price, pay code, owned at start, title, description
	private static readonly Row[] catalogue =
	{
		new Row("pistol", Weapons, Equip, 1, false, 1, 0, "", 0, 1, "手枪", "可靠的随身武器,弹药无限。"),
		new Row("uzi", Weapons, Equip, 1, false, 1, 1500, "", 0, 0, "乌兹冲锋枪", "射速极快的冲锋枪,近战利器。"),
		new Row("light_machine_gun", Weapons, Equip, 1, false, 2, 3000, "", 0, 0, "轻机枪", "弹匣容量大,火力持续压制敌人。"),
		new Row("quadzooka", Weapons, Equip, 1, false, 3, 5000, "", 0, 0, "四联火箭筒", "一次发射四枚火箭,炸飞成群的敌人。"),
		new Row("automatic_shotgun", Weapons, Equip, 1, false, 4, 7000, "", 0, 0, "自动霰弹枪", "连发霰弹,近距离威力惊人。"),
		new Row("minigun", Weapons, Equip, 1, false, 5, 9000, "", 0, 0, "加特林机枪", "转管机枪,子弹如暴雨般倾泻。"),
		new Row("plasma_rifle", Weapons, Equip, 1, false, 6, 12000, "", 0, 0, "等离子步枪", "发射高能等离子弹,穿透力极强。"),
		new Row("auto_launcher", Weapons, Equip, 1, false, 7, 15000, "", 0, 0, "自动榴弹发射器", "连续发射榴弹,覆盖大片区域。"),
		new Row("coins_1", Coins, Consumable, 2000, false, 1, 0, "¥2", 1, 0, "金币", "一小袋金币。"),
		new Row("coins_2", Coins, Consumable, 5000, false, 1, 0, "¥4", 2, 0, "金币", "一袋金币。"),
		new Row("coins_3", Coins, Consumable, 12000, false, 1, 0, "¥8", 3, 0, "金币", "一箱金币,九折优惠!"),
		new Row("coins_4", Coins, Consumable, 30000, false, 1, 0, "¥16", 4, 0, "金币", "一大箱金币,八折优惠!"),
		new Row("coins_5", Coins, Consumable, 50000, false, 1, 0, "¥25", 5, 0, "金币", "满满一车金币,八折优惠!"),
		new Row("medkit_pack", Items, Consumable, 5, true, 1, 500, "", 0, 0, "急救包", "战斗中立即恢复生命值。"),
		new Row("armor_upgrade", Items, Owned, 1, false, 1, 4000, "", 0, 0, "防弹衣升级", "永久提高你的防护能力。"),
	};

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
		storeItems = new StoreItem[catalogue.Length];
		vendorDataSent = false;

		for (int i = 0; i < catalogue.Length; i++)
		{
			Row row = catalogue[i];
			GameObject itemObject = new GameObject(row.id);
			itemObject.transform.parent = storeObject.transform;

			StoreItem item = itemObject.AddComponent<StoreItem>();
			item.storeItemID = row.id;
			item.displayTitle = row.title;
			item.description = row.description;
			item.category = row.category;
			item.purchaseType = row.purchaseType;
			item.purchaseQuantity = row.quantity;
			item.showConsumableQuantity = row.showQuantity;
			item.unlockRanking = row.unlockRanking;
			item.cost = row.cost;
			item.storePrice = row.storePrice;
			item.payCode = row.payCode;
			item.defaultQuantity = row.owned;
			if (row.category == Weapons)
			{
				item.equipment = itemObject.AddComponent<Equipment>();
			}
			storeItems[i] = item;
		}

		if (onStoreDataLoaded != null)
		{
			onStoreDataLoaded();
		}
	}
}
