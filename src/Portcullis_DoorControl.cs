using UnityEngine;

public class Portcullis_DoorControl : MonoBehaviour
{
    public GameObject PortcullisDoor;
    public bool doorOpen;

    // Both consume the press, so the close check ActionDetector makes after an open fails that frame.
    public void OpenPortcullisDoor()
    {
        PortcullisDoor.GetComponent<Animator>().SetTrigger("Open");
        PortcullisDoor.GetComponent<Collider>().enabled = false;
        ActionDetector.instance.isActivated = false;
        doorOpen = true;
    }

    public void ClosePortcullisDoor()
    {
        PortcullisDoor.GetComponent<Animator>().SetTrigger("Close");
        PortcullisDoor.GetComponent<Collider>().enabled = true;
        ActionDetector.instance.isActivated = false;
        doorOpen = false;
    }
}
