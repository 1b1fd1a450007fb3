/*
 * Runs every frame while the guardian is paused: turns its flag blue, sets isIdling and adds the
 * frame time to pauseTimer. Every transition out resets the timer, so the next pause waits a full
 * pauseLength again. Leaving for patrol or chase also clears the path fields, so that state
 * requests a fresh path.
 */
using UnityEngine;

/// <summary>
/// The guardian idles: it fights if the player is in front, patrols if the player is elevated or
/// dead, and otherwise, once nothing blocks it and the wait is over, returns to the state named in
/// previousStateName (chase or patrol).
/// </summary>
public class PauseStateGuardian : IGuardianState
{
    private readonly StatePatternGuardian guardian;

    public float pauseLength = 1f;
    /// <summary>
    /// Seconds spent in this pause; with pauseLength 1 at 60 frames per second, the timed return
    /// comes after about 60 frames.
    /// </summary>
    float pauseTimer;

    public PauseStateGuardian(StatePatternGuardian statePatternGuardian)
    {
        guardian = statePatternGuardian;
    }

    public void UpdateState()
    {
        guardian.meshRendererFlag.material.color = Color.blue;
        guardian.currentStateName = "Pause State";
        guardian.animator.SetBool("isIdling", true);
        pauseTimer += Time.deltaTime;

        // The order sets priority: a player in front wins, then an elevated or dead player, then
        // the timed return.
        if (guardian.playerInFront)
        {
            ToFightState();
        }
        else if (guardian.playerIsElevated || HealthManager.instance.playerHealth <= 0)
        {
            ToPatrolState();
        }
        else if (!guardian.enemyInFront && pauseTimer >= pauseLength)
        {
            // Only a previousStateName equal to chaseState.ToString() returns to chase; any other
            // value, empty included, goes to patrol.
            if (guardian.previousStateName == guardian.chaseState.ToString())
            {
                ToChaseState();
            }
            else
            {
                ToPatrolState();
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
        pauseTimer = 0;
        guardian.animator.SetBool("isIdling", false);
        guardian.path = null;
        guardian.currentWaypoint = 0;
        // Patrol starts again from the guardian's startPosition.
        guardian.endPosition = guardian.startPosition;
        guardian.havePath = false;
        guardian.isReadyToChase = false;
        guardian.currentState = guardian.patrolState;
    }

    public void ToAlertState()
    {

    }

    public void ToChaseState()
    {
        pauseTimer = 0;
        guardian.animator.SetBool("isIdling", false);
        guardian.path = null;
        guardian.currentWaypoint = 0;
        guardian.havePath = false;
        guardian.isReadyToChase = false;
        guardian.currentState = guardian.chaseState;
    }

    public void ToFightState()
    {
        pauseTimer = 0;
        // isIdling stays true when the guardian enters the fight.
        guardian.animator.SetBool("isIdling", true);
        guardian.currentState = guardian.fightState;
    }

    public void ToBackStepState()
    {

    }

    public void ToPauseState()
    {

    }
}
