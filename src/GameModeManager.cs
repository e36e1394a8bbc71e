using UnityEngine;

/// <summary>
/// The game mode being played; Story unless set otherwise.
/// </summary>
public static class GameModeManager
{
	public static GameModes gameMode = GameModes.Story;

	public static GameModes GetGameMode()
	{
		return gameMode;
	}

	public static GameModeSettings.LevelsType GetLevelsType()
	{
		switch (gameMode)
		{
		case GameModes.Arcade:
			return GameModeSettings.LevelsType.Arcade;
		case GameModes.Arena:
			return GameModeSettings.LevelsType.Arena;
		default:
			return GameModeSettings.LevelsType.Story;
		}
	}
}
