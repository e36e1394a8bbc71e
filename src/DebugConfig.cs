using UnityEngine;

/// <summary>
/// Whether a build is a release or a debug build (see BuildParameters).
/// </summary>
public enum DebugConfig
{
	Release,
	Debug
}
