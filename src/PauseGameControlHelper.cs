using UnityEngine;

/// <summary>
/// Lets a menu object pause and resume the game through PauseGameControl.
/// </summary>
public class PauseGameControlHelper : MonoBehaviour
{
	public bool isPaused()
	{
		return PauseGameControl.Paused;
	}

	public void Pause()
	{
		PauseGameControl.PauseStatic();
	}

	public void Unpause()
	{
		PauseGameControl.UnpauseStatic();
	}
}
