/*
 * Prepares level 21 when constructed. It switches to Hags_Tower_2 unless that scene is already
 * active, puts the player at (0, 2.5, -3) and copies saved health and mana into HealthManager. It
 * then stamps the level name and number, raises the highest level, picks AddOli or HideOli, and
 * saves.
 */
using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class PlayStateScene21 : Code.Interfaces.IStateBase
    {

#region Fields

		StateManager manager;

		public Vector3 startPosition = new Vector3 (0, 2.5f, -3);

#endregion

#region Constructors

		public PlayStateScene21 (StateManager managerRef)
		{
			manager = managerRef;

			if(SceneManager.GetActiveScene().name != "Hags_Tower_2") {
				SceneManager.LoadScene("Hags_Tower_2");
			}
			if (manager.Player == null) {
				manager.CreateThePlayer (startPosition, Quaternion.Euler (0, 0, 0));
			} else {
				manager.Player.transform.position = startPosition;
				manager.Player.transform.rotation = Quaternion.Euler (0, 0, 0);
			}

			StateManager.manager.startPosition = startPosition;

			// int.Parse throws on null or non-numeric text, so the saved health and mana must be
			// plain integer strings.
			int hpHealth = int.Parse( Game.current.Level.playerHealth);
			int mpHealth = int.Parse( Game.current.Level.manaHealth);
			HealthManager.instance.playerHealth = hpHealth;
			HealthManager.instance.manaHealth = mpHealth;


			manager.gameRef.Level.name = "PlayStateScene21";
			manager.gameRef.Level.number = "21";

			int scene = int.Parse (Game.current.Level.number);
			int highest = int.Parse (Game.current.Level.highestLevelNumber);

			// Values are compared as ints, so "21" beats a highest of "9", which an ordinal string
			// comparison would not.
			if (scene > highest) {
				Game.current.Level.highestLevelNumber = Game.current.Level.number;
			}

			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			// This player's row gets the level name in column 1 and the highest level in column 2.
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			SaveLoad.Save();

		}

#endregion

#region Methods

		/// <summary>
		/// Empty; the state has no per-frame logic.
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
