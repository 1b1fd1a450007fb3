/*
 * Walks the guardian back to its startPosition at moveSpeed; on arrival it hands over to fighting
 * if the player is in front and to a pause otherwise.
 */
using UnityEngine;

public class BackStepStateGuardian : IGuardianState
{
    private readonly StatePatternGuardian guardian;

    Vector3 targetPosition;

    public BackStepStateGuardian(StatePatternGuardian statePatternGuardian)
    {
        guardian = statePatternGuardian;
    }

    public void UpdateState()
    {
        guardian.meshRendererFlag.material.color = Color.gray;
        guardian.animator.SetBool("isBackStepping", true);
        // MoveTowards never overshoots and ends exactly on the target, so the equality test below
        // is met on the arrival frame.
        guardian.transform.position = Vector3.MoveTowards(guardian.transform.position, guardian.startPosition, Time.deltaTime * guardian.moveSpeed);
        // UpdateState offers no other exit before arrival, so the step runs until startPosition is
        // reached.
        if (guardian.transform.position == guardian.startPosition)
        {
            guardian.animator.SetBool("isBackStepping", false);
            if(guardian.playerInFront)
            {
                ToFightState();
            }
            else
            {
                ToPauseState();
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
    }

    public void OnTriggerExit(Collider other)
    {
    }

    public void ToPatrolState()
    {

    }

    public void ToAlertState()
    {

    }

    public void ToChaseState()
    {

    }

    public void ToFightState()
    {
        guardian.animator.SetBool("isBackStepping", false);
        guardian.animator.SetBool("isIdling", true);
        guardian.currentState = guardian.fightState;
    }

    public void ToBackStepState()
    {

    }

    public void ToPauseState()
    {
        guardian.animator.SetBool("isBackStepping", false);
        guardian.animator.SetBool("isIdling", true);
        guardian.currentState = guardian.pauseState;
    }
}
