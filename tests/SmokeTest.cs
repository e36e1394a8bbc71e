using UnityEngine;
using Xunit;

public class SmokeTest : EngineTest
{
	[Fact]
	public void StartMenuLoads()
	{
		Application.LoadLevel(0);
		EngineLoop.Step(0.1f);
		Assert.Contains("start screen", Log);
	}
}
