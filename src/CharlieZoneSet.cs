/*
 * Groups the CharlieZone components under one object so an arena activator can start, stop, poll
 * and kill them together. Spawn and Deactivate forward enter and exit calls to every zone, sending
 * the matching message up the collider's hierarchy once per zone. IsComplete is true only when
 * every zone has disabled itself.
 */
using UnityEngine;

public class CharlieZoneSet : MonoBehaviour 
{
    private CharlieZone[] charlieZoneTrigger;

    public void Awake()
    {
        charlieZoneTrigger = GetComponentsInChildren<CharlieZone>();
    }

    public void Spawn(Collider otherCollider)
    {
        for (int i = 0; i < charlieZoneTrigger.Length; ++i)
		{
			otherCollider.gameObject.SendMessageUpwards("OnCharlieTriggerEnter",SendMessageOptions.DontRequireReceiver);
			charlieZoneTrigger[i].OnCharlieTriggerEnter();
		}
    }

    public void Deactivate(Collider otherCollider)
    {
        for (int i = 0; i < charlieZoneTrigger.Length; ++i)
		{
			otherCollider.gameObject.SendMessageUpwards("OnCharlieTriggerExit",SendMessageOptions.DontRequireReceiver);
			charlieZoneTrigger[i].OnCharlieTriggerExit();
		}
    }

    public bool IsComplete()
    {
        for (int i = 0; i < charlieZoneTrigger.Length; ++i)
        {
            if (charlieZoneTrigger[i].enabled)
                return false;
        }

        return true;
    }

	public void KillAllCharliesAndDeactivate()
	{
		for (int i = 0; i < charlieZoneTrigger.Length; i++)
		{
			// Disabling the zone first makes its own enter and exit handlers return early from
			// then on.
			charlieZoneTrigger[i].enabled = false;
			charlieZoneTrigger[i].KillCharliesAndDeactivate();
		}
	}
}
