using UnityEngine;

/// <summary>
/// On the player. The level states set both values from the game on entry.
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
	}

	public void DecrementHealth (int amount) {
		playerHealth -= amount;
	}

	public void IncrementMana (int amount) {
		manaHealth += amount;
	}

	public void DecrementMana (int amount) {
		manaHealth -= amount;
	}
}
