using UnityEngine;

public class Hags_Elevator_Control : MonoBehaviour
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
