using UnityEngine;

/// <summary>
/// Starts its set piece by activating it.
/// </summary>
public class SetPieceTrigger : MonoBehaviour
{
	public GameObject setPiece;

	public void Trigger()
	{
		setPiece.SetActive(true);
	}
}
