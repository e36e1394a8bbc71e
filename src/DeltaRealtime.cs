using UnityEngine;

/// <summary>
/// Unscaled seconds since the last frame, capped, for UI that runs while the game is paused.
/// </summary>
public static class DeltaRealtime
{
	private const float maxDelta = 0.1f;
	private static int lastFrame = -1;
	private static float lastRealtime = 0.0f;
	private static float delta = 0.0f;

	public static float deltaRealtimeCapped
	{
		get
		{
			if (Time.frameCount != lastFrame)
			{
				delta = Mathf.Min(Time.realtimeSinceStartup - lastRealtime, maxDelta);
				lastRealtime = Time.realtimeSinceStartup;
				lastFrame = Time.frameCount;
			}
			return delta;
		}
	}
}
