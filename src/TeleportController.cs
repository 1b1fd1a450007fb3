using UnityEngine;

public class TeleportController : MonoBehaviour
{

    StateManager managerRef;
    public GameObject gameManagerRef;


    // Start is called before the first frame update
    void Start()
    {
        gameManagerRef = GameObject.Find("GameManager"); 
        managerRef = gameManagerRef.GetComponent<StateManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collider overlapping counts, not only the player.
    /// </summary>
    private void OnTriggerStay()
    {
        // Runs every physics step while anything overlaps, so the switch repeats each step unless
        // the new state removes this zone.
        managerRef.SwitchState(new Assets.Code.States.PlayStateScene2(managerRef));
    }

}
