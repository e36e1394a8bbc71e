using UnityEngine;

/// <summary>
/// Cover used by charlie zones. Counts the zones that hold it and disables itself when none is left.
/// </summary>
public class Cover : MonoBehaviour
{
	private int zoneCount;

	public void AddZone()
	{
		zoneCount++;
	}

	public void RemoveZone()
	{
		zoneCount--;
		if (zoneCount <= 0)
		{
			enabled = false;
		}
	}
}
