using UnityEngine;
using System;

/// <summary>
/// Counts hits landing on a target after it is killed and spawns the highest-threshold award
/// reached.
/// </summary>
public class MultiHitCallout : MonoBehaviour
{
    /*
    Time start counting.
    */
    public bool startCounting;

    // The location that the award message will be spawned at.
    public Transform spawnLocation;
    
    // Offset for the multi hit awards
    public Vector3 awardMessageOffset = new Vector3(0f, 2f, 0f);
    
    // The number of hits done to the explosive
    private int hits;
    
    // The previously spawned award message.
    private MultiHitAwardMessage lastHitMessage;

    // The award messages that are spawned when the barrel is hit, but not killed
    public MultiHitAwardMessage[] awardMessages;

    [Serializable]
    public class MultiHitAwardMessage
    {
        // An award message to spawn when the barrel is hit but not killed
	    public GameObject awardMessage;

        // The minimum number of hits needed to spawn the award message
	    public int hitThreshold = 1;
    }

	// The frame the script started to count damage
	public int startCountingFrame;

	// Use this for initialization
	void Start()
	{
		hits = 0;
        if (spawnLocation == null)
        {
		    spawnLocation = transform;
        }
	}

	/// <summary>
    /// This method is called when the character is killed, but before any destruction of the
    /// character has occurred.
    /// <para>Start counting the damage on the target.</para>
    /// </summary>
    /// 
    /// <param name="gameOver">
    /// True if the kill is going to cause a game over.
    /// </param>
	private void OnKill(bool gameOver)
	{
	    // Counting begins only after the kill; damage before it never counts.
	    startCounting = true;
		// Start counting from the next frame, so the weapon affects are not counted
		startCountingFrame = Time.frameCount+1;
	}

	/// <summary>
    /// This method is called as soon as health has been damaged by a collision, before any other
    /// functionality.
    /// </summary>
    /// 
    /// <param name="parameters">
    /// Relevant parameters about the damage.
    /// </param>
    private void OnDamaged(Health.OnDamagedParameters parameters)
    {
        // Hits in the kill frame itself are skipped because the start frame is the next one.
        if (startCounting && startCountingFrame <= Time.frameCount && enabled)  // Check to see if the script is actively counting and this is not the same frame the target was killed.
        {
            if (parameters.damage > 0f)
			{
			    hits++;
			}
			
			// Get the relevant award message
			MultiHitAwardMessage awardMessage = System.Array.Find(awardMessages, message=>message.hitThreshold <= hits);
			if (awardMessage != null)
			{
                // Check to see if this award message has higher hitThreshold than ongoing award message.
			    if (lastHitMessage == null || lastHitMessage.hitThreshold < awardMessage.hitThreshold)
				{
				    lastHitMessage = awardMessage;
					
					// If the award exists, spawn it
					if (awardMessage.awardMessage != null)
                    {
                        ObjectPoolManager.InstantiatePooled(awardMessage.awardMessage, spawnLocation.position + awardMessageOffset, new Quaternion());
                    }
				}
			}
		}
	}
}
