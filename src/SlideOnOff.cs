using UnityEngine;

/// <summary>
/// Keeps whether its element has slid on screen or off.
/// </summary>
public class SlideOnOff : MonoBehaviour
{
	private bool onScreen = false;

	public void SlideOn()
	{
		onScreen = true;
	}

	public void SlideOff()
	{
		onScreen = false;
	}

	public bool OnScreen()
	{
		return onScreen;
	}

	public void ResetAtEndOfOff()
	{
		onScreen = false;
	}
}
