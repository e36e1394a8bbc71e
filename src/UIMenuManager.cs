/*
 * Indexes the UIMenus under this object by GameObject name and keeps a stack of them whose top is
 * the shown menu. Awake collects every menu, inactive ones included, and seeds the stack; Start
 * hides the others. Moving to a menu first deactivates the current top, sending it DeactivateMenu,
 * then pops or clears as asked, and finally pushes and shows the target, returning its
 * transitionTime. Popping and returning to the bottom unwind the stack and reshow the new top.
 * GetInstance returns the last manager to wake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the UIMenus under it by name and keeps a stack of them; only the top menu is active.
/// </summary>
public class UIMenuManager : MonoBehaviour
{
	public enum TransitionType
	{
		Forward,
		ForwardAlternative,
		Back
	}

	public enum StackOptions
	{
		Push,
		Pop,
		Clear
	}

	public enum TransitionOptions
	{
		TransitionBoth
	}

	public static bool missionFailed = false;
	public static FailReasons failedReason = FailReasons.Normal;

	private static UIMenuManager singleInstance;
	private Dictionary<string, UIMenu> menus = new Dictionary<string, UIMenu>();
	private List<UIMenu> menuStack = new List<UIMenu>();

	private void Awake()
	{
		singleInstance = this;
		foreach (UIMenu menu in GetComponentsInChildren<UIMenu>(true))
		{
			// Keyed by GameObject name, so a later menu with the same name replaces an earlier
			// one.
			menus[menu.gameObject.name] = menu;
			// The first active menu in hierarchy order becomes the bottom of the stack.
			if (menuStack.Count == 0 && menu.gameObject.activeInHierarchy)
			{
				menuStack.Add(menu);
			}
		}
	}

	/// <summary>
	/// Once every menu has woken, hides those that are not the top of the stack.
	/// </summary>
	private void Start()
	{
		UIMenu top = menuStack.Count > 0 ? menuStack[menuStack.Count - 1] : null;
		foreach (UIMenu menu in menus.Values)
		{
			if (menu != top)
			{
				menu.gameObject.SetActive(false);
			}
		}
	}

	public static UIMenuManager GetInstance()
	{
		return singleInstance;
	}

	public UIMenu GetMenu(string name)
	{
		UIMenu menu;
		menus.TryGetValue(name, out menu);
		return menu;
	}

	public float TransitionToMenu(string menuName, TransitionType transitionType, StackOptions stackOption, TransitionOptions transitionOption = TransitionOptions.TransitionBoth)
	{
		return TransitionToMenu(GetMenu(menuName), transitionType, stackOption, transitionOption);
	}

	public float TransitionToMenu(UIMenu menu, TransitionType transitionType, StackOptions stackOption, TransitionOptions transitionOption = TransitionOptions.TransitionBoth)
	{
		if (stackOption == StackOptions.Clear)
		{
			// Clear leaves the new menu alone on the stack.
			ClearMenuStack(true);
		}
		else if (menuStack.Count > 0)
		{
			DeactivateTop();
			if (stackOption == StackOptions.Pop)
			{
				// Pop replaces the top while Push keeps it underneath: with [Main, Options],
				// popping to Audio gives [Main, Audio].
				menuStack.RemoveAt(menuStack.Count - 1);
			}
		}
		menuStack.Add(menu);
		menu.gameObject.SetActive(true);
		return menu.transitionTime;
	}

	public void PopTransitionMenu(TransitionType transitionType)
	{
		DeactivateTop();
		// DeactivateTop reads the top element, so the stack must not be empty here.
		menuStack.RemoveAt(menuStack.Count - 1);
		if (menuStack.Count > 0)
		{
			menuStack[menuStack.Count - 1].gameObject.SetActive(true);
		}
	}

	public void TransitionToBottomMenu(TransitionType transitionType)
	{
		DeactivateTop();
		// Keeps only the bottom menu, which must exist.
		menuStack.RemoveRange(1, menuStack.Count - 1);
		menuStack[0].gameObject.SetActive(true);
	}

	public void ClearMenuStack(bool deactivateCurrent)
	{
		if (deactivateCurrent && menuStack.Count > 0)
		{
			DeactivateTop();
		}
		menuStack.Clear();
	}

	private void DeactivateTop()
	{
		GameObject top = menuStack[menuStack.Count - 1].gameObject;
		// Sent before SetActive(false); DontRequireReceiver means no error when nothing on the
		// menu handles DeactivateMenu.
		top.SendMessage("DeactivateMenu", SendMessageOptions.DontRequireReceiver);
		top.SetActive(false);
	}
}
