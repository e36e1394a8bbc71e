using UnityEngine;

/// <summary>
/// Holds the kinds of level set a game mode plays.
/// </summary>
public static class GameModeSettings
{
	public enum LevelsType
	{
		Story,
		Arcade,
		Arena
	}
}
