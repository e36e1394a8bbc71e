using UnityEngine;

/// <summary>
/// Level numbering and saved level progress. Levels are the scenes from 3 on, 16 to a chapter, the
/// first of each chapter its briefing.
/// </summary>
public class PersistantLevelDataManager
{
	private const int firstLevel = 3;
	private const int levelsPerChapter = 16;

	private static PersistantLevelDataManager singleInstance;

	public static PersistantLevelDataManager GetInstance()
	{
		if (singleInstance == null)
		{
			singleInstance = new PersistantLevelDataManager();
		}
		return singleInstance;
	}

	public int GetChapterIndex(int level)
	{
		return (level - firstLevel) / levelsPerChapter;
	}

	public int GetCurrentIndex(int level)
	{
		return (level - firstLevel) % levelsPerChapter;
	}

	public LevelData GetLevelData(int level)
	{
		LevelData data = new LevelData();
		data.isBriefing = GetCurrentIndex(level) == 0;
		return data;
	}

	public bool LevelUnlocked(int level)
	{
		return level <= PlayerPrefs.GetInt("HighestLevelUnlocked", firstLevel);
	}

	public int GetLevelPlaycount(int level)
	{
		return PlayerPrefs.GetInt("LevelPlayCount" + level, 0);
	}

	public void SetLevelPlayCount(int level, int count)
	{
		PlayerPrefs.SetInt("LevelPlayCount" + level, count);
	}
}
