using UnityEngine;
using UnityEngine.SceneManagement;
namespace Assets.Code.States
{
    /// <summary>
    /// Level 19 state; everything runs once in the constructor, and the per-frame methods are
    /// empty.
    /// </summary>
    public class PlayStateScene19 :  Assets.Code.Interfaces.IStateBase
    {
        //scene start point
        public Vector3 startPosition = new Vector3(-1.0f, 2.5f, -4.0f);
        //reference to the spawner so states can access data/function for the game back call
        private StateManager manager;

        //use the constructor to initialiser your vars. 
        //PlayerState Constructor.
        public PlayStateScene19(StateManager managerRef)
        {
            manager = managerRef;
            //load scene 
            if (SceneManager.GetActiveScene().name != "The_Library")
            {
                // The scene load is deferred to the end of the frame, so the player is positioned
                // before the new scene replaces the current one.
                SceneManager.LoadScene("The_Library");
            }
            //create the player as long as one isn't currently in the play screen. if there is one, just reposition it back to the start.
            if (manager.Player ==  null)
            { 
                manager.CreateThePlayer(startPosition, Quaternion.Euler(0.0f, 0.0f, 0.0f));
            }
            else
            { 
                // An existing player is reused, moved to the start point and given zero rotation.
                manager.Player.transform.position = startPosition;
                manager.Player.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            }
            //the current startPosition is saved to the spawn point so when the player dies they can spawn again back at the nearest spawn point
            StateManager.manager.startPosition = startPosition;
            //this sets the players health and mana on the health manager
            int playerhealthValue = int.Parse(Game.current.Level.playerHealth);
            // Any health, mana, level or unlock value that int.Parse cannot read throws, and the
            // remaining steps including SaveLoad.Save are skipped.
            int manahealthValue = int.Parse(Game.current.Level.manaHealth);
            HealthManager.instance.playerHealth = playerhealthValue;
            HealthManager.instance.manaHealth = manahealthValue;

            //build the game class so its easy to save/load the player data 
            manager.gameRef.Level.name = "PlayStateScene19";
            manager.gameRef.Level.number = "19";
            // Numbers are parsed before comparing because text ordering would put "19" below "2".
            int gamecurrentLevelValue = int.Parse(Game.current.Level.number);
            //sets the highest level value to the level the player is currently on, not important now.
            int gamehighestLevelValue = int.Parse(Game.current.Level.highestLevelNumber);
            // Progress never goes down. Highest "7" becomes "19", and highest "19" or "25" is left
            // as is.
            if (gamecurrentLevelValue > gamehighestLevelValue)
            { 
                Game.current.Level.highestLevelNumber = Game.current.Level.number;
            }

            int oliUnlockednow = int.Parse(Game.current.Level.oliUnlocked);
            // The companion is added only when the stored value is 1. Every other number hides it.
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
            // Column 2 of the player's row takes the highest level after the update above, and
            // Save persists both columns.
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
