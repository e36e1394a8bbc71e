using UnityEngine;

/// <summary>
/// What is known about one level.
/// </summary>
public class LevelData
{
	public bool isBriefing;
}
