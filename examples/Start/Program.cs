// The host's part, standing in for the first scene of the Unity project: it builds the objects
// that scene holds (the GameManager with the GUI canvas, the menu scroll, the player prefab),
// runs the engine stand-in's loop, fires the menu animation's event as Unity's animator would,
// and prints what the game did. The game itself is the scripts in src/.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the name of the scene that Main passes to SceneManager.LoadScene, which happens before
/// Build creates the scene's objects.
/// </summary>
public static class FirstScene
{
	public const string SceneName = "MainMenu";

	/// <summary>The player prefab (not live): instantiated by StateManager.CreateThePlayer.</summary>
	public static GameObject BuildPlayerPrefab ()
	{
		// The callback fills in the prefab. Every child is made with Child, so the detector's
		// references at the end point at objects that already exist.
		return Host.Prefab ("ActionDetector", player => {
			// MessageCollision and HagsTower3_RoomManager use CompareTag("Player") to notice this
			// object entering or leaving their triggers.
			player.tag = "Player";
			ActionDetector detector = player.AddComponent<ActionDetector> ();
			player.AddComponent<HealthManager> ();
			player.AddComponent<Rigidbody> ();
			// The body is a solid, non-trigger box, 0.5 units on each side. Trigger volumes
			// elsewhere report it through their OnTriggerEnter and OnTriggerExit calls.
			BoxCollider body = player.AddComponent<BoxCollider> ();
			body.size = new Vector3 (0.5f, 0.5f, 0.5f);
			body.isTrigger = false;

			GameObject elf = Child (player, "ElfROOT");
			Elf_Behaviour elfBehaviour = elf.AddComponent<Elf_Behaviour> ();
			elf.AddComponent<Animator> ();
			// Elf_Behaviour gets its sword and Oli children here; Make_Elf_Oli_Invisible
			// deactivates _oli and needs it to be set.
			elfBehaviour._sword = Child (elf, "Elf_Sword");
			elfBehaviour._sword.AddComponent<MeshRenderer> ();
			elfBehaviour._oli = Child (elf, "Elf_Oli");

			Child (player, "Moonsword").AddComponent<MoonSword_Control> ();
			Child (player, "CHAR_Oli");
			Child (player, "Magic_Arms").AddComponent<Animator> ();
			GameObject swordArms = Child (player, "MoonSword_Arms");
			swordArms.AddComponent<Animator> ();
			GameObject mainCamera = Child (player, "Main Camera");
			mainCamera.AddComponent<Rigidbody> ();
			mainCamera.AddComponent<Camera> ();
			GameObject rotatingCamera = Child (player, "Camera_RotatingVersion");
			rotatingCamera.AddComponent<Camera> ();

			// -1 sets every bit of the mask, so every layer is included.
			detector.myLayerMask = -1;
			detector.moonSwordArmsRef = swordArms;
			detector.Camera_PlayerView = mainCamera;
			detector.Camera_RotatingVersion = rotatingCamera;
			// Each controller and sprite field gets a new object, so none of the detector's
			// references is null.
			detector.animController1 = new RuntimeAnimatorController ();
			detector.animController2 = new RuntimeAnimatorController ();
			detector.doorSprite = new Sprite ();
			detector.stairSprite = new Sprite ();
			detector.fightSprite = new Sprite ();
			detector.healthPotionSprite = new Sprite ();
			detector.switchSprite = new Sprite ();
			detector.chestSprite = new Sprite ();
			detector.crystalBallSprite = new Sprite ();
			detector.monsterSprite = new Sprite ();
			detector.lockSprite = new Sprite ();
			detector.shipSprite = new Sprite ();
			detector.keyDoorSprite = new Sprite ();
		});
	}

