using UnityEngine;

/// <summary>
/// A UI control that can be set to take input (Normal) or not (Disabled).
/// </summary>
public class UIElement : MonoBehaviour
{
	public enum UIElementState
	{
		Normal,
		Disabled
	}

	public UIElementState State { get; private set; }

	public void Enable()
	{
		State = UIElementState.Normal;
	}

	public void Disable()
	{
		State = UIElementState.Disabled;
	}
}
