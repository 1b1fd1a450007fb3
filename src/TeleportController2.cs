using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportController2 : MonoBehaviour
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
        // One delayed switch each time the player steps in; other colliders are not taken.
        if (other.CompareTag("Player"))
            StartCoroutine(waitingForPlayerStop(2));
    }

    /// <summary>
    /// Duration is in scaled seconds; the switch happens even if the player has left by then.
    /// </summary>
    IEnumerator waitingForPlayerStop(float duration)
    {
        yield return new WaitForSeconds(duration);
        manager.SwitchState(new Assets.Code.States.PlayStateScene4(manager));
    }



}
