/*
 * Plays the ending sequence. Start gathers camera, elf, player and ship references from shared
 * singletons. The first Update parents the player to the ship, turns off the cameras and HUD
 * canvas, and sets the elf rowing. A timer coroutine then fades the overlay to black and raises
 * isEnding. The next Update turns that flag into a second timer, which unparents the player and
 * quits to the start without saving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class End_Credits_Manager : MonoBehaviour {
    //public stuff to be changed in the inspector
    public GameObject PlayerRef;
    public Animator elf_AnimatorRef;
    public GameObject Elf_ActorRef;
    public GameObject ShipRef;
    public GameObject Camera_PlayerViewRef, Camera_RotatingVersionRef;
    public GameObject CameraGUI;
    public GameObject OverlayImageBlack;
    /// <summary>
    /// Seconds the rowing scene lasts; EndGame waits one second less, so the default 45 starts the
    /// fade after 44 seconds.
    /// </summary>
    public float animLength = 45;
    public float waitTime = 1;
    /// <summary>
    /// Lets the setup in Update run on the first frame only, after Start has filled every reference
    /// it uses.
    /// </summary>
    private bool doOnce=true;
    private bool isEnding;
    private GameObject elfSword;

    // Use this for initialization
    void Start() {
        Camera_PlayerViewRef = ActionDetector.instance.Camera_PlayerView;
        Camera_RotatingVersionRef = ActionDetector.instance.Camera_RotatingVersion;
        CameraGUI = UIButtonListeners.instance.CameraGUIRef;
        Elf_ActorRef = ActionDetector.instance.elfActorGO;
        elfSword = Elf_ActorRef.GetComponent<Elf_Behaviour>()._sword;
        elf_AnimatorRef = Elf_ActorRef.GetComponent<Animator>();
        PlayerRef = StateManager.manager.Player;
        ShipRef = GameObject.FindWithTag("Ship");
    }

    // Update is called once per frame
    void Update() {
        if (doOnce) {
            doOnce = false;
            PlayerRef.transform.parent = ShipRef.transform;
            Camera_PlayerViewRef.GetComponent<Camera>().enabled =false;
            Camera_RotatingVersionRef.GetComponent<Camera>().enabled = false;
            CameraGUI.GetComponent<Camera>().enabled =false;
            
            UIButtonListeners.instance.SendMessage("HideTheCanvas");
            ActionDetector.instance.moonSwordArmsRef.SetActive(false);
            ActionDetector.instance.magicArmsRef.SetActive(false);
            ActionDetector.instance.SendMessage("Show_Elf_Actor");
            elf_AnimatorRef.SetBool("isRowing", true);
            elfSword.GetComponent<MeshRenderer>().enabled = false;
            Elf_ActorRef.GetComponent<Elf_Behaviour>().SendMessage("Make_Elf_Oli_Invisible");
            StartCoroutine(EndGame(animLength-1));
        }
        // EndGame sets isEnding; clearing it here keeps WaitThenLoad from being started again on
        // later frames.
        if (isEnding) {
            StartCoroutine(WaitThenLoad(waitTime));
            isEnding = false;
        }
    }

    public void ReturnToStart() {
        CameraGUI.GetComponent<Camera>().enabled = true;
        UIButtonListeners.instance.HUDPanelGO.SetActive(true);
        StateManager.manager.QuitNoSave();
    }

    public IEnumerator EndGame(float seconds) { 
        yield return new WaitForSeconds(seconds);
        StartCoroutine(FadeToBlack());
        isEnding = true;
    }

    public IEnumerator WaitThenLoad(float seconds) { 
        yield return new WaitForSeconds(seconds);
        PlayerRef.transform.parent = null;
        ReturnToStart();
    }

    public IEnumerator FadeToBlack() {
        // Alpha rises by the frame time each frame, so the fade takes about one second whatever
        // the frame rate; at 60 fps that is about 60 steps.
        for (float i = 0; i <= 1; i += Time.deltaTime) {
            OverlayImageBlack.GetComponent<Image>().color =new Color(0,0,0,i);
            yield return null;
        }
    }
}
