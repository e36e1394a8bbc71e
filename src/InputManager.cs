using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This frame's touches.
/// </summary>
public static class InputManager
{
	public static List<Touch> inputData
	{
		get
		{
			return new List<Touch>(Input.touches);
		}
	}
}
