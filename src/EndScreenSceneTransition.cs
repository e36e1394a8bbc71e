using UnityEngine;

/// <summary>
/// Loads another scene.
/// </summary>
public class EndScreenSceneTransition : MonoBehaviour
{
	public void StartTransitionToScene(int sceneIndex)
	{
		Application.LoadLevel(sceneIndex);
	}
}
