/*
 * Opens an arch door: fires Open, disables its collider and clears ActionDetector.isActivated.
 */
using UnityEngine;

public class Arch3_DoorControl : MonoBehaviour
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void OpenTheDoor()
    {
        animator.SetTrigger("Open");
        gameObject.GetComponent<Collider>().enabled = false;
        ActionDetector.instance.isActivated = false;
    }
}
