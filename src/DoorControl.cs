using UnityEngine;

public class DoorControl : MonoBehaviour
{
    Animator animator;
    public MessageCollision PressurePadOuter;
    public MessageCollision PressurePadInner;
    public ActionDetector ActionDetectorScript;
    bool colliding;
    public bool isOpen;
    // Start is called before the first frame update
    void Start()
    {
        // Each door keeps the pads set on it in the Inspector. A pad left unset is found by name;
        // GameObject.Find returns the first object with that name, so that only suits a scene with
        // one door. If the player or a pad is missing, GetComponent on null throws here.
        ActionDetectorScript = GameObject.FindWithTag("Player").GetComponent<ActionDetector>();
        if (PressurePadOuter == null)
            PressurePadOuter = GameObject.Find("PressurePadOuter").GetComponent<MessageCollision>();
        if (PressurePadInner == null)
            PressurePadInner = GameObject.Find("PressurePadInner").GetComponent<MessageCollision>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (PressurePadOuter.isColliding && ActionDetectorScript.isActivated)
        {
            OpenTheDoor();
        }

        // OpenTheDoor clears isActivated, so when both pads are occupied in one frame this second
        // check fails and the door opens only once.
        if (PressurePadInner.isColliding && ActionDetectorScript.isActivated)
        {
            OpenTheDoor();
        }
    }

    void OnTriggerEnter()
    {

    }

    void OpenTheDoor()
    {
        animator.SetTrigger("Open");
        // Turning off the collider is what lets the player walk through.
        gameObject.GetComponent<Collider>().enabled = false;
        ActionDetectorScript.isActivated = false;
        isOpen = true;
    }
    
    public void CloseTheDoor()
    {
        animator.SetTrigger("Close");
        gameObject.GetComponent<Collider>().enabled = true;
        isOpen = false;
    }


    //For monster triggered door open
    public void MonsterOpenTheDoor()
    {
        animator.SetTrigger("Open");
        gameObject.GetComponent<Collider>().enabled = false;
        isOpen = true;
    }

    public void MonsterCloseTheDoor()
    {
        animator.SetTrigger("Close");
        gameObject.GetComponent<Collider>().enabled = true;
        isOpen = false;
    }

}
