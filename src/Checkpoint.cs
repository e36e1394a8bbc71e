/*
 * When anything enters its trigger, the checkpoint runs its spawn animation at normal speed and
 * plays its sound. The checkpoint text appears after messageDelay seconds.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public Animation animationNode;
	public AnimationClip spawnAnimation;
	public Vector3 effectOffset = Vector3.zero;
	public GameObject checkPointEffect;
	
	public string checkpointMessage = "Checkpoint";
	public float messageDelay = 0.3f;
	
	private InfoMessage infoMessage;
	
	private void Awake()
	{
		infoMessage = InfoMessage.GetInstance();
	}
	
	private void OnTriggerEnter()
	{
		animationNode[spawnAnimation.name].speed = 1.0f;
		audio.Play();
		
		Invoke ("ShowCheckpointMessage", messageDelay);
	}

	private void ShowCheckpointMessage()
	{
		infoMessage.Display(checkpointMessage,true,true);
	}
}
