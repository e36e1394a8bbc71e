using UnityEngine;

/// <summary>
/// Counts the current combo.
/// </summary>
public class ComboCounter : MonoBehaviour
{
	public int Combo { get; private set; }

	public void Reset()
	{
		Combo = 0;
	}
}
