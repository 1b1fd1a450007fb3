using UnityEngine;

/// <summary>
/// On the player. The level states set both values from the game on entry; every change is
/// written back to the game, so the next level and the save carry it.
/// </summary>
public class HealthManager : MonoBehaviour {

	public static HealthManager instance;

	public int playerHealth;
	public int manaHealth;

	void Awake () {
		instance = this;
	}

	public void IncrementHealth (int amount) {
		playerHealth += amount;
		KeepInTheGame ();
	}

	public void DecrementHealth (int amount) {
		playerHealth -= amount;
		KeepInTheGame ();
	}

	public void IncrementMana (int amount) {
		manaHealth += amount;
		KeepInTheGame ();
	}

	public void DecrementMana (int amount) {
		manaHealth -= amount;
		KeepInTheGame ();
	}

	// The level states read these back as text.
	void KeepInTheGame () {
		Game.current.Level.playerHealth = playerHealth.ToString ();
		Game.current.Level.manaHealth = manaHealth.ToString ();
	}
}
