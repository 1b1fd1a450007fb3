using UnityEngine;
using UnityEngine.SceneManagement;
namespace Assets.Code.States
{
    /// <summary>
    /// Level 18 state; all setup happens in the constructor, and StateUpdate and ShowIt do nothing.
    /// </summary>
    public class PlayStateScene18 :  Assets.Code.Interfaces.IStateBase
    {
        //scene start point
        public Vector3 startPosition = new Vector3(0.0f, -2.5f, 0.0f);
        //reference to the spawner so states can access data/function for the game back call
        private StateManager manager;

        //use the constructor to initialiser your vars. 
        //PlayerState Constructor.
        public PlayStateScene18(StateManager managerRef)
        {
            manager = managerRef;
            //load scene 
            if (SceneManager.GetActiveScene().name != "The_Great_Hall1")
            {
                // LoadScene only starts the switch at the end of the frame, so the placement below
                // runs while the old scene is still active.
                SceneManager.LoadScene("The_Great_Hall1");
            }
            //create the player as long as one isn't currently in the play screen. if there is one, just reposition it back to the start.
            if (manager.Player ==  null)
            { 
                manager.CreateThePlayer(startPosition, Quaternion.Euler(0.0f, 180.0f, 0.0f));
            }
            else
            { 
                // If a player already exists, it is moved and turned to face the start instead of
                // being recreated.
                manager.Player.transform.position = startPosition;
                manager.Player.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
            }
            //the current startPosition is saved to the spawn point so when the player dies they can spawn again back at the nearest spawn point
            StateManager.manager.startPosition = startPosition;
            //this sets the players health and mana on the health manager
            int playerhealthValue = int.Parse(Game.current.Level.playerHealth);
            // int.Parse throws on empty, non-numeric or out-of-range text, so a bad save value
            // stops the rest of the setup, including the save.
            int manahealthValue = int.Parse(Game.current.Level.manaHealth);
            HealthManager.instance.playerHealth = playerhealthValue;
            HealthManager.instance.manaHealth = manahealthValue;

            //build the game class so its easy to save/load the player data 
            manager.gameRef.Level.name = "PlayStateScene18";
            manager.gameRef.Level.number = "18";
            // Level numbers are stored as text, so they are compared as ints. As text, "18" would
            // sort before "2".
            int gamecurrentLevelValue = int.Parse(Game.current.Level.number);
            //sets the highest level value to the level the player is currently on, not important now.
            int gamehighestLevelValue = int.Parse(Game.current.Level.highestLevelNumber);
            // The highest level only rises. For example, highest "12" becomes "18", while highest
            // "20" or "18" stays the same.
            if (gamecurrentLevelValue > gamehighestLevelValue)
            { 
                Game.current.Level.highestLevelNumber = Game.current.Level.number;
            }

            int oliUnlockednow = int.Parse(Game.current.Level.oliUnlocked);
            // Only a value of exactly 1 shows the companion; 0 or any other number hides it.
            if (oliUnlockednow == 1)
            { 
                manager.AddOli();
            }
            else
            { 
                manager.HideOli();
            }

            //save the game class to the save file
            Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 1] = Game.current.Level.name;
            // Column 1 holds the level name and column 2 the highest level for this player's row.
            // Both are written before Save so the saved data includes them.
            Game.current.PlayerData.PlayerArray[manager.GetComponent<GameData>().playerNumber, 2] = Game.current.Level.highestLevelNumber;
            SaveLoad.Save();
            
        }
        //this can be used to chnage the state
        public void StateUpdate()
        { 
        }
        //This can be used to display whatever you need now.
        public void ShowIt()
        { 
        }
    }
}
