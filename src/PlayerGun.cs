using UnityEngine;

/// <summary>
/// The player's gun; holds the weapon types that damage reports carry.
/// </summary>
public class PlayerGun : MonoBehaviour
{
	public enum WeaponType
	{
		Standard,
		ChickenLauncher
	}
}
