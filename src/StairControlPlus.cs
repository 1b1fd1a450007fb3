using UnityEngine;

public class StairControlPlus : MonoBehaviour
{
    public GameObject ActionRef;
    public bool colliding;
    public GameObject PlayerRef;
    public GameObject TopDestinationRef;

    // Start is called before the first frame update
    void Start()
    {
        ActionRef = GameObject.Find("ActionDetector");
        PlayerRef = GameObject.Find("Main Camera");
        // Requires a child named TopDestination, or this throws at startup.
        TopDestinationRef = transform.Find("TopDestination").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Fires only while a press (the action or the rear button) and contact overlap; clearing
        // them here makes one press climb at most once.
        ActionDetector detector = ActionRef.GetComponent<ActionDetector>();
        if ((detector.isActivated == true || detector.isRearActivated == true) && colliding == true)
        {
            gameObject.GetComponent<Collider>().enabled = false;
            detector.isActivated = false;
            detector.isRearActivated = false;
            colliding = false;
            // Player physics stay frozen and this collider stays off while the player is taken to
            // the top; ResetPlayer gives both back.
            PlayerRef.GetComponent<Rigidbody>().isKinematic = true;
            ActionRef.transform.position = TopDestinationRef.transform.position;
            ResetPlayer();
        }
    }

    // The stair's own trigger: colliding while the player is on the stair.
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
            colliding = true;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
            colliding = false;
    }

    void ResetPlayer()
    {
        PlayerRef.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.GetComponent<Collider>().enabled = true;
    }
}
