using UnityEngine;

/// <summary>
/// Stand-in for the online leaderboard, which is not here: requests are only logged.
/// </summary>
public class LeaderboardManager
{
	private static LeaderboardManager singleInstance;

	public static LeaderboardManager GetInstance()
	{
		if (singleInstance == null)
		{
			singleInstance = new LeaderboardManager();
		}
		return singleInstance;
	}

	public void RetrieveOnlineScoresForPlayer(int level, GameModes mode)
	{
		Debug.Log("Leaderboard: scores requested for level " + level + ", mode " + mode);
	}
}
