using UnityEngine;

/// <summary>
/// One in-game achievement: its id, how it completes, its target and the progress made.
/// </summary>
public class InGameAchievement
{
	public enum CompletionType
	{
		LevelCounter,
		LevelCollectionUnique,
		Counter,
		Value,
		Activation
	}

	public string id;
	public CompletionType completionType;
	public int target;
	public int progress;

	public InGameAchievement(string id, CompletionType completionType, int target)
	{
		this.id = id;
		this.completionType = completionType;
		this.target = target;
	}
}
