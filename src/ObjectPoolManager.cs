using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the copies made of each prefab and reuses an inactive one before making another.
/// </summary>
public static class ObjectPoolManager
{
	private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject InstantiatePooled(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		List<GameObject> copies;
		if (!pools.TryGetValue(prefab, out copies))
		{
			copies = new List<GameObject>();
			pools[prefab] = copies;
		}

		copies.RemoveAll(copy => copy == null);

		foreach (GameObject copy in copies)
		{
			if (!copy.activeSelf)
			{
				copy.transform.position = pos;
				copy.transform.rotation = rot;
				copy.SetActive(true);
				return copy;
			}
		}

		GameObject made = (GameObject)Object.Instantiate(prefab, pos, rot);
		copies.Add(made);
		return made;
	}
}
