using UnityEngine;

/// <summary>
/// Stand-in for the analytics service, which is not here: each event is only logged.
/// </summary>
public static class AnalyticsManager
{
	public static void OnEventSection(string a, string b, string c)
	{
		Debug.Log("Analytics event: " + a + " | " + b + " | " + c);
	}

	public static void OnEventSection(string a, string b, string c, string d)
	{
		Debug.Log("Analytics event: " + a + " | " + b + " | " + c + " | " + d);
	}
}
