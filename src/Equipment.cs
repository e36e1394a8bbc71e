using UnityEngine;

/// <summary>
/// Lets a weapon's StoreItem be equipped; the equipped item's id is kept in PlayerPrefs, so
/// equipping one unequips the one before.
/// </summary>
public class Equipment : MonoBehaviour
{
	private const string equippedKey = "EquippedWeapon";
	private const string defaultEquipped = "pistol";

	public bool IsEquipped()
	{
		return PlayerPrefs.GetString(equippedKey, defaultEquipped) == GetComponent<StoreItem>().storeItemID;
	}

	public void Equip(bool equip)
	{
		if (equip)
		{
			PlayerPrefs.SetString(equippedKey, GetComponent<StoreItem>().storeItemID);
		}
		else if (IsEquipped())
		{
			PlayerPrefs.SetString(equippedKey, string.Empty);
		}
	}
}
