using UnityEngine;

/// <summary>
/// Scrolls its transform over its child items, kept between the start and the furthest item.
/// </summary>
public class UIDragScroll : MonoBehaviour
{
	public Vector3 scrollLimit = Vector3.zero;

	public void GenerateScrollLimit()
	{
		scrollLimit = Vector3.zero;
		foreach (Transform child in GetComponentsInChildren<Transform>(true))
		{
			Vector3 offset = child.position - transform.position;
			if (offset.magnitude > scrollLimit.magnitude)
			{
				scrollLimit = offset;
			}
		}
	}

	/// <summary>
	/// Moves the scroller at once; animate is not used.
	/// </summary>
	public void SetScrollerPosition(Vector3 position, bool animate)
	{
		transform.localPosition = new Vector3(ClampAxis(position.x, scrollLimit.x), ClampAxis(position.y, scrollLimit.y), ClampAxis(position.z, scrollLimit.z));
	}

	private static float ClampAxis(float value, float limit)
	{
		return Mathf.Clamp(value, Mathf.Min(0.0f, -limit), Mathf.Max(0.0f, -limit));
	}
}
