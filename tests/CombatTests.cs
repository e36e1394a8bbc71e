using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class CombatTests : EngineTest
{
	/// <summary>
	/// Passing true includes Health on inactive charlies, so hidden sets still report them. The
	/// set's own object must be active, because GameObject.Find skips inactive objects, and a
	/// missing set throws here.
	/// </summary>
	private static Health[] Charlies(string set) { return GameObject.Find(set).GetComponentsInChildren<Health>(true); }

	/// <summary>
	/// Deals each health damage equal to its current HealthPoints as one standard-gun projectile
	/// hit. With no arguments it does nothing.
	/// </summary>
	private static void Kill(params Health[] healths)
	{
		foreach (Health h in healths)
			h.Damage(h.HealthPoints, Health.DamageType.Projectile, PlayerGun.WeaponType.Standard);
	}

	/// <summary>
	/// All over no items is true, so a set with no charlies counts as active.
	/// </summary>
	private static bool Active(string set) { return Charlies(set).All(h => h.gameObject.activeSelf); }

	/// <summary>
	/// Flattens the charlies of every named set, so one visible charlie in any of them makes this
	/// false.
	/// </summary>
	private static bool Hidden(params string[] sets) { return sets.SelectMany(Charlies).All(h => !h.gameObject.activeSelf); }

	[Fact]
	public void ZoneSpawnsSetAfterMessageThenNextWhenKilledThenFreesCover()
	{
		Application.LoadLevel(4);
		// Advances 0.1 seconds after the load so the level's scripts have run before anything is
		// looked up.
		EngineLoop.Step(0.1f);
		CharlieZone zone = Find<CharlieZone>("Zone");
		Assert.True(Hidden("Set A", "Set B"));
		zone.OnCharlieTriggerEnter();
		Assert.Equal("action", Find<TextMesh>("InfoMessage").text);
		// Entering shows the action message at once, but the set must still be hidden at 1.9
		// seconds and up by 2.1, which brackets the spawn delay.
		EngineLoop.Run(1.9f);
		Assert.False(Active("Set A"));
		EngineLoop.Run(0.2f);
		Assert.True(Active("Set A"));
		// After one of Set A's charlies dies, Set B stays hidden. It appears only once the second
		// one is dead too.
		Kill(Charlies("Set A")[0]);
		Assert.True(Hidden("Set B"));
		Kill(Charlies("Set A")[1]);
		Assert.True(Active("Set B"));
		// Cover stays enabled while Set B lives, and the cover and the zone are both disabled
		// after the last set dies.
		Assert.True(Find<Cover>("Cover").enabled);
		Kill(Charlies("Set B"));
		Assert.False(Find<Cover>("Cover").enabled);
		Assert.False(zone.enabled);
	}

	[Fact]
	public void ZoneLeftBeforeDelaySpawnsNothingAndArcadeStationaryHeroGetsRandomSet()
	{
		// Set before the load so the scripts see arcade mode from the start.
		GameModeManager.gameMode = GameModes.Arcade;
		Application.LoadLevel(4);
		EngineLoop.Run(4f);
		CharlieZone zone = Find<CharlieZone>("Zone");
		zone.OnCharlieTriggerEnter();
		// Leaving after one second, inside the two-second delay, must cancel the pending spawn:
		// three more seconds pass and both sets stay hidden.
		EngineLoop.Run(1f);
		zone.OnCharlieTriggerExit();
		EngineLoop.Run(3f);
		Assert.True(Hidden("Set A", "Set B"));
		// With a stationary hero in arcade mode the zone is expected to pick its set at random,
		// and the reseed below fixes that draw.
		Find<PlayerMovement>("Player").ChangeState(PlayerMovement.MovementState.Stationary);
		Random.seed = 0; // Range(0, 2) draws 1
		zone.OnCharlieTriggerEnter();
		EngineLoop.Run(2.1f);
		Assert.True(Active("Set B"));
		Assert.True(Hidden("Set A"));
	}

	/// <summary>
	/// Wraps Scenes.Build so a test can graft extra objects onto the built Arena object before
	/// LoadLevel returns. The 0.1 second step lets the scripts run before the activator is looked
	/// up.
	/// </summary>
	private CharlieZoneArenaActivator LoadArena(Action<GameObject> extra)
	{
		EngineLoop.SceneBuilder = level =>
		{
			Scenes.Build(level);
			extra(GameObject.Find("Arena"));
		};
		Application.LoadLevel(4);
		EngineLoop.Step(0.1f);
		return Find<CharlieZoneArenaActivator>("Arena");
	}

	[Fact]
	public void ArenaShowsMessageOnceSpawnsRandomZoneSetsInTurnAndExitDeactivates()
	{
		CharlieZoneArenaActivator arena = LoadArena(a =>
		{
			a.GetComponent<CharlieZoneArenaActivator>().actionMessage = "arena";
			// Adds a second zone set under the arena: one zone with no cover objects, holding Set
			// C with a single 10-point charlie.
			GameObject zone = Scenes.Make("Zone 2", Scenes.Add<CharlieZoneSet>(Scenes.Make("ZoneSet 2", a)).gameObject);
			Scenes.Add<CharlieZone>(zone).relateCoverObjects = new Cover[0];
			Scenes.Add<Health>(Scenes.Make("Set C charlie", Scenes.Add<CharlieSet>(Scenes.Make("Set C", zone)).gameObject)).HealthPoints = 10;
		});
		Collider player = Find<Collider>("Player");
		TextMesh message = Find<TextMesh>("InfoMessage");
		Random.seed = 0; // Range(0, 2) draws 1: the second zone set
		// Triggers are sent as messages with the player's collider as the argument.
		arena.SendMessage("OnTriggerEnter", player);
		Assert.Equal("arena", message.text);
		// After 4.1 seconds only the randomly chosen zone's Set C is up, and the other zone's Set
		// A is not.
		EngineLoop.Run(4.1f);
		Assert.True(Active("Set C"));
		Assert.False(Active("Set A"));
		// Clearing Set C moves on to the remaining zone, whose Set A must appear within 2.1
		// seconds.
		Kill(Charlies("Set C"));
		EngineLoop.Run(2.1f);
		Assert.True(Active("Set A"));
		// Leaving hides the active set immediately, without any frame being run.
		arena.SendMessage("OnTriggerExit", player);
		Assert.True(Hidden("Set A"));
		// The message is force-hidden so that the re-entry's text can be read. The arena's own
		// message is shown only once, and the zone's action message appears instead.
		InfoMessage.GetInstance().ForceHideMessage();
		arena.SendMessage("OnTriggerEnter", player);
		Assert.Equal("action", message.text);
		EngineLoop.Run(2.1f);
		Assert.True(Active("Set A"));
	}

	[Fact]
	public void ArenaLeftOrKilledBeforeSpawnDelaySpawnsNoSet()
	{
		CharlieZoneArenaActivator arena = LoadArena(a => { });
		Collider player = Find<Collider>("Player");
		// Leaving one second after entering must cancel the arena's pending first spawn.
		arena.SendMessage("OnTriggerEnter", player);
		EngineLoop.Run(1f);
		arena.SendMessage("OnTriggerExit", player);
		EngineLoop.Run(4f);
		Assert.True(Hidden("Set A", "Set B"));
		// Killing all right after entering, before any time passes, must also cancel that spawn.
		arena.SendMessage("OnTriggerEnter", player);
		arena.KillAllCharlieAndDeactivate();
		EngineLoop.Run(3f);
		Assert.True(Hidden("Set A", "Set B"));
	}

	[Fact]
	public void ArenaKillAllKillsCurrentCharliesAndStopsSpawning()
	{
		CharlieZoneArenaActivator arena = LoadArena(a => { });
		Collider player = Find<Collider>("Player");
		arena.SendMessage("OnTriggerEnter", player);
		EngineLoop.Run(4.1f);
		Assert.True(Active("Set A"));
		// KillAll takes every live charlie to zero or below and disables the zone at once.
		arena.KillAllCharlieAndDeactivate();
		Assert.True(Charlies("Set A").All(h => h.HealthPoints <= 0));
		Assert.False(Find<CharlieZone>("Zone").enabled);
		// Re-entering afterwards must not run on to the point that logs No more zones.
		arena.SendMessage("OnTriggerEnter", player);
		EngineLoop.Run(3f);
		Assert.DoesNotContain("No more zones", Log);
	}

	[Fact]
	public void ArenaSetPieceFiresOnSevenPercentDrawOnlyOnce()
	{
		GameObject piece = null;
		CharlieZoneArenaActivator arena = LoadArena(a =>
		{
			// The set piece is created with no parent and starts out inactive, as the first check
			// below expects.
			piece = Scenes.Make("SetPiece", null, false);
			Scenes.Add<SetPieceTrigger>(Scenes.Make("SetPieceTrigger", a)).setPiece = piece;
		});
		Collider player = Find<Collider>("Player");
		Random.seed = 0; // value 0.726
		arena.SendMessage("OnTriggerEnter", player);
		// A draw of 0.726 misses the seven percent chance, so the piece stays hidden after the
		// first entry.
		EngineLoop.Run(2.1f);
		Assert.False(piece.activeSelf);
		// Reseeding before the kills makes the next draw 0.040, under seven percent. Once both
		// sets die and the zones run out, the piece turns on.
		Random.seed = 14; // value 0.040
		Kill(Charlies("Set A"));
		Kill(Charlies("Set B"));
		EngineLoop.Step(0.1f);
		Assert.Contains("No more zones", Log);
		Assert.True(piece.activeSelf);
		// The piece is hidden again and the same low draw is set up, yet re-entering must not fire
		// it a second time.
		piece.SetActive(false);
		Random.seed = 14;
		arena.SendMessage("OnTriggerEnter", player);
		EngineLoop.Run(0.2f);
		Assert.False(piece.activeSelf);
	}

	[Fact]
	public void CheckpointPlaysSpawnAnimationAndSoundThenShowsMessageAfterDelay()
	{
		Checkpoint checkpoint = null;
		// Replaces the whole scene with just an InfoMessage and a Checkpoint that has audio and a
		// one-second Spawn clip.
		EngineLoop.SceneBuilder = level =>
		{
			Scenes.Add<InfoMessage>(Scenes.Add<TextMesh>(Scenes.Make("InfoMessage")).gameObject);
			checkpoint = Scenes.Add<Checkpoint>(Scenes.Make("Checkpoint"));
			Scenes.Add<AudioSource>(checkpoint.gameObject);
			checkpoint.animationNode = Scenes.Add<Animation>(checkpoint.gameObject);
			checkpoint.spawnAnimation = new AnimationClip { name = "Spawn", length = 1 };
			checkpoint.animationNode.AddClip(checkpoint.spawnAnimation, "Spawn");
			// Speed starts at zero so the check below can tell that the trigger set it to 1.
			checkpoint.animationNode["Spawn"].speed = 0;
		};
		Application.LoadLevel(5);
		EngineLoop.Step(0.1f);
		checkpoint.SendMessage("OnTriggerEnter", new GameObject("Hero").AddComponent<Collider>());
		Assert.Equal(1, checkpoint.animationNode["Spawn"].speed);
		Assert.True(checkpoint.audio.isPlaying);
		// No text at 0.2 seconds and Checkpoint by 0.4, which brackets the message delay.
		EngineLoop.Run(0.2f);
		Assert.Equal("", Find<TextMesh>("InfoMessage").text);
		EngineLoop.Run(0.2f);
		Assert.Equal("Checkpoint", Find<TextMesh>("InfoMessage").text);
	}

	/// <summary>
	/// Builds count chickens, each with 10 health and a Rigidbody child. Chicken i sits at x = 2i,
	/// and its award prefabs sit under the inactive Prefabs object. An award appears as an active
	/// root named after its prefab plus (Clone).
	/// </summary>
	private static ChickenAwards[] LoadChickens(int count)
	{
		var chickens = new ChickenAwards[count];
		EngineLoop.SceneBuilder = level =>
		{
			GameObject prefabs = Scenes.Make("Prefabs", null, false);
			GameObject[] awards = new[] { "Overkill", "Explosion", "Chain", "Multi" }.Select(n => Scenes.Add<ScoreOnStart>(Scenes.Make(n, prefabs)).gameObject).ToArray();
			for (int i = 0; i < count; i++)
			{
				GameObject go = Scenes.Make("Chicken " + i);
				Scenes.Add<Health>(go).HealthPoints = 10;
				Scenes.Add<Rigidbody>(Scenes.Make("Body", go));
				go.transform.position = new Vector3(2 * i, 0, 0);
				ChickenAwards c = chickens[i] = Scenes.Add<ChickenAwards>(go);
				c.awardSpawnOffset = new Vector3(0, 1, 0);
				c.overKillAward = awards[0];
				c.explosionKillAward = awards[1];
				c.chainKillMessages = new[] { awards[2] };
				c.multiKillMessages = new[] { awards[3] };
			}
		};
		Application.LoadLevel(5);
		EngineLoop.Run(1.5f);
		return chickens;
	}

	/// <summary>
	/// Yields once, so the hits run on a later resume rather than inside StartCoroutine.
	/// </summary>
	private static IEnumerator Later(Action hits)
	{
		yield return null;
		hits();
	}

	// Hits land inside the next frame (before its LateUpdate), as Unity's physics delivers them.
	private static void InFrame(ChickenAwards host, float damage, Health.DamageType type = Health.DamageType.Projectile, PlayerGun.WeaponType weapon = PlayerGun.WeaponType.Standard, ChickenAwards also = null)
	{
		// also takes the same damage in the same resume, which stages two kills in one frame. The
		// Step then runs that frame.
		host.StartCoroutine(Later(() =>
		{
			host.GetComponent<Health>().Damage(damage, type, weapon);
			also?.GetComponent<Health>().Damage(damage, type, weapon);
		}));
		EngineLoop.Step(0.1f);
	}

	/// <summary>
	/// Deactivates the clone it finds, so later lookups skip it, because Find only sees active
	/// objects. A second call returning null therefore shows the award was spawned only once.
	/// </summary>
	private static GameObject TakeSpawned(string award)
	{
		GameObject found = GameObject.Find(award + "(Clone)");
		found?.SetActive(false);
		return found;
	}

	[Fact]
	public void ChickenOverkillSpawnsAwardByDamageTypeOneFrameLater()
	{
		ChickenAwards[] c = LoadChickens(3);
		// 14 damage on a 10-point chicken is an overkill. The award is absent in the hit's frame
		// and appears one step later at (0,0,0) plus the (0,1,0) offset.
		InFrame(c[0], 14);
		Assert.Null(GameObject.Find("Overkill(Clone)"));
		EngineLoop.Step(0.1f);
		Assert.Equal(new Vector3(0, 1, 0), TakeSpawned("Overkill").transform.position);
		EngineLoop.Run(1.5f);
		// Explosion damage spawns the Explosion award instead.
		InFrame(c[1], 14, Health.DamageType.Explosion);
		EngineLoop.Step(0.1f);
		Assert.NotNull(TakeSpawned("Explosion"));
		EngineLoop.Run(1.5f);
		// 13 damage must not count as overkill while 14 does, so the cutoff lies between them for
		// a 10-point chicken.
		InFrame(c[2], 13);
		EngineLoop.Run(0.2f);
		Assert.Null(TakeSpawned("Overkill"));
	}

	[Fact]
	public void ChickenChainKillThenSameFrameKillsSpawnOneMultiKillAtMeanPosition()
	{
		ChickenAwards[] c = LoadChickens(4);
		// A lone kill gives no Chain, but a second kill about half a second later does.
		InFrame(c[0], 10);
		EngineLoop.Run(0.5f);
		Assert.Null(TakeSpawned("Chain"));
		InFrame(c[1], 10);
		EngineLoop.Step(0.1f);
		Assert.NotNull(TakeSpawned("Chain"));
		EngineLoop.Run(1.5f);
		// Chickens 2 and 3 die in one frame. Exactly one Multi appears at their mean position: x =
		// (4 + 6) / 2 = 5, with y = 1 from the offset. No Chain is spawned for that pair.
		InFrame(c[2], 10, also: c[3]);
		EngineLoop.Step(0.1f);
		Assert.Equal(new Vector3(5, 1, 0), TakeSpawned("Multi").transform.position);
		Assert.Null(TakeSpawned("Multi"));
		Assert.Null(TakeSpawned("Chain"));
	}

	[Fact]
	public void ChickenLauncherKillReportsChickenChickenAndOnlyUnkilledLevelReportsNoChickenKills()
	{
		ChickenAwards[] c = LoadChickens(1);
		// With no chicken killed, finishing the level logs no_chicken_kills.
		ChickenAwards.OnLevelFinished();
		Assert.Contains("completed: no_chicken_kills", Log);
		PlayerPrefs.DeleteAll();
		// A chicken-launcher kill logs chicken_chicken.
		InFrame(c[0], 10, weapon: PlayerGun.WeaponType.ChickenLauncher);
		Assert.Contains("completed: chicken_chicken", Log);
		// Finishing again after a kill must not add a second no_chicken_kills, so Log holds
		// exactly one match.
		ChickenAwards.OnLevelFinished();
		Assert.Single(Regex.Matches(Log, "no_chicken_kills"));
	}

	[Fact]
	public void MultiHitCalloutSpawnsHighestAwardReachedOncePerThresholdAfterKill()
	{
		MultiHitCallout callout = null;
		EngineLoop.SceneBuilder = level =>
		{
			GameObject prefabs = Scenes.Make("Prefabs", null, false);
			callout = Scenes.Add<MultiHitCallout>(Scenes.Make("Barrel"));
			Scenes.Add<Health>(callout.gameObject);
			// Thresholds are given out of order, 3 then 1, with one prefab each.
			callout.awardMessages = new[] { 3, 1 }.Select(n => new MultiHitCallout.MultiHitAwardMessage { awardMessage = Scenes.Make("Hit" + n, prefabs), hitThreshold = n }).ToArray();
		};
		Application.LoadLevel(5);
		EngineLoop.Step(0.1f);
		Health health = callout.GetComponent<Health>();
		// The kill plus one more hit must spawn nothing in that same frame.
		Kill(health);
		health.Damage(1, Health.DamageType.Projectile, PlayerGun.WeaponType.Standard);
		Assert.Null(GameObject.Find("Hit1(Clone)"));
		EngineLoop.Step(0.1f);
		var spawned = new List<string>();
		for (int hit = 1; hit <= 4; hit++)
		{
			health.Damage(1, Health.DamageType.Projectile, PlayerGun.WeaponType.Standard);
			foreach (string award in new[] { "Hit1", "Hit3" })
				if (TakeSpawned(award) != null) spawned.Add(hit + award);
		}
		// Over the four later hits, Hit1 must be seen only after the first and Hit3 only after the
		// third.
		Assert.Equal(new[] { "1Hit1", "3Hit3" }, spawned);
	}

	private static MultiPhaseBossController LoadBoss(int waveKills)
	{
		MultiPhaseBossController boss = null;
		EngineLoop.SceneBuilder = level =>
		{
			// The boss hangs under Boss Parent with two Wave health children. Its 2-second Main
			// clip fires StartPhase for phase 0 at 0.5 seconds, and that phase needs waveKills
			// kills.
			GameObject go = Scenes.Make("Boss", Scenes.Make("Boss Parent"));
			Scenes.Add<Animation>(go);
			boss = Scenes.Add<MultiPhaseBossController>(go);
			boss.mainAnimation = new AnimationClip { name = "Main", length = 2 };
			boss.mainAnimation.AddEvent(new AnimationEvent { time = 0.5f, functionName = "StartPhase", intParameter = 0 });
			boss.endLoopingAnimation = new AnimationClip { name = "EndLoop", length = 1 };
			boss.phases = new[] { new BossPhase { waveKills = waveKills } };
			for (int i = 0; i < 2; i++)
				Scenes.Add<Health>(Scenes.Make("Wave " + i, go));
		};
		Application.LoadLevel(5);
		// The load leaves the boss inactive until StartSpawn. One second later Main must be
		// playing.
		Assert.False(boss.gameObject.activeSelf);
		boss.StartSpawn();
		EngineLoop.Run(1f);
		Assert.True(boss.animationNode["Main"].enabled);
		return boss;
	}

	[Fact]
	public void BossWaitingPhaseFreezesUntilWaveKilledThenEndLoopPlays()
	{
		MultiPhaseBossController boss = LoadBoss(2);
		AnimationState main = boss.animationNode["Main"];
		// With two kills required, Main is frozen after its event, and three more seconds don't
		// move its time.
		float frozen = main.time;
		EngineLoop.Run(3f);
		Assert.Equal(frozen, main.time);
		Health[] wave = boss.GetComponentsInChildren<Health>();
		// Speed stays 0 after one kill and returns to 1 at the second.
		Kill(wave[0]);
		Assert.Equal(0, main.speed);
		Kill(wave[1]);
		Assert.Equal(1, main.speed);
		// EndLoop starts between 1.2 and 1.6 seconds after release, consistent with the 1.5
		// seconds left of the 2-second clip after its 0.5 second event.
		EngineLoop.Run(1.2f);
		Assert.False(boss.animationNode["EndLoop"].enabled);
		EngineLoop.Run(0.4f);
		Assert.True(boss.animationNode["EndLoop"].enabled);
	}

	[Fact]
	public void BossPhaseThatDoesNotWaitPlaysEndLoopWhenMainEndsAndDisableHidesParent()
	{
		MultiPhaseBossController boss = LoadBoss(0);
		Assert.Equal(1, boss.animationNode["Main"].speed);
		// With no wait, EndLoop starts between 1.8 and 2.1 seconds after StartSpawn, around the
		// end of the 2-second Main clip.
		EngineLoop.Run(0.8f);
		Assert.False(boss.animationNode["EndLoop"].enabled);
		EngineLoop.Run(0.3f);
		Assert.True(boss.animationNode["EndLoop"].enabled);
		// Disable hides the boss's parent, not just the boss.
		boss.Disable();
		Assert.False(boss.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void MissileLayerChangesAfterDelayAndRestoresOnDisable()
	{
		GameObject missile = null;
		EngineLoop.SceneBuilder = level =>
		{
			missile = Scenes.Make("Missile");
			missile.layer = 3;
			// changeToLayer is a mask: 1 << 9 = 512, and the layer is expected to become index 9.
			Scenes.Add<MissileLayerChanger>(missile).changeToLayer = 1 << 9;
		};
		Application.LoadLevel(5);
		// The layer is still 3 at 0.2 seconds and 9 by 0.4.
		EngineLoop.Run(0.2f);
		Assert.Equal(3, missile.layer);
		EngineLoop.Run(0.2f);
		Assert.Equal(9, missile.layer);
		// Deactivating restores the original layer 3 at once. Reactivating starts the delay again.
		missile.SetActive(false);
		Assert.Equal(3, missile.layer);
		missile.SetActive(true);
		EngineLoop.Run(0.5f);
		Assert.Equal(9, missile.layer);
	}
}
