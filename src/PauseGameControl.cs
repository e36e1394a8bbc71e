using UnityEngine;

/// <summary>
/// Pauses the game by stopping time (time scale 0) and resumes it.
/// </summary>
public static class PauseGameControl
{
	public static bool Paused
	{
		get
		{
			return Time.timeScale == 0.0f;
		}
	}

	public static void PauseStatic()
	{
		Time.timeScale = 0.0f;
	}

	public static void UnpauseStatic()
	{
		Time.timeScale = 1.0f;
	}
}
