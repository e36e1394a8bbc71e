using UnityEngine;

/// <summary>
/// Tells the player when store items they don't own have become affordable.
/// </summary>
public static class StoreNotificationManager
{
	public static void CheckAffordableItems()
	{
		int coins = Wallet.GetCoins();
		int affordable = 0;
		StoreItem[] items = Store.GetStoreItems();
		for (int i = 0; i < items.Length; i++)
		{
			StoreItem item = items[i];
			if (!item.GetOwned() && item.GetCost() > 0 && item.ArePrerequisitesMet() && item.GetCost() <= coins)
			{
				affordable++;
			}
		}

		if (affordable > 0)
		{
			InfoMessage.GetInstance().Display("商店里有" + affordable.ToString() + "件物品可以购买了!", true, 0.0f, true);
		}
	}
}
