using UnityEngine;

// The host's part: Unity would load the scenes and run the frames; here Scenes builds them and
// EngineLoop steps them. What the game logs is printed as it happens; "Host:" lines are the host's.
EngineLoop.SceneBuilder = Scenes.Build;

foreach (int market in new[] { nativeJNI.MARKET_TELECOM, nativeJNI.MARKET_CM, nativeJNI.MARKET_UMENG })
{
	UnityPlayerNativeActivity.currentActivity.operation = market;
	Application.LoadLevel(0);
	EngineLoop.Step(0.1f);
	Debug.Log("Host: market " + market + ": about button shown " + (GameObject.Find("AboutButton") != null) + ", more games shown " + (GameObject.Find("MoreGameButton") != null));
}

Debug.Log("Host: the player leaves the start screen for the first time");
StartScreen start = GameObject.Find("StartScreen").GetComponent<StartScreen>();
start.TransitionToMenu(UIMenuManager.GetInstance().GetMenu("MainMenu"), UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
EngineLoop.Step(0.1f);
Debug.Log("Host: level " + Application.loadedLevel + " loaded, a briefing: " + PersistantLevelDataManager.GetInstance().GetLevelData(3).isBriefing);

Debug.Log("Host: mission level 4, the chopper ride");
Application.LoadLevel(4);
EngineLoop.Run(1.0f);
Debug.Log("Host: hero model rides under " + GameObject.Find("HeroModel").transform.parent.name + ", HUD shown " + (GameObject.Find("HUD") != null));
EngineLoop.Run(2.0f);
Debug.Log("Host: after the drop-off: hero model under " + GameObject.Find("HeroModel").transform.parent.name + ", HUD shown " + (GameObject.Find("HUD") != null) + ", hero " + GameObject.Find("Player").GetComponent<PlayerMovement>().State);
EngineLoop.Run(3.0f);
Debug.Log("Host: chopper gone " + (GameObject.Find("Chopper") == null) + ", play count " + PersistantLevelDataManager.GetInstance().GetLevelPlaycount(4));

Debug.Log("Host: the player walks into the arena");
GameObject.Find("Arena").SendMessage("OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
EngineLoop.Step(0.1f);
Debug.Log("Host: message \"" + InfoMessage.GetInstance().GetComponent<TextMesh>().text + "\", charlies out: " + CharliesOut());
EngineLoop.Run(4.5f);
Debug.Log("Host: after the messages, charlies out: " + CharliesOut());

static string CharliesOut()
{
	string names = "";
	foreach (Health charlie in GameObject.Find("Zone").GetComponentsInChildren<Health>())
		names += charlie.name + "; ";
	return names;
}
