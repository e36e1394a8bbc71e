using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine with the example's scenes registered, the game's statics back
/// to their start values, and what the game logs captured in Log.
/// </summary>
public abstract class EngineTest : IDisposable
{
	private readonly StringWriter log = new StringWriter();
	private readonly TextWriter console = Console.Out;

	protected EngineTest()
	{
		EngineLoop.Reset();
		EngineLoop.SceneBuilder = Scenes.Build;
		HudHandling.bIsTrying = false;
		HudHandling.curWeapon = null;
		HudHandling.iDemo = 0;
		HudHandling.showTip = false;
		UIMenuManager.missionFailed = false;
		UIMenuManager.failedReason = FailReasons.Normal;
		GameModeManager.gameMode = GameModes.Story;
		Console.SetOut(log);
	}

	protected string Log { get { return log.ToString(); } }

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>The menu on top of the stack: the one menu that is active.</summary>
	protected static bool Shown(string menu)
	{
		return UIMenuManager.GetInstance().GetMenu(menu).gameObject.activeSelf;
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}
}
