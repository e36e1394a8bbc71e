/*
 * Picks and spawns score award effects when chickens die, and reports chicken-related
 * achievements. Each chicken's OnDamaged records the kill frame and damage type and may pick an
 * overkill award. OnKill updates static counters shared by all chickens: deaths this level, kills
 * since the last reset, the sum of their positions, and the last kill time used for chains. In
 * LateUpdate, when two or more chickens die together, one chicken claims a multikill award at
 * their average position and the others drop theirs. An award is spawned from a pending slot once
 * a frame has passed since the last kill. SetBestAward keeps the highest-ranking candidate.
 */
using UnityEngine;

public class ChickenAwards : MonoBehaviour
{
	// Hack to get around the differences in platforms, as on iPad the chickens die befor OnLevelFinished is called.
	private static int chickensDead = 0;
	private static int lastChickenMission = -1;

    public static void OnLevelFinished()
    {
        // lastChickenMission starts at -1, so a level where no chicken ever ran Awake never earns
        // this.
        if(chickensDead == 0 && lastChickenMission == Application.loadedLevel)
        {
            InGameAchievementManager.ReportAchievement("no_chicken_kills",1);
        }
    }

	private Transform rigidbodyNode;
	private Health health;

	public Vector3 awardSpawnOffset;

	private Health.DamageType damageTypeOnKill;

	public GameObject overKillAward;
	public GameObject explosionKillAward;

	/// <summary>
	/// An overkill needs HealthPoints at or below -4 in the frame of the kill.
	/// </summary>
	private int excessiveDamageThreshold = 4;
	private int killedFrame;

	// Multikill things;

	public GameObject[] multiKillMessages;
	public GameObject[] chainKillMessages;

	private static int multiKillCount = 0;
	private static Vector3 positionTally = Vector3.zero;

    private static bool multikillAwarded = false;
    private bool multikillAwardedByThisChicken = false;

	public float chainKillTimeOut = 1.0f;
	private static float lastKillTime = 0.0f;
	private static int lastKillFrame = 0;
	private static int chainedKills = 0;

	private GameObject bestAward = null;
	private GameObject bestAwardPending = null;

	private Vector3 bestAwardPosition = Vector3.zero;
	private Vector3 bestAwardPositionPending = Vector3.zero;

	private void Awake()
	{
		rigidbodyNode = GetComponentInChildren<Rigidbody>().transform;
		health = GetComponent<Health>();

		// Hack to get around the differences in platforms, as on iPad the chickens die befor OnLevelFinished is called.
		chickensDead = 0;
		lastChickenMission = Application.loadedLevel;
	}

	private void OnDamaged( Health.OnDamagedParameters parameters )
	{
		if ( parameters.killed )
		{
			killedFrame = Time.frameCount;
			damageTypeOnKill = parameters.damageType;

			if ( parameters.weaponType == PlayerGun.WeaponType.ChickenLauncher )
			{
				InGameAchievementManager.ReportAchievement( "chicken_chicken", 1 );
			}
		}

		OverKill();
	}

	private void OverKill()
	{
		// The frame check counts only damage in the kill's own frame, so a hit on an already dead
		// chicken in a later frame earns nothing.
		if ( killedFrame == Time.frameCount && health.HealthPoints <= -excessiveDamageThreshold )
		{
			if ( damageTypeOnKill == Health.DamageType.Projectile )
			{
				SetBestAward(overKillAward);
			}
			else
			{
				SetBestAward(explosionKillAward);
			}
		}
	}

	private void OnKill( bool gameOver )
	{
		ChainKill();
		chickensDead++;
		multiKillCount++;
		positionTally += rigidbodyNode.position;
		lastKillTime = Time.time;
		lastKillFrame = Time.frameCount;
	}

