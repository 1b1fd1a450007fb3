using UnityEngine;

public class OliCageControl : MonoBehaviour
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void OpenTheCage()
    {
        animator.SetTrigger("Open");
        gameObject.GetComponent<Collider>().enabled = false;
        ActionDetector.instance.isActivated = false;
        // Oli is freed: the arms play the power-up, and later levels add Oli from the saved value.
        ActionDetector.instance.ActivateMagicArms();
        Game.current.Level.oliUnlocked = "1";
    }
}
