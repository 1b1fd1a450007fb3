using UnityEngine;
using UnityEngine.SceneManagement;
namespace Assets.Code.States
{
    /// <summary>
    /// Level 2 state; scene load, placement, stats, progress and saving all happen in the
    /// constructor.
    /// </summary>
    public class PlayStateScene2 :  Assets.Code.Interfaces.IStateBase
    {
        //scene start point
        public Vector3 startPosition = new Vector3(0.0f, 2.5f, -7.0f);
        //reference to the spawner so states can access data/function for the game back call
        private StateManager manager;

        //use the constructor to initialiser your vars. 
        //PlayerState Constructor.
        public PlayStateScene2(StateManager managerRef)
        {
            manager = managerRef;
            //load scene 
            if (SceneManager.GetActiveScene().name != "TheKeep_1")
            {
                // LoadScene takes effect at the end of the frame, so the code below still runs
                // against the previous scene.
                SceneManager.LoadScene("TheKeep_1");
            }
            //create the player as long as one isn't currently in the play screen. if there is one, just reposition it back to the start.
            if (manager.Player ==  null)
            { 
                manager.CreateThePlayer(startPosition, Quaternion.Euler(0.0f, 0.0f, 0.0f));
            }
            else
            { 
                // When a player exists, it is only repositioned and its rotation reset; it is not
                // recreated.
                manager.Player.transform.position = startPosition;
                manager.Player.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            }
            //the current startPosition is saved to the spawn point so when the player dies they can spawn again back at the nearest spawn point
            StateManager.manager.startPosition = startPosition;
            //this sets the players health and mana on the health manager
            int playerhealthValue = int.Parse(Game.current.Level.playerHealth);
            // int.Parse throws on text it cannot read as an int, which aborts setup before the
            // game is saved.
            int manahealthValue = int.Parse(Game.current.Level.manaHealth);
            HealthManager.instance.playerHealth = playerhealthValue;
            HealthManager.instance.manaHealth = manahealthValue;

            //build the game class so its easy to save/load the player data 
            manager.gameRef.Level.name = "PlayStateScene2";
            manager.gameRef.Level.number = "2";
            // Parsing avoids text comparison, where "2" would rank above "10".
            int gamecurrentLevelValue = int.Parse(Game.current.Level.number);
            //sets the highest level value to the level the player is currently on, not important now.
            int gamehighestLevelValue = int.Parse(Game.current.Level.highestLevelNumber);
            // The update happens only on a strict increase. A save whose highest is already "5"
            // keeps "5" here, because 2 is not greater.
            if (gamecurrentLevelValue > gamehighestLevelValue)
            { 
                Game.current.Level.highestLevelNumber = Game.current.Level.number;
            }

            int oliUnlockednow = int.Parse(Game.current.Level.oliUnlocked);
            // Exactly 1 means unlocked, and any other value hides the companion.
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
            // The row index comes from GameData.playerNumber. Columns 1 and 2 are filled before
            // Save so they are written out.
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
