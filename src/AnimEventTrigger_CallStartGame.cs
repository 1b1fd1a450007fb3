/*
 * Animation event hook: finds the GUI_Canvas object at start and asks its MainMenu to run
 * StartGame.
 */
using UnityEngine;

public class AnimEventTrigger_CallStartGame : MonoBehaviour {
    public GameObject GUI_CanvasRef;
	// Use this for initialization
	void Start () {
        GUI_CanvasRef = GameObject.Find("GUI_Canvas");
	}
	
    public void CallStartGame() {
        GUI_CanvasRef.GetComponent<MainMenu>().SendMessage("StartGame");
    }
}
