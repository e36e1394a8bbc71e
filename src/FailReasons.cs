using UnityEngine;

/// <summary>
/// Why the last mission failed, for the mission failed screen.
/// </summary>
public enum FailReasons
{
	Normal,
	KilledHostage
}
