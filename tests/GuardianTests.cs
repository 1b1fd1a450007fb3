/*
 * Runs StatePatternGuardian through its states in a small walled room. World resets everything,
 * builds a 0 to 6 room, a player box with HealthManager and a guardian prefab with eyes, radar,
 * box detector, renderers and particle prefabs. Tests then move the player, or force currentState
 * and path, and step frames. RunUntil polls a condition frame by frame up to a time limit. Points
 * come from At, so they share y = 0.5 and patrol positions can be compared with ==.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Xunit;

// The guardian in a walled room with the player, run by the stand-in's loop.
public class GuardianTests
{
	/// <summary>
	/// Shared by World and the tests; each World call replaces it with a new player box.
	/// </summary>
	static GameObject player;

	static Vector3 At (float x, float z) { return new Vector3 (x, 0.5f, z); }

	static GameObject Box (string name, string tag, Vector3 at, Vector3 size, bool trigger = false)
	{
		GameObject box = new GameObject (name);
		box.tag = tag;
		box.transform.position = at;
		BoxCollider collider = box.AddComponent<BoxCollider> ();
		collider.size = size;
		collider.isTrigger = trigger;
		return box;
	}

	static GameObject Child (GameObject parent, string name, Vector3 local)
	{
		GameObject child = new GameObject (name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = local;
		return child;
	}

	// Room 0..6 square with walls, the player, and the guardian facing +z; no patrol points: it stands.
	static StatePatternGuardian World (Vector3 guardianAt, Vector3 playerAt, params Vector3[] patrol)
	{
		// Resets the host, clears StateManager.manager and sets a fresh Game.current. It then sets
		// Player on the manager the new GameManager's StateManager provides.
		Host.Reset ();
		StateManager.manager = null;
		Game.current = new Game ();
		new GameObject ("GameManager").AddComponent<StateManager> ();
		player = Box ("ActionDetector", "Player", playerAt, Vector3.one * 0.5f);
		player.AddComponent<Rigidbody> ();
		player.AddComponent<HealthManager> ().playerHealth = 100;
		StateManager.manager.Player = player;
		// The walls at -1 and 7 are 9 long, enclosing the 0 to 6 floor on all four sides.
		Box ("WallW", "Wall", At (-1, 3), new Vector3 (1, 1, 9));
		Box ("WallE", "Wall", At (7, 3), new Vector3 (1, 1, 9));
		Box ("WallS", "Wall", At (3, -1), new Vector3 (9, 1, 1));
		Box ("WallN", "Wall", At (3, 7), new Vector3 (9, 1, 1));

		GameObject prefab = Host.Prefab ("Guardian", g => {
			g.tag = "Enemy";
			g.AddComponent<BoxCollider> ().size = Vector3.one * 0.5f;
			g.AddComponent<Rigidbody> ().isKinematic = true;
			g.AddComponent<Seeker> ();
			g.AddComponent<AudioSource> ();
			g.AddComponent<Animator> ().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] {
				new AnimationClip { name = "Guardian_Alert", length = 0.5f }, new AnimationClip { name = "Guardian_TakeDamage", length = 0.3f },
				new AnimationClip { name = "Guardian_Death", length = 0.5f } } };
			StatePatternGuardian s = g.AddComponent<StatePatternGuardian> ();
			s.eyes = Child (g, "eyes", Vector3.zero).transform;
			GameObject cube = Child (g, "Pointing Cube", Vector3.zero);
			cube.AddComponent<MeshRenderer> ();
			cube.AddComponent<AngleRadar> ();
			// Puts the detector 0.6 ahead on layer 2, Unity's Ignore Raycast layer, so raycasts
			// against DefaultRaycastLayers pass through it.
			GameObject detector = Child (g, "BoxDetector", new Vector3 (0, 0, 0.6f));
			detector.layer = 2;
			BoxCollider trigger = detector.AddComponent<BoxCollider> ();
			trigger.size = Vector3.one * 0.2f;
			trigger.isTrigger = true;
			detector.AddComponent<BoxDetectorGuardian> ();
			s.guardianMeshRenderer = Child (g, "Body", Vector3.zero).AddComponent<SkinnedMeshRenderer> ();
			s.meshRendererFlag = Child (g, "Flag", Vector3.up).AddComponent<MeshRenderer> ();
			s.myLayerMask = Physics.DefaultRaycastLayers;
			s.damageParticleSystem = Host.Prefab ("Damage", null);
			s.thisParticleSystem = Host.Prefab ("Sparks", null);
			// Tagged Smoke so the death test can count the spawned smoke objects.
			s.deathParticleSystem = Host.Prefab ("Smoke", p => p.tag = "Smoke");
			s.impactSoundEffect = new AudioClip { name = "impact" };
			s.blockSoundEffect = new AudioClip { name = "block" };
			s.moveSpeed = 5f;
			s.minTime = 0.2f;
			s.maxTime = 0.4f;
			// With no patrol points given, all four points are the start, so the guardian stays
			// where it is.
			if (patrol.Length == 0) patrol = new[] { guardianAt, guardianAt, guardianAt, guardianAt };
			s.patrolPoint0 = patrol [0]; s.patrolPoint1 = patrol [1]; s.patrolPoint2 = patrol [2]; s.patrolPoint3 = patrol [3];
		});
		StatePatternGuardian guardian = Object.Instantiate (prefab, guardianAt, Quaternion.identity).GetComponent<StatePatternGuardian> ();
		Host.Frame ();
		return guardian;
	}

	static void RunUntil (System.Func<bool> done, float seconds = 5f)
	{
		// Steps at most seconds / FixedStep frames and stops early once done holds. The assert
		// fails if the limit ran out first.
		for (int i = 0; i < seconds / Host.FixedStep && !done (); i++) Host.Frame ();
		Assert.True (done ());
	}

	[Fact]
	public void Patrol_WalksItsFourPointsByPathsAroundAWall_AndLoops ()
	{
		Vector3[] points = { At (1, 4), At (4, 4), At (4, 1), At (1, 1) };
		StatePatternGuardian g = World (At (1, 1), At (6, 6), points);
		// A thin wall across z = 4 at x = 2.4 to 2.6 blocks the straight walk from (1, 4) to (4,
		// 4). The loop fails if the guardian is ever on z = 4 between x = 2 and 3.
		Box ("Inner", "Wall", At (2.5f, 4), new Vector3 (0.2f, 1, 1));
		var reached = new List<Vector3> ();
		for (int i = 0; i < 500; i++) {
			Host.Frame ();
			Vector3 p = g.transform.position;
			Assert.False (Mathf.Abs (p.z - 4) < 0.01f && p.x > 2 && p.x < 3, "walked through the wall");
			// Records a patrol point on arrival, skipping repeats while standing on it, so the
			// first six entries show the order 0, 1, 2, 3, 0, 1.
			if (System.Array.IndexOf (points, p) >= 0 && (reached.Count == 0 || reached [reached.Count - 1] != p)) reached.Add (p);
		}
		Assert.Equal (new[] { points [0], points [1], points [2], points [3], points [0], points [1] }, reached.GetRange (0, 6));
		Assert.Same (g.patrolState, g.currentState);
		Assert.Equal (Color.green, g.meshRendererFlag.material.color);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Patrol_AlertsOnThePlayerAhead_ThenChases_RepathsAndFights ()
	{
		// The player at (1, 5) is straight ahead of the guardian, which starts at (1, 1) facing
		// +z.
		StatePatternGuardian g = World (At (1, 1), At (1, 5), At (1, 3), At (3, 3), At (3, 1), At (1, 1));
		RunUntil (() => g.currentState == g.alertState);
		Host.Frame ();
		Assert.True (g.animator.GetBool ("isAlerted"));
		Assert.Equal (Color.yellow, g.meshRendererFlag.material.color);
		// Still alert after 0.46 s and chasing within the next 0.1 s, with the first path ending
		// at the player's cell.
		Host.Run (0.46f);
		Assert.Same (g.alertState, g.currentState);
		RunUntil (() => g.currentState == g.chaseState, 0.1f);
		Host.Frame ();
		Assert.Equal (At (1, 5), g.path.vectorPath [g.path.vectorPath.Count - 1]);
		Host.Run (0.1f);
		// Once the player moves to (4, 5), the test waits for a path ending there and then for the
		// fight, which leaves the guardian at (3, 5), one cell west.
		player.transform.position = At (4, 5);
		RunUntil (() => g.path != null && g.path.vectorPath [g.path.vectorPath.Count - 1] == At (4, 5));
		RunUntil (() => g.currentState == g.fightState);
		Host.Frame ();
		Assert.Equal (At (3, 5), g.transform.position);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Patrol_AlertsOnThePlayerBeside_FightsAtOnce_AndDropsTheAlertsDecision ()
	{
		// The player at (2, 2) is diagonal to the guardian's start, so the alert goes straight to
		// fighting in the next frame.
		StatePatternGuardian g = World (At (1, 1), At (2, 2), At (1, 3), At (3, 3), At (3, 1), At (1, 1));
		RunUntil (() => g.currentState == g.alertState);
		Host.Frame ();
		Assert.Same (g.fightState, g.currentState);
		Assert.True (g.animator.GetBool ("isIdling"));
		// The player steps up: fight drops to patrol, and the alert's pending decision must not
		// take it back.
		player.transform.position += new Vector3 (0, 0.5f, 0);
		Host.Frame ();
		for (int i = 0; i < 30; i++) {
			Host.Frame ();
			Assert.Same (g.patrolState, g.currentState);
		}
	}

	// The guardian set chasing the player at playerAt from (1,1).
	static StatePatternGuardian Chasing (Vector3 playerAt)
	{
		// Clears path and havePath and forces chaseState, so chasing starts from a new path
		// request.
		StatePatternGuardian g = World (At (1, 1), playerAt);
		g.path = null;
		g.havePath = false;
		g.currentState = g.chaseState;
		return g;
	}

	// Chasing the player at (1,5); the player steps back within 0.7 as the guardian leaves cell (1,2).
	static StatePatternGuardian ChaseIntoBackStep ()
	{
		StatePatternGuardian g = Chasing (At (1, 5));
		// The player steps back to z = 2.8 once the guardian has passed z = 2.3, within 0.7 of it.
		RunUntil (() => g.transform.position.z > 2.3f);
		player.transform.position = At (1, 2.8f);
		Host.Frame ();
		Assert.Same (g.backStepState, g.currentState);
		Host.Frame ();
		Assert.True (g.animator.GetBool ("isBackStepping"));
		return g;
	}

	[Fact]
	public void Chase_BackStepsWhenTooClose_ToItsStepsStart_ThenFightsThePlayerInFront ()
	{
		StatePatternGuardian g = ChaseIntoBackStep ();
		// The back-step ends at (1, 2), the cell it was leaving, and then fights because the
		// player is still in front at (1, 2.8).
		RunUntil (() => g.currentState != g.backStepState, 1f);
		Assert.Equal (At (1, 2), g.transform.position);
		Assert.Same (g.fightState, g.currentState);
	}

	[Fact]
	public void BackStep_PausesWithoutThePlayerInFront_AndThePauseReturnsToChase ()
	{
		StatePatternGuardian g = ChaseIntoBackStep ();
		// With the player moved off to (3, 4), nothing is in front. The pause is still on at 0.9 s
		// and returns to chase within the next 0.2 s.
		player.transform.position = At (3, 4);
		RunUntil (() => g.currentState == g.pauseState, 1f);
		Host.Run (0.9f);
		Assert.Same (g.pauseState, g.currentState);
		RunUntil (() => g.currentState == g.chaseState, 0.2f);
	}

	[Fact]
	public void Chase_PausesWhileAnotherEnemyBlocksIt_ThenChasesOn ()
	{
		StatePatternGuardian g = Chasing (At (1, 5));
		// The other Enemy box at (1, 3) stands in the path. The guardian stays paused for 1.5 s
		// and chases within two frames after the box is destroyed.
		GameObject other = Box ("Other", "Enemy", At (1, 3), Vector3.one * 0.5f);
		RunUntil (() => g.currentState == g.pauseState);
		Host.Run (1.5f);
		Assert.Same (g.pauseState, g.currentState);
		Object.Destroy (other);
		Host.Frames (2);
		Assert.Same (g.chaseState, g.currentState);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Chase_OntoThePlayersPlaceUnseen_AsksForANewPathThere ()
	{
		// Eyes at head height: its rays pass over the player and the player stays over 0.7 away.
		StatePatternGuardian g = Chasing (At (1, 4));
		g.eyes.localPosition = Vector3.up;
		RunUntil (() => g.transform.position == At (1, 4));
		// Lets the guardian settle on (1, 4) before the player moves two cells east, so the only
		// way to keep chasing is a new path there.
		Host.Frames (3);
		player.transform.position = At (3, 4);
		RunUntil (() => g.transform.position == At (3, 4));
		Assert.Same (g.chaseState, g.currentState);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ChaseAndPatrol_WithNoWayThere_AskAgainUntilAWallGoes ()
	{
		StatePatternGuardian g = Chasing (At (5, 5));
		// The split runs 9 long at x = 3.5, covering z = -1.5 to 7.5, which cuts the room in two.
		// No path exists and path stays null until the split is destroyed.
		GameObject split = Box ("Split", "Wall", At (3.5f, 3), new Vector3 (0.2f, 1, 9));
		Host.Frames (5);
		Assert.Null (g.path);
		Object.Destroy (split);
		RunUntil (() => g.path != null);

		// The patrol heads for (1, 9), beyond the north wall, so the guardian waits at (1, 1)
		// until WallN is destroyed and then walks there.
		g = World (At (1, 1), At (6, 6), At (1, 9), At (1, 9), At (1, 9), At (1, 1));
		Host.Frames (5);
		Assert.Equal (At (1, 1), g.transform.position);
		Object.Destroy (GameObject.Find ("WallN"));
		RunUntil (() => g.transform.position == At (1, 9));
		Assert.Empty (Host.Errors);
	}

	static StatePatternGuardian Fighting ()
	{
		// The player at (1, 2) stands one cell ahead when fighting is forced.
		StatePatternGuardian g = World (At (1, 1), At (1, 2));
		g.currentState = g.fightState;
		return g;
	}

	[Fact]
	public void Fight_AttacksAfterARandomWait ()
	{
		StatePatternGuardian g = Fighting ();
		// With minTime 0.2 and maxTime 0.4, there is no attack at 0.18 s and an attack by 0.43 s.
		Host.Run (0.18f);
		Assert.False (g.animator.GetBool ("isAttacking"));
		Host.Run (0.25f);
		Assert.True (g.animator.GetBool ("isAttacking"));
	}

	static void Hit (StatePatternGuardian g)
	{
		// Sets the same two fields the sword press sets, with collisionPoint halfway between
		// guardian and player.
		g.isTakingDamage = true;
		g.collisionPoint = At (1, 1.5f);
		Host.Frame ();
	}

	[Fact]
	public void Fight_ASwordHitCosts30WithFlashAndParticles_DodgeAndBlockCostNothing ()
	{
		StatePatternGuardian g = Fighting ();
		Hit (g);
		// Health starts at 200, as the spike test shows, so one hit leaves 170, and the damage
		// clone spawns at the collision point.
		Assert.Equal (170f, g.monsterHealth);
		Assert.Contains ("isTakingDamage", g.animator.triggers);
		Assert.Equal (At (1, 1.5f), GameObject.Find ("Damage(Clone)").transform.position);
		// The emission flash is on after the hit and back to black 0.4 s later.
		Assert.NotEqual (Color.black, g.guardianMaterial.GetColor ("_EmissionColor"));
		Assert.Equal ("impact", g.source.played [0].name);
		Host.Run (0.4f);
		Assert.Equal (Color.black, g.guardianMaterial.GetColor ("_EmissionColor"));

		// Hits while dodging or blocking leave health at 170 and add no trigger. The block plays
		// the block sound last and spawns the sparks clone.
		g.animator.SetBool ("isDodging", true);
		Hit (g);
		g.animator.SetBool ("isDodging", false);
		g.animator.SetBool ("isBlocking", true);
		Hit (g);
		Assert.Equal (170f, g.monsterHealth);
		Assert.Single (g.animator.triggers);
		Assert.Equal ("block", g.source.played [g.source.played.Count - 1].name);
		Assert.NotNull (GameObject.Find ("Sparks(Clone)"));
	}

	[Fact]
	public void Fight_AtZeroHealthItDiesOnce_ThenIsDestroyed ()
	{
		StatePatternGuardian g = Fighting ();
		// At 30 health one hit reaches zero. isDead is set by 0.4 s while the object still exists,
		// and by 1.0 s it is destroyed with exactly one smoke.
		g.monsterHealth = 30;
		Hit (g);
		Host.Run (0.4f);
		Assert.True (g.animator.GetBool ("isDead"));
		Assert.NotNull (g);
		Host.Run (0.6f);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Smoke"));
		Assert.True (g == null);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Fight_DropsToPatrolWhenThePlayerIsElevated_AndChaseWhenThePlayerIsDead ()
	{
		StatePatternGuardian g = Fighting ();
		Host.Frames (2);
		// Raising the player to y = 1.5 sets playerIsElevated, and the fight drops back to patrol.
		player.transform.position = new Vector3 (1, 1.5f, 2);
		Host.Frames (2);
		Assert.True (g.playerIsElevated);
		Assert.Same (g.patrolState, g.currentState);

		g = Chasing (At (1, 5));
		Host.Frame ();
		// Zero health during a chase also drops the guardian back to patrol.
		player.GetComponent<HealthManager> ().playerHealth = 0;
		Host.Frame ();
		Assert.Same (g.patrolState, g.currentState);
	}

	[Fact]
	public void SpikeTrap_ItWalksInto_Costs150ASecondLater ()
	{
		// The patrol walks up x = 1 over the trap at (1, 2). Health is still 200 at 0.9 s after
		// activation and 50 at 1.1 s, a 150 hit about one second in.
		StatePatternGuardian g = World (At (1, 1), At (6, 6), At (1, 4), At (1, 4), At (1, 4), At (1, 1));
		GameObject trap = Box ("Spikes", "Untagged", At (1, 2), Vector3.one * 0.9f, true);
		trap.AddComponent<Animator> ();
		trap.AddComponent<AudioSource> ();
		Spikes_Trap_Manager spikes = trap.AddComponent<Spikes_Trap_Manager> ();
		RunUntil (() => spikes.spikeTrapActive);
		Host.Run (0.9f);
		Assert.Equal (200f, g.monsterHealth);
		Host.Run (0.2f);
		Assert.Equal (50f, g.monsterHealth);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Radar_ReportsLevelAndGridOrientation_BoxDetectorReportsAnOverlap ()
	{
		StatePatternGuardian g = World (At (1, 1), At (1, 4));
		AngleRadar radar = g.angleRadarScriptRef;
		// With the player straight ahead on the same level, the radar is oriented and not
		// elevated. Moving the player to (2, 1.5, 4) turns both results over.
		Host.Frames (2);
		Assert.Same (player, radar.playerTarget);
		Assert.True (radar.isOriented && g.playerIsOriented);
		Assert.False (g.playerIsElevated);
		player.transform.position = new Vector3 (2, 1.5f, 4);
		Host.Frames (2);
		Assert.False (radar.isOriented || g.playerIsOriented);
		Assert.True (radar.isElevated && g.playerIsElevated);

		// The small wall at z = 1.6 overlaps the box detector 0.6 ahead, setting isColliding and
		// isObstructed. Moving the wall away clears isObstructed.
		GameObject wall = Box ("Wall", "Wall", At (1, 1.6f), new Vector3 (0.6f, 0.6f, 0.2f));
		Host.Frames (2);
		Assert.True (g.boxDetectorScriptRef.isColliding && g.isObstructed);
		wall.transform.position = At (5, 5);
		Host.Frames (2);
		Assert.False (g.isObstructed);
	}
}
