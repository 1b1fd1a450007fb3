/*
 * Enters level 7 through its constructor. It loads TheBailey_1 when another scene is active, puts
 * the player at (0, 1.5, 0) with zero rotation, and restores health and mana. It then records
 * level 7, raises the highest level if needed, adds or hides Oli, and saves the player's progress.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene7 : Code.Interfaces.IStateBase
    {

#region Fields
		StateManager manager;

		public Vector3 startPosition = new Vector3 (0, 1.5f, 0);


#endregion

#region Constructors

		public PlayStateScene7 (StateManager managerRef)
		{
			manager = managerRef;

			if(SceneManager.GetActiveScene().name != "TheBailey_1") {
				SceneManager.LoadScene("TheBailey_1");
			}
			// Creates the player only once; later entries move the existing one.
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


			manager.gameRef.Level.name = "PlayStateScene7";
			manager.gameRef.Level.number = "7";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// Entering 7 over a stored "6" records "7"; over "9" the value stays "9".
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			// A parsed 1 adds Oli; any other value hides it.
			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			// This player's row, chosen by playerNumber, gets the level name.
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			SaveLoad.Save();

		}

#endregion

#region Methods

		public void StateUpdate ()
		{

		}

		/// <summary>
		/// Empty; nothing extra to show.
		/// </summary>
		public void ShowIt ()
		{

		}

#endregion

	}

}
