/*
 * Enters level 24 from its constructor. It loads The_Aery when needed, places the player at (4,
 * 6.5, 2) turned -90 degrees about the vertical axis, and restores health and mana. It then
 * records the level as 24, raises the highest level if exceeded, applies the Oli flag, and saves.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene24 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (4, 6.5f, 2);

#endregion

#region Constructors

		public PlayStateScene24 (StateManager managerRef)
		{
			manager = managerRef;

			if(SceneManager.GetActiveScene().name != "The_Aery") {
				SceneManager.LoadScene("The_Aery");
			}
			if (manager.Player == null) {
				// Unlike most levels, the player starts yawed -90 degrees around Y instead of at
				// zero rotation.
				manager.CreateThePlayer (startPosition, Quaternion.Euler (0, -90, 0));
			} else {
				manager.Player.transform.position = startPosition;
				manager.Player.transform.rotation = Quaternion.Euler (0, -90, 0);
			}

			StateManager.manager.startPosition = startPosition;

			int hpHealth = int.Parse( Game.current.Level.playerHealth);
			int mpHealth = int.Parse( Game.current.Level.manaHealth);
			HealthManager.instance.playerHealth = hpHealth;
			HealthManager.instance.manaHealth = mpHealth;


			manager.gameRef.Level.name = "PlayStateScene24";
			manager.gameRef.Level.number = "24";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// Entering 24 with a stored highest of "26" leaves "26" in place.
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			// Any value other than 1 calls HideOli.
			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			// Called after all level and player fields are set.
			SaveLoad.Save();

		}

#endregion

#region Methods

		public void StateUpdate ()
		{

		}

		/// <summary>
		/// Empty.
		/// </summary>
		public void ShowIt ()
		{

		}

#endregion

	}

}