	/// <summary>The live first scene; returns the GameManager (kept across loads with its canvas).</summary>
	public static GameObject Build ()
	{
		// MainMenu.StartGame reaches the StateManager on this object through StateManager.manager,
		// and the level states read GameData.playerNumber from it.
		GameObject gameManager = new GameObject ("GameManager");
		StateManager stateManager = gameManager.AddComponent<StateManager> ();
		stateManager.playerPrefab = BuildPlayerPrefab ();
		gameManager.AddComponent<GameData> ();

		// The canvas is a child of the GameManager, so it stays with the GameManager across scene
		// loads.
		GameObject canvas = Child (gameManager, "GUI_Canvas");
		canvas.AddComponent<MainMenu> ();
		canvas.AddComponent<Animator> ();
		UIButtonListeners ui = canvas.AddComponent<UIButtonListeners> ();
		GameObject hud = Child (canvas, "HUD_Panel");
		ui.HUDPanelGO = hud;
		ui.ButtonActionGO = Child (hud, "Button_Action");
		ui.ButtonRearActionGO = Child (hud, "Button_RearAction");
		ui.ImageActionGO = Child (ui.ButtonActionGO, "Image_Action");
		ui.ImageActionGO.AddComponent<Image> ();
		ui.ImageActionRearGO = Child (ui.ButtonRearActionGO, "Image_RearAction");
		ui.ImageActionRearGO.AddComponent<Image> ();
		ui.ButtonForwardGO = Child (hud, "Button_Forward");
		ui.ButtonBackwardGO = Child (hud, "Button_Backward");
		ui.ButtonMonsterGO = Child (hud, "Button_Monster");
		// The warning, key and damage-direction images start inactive; Hidden gives each one an
		// Image.
		ui.QuitWarningGO = Hidden (hud, "Image_QuitWarning");
		ui.KeyImageGO = Hidden (hud, "Image_Key");
		ui.DamageAheadGO = Hidden (hud, "Image_DamageAhead");
		ui.DamageRightSideGO = Hidden (hud, "Image_DamageRightSide");
		ui.DamageBehindGO = Hidden (hud, "Image_DamageBehind");
		ui.DamageLeftSideGO = Hidden (hud, "Image_DamageLeftSide");
		ui.CameraGUIRef = Child (canvas, "Camera_GUI");
		ui.CameraGUIRef.AddComponent<Camera> ();

		// Main finds this object by its name and sends it CallStartGame, standing in for the
		// animation event.
		new GameObject ("MainMenu_Scroll").AddComponent<AnimEventTrigger_CallStartGame> ();
		return gameManager;
	}

	/// <summary>
	/// Makes a named child at the parent's origin; localPosition is zero, so children do not drift
	/// from their parents.
	/// </summary>
	static GameObject Child (GameObject parent, string name)
	{
		GameObject child = new GameObject (name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	/// <summary>
	/// Same as Child, plus an Image component, and the object starts deactivated.
	/// </summary>
	static GameObject Hidden (GameObject parent, string name)
	{
		GameObject image = Child (parent, name);
		image.AddComponent<Image> ();
		image.SetActive (false);
		return image;
	}
}

public static class Program
{
	public static int Main (string[] args)
	{
		// The save folder is the first argument, or ./save when there is none. CreateDirectory
		// does nothing if the folder already exists.
		string folder = args.Length > 0 ? args[0] : Path.Combine (Directory.GetCurrentDirectory (), "save");
		Directory.CreateDirectory (folder);
		// This is set before any load or save, so the savedGames.gd path printed below points into
		// this folder.
		Application.persistentDataPath = folder;

		// Unity starts in the first scene: make it the active one before its objects exist.
		SceneManager.LoadScene (FirstScene.SceneName);
		Host.Frame ();
		FirstScene.Build ();
		Host.Frames (5);

		// The menu scroll's animation event.
		GameObject.Find ("MainMenu_Scroll").SendMessage ("CallStartGame");
		Host.Run (1f);

		string saveFile = Application.persistentDataPath + "/savedGames.gd";
		// Player stays null when no player was created, and the line below then prints "none".
		GameObject player = StateManager.manager.Player;
		Console.WriteLine ("Scene:    " + SceneManager.GetActiveScene ().name);
		Console.WriteLine ("Player:   " + (player != null ? player.transform.position.ToString () : "none"));
		// Only the player's HealthManager.Awake sets instance, so when there is no player the
		// health and mana lines are skipped.
		if (HealthManager.instance != null) {
			Console.WriteLine ("Health:   " + HealthManager.instance.playerHealth);
			Console.WriteLine ("Mana:     " + HealthManager.instance.manaHealth);
		}
		Console.WriteLine ("Save:     " + saveFile);
		// Reloads savedGames from disk, so the count shows what the run left in the file.
		SaveLoad.Load ();
		Console.WriteLine ("Games:    " + SaveLoad.savedGames.Count);

		foreach (Exception error in Host.Errors) {
			Console.Error.WriteLine ("Error: " + error);
		}
		// The exit code is 1 when the host recorded any error and 0 otherwise.
		return Host.Errors.Count > 0 ? 1 : 0;
	}
}
