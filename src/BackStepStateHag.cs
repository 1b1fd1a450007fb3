/*
 * A StatePatternHag state. Each frame moves her toward startPosition at moveSpeed units per second
 * with isBackStepping on; ToFightState turns that flag off and makes fightState current.
 */
using UnityEngine;

/// <summary>
/// Moves the Hag back to startPosition, then fights.
/// </summary>
public class BackStepStateHag : IHagState
{
    private readonly StatePatternHag hag;

    public BackStepStateHag(StatePatternHag statePatternHag)
    {
        hag = statePatternHag;
    }

    public void UpdateState()
    {
        hag.animator.SetBool("isBackStepping", true);
        hag.transform.position = Vector3.MoveTowards(hag.transform.position, hag.startPosition, Time.deltaTime * hag.moveSpeed);
        // Exact equality works because MoveTowards returns the target itself once the remaining
        // distance fits within one step.
        if (hag.transform.position == hag.startPosition)
        {
            ToFightState();
        }
    }

    public void OnTriggerEnter(Collider other)
    {
    }

    public void OnTriggerExit(Collider other)
    {
    }

    public void ToFightState()
    {
        hag.animator.SetBool("isBackStepping", false);
        hag.currentState = hag.fightState;
    }
}
