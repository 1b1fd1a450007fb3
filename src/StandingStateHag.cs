using UnityEngine;

/// <summary>
/// The Hag's first state: she stands at her place facing the player until the player comes in
/// front of her or she is hit, then she flourishes.
/// </summary>
public class StandingStateHag : IHagState
{
    private readonly StatePatternHag hag;

    public StandingStateHag(StatePatternHag statePatternHag)
    {
        hag = statePatternHag;
    }

    public void UpdateState()
    {
        hag.startPosition = hag.transform.position;
        hag.FacePlayer();

        // A sword hit only wakes her here; it costs no health outside the fight.
        if (hag.playerInFront || hag.isTakingDamage || hag.isTakingMagicDamage)
        {
            hag.isTakingDamage = false;
            ToFlourishState();
        }
    }

    public void OnTriggerEnter(Collider other)
    {

    }

    public void OnTriggerExit(Collider other)
    {

    }

    public void ToFlourishState()
    {
        hag.currentState = hag.flourishState;
    }
}
