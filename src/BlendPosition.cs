using UnityEngine;
using System.Collections;

/// <summary>
/// Coroutines that blend a node to a target over time.
/// </summary>
public static class BlendPosition
{
	/// <summary>
	/// Moves the node's local position and rotation from where they are to the target over that many
	/// seconds, one step a frame, ending exactly on the target.
	/// </summary>
	public static IEnumerator BlendNodeToTargetLocal(Transform node, Vector3 localPos, Quaternion localRot, float seconds)
	{
		Vector3 startPosition = node.localPosition;
		Quaternion startRotation = node.localRotation;
		float elapsed = 0.0f;
		while (elapsed < seconds)
		{
			float blend = elapsed / seconds;
			node.localPosition = Vector3.Lerp(startPosition, localPos, blend);
			node.localRotation = Quaternion.Slerp(startRotation, localRot, blend);
			yield return null;
			elapsed += Time.deltaTime;
		}
		node.localPosition = localPos;
		node.localRotation = localRot;
	}
}
