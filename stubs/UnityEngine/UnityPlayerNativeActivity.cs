// Stand-in for the game's Android activity (its Java side) and the carrier billing it fronts, which
// can't run here. Settings answer with plain defaults that a host or test may change. Billing always
// answers unpaid (code 0) unless a test's own call sets payResultCode. Answers reach the game as
// Unity's UnitySendMessage does: to the object named nativeJNI, next frame.
using UnityEngine;

public class UnityPlayerNativeActivity
{
	public static UnityPlayerNativeActivity currentActivity = new UnityPlayerNativeActivity();

	public int operation = 0;
	public int platformID = 0;
	public string version = "1.0";
	public string umengAppKey = "";
	public string umengChannelID = "";
	public int musicStatus = 1;

	/// <summary>Billing's answer to every pay request: 0 unpaid. Only a test sets it.</summary>
	public int payResultCode = 0;

	public int getOperation() { return operation; }
	public int GetPlatformID() { return platformID; }
	public string getVersion() { return version; }
	public string getUMengAPPKey() { return umengAppKey; }
	public string getUMengChannelID() { return umengChannelID; }
	public int GetMusicStatus() { return musicStatus; }

	public void pay(int payID)
	{
		EngineLoop.UnitySendMessage("nativeJNI", "payCallback", payID + ":" + payResultCode);
	}

	public void moreGame() { Debug.Log("Activity: more games page"); }

	public void telecomGameExit()
	{
		EngineLoop.UnitySendMessage("nativeJNI", "OnTeleQuitCallback", "");
	}
}
