using System.Collections;
using UnityEngine;

/// <summary>
/// Faces the player and swipes after a random wait; a sword hit costs her health, flashes her and
/// sparks.
/// </summary>
public class FightStateHag : IHagState
{
    private readonly StatePatternHag hag;

    bool isReadytoFight;
    Coroutine SwipeRoutine;

    public FightStateHag(StatePatternHag statePatternHag)
    {
        hag = statePatternHag;
    }

    public void UpdateState()
    {
        hag.havePath = false;

        FightStateMove();

        // isReadytoFight makes sure only one random attack wait runs at a time; Swipe resets it.
        if (!isReadytoFight && !hag.animator.GetBool("isDead"))
        {
            isReadytoFight = true;
            SwipeRoutine = hag.StartCoroutine(Swipe(Random.Range(hag.minTime, hag.maxTime)));
        }

        CheckDamage();
        CheckPlayer();
    }

    public void FightStateMove()
    {
        Vector3 targetPosition = hag.playerTarget.transform.position;
        Quaternion lookAtRotation = Quaternion.LookRotation(targetPosition - hag.eyes.transform.position);
        Quaternion lookAtRotationOnlyY = Quaternion.Euler(hag.transform.eulerAngles.x, lookAtRotation.eulerAngles.y, hag.transform.eulerAngles.z);

        hag.transform.rotation = Quaternion.Lerp(hag.transform.rotation, lookAtRotationOnlyY, Time.deltaTime * hag.rotateSpeed);
        // Snaps x and z to whole units so the Hag stays on grid cells while she fights.
        hag.transform.position = new Vector3(Mathf.Round(hag.transform.position.x), hag.transform.position.y, Mathf.Round(hag.transform.position.z));
    }

    public void CheckPlayer()
    {
        // Later checks can overwrite currentState in the same frame, so the last matching
        // transition wins.
        if (hag.distanceToPlayer > 1.4f)
        {
            ToChaseState();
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

    void CheckDamage()
    {
        // The flag is cleared once handled, so each sword hit counts once.
        if (hag.isTakingDamage)
        {
            hag.isTakingDamage = false;
            hag.animator.SetTrigger("isTakingDamage");
            HagsAudioManager.instance.Play("impactSoundEffect");
            hag.DecrementHealth(30);
            GameObject.Instantiate(hag.damageParticleSystem, hag.collisionPoint, Quaternion.identity);
            hag.isFlashing = true;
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
        LeaveFight();
        hag.currentState = hag.chaseState;
    }

    public void ToBackStepState()
    {
        LeaveFight();
        hag.currentState = hag.backStepState;
    }

    public void ToLevitateState()
    {
        LeaveFight();
        hag.currentState = hag.levitateState;
    }

    void LeaveFight()
    {
        // Stops the pending swipe so it does not land after she has left the fight.
        if (SwipeRoutine != null)
        {
            hag.StopCoroutine(SwipeRoutine);
        }
        isReadytoFight = false;
    }

    public IEnumerator Swipe(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        hag.animator.SetTrigger("isAttacking");
        yield return new WaitForSeconds(hag.Animation_Attack_Length);
        isReadytoFight = false;
    }
}
