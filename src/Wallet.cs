using UnityEngine;

/// <summary>
/// The player's coins, kept in PlayerPrefs.
/// </summary>
public static class Wallet
{
	private const string coinsKey = "Coins";

	public static int GetCoins()
	{
		return PlayerPrefs.GetInt(coinsKey, 0);
	}

	public static void AddCoins(int n)
	{
		PlayerPrefs.SetInt(coinsKey, GetCoins() + n);
	}
}
