/*
 * Animation event hook that clears the Activated flag on the GUI_Canvas animator, which Start
 * finds by name.
 */
using UnityEngine;

public class AnimatedScroll_Listener : MonoBehaviour {
    public GameObject MainMenuRef;
	// Use this for initialization
	void Start () {
        MainMenuRef = GameObject.Find("GUI_Canvas");
	}

    public void CharacterCreationScreenOFF() {
        MainMenuRef.GetComponent<Animator>().SetBool("Activated", false);
    }
}
