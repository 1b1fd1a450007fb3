using UnityEngine;
using Assets.Code.States;

public class MainMenu : MonoBehaviour {

	/// <summary>
	/// Sent by AnimEventTrigger_CallStartGame when the menu animation ends. Loading first makes the
	/// level's save add to the games already on disk.
	/// </summary>
	public void StartGame () {
		SaveLoad.Load ();
		Game.current = new Game ();
		StateManager.manager.SwitchState (new PlayStateScene2 (StateManager.manager));
	}
}
