using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Code.Interfaces;

/// <summary>
/// On the GameManager object: holds the active level state, the player and the current game,
/// and is kept across scene loads.
/// </summary>
public class StateManager : MonoBehaviour {

	public static StateManager manager;

	public GameObject playerPrefab;
	public GameObject Player;
	public Vector3 startPosition;
	public string firstSceneName = "MainMenu";

	private IStateBase activeState;

	// The same object as Game.current: the states write through one and read through the other.
	public Game gameRef {
		get { return Game.current; }
	}

	void Awake () {
		manager = this;
		DontDestroyOnLoad (gameObject);
	}

	void Update () {
		if (activeState != null) {
			activeState.StateUpdate ();
		}
	}

	public void SwitchState (IStateBase newState) {
		activeState = newState;
	}

	public void CreateThePlayer (Vector3 position, Quaternion rotation) {
		Player = Instantiate (playerPrefab, position, rotation);
		// The scripts find the player by the prefab's name, without Unity's "(Clone)".
		Player.name = playerPrefab.name;
		DontDestroyOnLoad (Player);
	}

	/// <summary>
	/// A player made this frame has not run Start yet: its ActionDetector finds the arms there and
	/// hides them unless oliUnlocked is set.
	/// </summary>
	public void AddOli () {
		ActionDetector detector = Player.GetComponent<ActionDetector> ();
		detector.oliUnlocked = true;
		if (detector.magicArmsRef != null) {
			detector.ShowMagicArms ();
		}
	}

	public void HideOli () {
		ActionDetector detector = Player.GetComponent<ActionDetector> ();
		detector.oliUnlocked = false;
		if (detector.magicArmsRef != null) {
			detector.HideMagicArms ();
		}
	}

	/// <summary>
	/// Back to the first scene without saving.
	/// </summary>
	public void QuitNoSave () {
		Destroy (Player);
		Player = null;
		activeState = null;
		SceneManager.LoadScene (firstSceneName);
	}
}
