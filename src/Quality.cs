using UnityEngine;

/// <summary>
/// The quality level a build uses (see BuildParameters).
/// </summary>
public enum Quality
{
	Mobile
}
