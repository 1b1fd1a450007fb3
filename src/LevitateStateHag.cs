using UnityEngine;

/// <summary>
/// While the player is in the gallery the Hag rises to the attack point nearest the player and
/// casts; when the player leaves it she comes down where she rose and chases.
/// </summary>
public class LevitateStateHag : IHagState
{
    private readonly StatePatternHag hag;

    bool isLevitating;
    Vector3 groundPosition;
    // The attack points bob one unit either way, so she casts once she is that close to hers.
    float castRange = 1f;

    public LevitateStateHag(StatePatternHag statePatternHag)
    {
        hag = statePatternHag;
    }

    public void UpdateState()
    {
        if (!isLevitating)
        {
            isLevitating = true;
            groundPosition = hag.transform.position;
            hag.animator.SetBool("isLevitating", true);
        }

        hag.FacePlayer();

        if (hag.playerIsElevated)
        {
            hag.attackPointHag = NearestAttackPoint();
            hag.transform.position = Vector3.MoveTowards(hag.transform.position, hag.attackPointHag, Time.deltaTime * hag.moveSpeed);
            if (Vector3.Distance(hag.transform.position, hag.attackPointHag) <= castRange && !hag.MagicAbility.casting)
            {
                hag.MagicAbility.CastSpell();
            }
        }
        else
        {
            hag.transform.position = Vector3.MoveTowards(hag.transform.position, groundPosition, Time.deltaTime * hag.moveSpeed);
            if (hag.transform.position == groundPosition)
            {
                ToChaseState();
            }
        }
    }

    Vector3 NearestAttackPoint()
    {
        Vector3[] points = { hag.attackPoint1, hag.attackPoint2, hag.attackPoint3, hag.attackPoint4, hag.attackPoint5, hag.attackPoint6, hag.attackPoint7 };
        Vector3 nearest = points[0];
        foreach (Vector3 point in points)
        {
            if (Vector3.Distance(point, hag.playerTargetPosition) < Vector3.Distance(nearest, hag.playerTargetPosition))
            {
                nearest = point;
            }
        }
        return nearest;
    }

    public void OnTriggerEnter(Collider other)
    {

    }

    public void OnTriggerExit(Collider other)
    {

    }

    public void ToChaseState()
    {
        isLevitating = false;
        hag.animator.SetBool("isLevitating", false);
        hag.startPosition = groundPosition;
        hag.currentState = hag.chaseState;
    }
}
