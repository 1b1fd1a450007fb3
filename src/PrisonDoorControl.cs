/*
 * Opens or closes the prison door by firing its Animator trigger and switching its collider off or
 * on, records the result in doorOpen, and clears ActionDetector's shared isActivated flag.
 */
using UnityEngine;

public class PrisonDoorControl : MonoBehaviour
{
    public GameObject PrisonDoor;
    public bool doorOpen;

    public void OpenPrisonDoor()
    {
        PrisonDoor.GetComponent<Animator>().SetTrigger("Open");
        PrisonDoor.GetComponent<Collider>().enabled = false;
        ActionDetector.instance.isActivated = false;
        doorOpen = true;
    }

    public void ClosePrisonDoor()
    {
        PrisonDoor.GetComponent<Animator>().SetTrigger("Close");
        PrisonDoor.GetComponent<Collider>().enabled = true;
        ActionDetector.instance.isActivated = false;
        doorOpen = false;
    }
}
