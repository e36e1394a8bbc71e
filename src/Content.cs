using UnityEngine;

/// <summary>
/// The content model a build ships with (see BuildParameters).
/// </summary>
public enum Content
{
	Freemium
}
