using UnityEngine;

/// <summary>
/// Controls slow motion; returns time to its normal speed.
/// </summary>
public class SlowTimeController
{
	private static SlowTimeController singleInstance;

	public static SlowTimeController GetInstance()
	{
		if (singleInstance == null)
		{
			singleInstance = new SlowTimeController();
		}
		return singleInstance;
	}

	public void ReturnToDefaultTimeScale(float blendTime, bool immediate)
	{
		Time.timeScale = 1.0f;
	}
}
