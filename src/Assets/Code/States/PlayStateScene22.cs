/*
 * Enters level 22 from the constructor alone. It loads Hags_Rooms when a different scene is
 * active, places the player at (0, 6.5, -1) and restores health and mana. It then names the level,
 * lifts the highest level reached if needed, adds or hides Oli based on the saved flag, and saves
 * the player's progress.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene22 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (0, 6.5f, -1);

#endregion

#region Constructors

		public PlayStateScene22 (StateManager managerRef)
		{
			manager = managerRef;

			if(SceneManager.GetActiveScene().name != "Hags_Rooms") {
				SceneManager.LoadScene("Hags_Rooms");
			}
			// A new player is created on first entry; later entries reuse and move the existing
			// one.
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


			manager.gameRef.Level.name = "PlayStateScene22";
			manager.gameRef.Level.number = "22";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// A stored highest of "20" becomes "22"; a stored "25" is left unchanged.
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			// The flag is parsed as an int, so only the value 1 unlocks Oli.
			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			// Runs after both PlayerArray writes so the save holds them.
			SaveLoad.Save();

		}

#endregion

#region Methods

		public void StateUpdate ()
		{

		}

		/// <summary>
		/// Empty; nothing needs showing beyond the constructor's setup.
		/// </summary>
		public void ShowIt ()
		{

		}

#endregion

	}

}
