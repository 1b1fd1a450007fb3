/*
 * Every step runs once in the constructor and writes shared state. It sets the static
 * StateManager.manager start position, the HealthManager.instance stats, the level name and
 * number, and this player's PlayerArray row. SaveLoad.Save is called last, after all of these.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    /// <summary>
    /// Level state for the Escape_Hags_Castle scene; entry loads the scene if needed, places the
    /// player, restores stats, raises the highest level and saves.
    /// </summary>
    public class PlayStateScene26 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (0, 4.5f, -3);

#endregion

#region Constructors

		public PlayStateScene26 (StateManager managerRef)
		{
			manager = managerRef;

			if(SceneManager.GetActiveScene().name != "Escape_Hags_Castle") {
				SceneManager.LoadScene("Escape_Hags_Castle");
			}
			// First entry creates the player at (0, 4.5, -3); later entries move the existing
			// player and reset it to zero rotation.
			if (manager.Player == null) {
				manager.CreateThePlayer (startPosition, Quaternion.Euler (0, 0, 0));
			} else {
				manager.Player.transform.position = startPosition;
				manager.Player.transform.rotation = Quaternion.Euler (0, 0, 0);
			}

			StateManager.manager.startPosition = startPosition;

			int hpHealth = int.Parse( Game.current.Level.playerHealth);
			int mpHealth = int.Parse( Game.current.Level.manaHealth);
			HealthManager.instance.playerHealth = hpHealth;
			HealthManager.instance.manaHealth = mpHealth;


			manager.gameRef.Level.name = "PlayStateScene26";
			manager.gameRef.Level.number = "26";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// Compared as ints: entering "26" over a stored "25" records "26".
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			// The saved flag is text; only a parsed 1 adds Oli.
			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			// The row's column 2 takes the highest level, which may already exceed 26.
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			SaveLoad.Save();

		}

#endregion

#region Methods

		/// <summary>
		/// No per-frame logic.
		/// </summary>
		public void StateUpdate ()
		{

		}

		public void ShowIt ()
		{

		}

#endregion

	}

}
