/*
 * Starts level 25 inside its constructor. It makes Hags_Tower_3 the active scene if it is not
 * already, moves or creates the player at (0, 6.5, -2), and pushes saved health and mana into
 * HealthManager. It then marks level 25, updates the highest level, handles Oli, and saves.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene25 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (0, 6.5f, -2);

#endregion

#region Constructors

		public PlayStateScene25 (StateManager managerRef)
		{
			manager = managerRef;

			if(SceneManager.GetActiveScene().name != "Hags_Tower_3") {
				SceneManager.LoadScene("Hags_Tower_3");
			}
			// Creates the player only when none exists; otherwise the same player is moved and its
			// rotation reset.
			if (manager.Player == null) {
				manager.CreateThePlayer (startPosition, Quaternion.Euler (0, 0, 0));
			} else {
				manager.Player.transform.position = startPosition;
				manager.Player.transform.rotation = Quaternion.Euler (0, 0, 0);
			}

			StateManager.manager.startPosition = startPosition;

			// Each string must hold a whole number, or int.Parse throws before any stats are set.
			int hpHealth = int.Parse( Game.current.Level.playerHealth);
			int mpHealth = int.Parse( Game.current.Level.manaHealth);
			HealthManager.instance.playerHealth = hpHealth;
			HealthManager.instance.manaHealth = mpHealth;


			manager.gameRef.Level.name = "PlayStateScene25";
			manager.gameRef.Level.number = "25";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// With a stored highest of "24", the value becomes "25".
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			// Column 1 of this player's row stores the level name.
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			SaveLoad.Save();

		}

#endregion

#region Methods

		/// <summary>
		/// Left empty; this state needs no updates.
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
