/*
 * Drives an elevator's Animator. The door trigger also disables the collider; the switch trigger
 * leaves it on. Both clear ActionDetector.isActivated.
 */
using UnityEngine;

public class Elevator_Control_Plus : MonoBehaviour
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void OpenElevatorDoor()
    {
        animator.SetTrigger("OpenDoor");
        gameObject.GetComponent<Collider>().enabled = false;
        ActionDetector.instance.isActivated = false;
    }

    public void OpenElevatorSwitch()
    {
        animator.SetTrigger("Activate");
        ActionDetector.instance.isActivated = false;
    }
}
