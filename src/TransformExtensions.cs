using UnityEngine;

/// <summary>
/// Extension methods for Transform.
/// </summary>
public static class TransformExtensions
{
	/// <summary>
	/// The first descendant with that name, searched depth first; null when there is none.
	/// </summary>
	public static Transform FindChildRecursive(this Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			Transform found = child.FindChildRecursive(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
