/*
 * Plays randomly chosen child CharlieZoneSets one after another inside an arena trigger volume.
 * Awake collects the child sets and SetPieceTriggers into lists that shrink as items are used.
 * Entering the trigger shows the action message once and then, after its delay, resumes or spawns
 * a set. Leaving cancels a queued spawn and deactivates the current set. Update spawns the next
 * set once the current one reports complete, and each spawn may also fire one random set-piece
 * trigger. KillAllCharlieAndDeactivate stops any further spawning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharlieZoneArenaActivator : MonoBehaviour
{
    public string actionMessage = "action";

    private List<CharlieZoneSet> spawnZoneSetsList = new List<CharlieZoneSet>();
    private CharlieZoneSet[] charlieZoneSets;

    private List<SetPieceTrigger> randomTriggerList = new List<SetPieceTrigger>();
    private SetPieceTrigger[] randomTriggers;

    private CharlieZoneSet currentSet;
    private Collider triggerCollider;
    private InfoMessage infoMessage;
    private bool displayActionMessage = true;

    public float additionalMessageTime;
    private bool killedAll = false;

    public void OnTriggerEnter(Collider otherCollider)
    {
        if (killedAll)
            return;

        // Stored so that SpawnNewSet, which runs later through Invoke or Update, and Deactivate
        // can pass it on to the set.
        triggerCollider = otherCollider;

        float delay = 0.0f;
        if (displayActionMessage && actionMessage != string.Empty)
        {
            delay = infoMessage.Display(actionMessage, true, additionalMessageTime, true);
            // The flag stays false after the first display, so later entries spawn with a delay of
            // zero.
            displayActionMessage = false;
        }

        // A set left unfinished when the player went out resumes; otherwise a new one spawns.
        if (currentSet != null && !currentSet.IsComplete())
            currentSet.Spawn(triggerCollider);
        else
            Invoke("SpawnNewSet", delay);

    }

    public void OnTriggerExit(Collider otherCollider)
    {
        // A spawn still waiting on the message delay is cancelled, so leaving early spawns nothing.
        CancelInvoke("SpawnNewSet");
        Deactivate();
    }

    private void Deactivate()
    {
        if (currentSet == null)
        {
            return;
        }

        currentSet.Deactivate(triggerCollider);
    }

    private void SpawnNewSet()
    {
        // While triggers remain, each spawn has about a 7% chance to fire one of them. A fired
        // trigger is removed, so each one fires at most once.
        if (randomTriggerList.Count > 0 && UnityEngine.Random.value < 0.07f)
        {
            int triggerIndex = Mathf.Clamp(UnityEngine.Random.Range(0, randomTriggerList.Count), 0, randomTriggerList.Count - 1);
            randomTriggerList[triggerIndex].Trigger();                         
            randomTriggerList.RemoveAt(triggerIndex);
        }

        // Setting currentSet to null here also stops Update from calling this method again.
        if (spawnZoneSetsList.Count == 0)
        {
            Debug.LogWarning("CharlieZoneArenaActivator.SpawnNewSet(): No more zones to spawn.");
            currentSet = null;
            return;
        }

        // Integer Range excludes its upper bound, so the index already falls in 0..Count-1, and
        // the clamp keeps it there.
        int index = Mathf.Clamp(UnityEngine.Random.Range(0, spawnZoneSetsList.Count), 0, spawnZoneSetsList.Count - 1);
        currentSet = spawnZoneSetsList[index];
        // Removing the chosen set means no set is spawned twice.
        spawnZoneSetsList.RemoveAt(index);

        if (currentSet == null)
        {
            Debug.LogError("CharlieZoneArenaActivator.SpawnNewSet(): No more zones to spawn.");
            return;
        }

        currentSet.Spawn(triggerCollider);
    }

    private void Update()
    {
        // This polls every frame. Because a spawn replaces currentSet with a new set, it normally
        // fires once for each completed set.
        if (!killedAll && currentSet != null && currentSet.IsComplete())
        {
            SpawnNewSet();
        }
    }

    private void Awake()
    {
        randomTriggerList.AddRange(GetComponentsInChildren<SetPieceTrigger>());
        spawnZoneSetsList.AddRange(GetComponentsInChildren<CharlieZoneSet>());
        infoMessage = InfoMessage.GetInstance();
    }

    public void KillAllCharlieAndDeactivate()
    {
        // Set first so that Update and OnTriggerEnter stop spawning, and a spawn still waiting on
        // the message delay is cancelled.
        killedAll = true;
        CancelInvoke("SpawnNewSet");

        if(currentSet != null)
        {
            currentSet.KillAllCharliesAndDeactivate();
        }
    }
}
