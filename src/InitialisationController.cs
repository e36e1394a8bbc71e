using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Calls the registered post-load callbacks once the level has loaded. It is the first object of a
/// scene, so its Start runs before the others.
/// </summary>
public class InitialisationController : MonoBehaviour
{
	private static List<System.Action> postLoadCallbacks = new List<System.Action>();
	private static bool levelLoaded = false;

	/// <summary>
	/// Keeps the callback for every level load; once the level has loaded it is also called at once.
	/// </summary>
	public static void RegisterPostLoadMessageObject(System.Action callback)
	{
		postLoadCallbacks.Add(callback);
		if (levelLoaded)
		{
			callback();
		}
	}

	public static void UnregisterPostLoadMessageObject(System.Action callback)
	{
		postLoadCallbacks.Remove(callback);
	}

	private void Start()
	{
		levelLoaded = true;
		// A copy, as a callback may unregister itself.
		foreach (System.Action callback in postLoadCallbacks.ToArray())
		{
			callback();
		}
	}

	private void OnDestroy()
	{
		levelLoaded = false;
	}
}
