using UnityEngine;

/// <summary>
/// The platform a build targets (see BuildParameters).
/// </summary>
public enum Platform
{
	iOS,
	Android
}
