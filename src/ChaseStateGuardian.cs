/*
 * Chases the player along a path from the Seeker. A path to the player's position is requested
 * when none is held, and the guardian steps through its waypoints with guardian.Move. The path is
 * dropped and requested again when the player's rounded position differs from where the path was
 * aimed, or when the last waypoint is passed. The path, havePath and isReadyToChase fields on the
 * guardian are shared with the patrol state, so each exit clears them before switching
 * currentState.
 */
using UnityEngine;

using Pathfinding;

public class ChaseStateGuardian : IGuardianState
{
    private readonly StatePatternGuardian guardian;

    public Vector3 lastPosition;

    private Seeker seeker;

    public ChaseStateGuardian(StatePatternGuardian statePatternGuardian)
    {
        guardian = statePatternGuardian;
        seeker = guardian.GetComponent<Seeker>();
    }

    public void UpdateState()
    {
        guardian.animator.SetBool("isIdling", false);
        guardian.currentStateName = "Chase State";
        guardian.meshRendererFlag.material.color = Color.red;

        if(!guardian.havePath)
        {
            guardian.havePath = true;
            seeker.StartPath(guardian.transform.position, guardian.playerTargetPosition, OnPathComplete);
        }

        if (guardian.isReadyToChase)
        {
            Chase();
        }
        // The checks run in this order within a frame; if several hold, the last assignment to
        // currentState stands, so a dead player sends the guardian to patrol even after an earlier
        // switch.
        if(guardian.playerInFront && guardian.playerIsOriented)
        {
            ToFightState();
        }
        if (guardian.distanceToPlayer < guardian.backStepThreshold)
        {
            ToBackStepState();
        }
        if(guardian.playerIsElevated)
        {
            ToPatrolState();
        }
        if(guardian.enemyInFront)
        {
            ToPauseState();
        }
        // Reads health through HealthManager.instance, where the alert state reads it through
        // playerTarget.
        if(HealthManager.instance.playerHealth <= 0)
        {
            ToPatrolState();
        }
    }

    public void Chase()
    {
        if (guardian.path == null)
        {
            return;
        }
        else if(guardian.path != null)
        {
            // Moves toward the current waypoint only; the index advances in
            // CheckWayPointPositioning once the guardian stands on it.
            guardian.endPosition = guardian.path.vectorPath[guardian.currentWaypoint];
            guardian.Move();
            CheckWayPointPositioning();
        }
    }

    public void CheckWayPointPositioning()
    {
        
        if(guardian.transform.position == guardian.path.vectorPath[guardian.currentWaypoint])
        {
            guardian.currentWaypoint++;
            // Past the last waypoint (the player's position when the path was asked for) the path
            // is dropped, so UpdateState asks for a new one.
            if (guardian.currentWaypoint >= guardian.path.vectorPath.Count)
            {
                guardian.path = null;
                guardian.havePath = false;
                guardian.isReadyToChase = false;
                guardian.currentWaypoint = 0;
            }
            CheckPlayer();
            CheckWall();
            // The waypoint just reached becomes startPosition, which is where a back step walks
            // back to.
            guardian.startPosition = guardian.endPosition;
        }
    }

    void CheckWall()
    {
        if (guardian.isObstructed)
        {
            ToPatrolState();
        }
    }

    void CheckPlayer()
    {
        // Both positions are rounded to a tenth of a unit, so small drift is ignored: player x
        // 2.04 against 2.0 both give 2.0, while 2.06 gives 2.1 and forces a new path.
        Vector3 currentPosition = new Vector3(Mathf.Round(guardian.playerTargetPosition.x * 10) / 10,
                                              Mathf.Round(guardian.playerTargetPosition.y * 10) / 10, 
                                              Mathf.Round(guardian.playerTargetPosition.z * 10) / 10);
        guardian.newLastPosition = new Vector3(Mathf.Round(lastPosition.x * 10) / 10,
                                               Mathf.Round(lastPosition.y * 10) / 10,
                                               Mathf.Round(lastPosition.z * 10) / 10);
        if (currentPosition != guardian.newLastPosition)
        {
            
            guardian.newLastPosition = currentPosition;
            guardian.isReadyToChase = false;
            guardian.havePath = false;
            if(guardian.path != null)
            {
                guardian.path = null;
            }
        }
        // Runs whether or not the path was dropped, so a player beside or behind switches to
        // fighting.
        if (guardian.playerToLeft || guardian.playerToRight || guardian.playerBehind)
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

    public void OnCollisionEnter(Collider other)
    {

    }

    public void ToPatrolState()
    {
        if (guardian.path != null)
        {
            guardian.path = null;
        }
        guardian.currentWaypoint = 0;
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

    }

    public void ToFightState()
    {
        if(guardian.path != null)
        {
            guardian.path = null;
        }
        guardian.havePath = false;
        guardian.isReadyToChase = false;
        guardian.currentState = guardian.fightState;
        guardian.animator.SetBool("isIdling", true);
        guardian.currentWaypoint = 0;
    }

    public void ToBackStepState()
    {
        guardian.previousStateName = guardian.stateName;
        if (guardian.path != null)
        {
            guardian.path = null;
        }
        guardian.havePath = false;
        guardian.isReadyToChase = false;
        guardian.currentState = guardian.backStepState;
    }

    public void ToPauseState()
    {
        // Saves the state name before leaving, so the pause returns to this state.
        guardian.previousStateName = guardian.stateName;
        if (guardian.path != null)
        {
            guardian.path = null;
        }
        guardian.havePath = false;
        guardian.isReadyToChase = false;
        guardian.currentWaypoint = 0;
        guardian.currentState = guardian.pauseState;
    }

    /// <summary>
    /// On a failed path the guardian stands still and asks again on the next frame.
    /// </summary>
    public void OnPathComplete(Path p)
    {
        if (p.error == false)
        {
            guardian.path = p;
            guardian.isReadyToChase = true;
            // Stores where this path was aimed; CheckPlayer compares the player's current position
            // against it.
            lastPosition = guardian.playerTargetPosition; 
            guardian.currentWaypoint = 0;
        }
        else
        {
            guardian.havePath = false;
        }
    }
}
