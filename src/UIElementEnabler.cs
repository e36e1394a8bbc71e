using UnityEngine;

/// <summary>
/// Shows and hides its UI object.
/// </summary>
public class UIElementEnabler : MonoBehaviour
{
	public void Enable()
	{
		gameObject.SetActive(true);
	}

	public void Disable(bool immediate = false)
	{
		gameObject.SetActive(false);
	}
}
