using UnityEngine;

/// <summary>
/// Score values of an award message; ChickenAwards compares them to pick the best award.
/// </summary>
public class ScoreOnStart : MonoBehaviour
{
	public int comboMultiplierAddition;
	public int priority;
}