	private void ChainKill()
	{
		// ChainKill runs before OnKill updates lastKillTime, so the test compares against the
		// previous kill. The first chained kill uses message 0. With three messages, a fifth
		// chained kill clamps to index 2.
		if (lastKillTime + chainKillTimeOut > Time.time)
		{
			chainedKills++;
			int index = chainedKills - 1;
			index = Mathf.Clamp(index, 0, chainKillMessages.Length - 1);
			SetBestAward(chainKillMessages[index]);
		}
		else
		{
			// A kill after the timeout earns no chain award, and the next quick kill counts as
			// chain number one again.
			chainedKills = 0;
		}
	}

	private void SpawnAward( GameObject message , Vector3 worldPosition )
	{
		ObjectPoolManager.InstantiatePooled(message, worldPosition, Quaternion.identity);
	}

	private void LateUpdate()
	{
		// multiKillCount is the number of kills since the last reset. For example, three kills
		// select message index 1.
		if ( multiKillCount > 1 && multiKillMessages != null && multiKillMessages.Length > 0 )
		{
			// Only the first chicken to reach this since the reset, or the chicken that already
			// claimed it, handles the multikill. A true result from SetBestAward marks the claim.
			if(!multikillAwarded || (multikillAwarded && multikillAwardedByThisChicken))
			{
				int index = multiKillCount - 2;
				index = Mathf.Clamp(index, 0, multiKillMessages.Length - 1);
				if(SetBestAward(multiKillMessages[index], ((positionTally / multiKillCount) + awardSpawnOffset)))
				{
					bestAwardPending = bestAward;
					bestAwardPositionPending = bestAwardPosition;
					multikillAwardedByThisChicken = true;
					bestAward = null;
				}
				
				multikillAwarded = true;
			}
		}

		// Chickens that did not claim the multikill drop their own awards, so only the multikill
		// shows.
		if(multikillAwarded && !multikillAwardedByThisChicken)
		{
			bestAward = null;
            bestAwardPending = null;
		}
        
		if ( bestAward != null && !multikillAwarded)
		{
			bestAwardPending = bestAward;
			bestAwardPositionPending = bestAwardPosition;
			bestAward = null;
		}

		// Spawning waits at least one frame after the last kill, so every kill in that frame is
		// counted before the award is placed. The shared state is reset only when there is no
		// multikill or this chicken claimed it.
		if (Time.frameCount - lastKillFrame >= 1)
		{
			if (bestAwardPending != null)
			{
				SpawnAward(bestAwardPending, bestAwardPositionPending);
			}

			if(!multikillAwarded || (multikillAwarded && multikillAwardedByThisChicken))
			{
                multikillAwardedByThisChicken = false;
				bestAwardPending = null;
				bestAwardPositionPending = Vector3.zero;
				multiKillCount = 0;
				positionTally = Vector3.zero;
				multikillAwarded = false;
			}
		}

		// Cleared each frame so a candidate never carries over into the next frame's comparison.
		bestAward = null;
	}

	private void SetBestAward( GameObject award )
	{
		SetBestAward( award , (rigidbodyNode.position + awardSpawnOffset));
	}

	/// <summary>
	/// Returns false for a null award or a lower comboMultiplierAddition. A new award replaces the
	/// current best only when its multiplier is at least as high and its priority is strictly
	/// higher. With equal priority it keeps the current one but still returns true.
	/// </summary>
	private bool SetBestAward( GameObject award, Vector3 spawnPosition)
	{
		if ( award == null )
		{
			return false;
		}

		if ( bestAward == null )
		{
			bestAward = award;
			bestAwardPosition = spawnPosition;
			return true;
		}

		ScoreOnStart currentBest = bestAward.GetComponent<ScoreOnStart>();
		ScoreOnStart newAward = award.GetComponent<ScoreOnStart>();

		if(currentBest.comboMultiplierAddition <= newAward.comboMultiplierAddition)
		{
			if(currentBest.priority < newAward.priority)
			{
				bestAward = award;
				bestAwardPosition = spawnPosition;
			}
			return true;
		}
		return false;
	}
}
