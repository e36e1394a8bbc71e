using UnityEngine;

/*
This script controls the boss' phases and what happens between the phases
*/
public class MultiPhaseBossController : MonoBehaviour
{
    // The phases that the boss will go through.
    public BossPhase[] phases;

    // The Animation Node that will control the boss' animation.
    public Animation animationNode;
    
    // The main animation for the boss. 
    public AnimationClip mainAnimation;

    // The animation that the boss will use between the phases
    public AnimationClip endLoopingAnimation;
    
    // The phase that the boss is currently in.
    private int currentPhase;

    /// <summary>
    /// Phases are initialised before the object is deactivated, so they are ready when the boss
    /// spawns later.
    /// </summary>
    public void Awake() 
	{
		for (int i = 0; i < phases.Length; i++) 
		{
			phases[i].Initialise(gameObject);
		}
        if (animationNode == null)
        {
            animationNode = animation;
        }

        // Clips are added under their own names only when missing, so name lookups below always
        // resolve.
        if (mainAnimation != null && animationNode[mainAnimation.name] == null)
        {
            animationNode.AddClip(mainAnimation, mainAnimation.name);
        }

        if (endLoopingAnimation != null && animationNode[endLoopingAnimation.name] == null)
        {
            animationNode.AddClip(endLoopingAnimation, endLoopingAnimation.name);
        }
        
        // Deactivate the boss by default.
        gameObject.SetActive(false);
	}
    
    /* Activate the boss and spawn it. */
    public void StartSpawn()
    {
        gameObject.SetActive(true);
        // Deferred by zero seconds so the animation starts after activation has finished.
        Invoke("Spawn", 0.0f);
    }

    /* Spawn the boss and play its main animation. */
    public void Spawn()
    {
        animationNode.Play(mainAnimation.name);
    }

    /* Diable the boss after its final phase. */
    public void Disable()
    {
        // Deactivates the parent, so the whole boss hierarchy is hidden.
        transform.parent.gameObject.SetActive(false);
    }

    /* End the current phase early. */
    public void EndPhase()
    {
        CancelInvoke();
        phases[currentPhase].EndPhase();
    }

    /* Start the current phase. */
    public void StartPhase(int newPhase)
    {
        // Cancels any pending end loop left over from the previous phase.
        CancelInvoke();
        // A phase index past the end is ignored; the current phase stays as it is.
        if (newPhase >= phases.Length)
        {
            return;
        }

        // If the old phase is still active then call the endphase on it.
        if (phases[currentPhase].IsPhaseActive())
        {
            phases[currentPhase].EndPhase();
        }

        // Set the new phase to current phase.
        currentPhase = newPhase;

        // Begin the new phase.
        if (phases[newPhase].StartPhase() && animationNode[mainAnimation.name].enabled)
        {
            // Freeze the animation if the boss has to wait in idle for the phase to end. Eg if a wave has to be cleared.
            animationNode[mainAnimation.name].speed = 0;
        }
        else
        {
            // Play the end looping if the boss is going to end the phase after playing its main animation. Eg if its finshed firingi projectiles.
            Invoke("PlayEndLoop", (1 - animationNode[mainAnimation.name].normalizedTime) * mainAnimation.length);
        }
    }
    
    // Play the end loop between phase animation.
    public void PlayEndLoop()
    {
        if (endLoopingAnimation != null)
        {
            animationNode.CrossFade(endLoopingAnimation.name, 0.5f);
        }
    }

    // This method is called when the boss is killed, but before any destruction has occured.
    public void OnKill(bool gameOver)
    {
        // When a waiting phase reports it is done, the frozen animation resumes and the end loop
        // is scheduled for when it finishes.
        if (phases[currentPhase].ReportDead() && animationNode[mainAnimation.name].enabled)
        {
            CancelInvoke();
            animationNode[mainAnimation.name].speed = 1;
            Invoke("PlayEndLoop", (1 - animationNode[mainAnimation.name].normalizedTime) * mainAnimation.length);
        }
    }
}
