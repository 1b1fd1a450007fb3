using UnityEngine;

public class GameData : MonoBehaviour {
	// The row of Game.PlayerData.PlayerArray that the level states write to.
	public int playerNumber;
}
