/*
 * Plays the ending from a press at the ship and checks the return to the main menu, then that a
 * new game still runs. The test starts a game, keeps the save file's bytes, and builds a ship
 * ahead carrying ShipControl and a disabled End_Credits_Manager. After pressing, it steps time
 * past animLength and checks cameras, the HUD, the active scene and the unchanged save.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// The ending: a game going, the player at the ship with its waiting End_Credits_Manager.
public class EndingTests
{
	[Fact]
	public void ThePressAtTheShip_PlaysTheEnding_ThenReturnsToTheStartWithoutSaving ()
	{
		Host.Reset ();
		Application.persistentDataPath = Directory.CreateTempSubdirectory ("ending").FullName;
		FirstScene.Build ();
		Host.Frame ();
		// This game starts through SendMessage on MainMenu_Scroll, while the later restart uses
		// MainMenu.StartGame, so both routes are exercised.
		GameObject.Find ("MainMenu_Scroll").SendMessage ("CallStartGame");
		Host.Frames (2);
		string saveFile = Application.persistentDataPath + "/savedGames.gd";
		// Captured right after the start so the final comparison can show the ending writes
		// nothing to the save.
		byte[] saved = File.ReadAllBytes (saveFile);
		ActionDetector ad = ActionDetector.instance;
		UIButtonListeners ui = UIButtonListeners.instance;
		GameObject player = ad.gameObject;

		GameObject ship = new GameObject ("Ship") { tag = "Ship" };
		ship.transform.position = player.transform.position + new Vector3 (0, 0, 0.6f);
		ship.AddComponent<BoxCollider> ().size = new Vector3 (1, 1, 0.2f);
		BoxCollider deck = ship.AddComponent<BoxCollider> ();
		deck.isTrigger = true;
		deck.center = new Vector3 (0, 0, -0.6f);
		ship.AddComponent<ShipControl> ();
		End_Credits_Manager credits = ship.AddComponent<End_Credits_Manager> ();
		// Kept disabled so it only runs once the press at the ship enables it.
		credits.enabled = false;
		credits.animLength = 3;
		credits.OverlayImageBlack = new GameObject ("Overlay_Black", typeof (Image));
		Image black = credits.OverlayImageBlack.GetComponent<Image> ();
		black.color = new Color (0, 0, 0, 0);
		Host.Frame ();

		ad.ButtonPressed ();
		Host.Frames (2);
		Assert.True (credits.enabled);
		Assert.False (ad.isActivated);
		// Moving the ship carries the player along, so the player is expected to be parented to
		// the ship.
		Vector3 aboard = player.transform.position;
		ship.transform.position += Vector3.right;
		Assert.Equal (aboard + Vector3.right, player.transform.position);
		Assert.False (ad.Camera_PlayerView.GetComponent<Camera> ().enabled);
		Assert.False (ad.Camera_RotatingVersion.GetComponent<Camera> ().enabled);
		Assert.False (ui.CameraGUIRef.GetComponent<Camera> ().enabled);
		Assert.False (ui.HUDPanelGO.activeSelf);
		Assert.False (ad.moonSwordArmsRef.activeSelf || ad.magicArmsRef.activeSelf);
		Elf_Behaviour elf = ad.elfActorGO.GetComponent<Elf_Behaviour> ();
		Assert.True (ad.elfActorGO.activeSelf);
		Assert.True (ad.elfActorGO.GetComponent<Animator> ().GetBool ("isRowing"));
		Assert.False (elf._sword.GetComponent<MeshRenderer> ().enabled);
		Assert.False (elf._oli.activeSelf);

		// animLength less a second: the fade to black, and waitTime (1 s) later the return.
		Host.Run (1.9f);
		Assert.Equal (0f, black.color.a);
		Host.Run (0.9f);
		Assert.True (black.color.a > 0.7f);
		Assert.Same (ship.transform, player.transform.parent);
		Host.Run (0.3f);
		// After the return the player object is destroyed and StateManager's Player is cleared.
		Assert.True (player == null && StateManager.manager.Player == null);
		Assert.True (ui.CameraGUIRef.GetComponent<Camera> ().enabled);
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
		Assert.Equal (saved, File.ReadAllBytes (saveFile));

		// A second start must rebuild the player and HUD and detect a stair ahead, so the ending
		// leaves nothing that blocks a new game.
		GameObject.Find ("GUI_Canvas").GetComponent<MainMenu> ().StartGame ();
		Host.Frames (2);
		Assert.NotNull (StateManager.manager.Player);
		Assert.Equal ("TheKeep_1", SceneManager.GetActiveScene ().name);
		Assert.True (ui.HUDPanelGO.activeSelf);
		GameObject stair = new GameObject ("Stair") { tag = "Stair" };
		stair.transform.position = StateManager.manager.Player.transform.position + new Vector3 (0, 0, 0.6f);
		stair.AddComponent<BoxCollider> ().size = new Vector3 (1, 1, 0.2f);
		Host.Frames (2);
		Assert.True (ui.ButtonActionGO.activeInHierarchy);
		Assert.Empty (Host.Errors);
	}
}
