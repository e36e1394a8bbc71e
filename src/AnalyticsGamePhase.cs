using UnityEngine;

/// <summary>
/// Keeps the current game phase and reports each change to analytics.
/// </summary>
public static class AnalyticsGamePhase
{
	public enum GamePhase
	{
		None,
		In_Menu,
		On_Mission
	}

	private static GamePhase currentPhase = GamePhase.None;

	public static void SetNewPhaseStatic(GamePhase phase)
	{
		if (phase != currentPhase)
		{
			currentPhase = phase;
			AnalyticsManager.OnEventSection(string.Empty, "game_phase", phase.ToString());
		}
	}
}
