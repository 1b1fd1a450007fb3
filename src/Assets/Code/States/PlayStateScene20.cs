/*
 * Sets up level 20 entirely in its constructor. It loads Hags_Tower_1 if another scene is active,
 * places the player, and restores health and mana from saved strings. It then records the level,
 * raises the highest level reached, calls AddOli or HideOli and saves.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene20 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (-1, 2.5f, 0);

#endregion

#region Constructors

		public PlayStateScene20 (StateManager managerRef)
		{
			manager = managerRef;

			if(SceneManager.GetActiveScene().name != "Hags_Tower_1") {
				SceneManager.LoadScene("Hags_Tower_1");
			}
			// Spawns a player only when none exists; otherwise the existing player is moved here
			// and its rotation reset to zero.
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


			manager.gameRef.Level.name = "PlayStateScene20";
			manager.gameRef.Level.number = "20";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// The highest level only rises: a stored "18" becomes "20", while a stored "22" stays.
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			// Exactly 1 adds Oli; any other number hides it.
			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			// Saving comes last so the player's updated row is included.
			SaveLoad.Save();

		}

#endregion

#region Methods

		/// <summary>
		/// No per-frame work; all setup happens in the constructor.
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
