/*
 * Chases the player along paths from the Seeker. UpdateState requests a path once, Chase walks its
 * waypoints through hag.Move, and reaching a waypoint checks whether the player has moved. The
 * path state lives on StatePatternHag (path, havePath, isReadyToChase, currentWaypoint), and every
 * exit clears it through ClearPath so the next state starts clean. Chasing begins only after the
 * OnPathComplete callback delivers a path.
 */
using UnityEngine;

using Pathfinding;

public class ChaseStateHag : IHagState
{
    private readonly StatePatternHag hag;

    /// <summary>
    /// The player's position when the current path arrived; CheckPlayer compares the player's
    /// present position against it.
    /// </summary>
    public Vector3 lastPosition;

    private Seeker seeker;

    public ChaseStateHag(StatePatternHag statePatternHag)
    {
        hag = statePatternHag;
        seeker = hag.GetComponent<Seeker>();
    }

    public void UpdateState()
    {
        // havePath keeps the Hag from asking for a new path every frame while one request is
        // still pending.
        if (!hag.havePath)
        {
            hag.havePath = true;
            seeker.StartPath(hag.transform.position, hag.playerTargetPosition, OnPathComplete);
        }

        if (hag.isReadyToChase)
        {
            Chase();
        }
        // These checks are not exclusive. If several hold in one frame, the last assignment to
        // currentState wins, so levitate beats back-step and back-step beats fight.
        if (hag.playerInFront && hag.playerIsOriented)
        {
            ToFightState();
        }
        if (hag.distanceToPlayer < hag.backStepThreshold)
        {
            ToBackStepState();
        }
        if (hag.playerIsElevated)
        {
            ToLevitateState();
        }
    }

    public void Chase()
    {
        if (hag.path == null)
        {
            return;
        }
        // Past the last waypoint (the player's position when the path was asked for) she asks
        // for a new path.
        if (hag.currentWaypoint >= hag.path.vectorPath.Count)
        {
            ClearPath();
            return;
        }
        // hag.Move heads for endPosition, which is the current waypoint.
        hag.endPosition = hag.path.vectorPath[hag.currentWaypoint];
        hag.Move();
        CheckWayPointPositioning();
    }

    public void CheckWayPointPositioning()
    {
        // Waypoint checks only run once the Hag stands exactly on the waypoint.
        if (hag.transform.position == hag.path.vectorPath[hag.currentWaypoint])
        {
            hag.currentWaypoint++;
            CheckPlayer();
            // startPosition becomes the waypoint just reached, so BackStepStateHag retreats to it.
            hag.startPosition = hag.endPosition;
        }
    }

    void CheckPlayer()
    {
        // Rounds to one decimal. For example, 3.14 becomes 31.4, then 31, then 3.1, so a drift
        // under about 0.05 does not force a new path.
        Vector3 currentPosition = new Vector3(Mathf.Round(hag.playerTargetPosition.x * 10) / 10,
                                              Mathf.Round(hag.playerTargetPosition.y * 10) / 10,
                                              Mathf.Round(hag.playerTargetPosition.z * 10) / 10);
        hag.newLastPosition = new Vector3(Mathf.Round(lastPosition.x * 10) / 10,
                                          Mathf.Round(lastPosition.y * 10) / 10,
                                          Mathf.Round(lastPosition.z * 10) / 10);
        // currentWaypoint was already advanced, but ClearPath resets it to 0 when the player has
        // moved.
        if (currentPosition != hag.newLastPosition)
        {
            hag.newLastPosition = currentPosition;
            ClearPath();
        }
    }

    void ClearPath()
    {
        hag.path = null;
        hag.havePath = false;
        // With isReadyToChase false, Chase does nothing until the next callback delivers a path.
        hag.isReadyToChase = false;
        hag.currentWaypoint = 0;
    }

    public void OnTriggerEnter(Collider other)
    {

    }

    public void OnTriggerExit(Collider other)
    {

    }

    public void ToFightState()
    {
        ClearPath();
        hag.currentState = hag.fightState;
    }

    public void ToBackStepState()
    {
        ClearPath();
        hag.currentState = hag.backStepState;
    }

    public void ToLevitateState()
    {
        ClearPath();
        hag.currentState = hag.levitateState;
    }

    /// <summary>
    /// On a failed path she stands still and asks again on the next frame.
    /// </summary>
    public void OnPathComplete(Path p)
    {
        if (p.error == false)
        {
            hag.path = p;
            hag.isReadyToChase = true;
            lastPosition = hag.playerTargetPosition;
            hag.currentWaypoint = 0;
        }
        else
        {
            hag.havePath = false;
        }
    }
}
