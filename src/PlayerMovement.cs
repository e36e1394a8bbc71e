using UnityEngine;

/// <summary>
/// The hero's movement state: standing still or running.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
	public enum MovementState
	{
		Stationary,
		Run
	}

	public MovementState State { get; private set; }

	public void ChangeState(MovementState state)
	{
		State = state;
	}

	private void OnRespawn(bool instant)
	{
		ChangeState(MovementState.Stationary);
	}

	private void OnRespawnLate(bool instant)
	{
		ChangeState(MovementState.Run);
	}
}
