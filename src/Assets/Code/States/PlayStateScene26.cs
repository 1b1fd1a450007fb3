using System.Security;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    /// <summary>
    /// Escape_Hags_Castle state; unlike the others it never raises highestLevelNumber, so entering
    /// it leaves the recorded progress as it was.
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


			// Number is set to "26" without the usual highest-level compare that follows this step
			// elsewhere.
			manager.gameRef.Level.name = "PlayStateScene26";
			manager.gameRef.Level.number = "26";

			if (int.Parse (Game.current.Level.oliUnlocked) == 1) {
				manager.AddOli ();
			} else {
				manager.HideOli ();
			}

			// Column 2 gets the unchanged highest level, so a save made here still points at the
			// last level that raised it.
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
			Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
			SaveLoad.Save();

		}

#endregion

#region Methods

		public void StateUpdate ()
		{

		}

		public void ShowIt ()
		{

		}

#endregion

	}

}
