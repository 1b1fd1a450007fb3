/*
 * Runs all of level 6's setup in the constructor. It switches to TheDungeon_3 if needed, places
 * the player at (0, 1.5, 0), and loads health and mana from the saved level. It then names the
 * level, raises the highest level when 6 exceeds it, applies the Oli flag, and saves.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene6 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (0, 1.5f, 0);

#endregion

#region Constructors

		public PlayStateScene6 (StateManager managerRef)
		{
			manager = managerRef;

			// The scene is reloaded only when a different scene is active.
			if(SceneManager.GetActiveScene().name != "TheDungeon_3") {
				SceneManager.LoadScene("TheDungeon_3");
			}
			if (manager.Player == null) {
				manager.CreateThePlayer (startPosition, Quaternion.Euler (0, 0, 0));
			} else {
				manager.Player.transform.position = startPosition;
				manager.Player.transform.rotation = Quaternion.Euler (0, 0, 0);
			}

			StateManager.manager.startPosition = startPosition;

			// Stats are stored as text; int.Parse throws on any value that is not a whole number.
			int hpHealth = int.Parse( Game.current.Level.playerHealth);
			int mpHealth = int.Parse( Game.current.Level.manaHealth);
			HealthManager.instance.playerHealth = hpHealth;
			HealthManager.instance.manaHealth = mpHealth;


			manager.gameRef.Level.name = "PlayStateScene6";
			manager.gameRef.Level.number = "6";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// A stored highest of "5" becomes "6".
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
			// Called last so the save includes this player's row.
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
