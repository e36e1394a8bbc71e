using UnityEngine;

/// <summary>
/// The ways the game can be played.
/// </summary>
public enum GameModes
{
	Story,
	Arcade,
	Arena
}
