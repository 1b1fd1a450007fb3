using UnityEngine;

public class ShipControl : MonoBehaviour
{
    // The End_Credits_Manager waits disabled on the ship; enabling it runs the ending once.
    public void activateShip()
    {
        ActionDetector.instance.isActivated = false;
        GetComponent<End_Credits_Manager>().enabled = true;
    }
}
