/*
 * A locked door: OpenTheDoor fires Open, disables the collider and clears
 * ActionDetector.isActivated. DoorLockFail only plays SFX_DoorLocked.
 */
using UnityEngine;

public class DungeonDoor_Lock_Control : MonoBehaviour
{
    Animator animator;
    AudioSource source;
    public AudioClip SFX_DoorLocked;

    void Start()
    {
        animator = GetComponent<Animator>();
        source = GetComponent<AudioSource>();
    }

    public void OpenTheDoor()
    {
        animator.SetTrigger("Open");
        gameObject.GetComponent<Collider>().enabled = false;
        ActionDetector.instance.isActivated = false;
    }

    public void DoorLockFail()
    {
        source.PlayOneShot(SFX_DoorLocked);
    }
}
