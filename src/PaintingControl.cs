/*
 * Fires the painting's Rotate trigger and clears ActionDetector.isActivated.
 */
using UnityEngine;

public class PaintingControl : MonoBehaviour
{
    public void RotatePainting()
    {
        GetComponent<Animator>().SetTrigger("Rotate");
        ActionDetector.instance.isActivated = false;
    }
}
