/*
 * Runs the game from the first scene through the state manager, teleport zones, traps, health and
 * mana, and SaveLoad. It checks the active scene, the player's placement, Game.current's level and
 * player data, and the saved games file. Every test begins with NewWorld, which points
 * Application.persistentDataPath at a fresh temporary folder and clears the static save list,
 * current game and manager, so no save leaks between tests. StartGame builds the first scene and
 * plays the menu scroll's event, after which StateManager.manager holds the player. StepInto then
 * walks that player into a new trigger zone carrying a given teleport component.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Code.States;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Level flow and saving: the first scene of the example, run by the stand-in's loop.
public class LevelFlowTests
{
	/// <summary>
	/// This is where the Keep levels place the player, checked after a start and after a teleport.
	/// </summary>
	static readonly Vector3 KeepStart = new Vector3 (0, 2.5f, -7);

	static string NewWorld ()
	{
		Host.Reset ();
		// A GUID in the folder name keeps each test's savedGames.gd apart from the others.
		string dir = Path.Combine (Path.GetTempPath (), "levelflow_" + Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		Application.persistentDataPath = dir;
		// These statics are reset by hand because the tests read them as fresh.
		SaveLoad.savedGames = new List<Game> ();
		Game.current = null;
		StateManager.manager = null;
		return dir;
	}

	// The first scene, then the menu scroll's animation event.
	static StateManager StartGame ()
	{
		FirstScene.Build ();
		Host.Frame ();
		// One frame is run before and after the message, so the scene is up when it arrives and
		// the start has taken effect before manager is read.
		GameObject.Find ("MainMenu_Scroll").SendMessage ("CallStartGame");
		Host.Frame ();
		return StateManager.manager;
	}

	// A teleport zone away from the level starts; the player steps in (Enter, then Stay).
	static void StepInto<T> () where T : Component
	{
		// (10, 2.5, 10) is well away from the Keep start at (0, 2.5, -7), so the player is outside
		// the zone until moved in.
		Vector3 at = new Vector3 (10, 2.5f, 10);
		GameObject zone = new GameObject ("Teleport");
		zone.transform.position = at;
		BoxCollider box = zone.AddComponent<BoxCollider> ();
		box.size = Vector3.one;
		box.isTrigger = true;
		zone.AddComponent<T> ();
		// One frame lets the zone exist before the player arrives, and the two frames after the
		// move give the Enter and then the Stay callbacks.
		Host.Frame ();
		StateManager.manager.Player.transform.position = at;
		// Turning the player to 90 degrees lets the tests see a teleport reset his yaw to 0.
		StateManager.manager.Player.transform.rotation = Quaternion.Euler (0, 90, 0);
		Host.Frames (2);
	}

	[Fact]
	public void StartCommand_StartsANewGame_AndStartedAgainAddsToTheSave ()
	{
		string dir = NewWorld ();
		// With the temporary folder as its argument, Main runs a whole start and returns 0.
		Assert.Equal (0, Program.Main (new[] { dir }));

		Assert.Equal ("TheKeep_1", SceneManager.GetActiveScene ().name);
		GameObject player = StateManager.manager.Player;
		Assert.Equal (KeepStart, player.transform.position);
		Assert.Equal (0f, player.transform.eulerAngles.y, 3);
		Assert.Equal (100, HealthManager.instance.playerHealth);
		Assert.Equal (0, HealthManager.instance.manaHealth);
		// Row 0 of PlayerArray holds the state name in column 1 and the level number as text in
		// column 2.
		Assert.Equal ("PlayStateScene2", Game.current.PlayerData.PlayerArray[0, 1]);
		Assert.Equal ("2", Game.current.PlayerData.PlayerArray[0, 2]);
		Assert.True (File.Exists (Path.Combine (dir, "savedGames.gd")));
		Assert.Single (SaveLoad.savedGames);

		// The list in memory is emptied before the second run over the same folder. A count of 2
		// afterwards shows the first save was read back from the file and a new one was appended.
		Host.Reset ();
		SaveLoad.savedGames = new List<Game> ();
		Game.current = null;
		StateManager.manager = null;
		Assert.Equal (0, Program.Main (new[] { dir }));
		Assert.Equal (2, SaveLoad.savedGames.Count);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ScrollListener_TurnsTheCanvasAnimationOff ()
	{
		NewWorld ();
		GameObject manager = FirstScene.Build ();
		Animator canvasAnimator = GameObject.Find ("GUI_Canvas").GetComponent<Animator> ();
		canvasAnimator.SetBool ("Activated", true);
		GameObject scroll = new GameObject ("Scroll");
		scroll.AddComponent<AnimatedScroll_Listener> ();
		Host.Frame ();

		// The listener must clear the Activated bool that was set on the canvas Animator above.
		scroll.SendMessage ("CharacterCreationScreenOFF");

		Assert.False (canvasAnimator.GetBool ("Activated"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Teleports_TravelBetweenLevels_KeepingOnePlayer_AndHighestOnlyRises ()
	{
		NewWorld ();
		StateManager manager = StartGame ();
		GameObject player = manager.Player;

		StepInto<TeleportController1> ();
		Assert.Equal ("TheKeep_2", SceneManager.GetActiveScene ().name);
		Assert.Same (player, manager.Player);
		Assert.Equal (KeepStart, player.transform.position);
		Assert.Equal (0f, player.transform.eulerAngles.y, 3);
		// Entering TheKeep_2 raises the highest level to "3".
		Assert.Equal ("3", Game.current.Level.highestLevelNumber);

		StepInto<TeleportController2> ();
		// Moving the player back out does not cancel this teleport. The scene is still TheKeep_2
		// at 1.9 s and becomes TheDungeon_1 by 2.1 s.
		player.transform.position = KeepStart;
		Host.Run (1.9f);
		Assert.Equal ("TheKeep_2", SceneManager.GetActiveScene ().name);
		Host.Run (0.2f);
		Assert.Equal ("TheDungeon_1", SceneManager.GetActiveScene ().name);
		Assert.Equal ("4", Game.current.PlayerData.PlayerArray[0, 2]);

		// Going back to TheKeep_1 sets the state name to PlayStateScene2 but leaves the stored
		// number at 4. There are four saves in all: the start plus one for each teleport.
		StepInto<TeleportController> ();
		Assert.Equal ("TheKeep_1", SceneManager.GetActiveScene ().name);
		Assert.Same (player, manager.Player);
		Assert.Equal ("PlayStateScene2", Game.current.PlayerData.PlayerArray[0, 1]);
		Assert.Equal ("4", Game.current.PlayerData.PlayerArray[0, 2]);
		Assert.Equal (4, SaveLoad.savedGames.Count);
		Assert.Empty (Host.Errors);
	}

	// A zone at the level's start: a monster in it is not taken; the player is, once, and stays in it.
	[Theory]
	[InlineData (typeof (TeleportController), 0, 2.5f, -7)]
	[InlineData (typeof (TeleportController1), 0, 2.5f, -7)]
	[InlineData (typeof (TeleportController2), 0, 1.5f, 0)]
	public void ATeleport_TakesOnlyThePlayer_OncePerEntry (Type teleport, float x, float y, float z)
	{
		NewWorld ();
		StateManager manager = StartGame ();
		// The player is parked at (20, 0, 20), away from the zone, while the monster sits in it.
		manager.Player.transform.position = new Vector3 (20, 0, 20);
		GameObject zone = new GameObject ("Teleport");
		zone.transform.position = new Vector3 (x, y, z);
		zone.AddComponent<BoxCollider> ().isTrigger = true;
		zone.AddComponent (teleport);
		GameObject monster = new GameObject ("Guardian") { tag = "Enemy" };
		monster.transform.position = zone.transform.position;
		monster.AddComponent<BoxCollider> ();
		monster.AddComponent<Rigidbody> ();
		// 2.5 s with only the monster inside adds no save.
		Host.Run (2.5f);
		Assert.Single (SaveLoad.savedGames);

		manager.Player.transform.position = zone.transform.position;
		// Each row's zone lies at the position the teleport's level places him, so after arriving
		// he stays inside it, yet 2.5 s yields only one more save.
		Host.Run (2.5f);
		Assert.Equal (2, SaveLoad.savedGames.Count);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void HealthAndMana_GoToTheNextLevel_AndIntoTheSave ()
	{
		NewWorld ();
		StartGame ();
		GameObject trap = new GameObject ("Spikes");
		trap.transform.position = new Vector3 (5, 2.5f, 5);
		trap.AddComponent<BoxCollider> ().isTrigger = true;
		trap.AddComponent<Animator> ();
		trap.AddComponent<AudioSource> ();
		// After one frame in the spikes, health reads 60 at the next level, down from 100.
		trap.AddComponent<Spikes_Trap_Manager> ().AudioRef = new AudioClip ();
		Host.Frame ();
		StateManager.manager.Player.transform.position = trap.transform.position;
		Host.Frame ();
		// Mana goes from 0 to 100, and both values carry into TheKeep_2.
		HealthManager.instance.IncrementMana (100);

		StepInto<TeleportController1> ();

		Assert.Equal ("TheKeep_2", SceneManager.GetActiveScene ().name);
		Assert.Equal ((60, 100), (HealthManager.instance.playerHealth, HealthManager.instance.manaHealth));
		// Reading the file back shows the entered level was saved with these values, stored as
		// text.
		SaveLoad.Load ();
		Level saved = SaveLoad.savedGames.Last ().Level;
		Assert.Equal (("PlayStateScene3", "60", "100"), (saved.name, saved.playerHealth, saved.manaHealth));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Levels_AddOliWhenUnlocked_AndHideItOtherwise ()
	{
		NewWorld ();
		FirstScene.Build ();
		Host.Frame ();
		StateManager manager = StateManager.manager;
		Game.current = new Game ();
		// "1" marks Oli as unlocked and shows the magic arms. "2" hides them.
		Game.current.Level.oliUnlocked = "1";
		manager.SwitchState (new PlayStateScene2 (manager));
		Host.Frame ();
		ActionDetector detector = manager.Player.GetComponent<ActionDetector> ();
		Assert.True (detector.oliUnlocked);
		Assert.True (detector.magicArmsRef.activeSelf);

		Game.current.Level.oliUnlocked = "2";
		manager.SwitchState (new PlayStateScene5 (manager));
		Host.Frame ();
		Assert.False (detector.oliUnlocked);
		Assert.False (detector.magicArmsRef.activeSelf);

		Game.current.Level.oliUnlocked = "1";
		// No frame runs after this switch, so the arms must already be shown by SwitchState
		// itself.
		manager.SwitchState (new PlayStateScene6 (manager));
		Assert.True (detector.magicArmsRef.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void APlayerWithoutMagicArms_StartsAGame ()
	{
		NewWorld ();
		// Renaming the child means no Magic_Arms is found by name, and the start must still
		// succeed with magicArmsRef left null.
		FirstScene.Build ().GetComponent<StateManager> ().playerPrefab.transform.Find ("Magic_Arms").gameObject.name = "Arms";
		Host.Frame ();
		GameObject.Find ("MainMenu_Scroll").SendMessage ("CallStartGame");
		Host.Frames (2);
		Assert.Null (StateManager.manager.Player.GetComponent<ActionDetector> ().magicArmsRef);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void HealthThatIsNoNumber_StopsTheEntryBeforeSaving ()
	{
		NewWorld ();
		StartGame ();
		// A health value that is not a number makes the level entry throw FormatException. The
		// level name stays PlayStateScene2 and only the start's save exists.
		Game.current.Level.playerHealth = "full";

		StepInto<TeleportController1> ();

		Assert.IsType<FormatException> (Host.Errors.Single ());
		Assert.Equal ("PlayStateScene2", Game.current.Level.name);
		Assert.Single (SaveLoad.savedGames);
	}

	[Fact]
	public void Load_GivesBackTheSavedGames_AndWithoutAFileKeepsTheList ()
	{
		NewWorld ();
		// With no file yet, Load leaves the very same list object in place.
		List<Game> before = SaveLoad.savedGames;
		SaveLoad.Load ();
		Assert.Same (before, SaveLoad.savedGames);

		Game.current = new Game ();
		Game.current.Level.name = "PlayStateScene7";
		// Round trip: the list is saved to the file, emptied in memory, then loaded back.
		SaveLoad.Save ();
		SaveLoad.savedGames = new List<Game> ();
		SaveLoad.Load ();
		Assert.Equal ("PlayStateScene7", SaveLoad.savedGames.Single ().Level.name);
	}

	[Serializable]
	public class NotASave
	{
		/// <summary>
		/// Set only when deserialization finishes building a NotASave.
		/// </summary>
		public static bool read;

		[OnDeserialized]
		void Read (StreamingContext context) { read = true; }
	}

	[Fact]
	public void Load_RefusesAFileOfAnyOtherType ()
	{
		string dir = NewWorld ();
		using (FileStream file = File.Create (Path.Combine (dir, "savedGames.gd")))
			new BinaryFormatter ().Serialize (file, new List<NotASave> { new NotASave () });
		// Load must reject the file's type before any NotASave is built, and it leaves the list
		// empty.
		Assert.Throws<SerializationException> (SaveLoad.Load);
		Assert.False (NotASave.read);
		Assert.Empty (SaveLoad.savedGames);
	}

	[Fact]
	public void TargetFrameRate_TurnsVSyncOffAndSetsTheRate ()
	{
		NewWorld ();
		// vSync is set to 1 first, so the assertion shows the component turning it off.
		QualitySettings.vSyncCount = 1;
		new GameObject ("Frames").AddComponent<TargetFrameRate> ().target = 45;
		Host.Frame ();
		Assert.Equal (0, QualitySettings.vSyncCount);
		Assert.Equal (45, Application.targetFrameRate);
	}

	[Fact]
	public void Highest_ComparesAsNumbers_AndTheEscapeRaisesItIntoTheSave ()
	{
		NewWorld ();
		StateManager manager = StartGame ();
		// The value is held as text. Entering level 3 keeps "20" because 3 < 20 as numbers, even
		// though the text "3" sorts after "20".
		Game.current.Level.highestLevelNumber = "20";
		manager.SwitchState (new PlayStateScene3 (manager));
		Assert.Equal ("20", Game.current.Level.highestLevelNumber);

		// Level 26 loads Escape_Hags_Castle and raises the highest level to 26, and the save read
		// back from the file holds "26".
		manager.SwitchState (new PlayStateScene26 (manager));
		Host.Frame ();
		Assert.Equal ("Escape_Hags_Castle", SceneManager.GetActiveScene ().name);
		Assert.Equal ("26", Game.current.Level.number);
		Assert.Equal ("26", Game.current.PlayerData.PlayerArray[0, 2]);
		SaveLoad.Load ();
		Assert.Equal ("26", SaveLoad.savedGames.Last ().Level.highestLevelNumber);

		// Dropping to level 25 leaves the highest level at 26.
		manager.SwitchState (new PlayStateScene25 (manager));
		Assert.Equal ("26", Game.current.Level.highestLevelNumber);
	}

	[Fact]
	public void QuitNoSave_ReturnsToTheFirstScene_AndANewGameMakesANewPlayer ()
	{
		NewWorld ();
		StateManager manager = StartGame ();
		GameObject player = manager.Player;

		// Quitting returns to MainMenu, destroys the player and adds no save.
		manager.QuitNoSave ();
		Host.Frame ();
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
		Assert.True (player == null);
		Assert.Null (manager.Player);
		Assert.Single (SaveLoad.savedGames);

		// Starting from the canvas makes a new player and a second save.
		GameObject.Find ("GUI_Canvas").SendMessage ("StartGame");
		Host.Frame ();
		Assert.NotNull (manager.Player);
		Assert.NotSame (player, manager.Player);
		Assert.Equal (2, SaveLoad.savedGames.Count);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void States_WriteThePlayerRowOfGameData ()
	{
		NewWorld ();
		// playerNumber 2 makes the states write row 2 of PlayerArray, leaving row 0 null.
		FirstScene.Build ().GetComponent<GameData> ().playerNumber = 2;
		Host.Frame ();
		GameObject.Find ("MainMenu_Scroll").SendMessage ("CallStartGame");
		Assert.Equal ("PlayStateScene2", Game.current.PlayerData.PlayerArray[2, 1]);
		Assert.Null (Game.current.PlayerData.PlayerArray[0, 1]);
	}
}
