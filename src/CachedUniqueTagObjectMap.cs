using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the one object with a tag and caches it; a destroyed object is found again.
/// </summary>
public static class CachedUniqueTagObjectMap
{
	private static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	public static GameObject GetObject(string tag)
	{
		GameObject found;
		if (!objects.TryGetValue(tag, out found) || found == null)
		{
			found = GameObject.FindWithTag(tag);
			objects[tag] = found;
		}
		return found;
	}
}
