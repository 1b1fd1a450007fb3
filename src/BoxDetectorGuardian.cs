using UnityEngine;

/// <summary>
/// Lives on a child object and reports whether any trigger collider currently overlaps it.
/// </summary>
public class BoxDetectorGuardian : MonoBehaviour
{
    public StatePatternGuardian StatePatternGuardianScript;

    public bool isColliding;

    // Start is called before the first frame update
    void Start()
    {
        StatePatternGuardianScript = this.transform.parent.gameObject.GetComponent<StatePatternGuardian>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// OnTriggerStay sets the flag again on every physics step, so one exit clears it even if other
    /// colliders still overlap.
    /// </summary>
    private void OnTriggerStay(Collider myTrigger)
    {
        isColliding = true;
    }

    private void OnTriggerExit(Collider myTrigger)
    {
        isColliding = false;
    }
}
