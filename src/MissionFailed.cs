/*
 * Sets up the mission failed screen from the reason stored on UIMenuManager and logs the analytics
 * event. A hostage kill shows the extra texts and resets the reason to Normal.
 */
using UnityEngine;

public class MissionFailed : MonoBehaviour
{
	public GameObject tip;
	public GameObject killedText;
	public GameObject fireText;
	// Use this for initialization
	void Start () 
	{	
		switch(UIMenuManager.failedReason)
		{
		case FailReasons.KilledHostage:
		{
			tip.SetActive(true);
			killedText.SetActive(true);
			fireText.SetActive(true);
			UIMenuManager.failedReason = FailReasons.Normal;
			break;
		}
		default:
		{
			tip.SetActive(true);
			killedText.SetActive(false);
			fireText.SetActive(false);
			break;
		}
		}
		AnalyticsManager.OnEventSection("", "level:"+Application.loadedLevel,"ui_fail_9");	
	}
}
