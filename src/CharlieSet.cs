using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of charlies (the Healths below it) that its CharlieZone spawns together. Tells the zone
/// when the last one dies.
/// </summary>
public class CharlieSet : MonoBehaviour
{
	private Health[] charlies;
	private bool finished;

	// Found on first use, as the zone calls the set before the set's own Awake may run.
	private Health[] GetCharlies()
	{
		if (charlies == null)
		{
			List<Health> found = new List<Health>();
			foreach (Health health in GetComponentsInChildren<Health>(true))
			{
				if (health.gameObject != gameObject)
				{
					found.Add(health);
				}
			}
			charlies = found.ToArray();
		}
		return charlies;
	}

	public void DisableCharlies(bool aliveOnly)
	{
		foreach (Health charlie in GetCharlies())
		{
			if (!aliveOnly || charlie.HealthPoints > 0)
			{
				charlie.gameObject.SetActive(false);
			}
		}
	}

	public void EnableCharlies()
	{
		foreach (Health charlie in GetCharlies())
		{
			if (charlie.HealthPoints > 0)
			{
				charlie.gameObject.SetActive(true);
			}
		}
	}

	public void KillCharlies()
	{
		foreach (Health charlie in GetCharlies())
		{
			if (charlie.HealthPoints > 0)
			{
				charlie.Damage(charlie.HealthPoints, Health.DamageType.Projectile, PlayerGun.WeaponType.Standard);
			}
		}
	}

	private void OnKill(bool gameOver)
	{
		if (finished)
		{
			return;
		}

		foreach (Health charlie in GetCharlies())
		{
			if (charlie.HealthPoints > 0)
			{
				return;
			}
		}

		finished = true;
		gameObject.SendMessageUpwards("OnCharlieSetFinished", SendMessageOptions.DontRequireReceiver);
	}
}
