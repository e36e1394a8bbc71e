using UnityEngine;

/// <summary>
/// One phase of a multi phase boss. A phase with waveKills above 0 waits for that many kills.
/// </summary>
[System.Serializable]
public class BossPhase
{
	// Kills that end the phase; 0: the phase doesn't wait.
	public int waveKills;

	private GameObject boss;
	private bool active;
	private int kills;

	public void Initialise(GameObject boss)
	{
		this.boss = boss;
	}

	public bool StartPhase()
	{
		active = true;
		kills = 0;
		return waveKills > 0;
	}

	public void EndPhase()
	{
		active = false;
	}

	public bool IsPhaseActive()
	{
		return active;
	}

	public bool ReportDead()
	{
		if (!active || waveKills <= 0)
		{
			return false;
		}

		kills++;
		if (kills >= waveKills)
		{
			EndPhase();
			return true;
		}
		return false;
	}
}
