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
    /// Only the player counts, once each time it steps in.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
            managerRef.SwitchState(new Assets.Code.States.PlayStateScene2(managerRef));
    }

}
