/*
 * Sets up level 3 in its constructor. It loads TheKeep_2 if another scene is active, places the
 * player at (0, 2.5, -7), and restores health and mana from saved strings. It then records the
 * level as 3, raises the highest level reached, picks AddOli or HideOli, and saves.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene3 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (0, 2.5f, -7);

#endregion

#region Constructors

		public PlayStateScene3 (StateManager managerRef)
		{
			manager = managerRef;

			// The scene is skipped if it is already active, so it is not reloaded on re-entry.
			if(SceneManager.GetActiveScene().name != "TheKeep_2") {
				SceneManager.LoadScene("TheKeep_2");
			}
			if (manager.Player == null) {
				manager.CreateThePlayer (startPosition, Quaternion.Euler (0, 0, 0));
			} else {
				manager.Player.transform.position = startPosition;
				manager.Player.transform.rotation = Quaternion.Euler (0, 0, 0);
			}

			StateManager.manager.startPosition = startPosition;

			// int.Parse throws if either saved value is null or not an integer.
			int hpHealth = int.Parse( Game.current.Level.playerHealth);
			int mpHealth = int.Parse( Game.current.Level.manaHealth);
			HealthManager.instance.playerHealth = hpHealth;
			HealthManager.instance.manaHealth = mpHealth;


			manager.gameRef.Level.name = "PlayStateScene3";
			manager.gameRef.Level.number = "3";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// A stored highest of "2" becomes "3"; anything 3 or above stays.
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			// Saving is last so the updated row is written.
			SaveLoad.Save();

		}

#endregion

#region Methods

		/// <summary>
		/// Empty; all work is done in the constructor.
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
