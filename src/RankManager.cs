using UnityEngine;

/// <summary>
/// The player's saved rank, counted from 0.
/// </summary>
public static class RankManager
{
	public static int GetCurrentRank()
	{
		return PlayerPrefs.GetInt("Rank", 0);
	}
}
