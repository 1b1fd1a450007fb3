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

    private void OnTriggerEnter(Collider other)
    {
        // Once each time the player steps in; other colliders are not taken.
        if (other.CompareTag("Player"))
            manager.SwitchState(new Assets.Code.States.PlayStateScene3(manager));
    }

}
