using UnityEngine;

/// <summary>
/// Shows a message on its TextMesh for a while, then hides it.
/// </summary>
public class InfoMessage : MonoBehaviour
{
	public float displayTime = 2.0f;
	public TextMesh secondaryTextObject1;
	public TextMesh secondaryTextObject2;

	private static InfoMessage singleInstance;
	private TextMesh textMesh;
	private bool showing = false;

	private void Awake()
	{
		singleInstance = this;
		textMesh = GetComponent<TextMesh>();
	}

	public static InfoMessage GetInstance()
	{
		return singleInstance;
	}

	/// <summary>
	/// Shows the text unless another message is showing and overrideCurrent is false (then returns 0).
	/// Returns how long it stays; with hideAfterTime it hides itself after that.
	/// </summary>
	public float Display(string text, bool overrideCurrent, float extraTime, bool hideAfterTime)
	{
		if (showing && !overrideCurrent)
		{
			return 0.0f;
		}
		CancelInvoke("Hide");
		textMesh.text = text;
		textMesh.renderer.enabled = true;
		showing = true;
		float time = displayTime + extraTime;
		if (hideAfterTime)
		{
			Invoke("Hide", time);
		}
		return time;
	}

	public float Display(string text, bool overrideCurrent, bool hideAfterTime)
	{
		return Display(text, overrideCurrent, 0.0f, hideAfterTime);
	}

	public void Hide()
	{
		textMesh.text = string.Empty;
		textMesh.renderer.enabled = false;
		showing = false;
	}

	public void ForceHideMessage()
	{
		CancelInvoke("Hide");
		Hide();
	}
}
