/*
 * Builds level 23 during construction. It ensures Hags_Rooms_2 is the active scene, puts the
 * player at (0, 6.5, -1) with zero rotation, and loads health and mana from the level's saved
 * strings. It then sets the level name and number to 23, updates the highest level and Oli, and
 * saves.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene23 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (0, 6.5f, -1);

#endregion

#region Constructors

		public PlayStateScene23 (StateManager managerRef)
		{
			manager = managerRef;

			// LoadScene runs only if a different scene is active, so re-entering keeps the current
			// scene.
			if(SceneManager.GetActiveScene().name != "Hags_Rooms_2") {
				SceneManager.LoadScene("Hags_Rooms_2");
			}
			if (manager.Player == null) {
				manager.CreateThePlayer (startPosition, Quaternion.Euler (0, 0, 0));
			} else {
				manager.Player.transform.position = startPosition;
				manager.Player.transform.rotation = Quaternion.Euler (0, 0, 0);
			}

			// The same position is shared through the static StateManager.manager.
			StateManager.manager.startPosition = startPosition;

			int hpHealth = int.Parse( Game.current.Level.playerHealth);
			int mpHealth = int.Parse( Game.current.Level.manaHealth);
			HealthManager.instance.playerHealth = hpHealth;
			HealthManager.instance.manaHealth = mpHealth;


			manager.gameRef.Level.name = "PlayStateScene23";
			manager.gameRef.Level.number = "23";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// Raises the record only on a new level: with a stored "21" the value becomes "23".
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			// playerNumber from GameData selects this player's row.
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			SaveLoad.Save();

		}

#endregion

#region Methods

		/// <summary>
		/// No per-frame behaviour.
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
