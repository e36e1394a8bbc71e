/*
 * Runs a series of child CharlieSet groups one at a time while the player is inside a trigger.
 * Awake registers the zone with each linked Cover, collects the child sets, orders them by name
 * with random tie-breaking, and disables them all. OnCharlieTriggerEnter may show a message and
 * then enables the current set, either after the delay the message returns or at once.
 * OnCharlieTriggerExit cancels any pending enable and disables the current set. When a set
 * finishes, it is removed and the next one is enabled. Once none are left, the zone unregisters
 * from its covers and disables itself, so the enter and exit handlers return early from then on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class CharlieZone : MonoBehaviour
{
    public string actionMessage = "action";
    public bool waitForPopupBeforeSpawn = true;

    /// <summary>
    /// Holds the sets still to be played. Finished sets are removed, so with non-random selection
    /// index 0 is always the next set in name order.
    /// </summary>
    private List<CharlieSet> charlieSets = new List<CharlieSet>();
	
	/// <summary>
	/// Index of the active set. OnCharlieSetFinished, OnCharlieTriggerExit and
	/// KillCharliesAndDeactivate all read it to find that set.
	/// </summary>
	private int currentSet;
	private bool displayActionMessage = true;
	
	private PlayerMovement heroMovement;
	
	public Cover[] relateCoverObjects;
	
	public float additionalMessageTime;
	
	private InfoMessage infoMessage;

	private void Awake()
	{
		foreach (Cover cover in relateCoverObjects)
			cover.AddZone();
		
		CharlieSet[] Sets = GetComponentsInChildren<CharlieSet>();
		heroMovement = CachedUniqueTagObjectMap.GetObject("Player").GetComponent<PlayerMovement>();
		
		if (Sets != null && Sets.Length > 0)
		{
			charlieSets.AddRange(Sets);
            //Sort based on name then random far fewer iterations, could do an in order call the ones with the same name are random, but better not to have unnecessary sorts
            Dictionary<CharlieSet, float> randomKeys = new Dictionary<CharlieSet, float>();
            // Each set draws its key once before sorting, so the comparer sees the same value for
            // a set across every comparison. For example, two sets both named "A" with keys 0.7
            // and 0.2 sort with the 0.2 set first.
            foreach (CharlieSet set in Sets)
                randomKeys[set] = UnityEngine.Random.value;
            charlieSets.Sort((CharlieSet set1, CharlieSet set2) => 
            {
                int ret = set1.name.CompareTo(set2.name);
                // A set compared with itself returns 0 straight from the name comparison.
                if (ret == 0 && set1 != set2)
                    return randomKeys[set1].CompareTo(randomKeys[set2]);
                return ret;
            }
            );

			for (int i = 0; i < charlieSets.Count; i++)
			{
				CharlieSet current = charlieSets[i];
				if(current != null)
                    current.DisableCharlies(false);
            }
		}
		infoMessage = InfoMessage.GetInstance ();
	}

	public void OnCharlieSetFinished()
	{
		// This relies on currentSet still pointing at the set that just finished.
		if (charlieSets.Count > 0)
			charlieSets.RemoveAt(currentSet);
	
		if (charlieSets.Count > 0)
			EnableCurrentSet();
		else
		{
			if (relateCoverObjects != null)
			{
				foreach (Cover cover in relateCoverObjects)
					cover.RemoveZone();
			}
			// CharlieZoneSet.IsComplete treats a disabled zone as done.
			enabled = false;
		}
	}

    public void OnCharlieTriggerEnter()
    {
        if (!enabled) return;

        if (charlieSets.Count > 0)
        {
            float delay = 0.0f;
            if (displayActionMessage && actionMessage != string.Empty)
            {
                delay = infoMessage.Display(actionMessage, true, additionalMessageTime, true);
            }

            if (waitForPopupBeforeSpawn)
                Invoke("EnableCurrentSet", delay);
            else
                EnableCurrentSet();
        }
    }
	
	public void EnableCurrentSet()
	{
		// In Arcade or Arena levels, a stationary player gets a random remaining set and a moving
		// one gets the first. With three sets left, Range(0, 3) gives 0, 1 or 2 because the
		// integer upper bound is exclusive. Other level types always take index 0.
		if((GameModeManager.GetLevelsType() == GameModeSettings.LevelsType.Arcade || 
			GameModeManager.GetLevelsType() == GameModeSettings.LevelsType.Arena))
		{
            if (heroMovement.State == PlayerMovement.MovementState.Stationary)
                currentSet = UnityEngine.Random.Range(0, charlieSets.Count);
            else
                currentSet = 0;

            Mathf.Clamp(currentSet, 0, charlieSets.Count - 1);
        }
		else
			currentSet = 0;

        // With an empty list nothing is enabled.
        if (charlieSets != null && currentSet >= 0 && currentSet < charlieSets.Count && charlieSets.Count > 0)			
			charlieSets[currentSet].EnableCharlies();
	}

    public void OnCharlieTriggerExit()
    {
        if (!enabled) return;

        if (charlieSets.Count > 0)
        {
            // Stops an enable that OnCharlieTriggerEnter queued, so a player who leaves during the
            // message spawns nothing.
            CancelInvoke("EnableCurrentSet");
            charlieSets[currentSet].DisableCharlies(true);
        }
    }

	public void KillCharliesAndDeactivate()
	{
		if (charlieSets.Count > 0)
		{
			CharlieSet currentSet = charlieSets[this.currentSet];
			// The list is emptied before the kill. If the kill leads to OnCharlieSetFinished, that
			// call skips the removal and takes the empty-list branch, which unregisters the covers
			// and disables the zone.
			charlieSets.Clear();
			currentSet.KillCharlies();
		}
	}
}
