using UnityEngine;

/// <summary>
/// Shows the level's name when a mission starts.
/// </summary>
public class MissionControl : MonoBehaviour
{
	private static MissionControl singleInstance;

	private void Awake()
	{
		singleInstance = this;
	}

	public static MissionControl GetInstance()
	{
		return singleInstance;
	}

	public void ShowInfoMessage(int level)
	{
		string text;
		switch (PersistantLevelDataManager.GetInstance().GetCurrentIndex(level))
		{
		case 1:
			text = LanguageConstants.LEVEL_1;
			break;
		case 2:
			text = LanguageConstants.LEVEL_2;
			break;
		default:
			text = LanguageConstants.NOTSET;
			break;
		}
		InfoMessage.GetInstance().Display(text, true, 0.0f, true);
	}
}
