using UnityEngine;

/// <summary>
/// One entry of the store catalogue: its price, how many the player owns, and its purchase.
/// </summary>
public class StoreItem : MonoBehaviour
{
	public enum Category
	{
		Coins,
		Weapons,
		Items
	}

	public enum PurchaseType
	{
		Consumable,
		Equipment,
		Owned
	}

	private const string ownedKeyPrefix = "StoreItemOwned_";

	private static Texture blankIcon;

	public string storeItemID;
	public string displayTitle;
	public string description;
	public Category category;
	public PurchaseType purchaseType;
	public int purchaseQuantity = 1;
	public bool showConsumableQuantity;
	public int unlockRanking;
	// The price in coins, 0 when the item is not sold for coins.
	public int cost;
	// The price in money, empty when the item is not sold for money.
	public string storePrice = string.Empty;
	public int payCode;
	// The owned count before any purchase.
	public int defaultQuantity;
	public Equipment equipment;

	public bool rankLocked
	{
		get
		{
			return RankManager.GetCurrentRank() < unlockRanking - 1;
		}
	}

	public Texture Icon
	{
		get
		{
			if (blankIcon == null)
			{
				blankIcon = new Texture();
			}
			return blankIcon;
		}
	}

	public bool SaleItemValid
	{
		get
		{
			return !string.IsNullOrEmpty(storePrice);
		}
	}

	public int GetCost()
	{
		return cost;
	}

	public string GetCostText()
	{
		return "r" + cost.ToString();
	}

	public string GetStoreCostText()
	{
		return storePrice;
	}

	public int GetQuantity()
	{
		return PlayerPrefs.GetInt(ownedKeyPrefix + storeItemID, defaultQuantity);
	}

	public bool GetOwned()
	{
		return GetQuantity() > 0;
	}

	public bool ArePrerequisitesMet()
	{
		return !rankLocked;
	}

	public bool CanPurchase()
	{
		return !((purchaseType == PurchaseType.Owned || purchaseType == PurchaseType.Equipment) && GetOwned());
	}

	/// <summary>
	/// Equips an owned weapon, else buys the item with coins or money.
	/// </summary>
	public void Selected()
	{
		if (!CanPurchase())
		{
			if (equipment != null)
			{
				equipment.Equip(true);
			}
		}
		else if (cost > 0)
		{
			if (Wallet.GetCoins() >= cost)
			{
				Wallet.AddCoins(-cost);
				PurchaseSuccessful(purchaseQuantity);
			}
		}
		else if (SaleItemValid)
		{
			nativeJNI.GetInstance().pay(payCode, code =>
			{
				if (code > 0)
				{
					PurchaseSuccessful(purchaseQuantity);
					Store.StoreDataLoaded();
				}
			});
		}
	}

	public void PurchaseSuccessful(int quantity)
	{
		if (category == Category.Coins)
		{
			Wallet.AddCoins(quantity);
		}
		else
		{
			PlayerPrefs.SetInt(ownedKeyPrefix + storeItemID, GetQuantity() + quantity);
		}
	}

	public void StartSpecialPurchaseEx(int code, System.Action<int, int> callback, int bonus)
	{
		nativeJNI.GetInstance().payex(code, callback, bonus);
	}
}
