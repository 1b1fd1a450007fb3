using UnityEngine;

public class TeleportController1 : MonoBehaviour
{

    StateManager manager;
    public GameObject gameManagerRef;


    // Start is called before the first frame update
    void Start()
    {
        gameManagerRef = GameObject.Find("GameManager");
        manager = gameManagerRef.GetComponent<StateManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerStay()
    {
        // Repeats every physics step while any collider remains inside this trigger.
        manager.SwitchState(new Assets.Code.States.PlayStateScene3(manager));
    }

}
