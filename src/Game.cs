using System;

/// <summary>
/// The saved game. SaveLoad writes the whole object; the level states fill it on entry.
/// </summary>
[Serializable]
public class Game {

	public static Game current;

	public Level Level;
	public PlayerData PlayerData;

	// A new game holds the first level's values.
	public Game () {
		Level = new Level ();
		PlayerData = new PlayerData ();
	}
}

[Serializable]
public class Level {
	public string name = "PlayStateScene2";
	public string number = "2";
	public string highestLevelNumber = "2";
	public string playerHealth = "100";
	// Mana belongs to Oli's magic; freeing Oli gives the first 100.
	public string manaHealth = "0";
	public string oliUnlocked = "0";
}

[Serializable]
public class PlayerData {
	// A row per player (GameData.playerNumber); column 1 the level name, column 2 the highest level.
	public string[,] PlayerArray = new string[4, 3];
}
