using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The table of in-game achievements and their progress. Completed ones are kept in PlayerPrefs
/// ("Achievement_" + id).
/// </summary>
public static class InGameAchievementManager
{
	private static Dictionary<string, InGameAchievement> achievements = CreateTable();

	private static Dictionary<string, InGameAchievement> CreateTable()
	{
		InGameAchievement[] table =
		{
			new InGameAchievement("drop_off", InGameAchievement.CompletionType.Counter, 1),
			// Reported with the chapter index; the last chapter is 2.
			new InGameAchievement("around_the_world", InGameAchievement.CompletionType.Value, 2),
			new InGameAchievement("ace", InGameAchievement.CompletionType.Activation, 1),
			new InGameAchievement("chicken_chicken", InGameAchievement.CompletionType.Counter, 1),
			new InGameAchievement("no_chicken_kills", InGameAchievement.CompletionType.Counter, 1)
		};
		Dictionary<string, InGameAchievement> map = new Dictionary<string, InGameAchievement>();
		foreach (InGameAchievement achievement in table)
		{
			map[achievement.id] = achievement;
		}
		return map;
	}

	/// <summary>
	/// Counters add the value up; Value achievements take the value reached.
	/// </summary>
	public static void ReportAchievement(string id, int value)
	{
		InGameAchievement achievement = achievements[id];
		switch (achievement.completionType)
		{
		case InGameAchievement.CompletionType.Counter:
		case InGameAchievement.CompletionType.LevelCounter:
			achievement.progress += value;
			break;
		case InGameAchievement.CompletionType.Value:
			achievement.progress = value;
			break;
		default:
			return;
		}
		if (achievement.progress >= achievement.target)
		{
			Complete(achievement);
		}
	}

	public static void ResetType(InGameAchievement.CompletionType type)
	{
		foreach (InGameAchievement achievement in achievements.Values)
		{
			if (achievement.completionType == type)
			{
				achievement.progress = 0;
			}
		}
	}

	public static void ActivateAchievement(string id)
	{
		Complete(achievements[id]);
	}

	private static void Complete(InGameAchievement achievement)
	{
		string key = "Achievement_" + achievement.id;
		if (PlayerPrefs.GetInt(key, 0) == 0)
		{
			PlayerPrefs.SetInt(key, 1);
			Debug.Log("Achievement completed: " + achievement.id);
		}
	}
}
