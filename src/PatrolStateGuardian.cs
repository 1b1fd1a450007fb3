/*
 * Walks the guardian in a loop through the points in patrolPointArray, four of which the
 * constructor fills in. For each point it asks the Seeker for a path and follows its waypoints
 * with guardian.Move; after the path's last waypoint it moves on to the next point, wrapping from
 * the last back to the first. passingWaypoint is true only on the frame a waypoint is passed, and
 * only then does a nearby player start the alert state. The path, havePath and currentWaypoint
 * fields live on the guardian and are shared with the chase state, so leaving for alert or back
 * step drops the path and clears havePath.
 */
using UnityEngine;

using Pathfinding;

public class PatrolStateGuardian : IGuardianState
{
    private readonly StatePatternGuardian guardian;

    public Vector3 pathPosition;
    public Vector3 lastPosition;
    public Vector3 currentPosition;

    bool firstWaypoint;
    bool atLastPatrolPoint;

    public GameObject target;

    private Seeker seeker;

    float distanceToNextPatrolPoint;
    float distanceToEndPosition;

    public PatrolStateGuardian(StatePatternGuardian statePatternGuardian)
    {
        guardian = statePatternGuardian;
        seeker = guardian.GetComponent<Seeker>();
        // The guardian's patrolPointArray must already hold at least four slots; each patrol point
        // is copied in here once.
        guardian.patrolPointArray[0] = guardian.patrolPoint0;
        guardian.patrolPointArray[1] = guardian.patrolPoint1;
        guardian.patrolPointArray[2] = guardian.patrolPoint2;
        guardian.patrolPointArray[3] = guardian.patrolPoint3;
        guardian.currentPatrolPoint = 0;
        guardian.currentWaypoint = 0;
    }

    public void UpdateState()
    {
        guardian.currentStateName = "Patrol State";
        guardian.meshRendererFlag.material.color = Color.green;
        
        if (guardian.path == null && !guardian.havePath)
        {
            guardian.havePath = true;
            seeker.StartPath(guardian.transform.position, guardian.patrolPointArray[guardian.currentPatrolPoint], OnPathComplete);
        }
       
        if(guardian.isReadyToPatrol)
        {
            Patrol();
        }  
        
        if(guardian.passingWaypoint)
        {
            if(guardian.playerBehind || guardian.playerToLeft || guardian.playerToRight || guardian.playerInFront || guardian.playerAhead || guardian.playerRear)
            {
                if (!guardian.playerIsElevated)
                {
                    ToAlertState();
                }
            }
            
        }
        // A distance of exactly 0 does not count, so the back step needs the player strictly
        // between 0 and backStepThreshold.
        if (guardian.playerTarget != null && guardian.distanceToPlayer > 0 && guardian.distanceToPlayer < guardian.backStepThreshold)
        {
            ToBackStepState();
        }   
        if(guardian.enemyInFront && guardian.playerTarget != null)
        {
            ToBackStepState();
        }
        
    }

    public void Patrol()
    {
        HandleWaypoints();
        guardian.Move();
    }

    public void HandleWaypoints()
    {
        if (atLastPatrolPoint == false)
        {
            // firstWaypoint is set only once, so index 0 is skipped in this branch on the first
            // path only; on later paths the guardian still stands on the old endPosition, and the
            // arrival branch below moves it straight to waypoint 1.
            if (guardian.currentWaypoint == 0 && firstWaypoint == false)
            {
                if (guardian.path != null) 
                {
                    firstWaypoint = true;
                    guardian.currentWaypoint ++;
                    guardian.endPosition = guardian.path.vectorPath[guardian.currentWaypoint];
                }
                
            }

            if (guardian.transform.position == guardian.endPosition && guardian.path != null)
            {
                // Count-1 is the last index: with 5 waypoints the guardian advances up to index 4,
                // then the else branch takes the next patrol point.
                if (guardian.currentWaypoint < guardian.path.vectorPath.Count-1)
                {                 
                    guardian.currentWaypoint ++;
                    guardian.passingWaypoint = true;
                    guardian.startPosition = guardian.endPosition;
                    guardian.endPosition = guardian.path.vectorPath[guardian.currentWaypoint];
                }
                else
                {
                    guardian.currentWaypoint = 0; 
                    guardian.currentPatrolPoint++;
                    // With four points, finishing point 3 raises the index to 4, which equals
                    // Length and sets atLastPatrolPoint; the block below then resets to point 0 in
                    // the same call.
                    if(guardian.currentPatrolPoint == guardian.patrolPointArray.Length)
                    {
                        atLastPatrolPoint = true;
                    }    
                    else
                    {
                        atLastPatrolPoint = false;
                        
                        if (guardian.path != null)
                        {
                            guardian.path = null;
                        }

                        // Only the seeker is asked for a new path here; havePath stays true, so
                        // UpdateState sends no duplicate request unless this one fails.
                        seeker.StartPath(guardian.transform.position, guardian.patrolPointArray[guardian.currentPatrolPoint], OnPathComplete);
                    }
                    
                    
                }
            }
            else
            {
                // Reset on every frame the guardian is not on endPosition, so passingWaypoint
                // holds for a single frame.
                guardian.passingWaypoint = false;
            }
        }

        if (atLastPatrolPoint == true)
        {
            atLastPatrolPoint = false;
            guardian.currentPatrolPoint = 0;
            
            if (guardian.path != null)
            {
                guardian.path = null;
            }

            // The path is null until this request completes, so the arrival test above fails and
            // the guardian keeps its last endPosition meanwhile.
            seeker.StartPath(guardian.transform.position, guardian.patrolPointArray[guardian.currentPatrolPoint], OnPathComplete);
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
        if (guardian.path != null)
        {
            guardian.path = null;
        }
        guardian.currentWaypoint = 0;
        // endPosition goes back to the last passed waypoint, as the chase state also does when it
        // hands back to patrol.
        guardian.endPosition = guardian.startPosition;
        guardian.havePath = false;
        guardian.isReadyToPatrol = false;
        guardian.currentState = guardian.alertState;
    }

    public void ToChaseState()
    {

    }

    public void ToFightState()
    {
        
    }

    public void ToBackStepState()
    {
        guardian.previousStateName = guardian.stateName;
        if (guardian.path != null)
        {
            guardian.path = null;
        }
        guardian.havePath = false;
        guardian.isReadyToPatrol = false;
        guardian.currentState = guardian.backStepState;
    }

    public void ToPauseState()
    {

    }

    public void OnPathComplete(Path p)
    {
        // On a failed path UpdateState asks again on the next frame; isReadyToPatrol keeps its
        // previous value.
        if (p.error == false)
        {
            guardian.path = p;
            guardian.currentWaypoint = 0;
            guardian.isReadyToPatrol = true;
        }
        else
        {
            guardian.havePath = false;
        }
    }
}
