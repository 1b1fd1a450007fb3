/*
 * Runs the guardian's alert reaction. Each frame it turns the body toward the player, and on the
 * first frame after entering it starts one timed pause whose end chooses between fighting and
 * chasing. It shares the guardian's animator flags and state fields with the other state objects.
 * Each exit sets isAlerted back to false and stops the pending pause, so the decision cannot fire
 * after the state has been left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlertStateGuardian : IGuardianState
{
    private readonly StatePatternGuardian guardian;
    float searchTimer;
    bool isAlerted;
    Coroutine PauseRoutine;

    public AlertStateGuardian(StatePatternGuardian statePatternGuardian)
    {
        guardian = statePatternGuardian;
    }

	public void UpdateState()
    {
        Rotate();
        guardian.meshRendererFlag.material.color = Color.yellow;
        guardian.currentStateName = "Alert State";
        guardian.animator.SetBool("isAlerted", true);

        // isAlerted makes the pause start once per visit; without it a new coroutine would start
        // every frame.
        if (!isAlerted)
        {
            isAlerted = true;
            PauseRoutine = guardian.StartCoroutine(Pause());
        }

        // The checks run in this order within a frame; if more than one applies, the last
        // assignment to currentState stands.
        CheckDamage();
        CheckPlayer();
        if (guardian.playerTarget.GetComponent<HealthManager>().playerHealth <= 0)
        {
            ToPatrolState();
        }
        if (guardian.playerIsElevated)
        {
            ToPatrolState();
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
        isAlerted = false;
        guardian.animator.SetBool("isAlerted", false);
        guardian.StopCoroutine(PauseRoutine);
        guardian.currentState = guardian.patrolState;
    }

    public void ToAlertState()
    {

    }

    public void ToChaseState()
    {
        isAlerted = false;
        guardian.animator.SetBool("isAlerted", false);
        guardian.StopCoroutine(PauseRoutine);
        guardian.currentState = guardian.chaseState;
    }

    public void ToFightState()
    {
        isAlerted = false;
        guardian.animator.SetBool("isAlerted", false);
        guardian.animator.SetBool("isIdling", true);
        guardian.StopCoroutine(PauseRoutine);
        guardian.currentState = guardian.fightState;
    }

    public void ToBackStepState()
    {
        
    }

    public void ToPauseState()
    {

    }

    public void ToDecide()
    {
        // The two tests split at 1.2: a distance of 1.2 leads to fight, 1.21 to chase.
        if (guardian.distanceToPlayer <= 1.2f)
        {
            ToFightState();
        }
        if (guardian.distanceToPlayer > 1.2f)
        {
            ToChaseState();
        }
    }

    public IEnumerator Pause()
    {
        yield return new WaitForSeconds(guardian.Animation_Alert_Length);
        ToDecide();
    }

    void Rotate()
    {
        if(guardian.playerTarget != null)
        {
            Vector3 targetPosition = guardian.playerTarget.transform.position;
            Quaternion lookAtRotation = Quaternion.LookRotation(targetPosition - guardian.eyes.transform.position);
            // The Lerp factor grows with frame time, so at rotateSpeed 5 and 0.02 s a frame the
            // body covers a tenth of the remaining turn each frame.
            guardian.transform.rotation = Quaternion.Lerp(guardian.transform.rotation, lookAtRotation, Time.deltaTime * guardian.rotateSpeed); 
        }
    }
    public void CheckDamage()
    {
        if (guardian.isTakingDamage)
        {
            // Clearing the flag consumes the hit so it is handled once; in this state a hit only
            // gives block feedback and no health is taken.
            guardian.isTakingDamage = false;
            guardian.source.pitch = Random.Range(guardian.lowPitchRange, guardian.highPitchRange);
            guardian.source.PlayOneShot(guardian.blockSoundEffect, 1f);
            GameObject.Instantiate(guardian.thisParticleSystem, guardian.collisionPoint, Quaternion.identity);
            
        }
    }

    public void CheckPlayer()
    {
        if (guardian.playerInFront || guardian.playerBehind || guardian.playerToLeft || guardian.playerToRight)
        {
            ToFightState();
        }
    }
}
