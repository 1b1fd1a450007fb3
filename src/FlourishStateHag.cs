using System.Collections;
using UnityEngine;

/// <summary>
/// The Hag plays her alarmed animation once, then chases, or levitates if the player is in the
/// gallery when it ends.
/// </summary>
public class FlourishStateHag : IHagState
{
    private readonly StatePatternHag hag;
    bool isAlarmed;

    public FlourishStateHag(StatePatternHag statePatternHag)
    {
        hag = statePatternHag;
    }

    public void UpdateState()
    {
        // The flag makes the alarm start only once per visit, even though UpdateState runs every
        // frame.
        if (!isAlarmed)
        {
            isAlarmed = true;
            hag.animator.SetTrigger("isAlarmed");
            hag.StartCoroutine(Pause());
        }
    }

    public void OnTriggerEnter(Collider other)
    {

    }

    public void OnTriggerExit(Collider other)
    {

    }

    public void ToChaseState()
    {
        isAlarmed = false;
        hag.currentState = hag.chaseState;
    }

    public void ToLevitateState()
    {
        isAlarmed = false;
        hag.currentState = hag.levitateState;
    }

    /// <summary>
    /// The wait matches the alarmed animation, so the decision lands as the animation finishes.
    /// </summary>
    public IEnumerator Pause()
    {
        yield return new WaitForSeconds(hag.Animation_Alarmed_Length);
        if (hag.playerIsElevated)
        {
            ToLevitateState();
        }
        else
        {
            ToChaseState();
        }
    }
}
