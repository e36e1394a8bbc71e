using UnityEngine;

/// <summary>
/// A menu screen under the UIMenuManager; its object is active while it is the top of the stack.
/// </summary>
public class UIMenu : MonoBehaviour
{
	public float transitionTime = 0.0f;

	public float TransitionToMenu(UIMenu menu, UIMenuManager.TransitionType transitionType, UIMenuManager.StackOptions stackOption)
	{
		return UIMenuManager.GetInstance().TransitionToMenu(menu, transitionType, stackOption);
	}
}
