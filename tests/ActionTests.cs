/*
 * Drives ActionDetector through a running game. The constructor builds the first scene, starts a
 * game and parks the player at the origin. Each test then places a tagged target with Ahead, Pad
 * or Stair, advances frames so detection runs, and presses through Press. Assertions read detector
 * flags and sprites by reflection through Field, along with UIButtonListeners buttons, Animator
 * trigger lists, collider states and HealthManager totals. Timed effects are checked just before
 * and just after their delay with Host.Run. Most tests finish by requiring Host.Errors to be
 * empty.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Acting on what is ahead: a game going, the example's player at the origin facing +z,
// and what it faces: a tag, a body the ray hits, a trigger over the player's cell.
public class ActionTests
{
	/// <summary>
	/// The player's detector, taken from the static instance once the game is running; every press
	/// and flag read goes through it.
	/// </summary>
	readonly ActionDetector ad;
	readonly UIButtonListeners ui;

	/// <summary>
	/// The order of steps matters here. Host.Reset clears the previous test's world, and
	/// persistentDataPath points at a fresh temp folder so saves from one test cannot reach the
	/// next. The constructor then waits one frame after Build and two after StartGame before it
	/// reads the two singletons.
	/// </summary>
	public ActionTests ()
	{
		Host.Reset ();
		Application.persistentDataPath = Directory.CreateTempSubdirectory ("action").FullName;
		FirstScene.Build ();
		Host.Frame ();
		GameObject.Find ("GUI_Canvas").GetComponent<MainMenu> ().StartGame ();
		Host.Frames (2);
		ad = ActionDetector.instance;
		ui = UIButtonListeners.instance;
		// Resetting to the origin means every Ahead offset is measured from the player, wherever
		// the scene's start put it.
		ad.transform.position = Vector3.zero;
	}

	/// <summary>
	/// These are read live on each call, so a test takes a snapshot before acting and compares it
	/// afterwards.
	/// </summary>
	static int Health => HealthManager.instance.playerHealth;
	static int Mana => HealthManager.instance.manaHealth;

	/// <summary>
	/// Builds a tagged target at (0, 0, z) with a solid box 0.2 deep for the forward ray and a
	/// trigger whose local center is -z. With z = 0.6 the solid face is just ahead and the trigger
	/// sits at 0.6 - 0.6 = 0. With z = -0.6 the face is behind and the trigger still sits at the
	/// origin. The Animator records the triggers the controls fire.
	/// </summary>
	static GameObject Ahead (string tag, float z = 0.6f)
	{
		GameObject target = new GameObject (tag) { tag = tag };
		target.transform.position = new Vector3 (0, 0, z);
		target.AddComponent<BoxCollider> ().size = new Vector3 (1, 1, 0.2f);
		BoxCollider reach = target.AddComponent<BoxCollider> ();
		reach.isTrigger = true;
		reach.center = new Vector3 (0, 0, -z);
		target.AddComponent<Animator> ();
		return target;
	}

	/// <summary>
	/// Calls ButtonPressed and then advances the given number of frames, so coroutines and
	/// animations the press starts can run before assertions.
	/// </summary>
	void Press (int frames = 1)
	{
		ad.ButtonPressed ();
		Host.Frames (frames);
	}

	/// <summary>
	/// Reads a public ActionDetector field by name through reflection, so a theory row can name its
	/// flag or sprite as a string. A wrong name makes GetField return null, and GetValue then
	/// throws.
	/// </summary>
	T Field<T> (string name) => (T)typeof (ActionDetector).GetField (name).GetValue (ad);

	/// <summary>
	/// Each row pairs a tag with the flag it sets and the sprite the action image shows. Several
	/// tags share switchSprite or doorSprite, so Assert.Same proves the right sprite object, not a
	/// unique one.
	/// </summary>
	[Theory]
	[InlineData ("Door", "isDetectingADoor", "doorSprite")]
	[InlineData ("KeyDoor", "isDetectingKeyDoor", "keyDoorSprite")]
	[InlineData ("OliCage", "isDetectingACage", "lockSprite")]
	[InlineData ("Stair", "isDetectingAStair", "stairSprite")]
	[InlineData ("Enemy", "isDetectingAMonster", "fightSprite")]
	[InlineData ("Potion", "isDetectingAPotion", "healthPotionSprite")]
	[InlineData ("Switch", "isDetectingASwitch", "switchSprite")]
	[InlineData ("Lever", "isDetectingALever", "switchSprite")]
	[InlineData ("Painting", "isDetectingAPainting", "switchSprite")]
	[InlineData ("Chest", "isDetectingAChest", "chestSprite")]
	[InlineData ("Crystalball", "isDetectingCrystalBall", "crystalBallSprite")]
	[InlineData ("ElevatorDoor", "isDetectingElevatorDoor", "doorSprite")]
	[InlineData ("ElevatorSwitch", "isDetectingElevatorSwitch", "switchSprite")]
	[InlineData ("HagsElevatorSwitch", "isDetectingHagsElevatorSwitch", "switchSprite")]
	[InlineData ("Ship", "isDetectingAShip", "shipSprite")]
	public void FacingATarget_ShowsItsButton_AndAWallClearsIt (string tag, string flag, string sprite)
	{
		GameObject target = Ahead (tag);
		Host.Frame ();
		Assert.True (Field<bool> (flag));
		Assert.Same (Field<Sprite> (sprite), ui.ImageActionGO.GetComponent<Image> ().sprite);
		Assert.True (ui.ButtonActionGO.activeSelf);
		Assert.False (ui.ButtonForwardGO.activeSelf);

		// Retagging to Wall leaves the collider in place, so the flag and action button must clear
		// because of the tag alone, with the forward button coming back.
		target.tag = "Wall";
		Host.Frame ();
		Assert.False (Field<bool> (flag));
		Assert.False (ui.ButtonActionGO.activeSelf);
		Assert.True (ui.ButtonForwardGO.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AStairBehind_ShowsTheRearActionButton ()
	{
		// At z = -0.6 the solid face is behind the player, so the rear action button and rear
		// image are expected instead of the forward ones.
		Ahead ("Stair", -0.6f);
		Host.Frame ();
		Assert.Same (ad.stairSprite, ui.ImageActionRearGO.GetComponent<Image> ().sprite);
		Assert.True (ui.ButtonRearActionGO.activeSelf);
		Assert.False (ui.ButtonBackwardGO.activeSelf);
	}

	/// <summary>
	/// opens marks the controls expected to disable the solid collider. For the switch and painting
	/// rows the collider stays enabled, so Assert.Equal(!opens, enabled) covers both cases.
	/// </summary>
	[Theory]
	[InlineData ("Door", typeof (Arch3_DoorControl), "Open", true)]
	[InlineData ("Door", typeof (Arch4_DemonDoorControl), "Open", true)]
	[InlineData ("ElevatorDoor", typeof (Elevator_Control_Plus), "OpenDoor", true)]
	[InlineData ("ElevatorDoor", typeof (Hags_Elevator_Control), "OpenDoor", true)]
	[InlineData ("ElevatorSwitch", typeof (Elevator_Control_Plus), "Activate", false)]
	[InlineData ("HagsElevatorSwitch", typeof (Hags_Elevator_Control), "Activate", false)]
	[InlineData ("Painting", typeof (PaintingControl), "Rotate", false)]
	public void OnePress_ActsOnceOnTheTargetAhead (string tag, Type control, string trigger, bool opens)
	{
		GameObject target = Ahead (tag);
		target.AddComponent (control);
		Host.Frame ();
		// Ten frames after a single press must still show exactly one trigger, with isActivated
		// back to false, so continued detection does not fire again.
		Press (10);
		Assert.Equal (new[] { trigger }, target.GetComponent<Animator> ().triggers);
		Assert.Equal (!opens, target.GetComponent<Collider> ().enabled);
		Assert.False (ad.isActivated);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheCage_FreesOli_AndFiveSecondsLaterTheArmsReturnWithMana ()
	{
		GameObject cage = Ahead ("OliCage");
		cage.AddComponent<OliCageControl> ();
		Host.Frame ();
		int mana = Mana;
		// After five frames the cage is open and Game.current.Level.oliUnlocked holds "1", yet the
		// detector's own oliUnlocked stays false until the delay ends.
		Press (5);
		Assert.Equal (new[] { "Open" }, cage.GetComponent<Animator> ().triggers);
		Assert.False (cage.GetComponent<Collider> ().enabled);
		Assert.True (ad.magicArmsRef.activeSelf);
		Assert.Same (ad.animController2, ad.magicArmsAnimator.runtimeAnimatorController);
		Assert.Equal ("1", Game.current.Level.oliUnlocked);
		Assert.False (ad.oliUnlocked);
		// Running 4.8 s and then 0.2 s brackets a five-second delay. Mana is unchanged just before
		// it and up by 100 at it, when animController1 returns to the magic arms.
		Host.Run (4.8f);
		Assert.Equal (mana, Mana);
		Host.Run (0.2f);
		Assert.Equal (mana + 100, Mana);
		Assert.True (ad.oliUnlocked);
		Assert.Same (ad.animController1, ad.magicArmsAnimator.runtimeAnimatorController);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheKeyDoor_FailsOncePerPressWithoutTheKey_OpensWithIt_AndDropsIt ()
	{
		GameObject door = Ahead ("KeyDoor");
		DungeonDoor_Lock_Control doorLock = door.AddComponent<DungeonDoor_Lock_Control> ();
		AudioSource source = door.AddComponent<AudioSource> ();
		// The clip is named so that source.played can be compared against it.
		doorLock.SFX_DoorLocked = new AudioClip { name = "Locked" };
		Host.Frame ();
		// Without the key, one press plays the locked sound once and fires no animator trigger.
		Press (5);
		Assert.Equal (new[] { doorLock.SFX_DoorLocked }, source.played);
		Assert.Empty (door.GetComponent<Animator> ().triggers);

		// Collecting twice still leaves a single key. One press with it opens the door and clears
		// keyObtained and the key image. source.played stays at one entry, so that press plays no
		// locked sound.
		ad.CollectKey ();
		ad.CollectKey ();
		Assert.True (ad.keyObtained && ui.KeyImageGO.activeSelf);
		Press (5);
		Assert.Equal (new[] { "Open" }, door.GetComponent<Animator> ().triggers);
		Assert.False (door.GetComponent<Collider> ().enabled);
		Assert.False (ad.keyObtained);
		Assert.False (ui.KeyImageGO.activeSelf);
		Assert.Single (source.played);
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData ("Switch")]
	[InlineData ("Lever")]
	public void TheSwitchAndTheLever_OpenTheirDoor_TheNextPressClosesIt (string tag)
	{
		// The gate sits at (3, 0, 3), clear of the player's ray and trigger, so it is linked to
		// the handle only by the reference set on the handle's control.
		GameObject door = new GameObject ("Gate");
		door.transform.position = new Vector3 (3, 0, 3);
		door.AddComponent<BoxCollider> ();
		Animator gate = door.AddComponent<Animator> ();
		GameObject handle = Ahead (tag);
		if (tag == "Switch")
			handle.AddComponent<Portcullis_DoorControl> ().PortcullisDoor = door;
		else
			handle.AddComponent<PrisonDoorControl> ().PrisonDoor = door;
		// Reads doorOpen from whichever control type this row added, since the two types are
		// separate.
		Func<bool> open = () => tag == "Switch" ? handle.GetComponent<Portcullis_DoorControl> ().doorOpen : handle.GetComponent<PrisonDoorControl> ().doorOpen;
		Host.Frame ();
		// Two presses toggle the gate: open with its collider off, then closed with it on again,
		// leaving Open then Close on the gate's animator.
		Press (5);
		Assert.True (open ());
		Assert.False (door.GetComponent<Collider> ().enabled);
		Press (5);
		Assert.False (open ());
		Assert.True (door.GetComponent<Collider> ().enabled);
		Assert.Equal (new[] { "Open", "Close" }, gate.triggers);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ASwordPress_HitsTheGuardianAhead_OneSwingAtATime ()
	{
		// Built inactive so every component and child exists before SetActive(true) wakes its
		// scripts.
		GameObject enemy = new GameObject ("Guardian") { tag = "Enemy" };
		enemy.SetActive (false);
		enemy.transform.position = new Vector3 (0, 0, 0.6f);
		enemy.AddComponent<BoxCollider> ().size = new Vector3 (1, 1, 0.2f);
		enemy.AddComponent<Animator> ().runtimeAnimatorController = new RuntimeAnimatorController ();
		new GameObject ("Pointing Cube").transform.parent = enemy.transform;
		new GameObject ("Box", typeof (BoxDetectorGuardian)).transform.parent = enemy.transform;
		StatePatternGuardian guardian = enemy.AddComponent<StatePatternGuardian> ();
		guardian.guardianMeshRenderer = enemy.AddComponent<SkinnedMeshRenderer> ();
		// Only its hit is read here: its states are the guardian tests'.
		guardian.enabled = false;
		enemy.SetActive (true);
		Host.Frame ();
		Animator arms = ad.moonSwordArmsAnimator;

		// A single press is expected to land at once, setting isTakingDamage and collisionPoint to
		// the guardian's position while PressableButton stays false through the swing.
		Press ();
		Assert.True (guardian.isTakingDamage);
		Assert.Equal (enemy.transform.position, guardian.collisionPoint);
		Assert.False (ad.PressableButton);
		// A press during the swing waits: it swings once the first swing ends.
		Press (10);
		Assert.Single (arms.triggers);
		// After one second the waiting press has swung, so the arms animator holds two triggers.
		Host.Run (1f);
		Assert.Equal (2, arms.triggers.Count);
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData (ChestControl.Pickup.PR_Badhealth_Fish, -10, 0, "PR_Pickup_Pop_Dark")]
	[InlineData (ChestControl.Pickup.PR_Evil_Eyes, -20, 0, null)]
	[InlineData (ChestControl.Pickup.PR_Health_Apple, 60, 0, "PR_Pickup_Pop")]
	[InlineData (ChestControl.Pickup.PR_Health_Cake, 50, -20, "PR_Pickup_Pop")]
	[InlineData (ChestControl.Pickup.PR_Health_Pie, 40, 0, "PR_Pickup_Pop")]
	[InlineData (ChestControl.Pickup.PR_Health_Vial, 100, 0, "PR_Pickup_Pop")]
	[InlineData (ChestControl.Pickup.PR_Magic_EvilGem, -10, -20, "PR_Pickup_Pop_Dark")]
	[InlineData (ChestControl.Pickup.PR_Magic_Ogham, 0, 50, "PR_Pickup_Pop")]
	[InlineData (ChestControl.Pickup.PR_Magic_Vial, 0, 100, "PR_Pickup_Pop")]
	public void AChest_GivesItsPickupAfterTwoSeconds (ChestControl.Pickup item, int health, int mana, string pop)
	{
		GameObject chest = Ahead ("Chest");
		ChestControl control = chest.AddComponent<ChestControl> ();
		control.Item = item;
		control.SFX_Chest_Source = chest.AddComponent<AudioSource> ();
		Host.Frame ();
		// The snapshot must be unchanged at 1.8 s and changed at 2.0 s, so the pickup lands on the
		// two-second mark. For example, the cake row expects h + 50 and m - 20.
		int h = Health, m = Mana;
		Press (5);
		// Right after the press the chest is retagged Wall, so detection stops offering it, and
		// the item prefab's clone becomes its child.
		Assert.Equal ("Wall", chest.tag);
		Assert.NotNull (chest.transform.Find (item + "(Clone)"));
		Host.Run (1.8f);
		Assert.Equal ((h, m), (Health, Mana));
		Host.Run (0.2f);
		Assert.Equal ((h + health, m + mana), (Health, Mana));
		Assert.Equal (pop != null, chest.transform.Find (pop + "(Clone)") != null);
		Assert.Single (chest.GetComponent<Animator> ().triggers);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheCrystalBall_GivesManaAfterItsAnimation ()
	{
		GameObject ball = Ahead ("Crystalball");
		// With animLength set to 1.5, mana is unchanged at 1.3 s and up by 100 at 1.5 s, so the
		// grant follows animLength.
		ball.AddComponent<CrystalBall_Control> ().animLength = 1.5f;
		Host.Frame ();
		int mana = Mana;
		Press (5);
		Assert.Equal ("Wall", ball.tag);
		Host.Run (1.3f);
		Assert.Equal (mana, Mana);
		Host.Run (0.2f);
		Assert.Equal (mana + 100, Mana);
		Assert.NotNull (ball.transform.Find ("PR_Pickup_Pop(Clone)"));
		Assert.Equal (new[] { "Activate" }, ball.GetComponent<Animator> ().triggers);
		Assert.Empty (Host.Errors);
	}

	/// <summary>
	/// Places a trigger box carrying MessageCollision at (x, 0, z), so a player standing at that
	/// point overlaps it.
	/// </summary>
	static MessageCollision Pad (string name, float z, float x = 0)
	{
		GameObject pad = new GameObject (name, typeof (MessageCollision));
		pad.transform.position = new Vector3 (x, 0, z);
		pad.AddComponent<BoxCollider> ().isTrigger = true;
		return pad.GetComponent<MessageCollision> ();
	}

	[Fact]
	public void APressOnEitherPad_OpensTheDoorOnce_AndMonstersOpenAndCloseIt ()
	{
		// The door stands at z = 1 between the outer pad at z = 0, under the player, and the inner
		// pad at z = 2.
		GameObject door = new GameObject ("Door");
		door.transform.position = new Vector3 (0, 0, 1);
		door.AddComponent<BoxCollider> ();
		Animator animator = door.AddComponent<Animator> ();
		DoorControl control = door.AddComponent<DoorControl> ();
		Pad ("PressurePadOuter", 0);
		Pad ("PressurePadInner", 2);
		Host.Frame ();
		Press (5);
		Assert.True (control.isOpen);
		Assert.False (door.GetComponent<Collider> ().enabled);
		// Once the door is closed again, the player moves onto the inner pad and presses there, so
		// either pad opens it. The monster calls then toggle it, giving five triggers in order.
		control.CloseTheDoor ();
		Assert.True (door.GetComponent<Collider> ().enabled);
		ad.transform.position = new Vector3 (0, 0, 2);
		Host.Frame ();
		Press (5);
		Assert.True (control.isOpen);
		control.MonsterCloseTheDoor ();
		Assert.True (!control.isOpen && door.GetComponent<Collider> ().enabled);
		control.MonsterOpenTheDoor ();
		Assert.True (control.isOpen && !door.GetComponent<Collider> ().enabled);
		Assert.Equal (new[] { "Open", "Close", "Open", "Close", "Open" }, animator.triggers);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TwoDoors_EachOpensFromItsOwnPads ()
	{
		// Two doors stand 10 apart on x, each given its own pads explicitly. The player on the
		// second outer pad must open only doors[1].
		DoorControl[] doors = new DoorControl[2];
		for (int i = 0; i < 2; i++) {
			GameObject door = new GameObject ("Door");
			door.transform.position = new Vector3 (10 * i, 0, 1);
			door.AddComponent<BoxCollider> ();
			door.AddComponent<Animator> ();
			doors[i] = door.AddComponent<DoorControl> ();
			doors[i].PressurePadOuter = Pad ("PressurePadOuter", 0, 10 * i);
			doors[i].PressurePadInner = Pad ("PressurePadInner", 2, 10 * i);
		}
		ad.transform.position = new Vector3 (10, 0, 0);
		Host.Frame ();
		Press (5);
		Assert.True (doors[1].isOpen);
		Assert.False (doors[0].isOpen);
		Assert.Empty (Host.Errors);
	}

	/// <summary>
	/// Builds a stair target offset by at, with a TopDestination child. The child is positioned in
	/// world space before parenting, so it keeps its world position at top.
	/// </summary>
	static GameObject Stair (float z, Vector3 at, Vector3 top)
	{
		GameObject stair = Ahead ("Stair", z);
		stair.transform.position += at;
		GameObject destination = new GameObject ("TopDestination");
		destination.transform.position = top;
		destination.transform.parent = stair.transform;
		stair.AddComponent<StairControlPlus> ();
		return stair;
	}

	[Fact]
	public void BothStairPresses_TakeThePlayerToTheTop_AndGiveBackPhysics ()
	{
		GameObject ahead = Stair (0.6f, Vector3.zero, new Vector3 (0, 2, 1));
		GameObject behind = Stair (-0.6f, new Vector3 (10, 0, 0), new Vector3 (10, 2, -1));
		Host.Frame ();
		Rigidbody body = ad.Camera_PlayerView.GetComponent<Rigidbody> ();
		// One press and one frame move the player onto the destination's world position, leave the
		// view Rigidbody non-kinematic with isActivated false, and keep the stair's solid collider
		// enabled.
		Press ();
		Assert.Equal (new Vector3 (0, 2, 1), ad.transform.position);
		Assert.False (body.isKinematic || ad.isActivated);
		Assert.True (ahead.GetComponent<Collider> ().enabled);

		// At x = 10 the player stands over the second stair's trigger with its face behind, so the
		// rear button and RearButtonPressed take the same route.
		ad.transform.position = new Vector3 (10, 0, 0);
		Host.Frame ();
		Assert.True (ui.ButtonRearActionGO.activeSelf);
		ad.RearButtonPressed ();
		Host.Frame ();
		Assert.Equal (new Vector3 (10, 2, -1), ad.transform.position);
		Assert.False (body.isKinematic || ad.isRearActivated);
		Assert.True (behind.GetComponent<Collider> ().enabled);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheSpikes_Cost40Health_ShowTheIndicators_AndReset ()
	{
		GameObject trap = new GameObject ("Spikes");
		trap.transform.position = new Vector3 (0, 0, 3);
		trap.AddComponent<BoxCollider> ().isTrigger = true;
		Animator animator = trap.AddComponent<Animator> ();
		trap.AddComponent<AudioSource> ();
		trap.AddComponent<Spikes_Trap_Manager> ().AudioRef = new AudioClip ();
		Host.Frame ();
		int health = Health;
		// Stepping onto the trap's trigger costs 40 health, sets Trap_Activated and shows all four
		// damage indicators. Two seconds later the bool is reset while health is still down by
		// exactly 40, so standing there does not hit again.
		ad.transform.position = trap.transform.position;
		Host.Frame ();
		Assert.Equal (health - 40, Health);
		Assert.True (animator.GetBool ("Trap_Activated"));
		Assert.True (ui.DamageAheadGO.activeSelf && ui.DamageRightSideGO.activeSelf && ui.DamageBehindGO.activeSelf && ui.DamageLeftSideGO.activeSelf);
		Host.Run (2f);
		Assert.False (animator.GetBool ("Trap_Activated"));
		Assert.Equal (health - 40, Health);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Escape_FirstPausesAndWarns_ThenQuits ()
	{
		// The first Escape sets timeScale to 0 and shows the quit warning without quitting, and
		// the second requests the quit.
		Host.PressKey (KeyCode.Escape);
		Host.Frame ();
		Assert.Equal (0f, Time.timeScale);
		Assert.True (ui.QuitWarningGO.activeSelf);
		Assert.False (Host.QuitRequested);
		Host.PressKey (KeyCode.Escape);
		Host.Frame ();
		Assert.True (Host.QuitRequested);
	}

	[Fact]
	public void TheArms_MoveTheMagicHandOnlyWithOli_AndTheElfShowsAndHides ()
	{
		Animator sword = ad.moonSwordArmsAnimator, magic = ad.magicArmsAnimator;
		// With oliUnlocked false, PutAwayArms only sheathes the sword. Once oliUnlocked is true
		// the same call drops the magic hand too, while PutAwaySwordArm never touches the hand.
		ad.PutAwayArms ();
		Assert.True (sword.GetBool ("isSwordSheathed"));
		Assert.False (magic.GetBool ("isHandDropped"));
		ad.oliUnlocked = true;
		ad.PutAwayArms ();
		Assert.True (magic.GetBool ("isHandDropped"));
		ad.ReturnArms ();
		Assert.False (sword.GetBool ("isSwordSheathed") || magic.GetBool ("isHandDropped"));
		ad.PutAwaySwordArm ();
		Assert.True (sword.GetBool ("isSwordSheathed") && !magic.GetBool ("isHandDropped"));
		ad.ShowMagicArms ();
		Assert.True (ad.magicArmsRef.activeSelf);
		ad.HideMagicArms ();
		Assert.False (ad.magicArmsRef.activeSelf);
		ad.Show_Elf_Actor ();
		Assert.True (ad.elfActorGO.activeSelf);
		ad.Hide_Elf_Actor ();
		Assert.False (ad.elfActorGO.activeSelf);
	}
}
