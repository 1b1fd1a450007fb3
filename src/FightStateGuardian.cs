/*
 * Runs the guardian's melee. Each frame it turns toward the player about the vertical axis, snaps
 * x and z to whole units, attacks after a random wait when facing the player, and reacts to hits
 * according to whether the animator shows dodging or blocking. isFighting on the guardian and the
 * local isReadytoFight and waitIsOver flags form a cycle: a wait coroutine starts once, its end
 * allows one attack, and the hit, dodge and block coroutines clear both flags afterwards so a new
 * wait can start. Distance checks hand over to chase or back step, and Fight starts the death once
 * health reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightStateGuardian : IGuardianState
{
    private readonly StatePatternGuardian guardian;

    public bool isDead;
    bool waitIsOver;
    Coroutine EndMelleeRoutine;
    bool isReadytoFight;

    public FightStateGuardian(StatePatternGuardian statePatternGuardian)
    {
        guardian = statePatternGuardian;
    }

    public void UpdateState()
    {
        // Cleared every frame so a later chase or patrol asks for a new path.
        guardian.havePath = false;
        guardian.meshRendererFlag.material.color = Color.magenta;
        guardian.currentStateName = "Fight State";
        
        FightStateMove();
        
        // Dot product of the forward vector and the unit direction to the player: above 0.8 means
        // within about 37 degrees of straight ahead.
        float dot = Vector3.Dot(guardian.transform.forward, (guardian.playerTarget.transform.position - guardian.transform.position).normalized);
        if (dot > 0.8f)
        {
            Fight();
        }
        if (guardian.playerIsElevated)
        {
            ToPatrolState();
        }
        CheckDamage();
        CheckPlayer();

        // Starts a flash on each frame that isFlashing holds; the coroutine clears it after 0.2
        // seconds.
        if (guardian.isFlashing)
        {
            guardian.StartCoroutine(MaterialFlashWhite(0.2f));
        }
    }

    public void FightStateMove()
    {
        Vector3 targetPosition = guardian.playerTarget.transform.position;
        Quaternion lookAtRotation = Quaternion.LookRotation(targetPosition - guardian.eyes.transform.position);
        Quaternion lookAtRotationOnlyY = Quaternion.Euler(guardian.transform.eulerAngles.x, lookAtRotation.eulerAngles.y, guardian.transform.eulerAngles.z);

        guardian.transform.rotation = Quaternion.Lerp(guardian.transform.rotation, lookAtRotationOnlyY, Time.deltaTime * guardian.rotateSpeed);
        // Rounds x and z to the nearest whole unit every frame, so x 3.4 becomes 3; y is left as
        // is.
        guardian.transform.position = new Vector3(Mathf.Round(guardian.transform.position.x), guardian.transform.position.y, Mathf.Round(guardian.transform.position.z));
    }

    public void CheckPlayer()
    {
        // Leaving for chase needs more than 1.4, while the alert state picks fight up to 1.2, so a
        // player at 1.3 keeps being fought here.
        if(guardian.distanceToPlayer > 1.4f && !guardian.playerIsElevated)
        {
            ToChaseState();
        }
        if(guardian.distanceToPlayer < guardian.backStepThreshold)
        {
            ToBackStepState();
        }
    }

    void CheckDamage()
    {
        // Each branch clears isTakingDamage, so at most one of the three runs per call; the
        // animator's dodge and block flags choose which.
        if (guardian.isTakingDamage && !guardian.animator.GetBool("isDodging") && !guardian.animator.GetBool("isBlocking") && !guardian.animator.GetBool("isDead"))
        {
            guardian.isFighting = true;
            isReadytoFight = true;
            guardian.animator.SetBool("isAttacking", false);
            guardian.animator.SetTrigger("isTakingDamage");
            guardian.source.pitch = Random.Range(guardian.lowPitchRange, guardian.highPitchRange);
            guardian.source.PlayOneShot(guardian.impactSoundEffect, 1f);
            guardian.isTakingDamage = false;
            // A plain hit costs 30 health; death itself is noticed later in Fight.
            guardian.DecrementHealth(30);
            GameObject.Instantiate(guardian.damageParticleSystem, guardian.collisionPoint, Quaternion.identity);
            guardian.isFlashing = true;
            guardian.StartCoroutine(EndTakingDamage());

        }
        if (guardian.isTakingDamage && guardian.animator.GetBool("isDodging") && !guardian.animator.GetBool("isBlocking"))
        {
            guardian.isFighting = true;
            guardian.isTakingDamage = false;
            guardian.StartCoroutine(EndDodgeAttack());
        }
        if (guardian.isTakingDamage && !guardian.animator.GetBool("isDodging") && guardian.animator.GetBool("isBlocking"))
        {
            guardian.isFighting = true;
            guardian.isTakingDamage = false;
            // Stops every coroutine on the guardian, including a pending attack wait or flash,
            // before the block reaction starts.
            guardian.StopAllCoroutines();
            guardian.source.pitch = Random.Range(guardian.lowPitchRange, guardian.highPitchRange);
            guardian.source.PlayOneShot(guardian.blockSoundEffect, 1f);
            GameObject.Instantiate(guardian.thisParticleSystem, guardian.collisionPoint, Quaternion.identity);
            guardian.StartCoroutine(EndBlockAttack());
        }
    }

    public void Fight()
    {
        if (!guardian.isFighting)
        {
            // isReadytoFight keeps the wait coroutine from being started again on every frame
            // while it runs.
            if(!isReadytoFight)
            {
                isReadytoFight = true;
                guardian.animator.SetBool("isAttacking", false);
                guardian.StartCoroutine(WaitForSecondsToAttack(Random.Range(guardian.minTime, guardian.maxTime)));
                
            }

            if (waitIsOver)
            {
                waitIsOver = false;
                guardian.animator.SetBool("isAttacking", true);
            }

            // Death is only checked here, so it waits until isFighting is clear and the guardian
            // faces the player.
            if (guardian.monsterHealth <= 0 && !isDead)
            {
                guardian.animator.SetBool("isDead", true);
                isDead = true;
                guardian.StartCoroutine(WaitForSecondsToDie(guardian.Animation_Death_Length));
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
        guardian.isFighting = false;
        isReadytoFight = false;
        guardian.animator.SetBool("isIdling", false);
        guardian.currentState = guardian.patrolState;
    }

    public void ToAlertState()
    {
        guardian.isFighting = false;
        isReadytoFight = false;
        guardian.currentState = guardian.alertState;
    }

    public void ToChaseState()
    {
        guardian.animator.SetBool("isAttacking", false);
        guardian.animator.SetBool("isIdling", false);
        guardian.isFighting = false;
        isReadytoFight = false;
        guardian.currentState = guardian.chaseState;
    }

    public void ToFightState()
    {

    }

    public void ToGiveWayState()
    {
      
    }

    public void ToBackStepState()
    {
        guardian.animator.SetBool("isIdling", false);
        guardian.isFighting = false;
        isReadytoFight = false;
        guardian.currentState = guardian.backStepState;
    }

    public void ToPauseState()
    {

    }

    public IEnumerator WaitForSecondsToAttack(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        waitIsOver = true;
        // After the wait the distance is checked again, which may leave fight before the attack is
        // shown.
        CheckPlayer();
    }

    public IEnumerator WaitForSecondsToDie(float length)
    {
        yield return new WaitForSeconds(length);
        guardian.StartParticles();
        guardian.DestroyGuardian();
    }

    public IEnumerator EndBlockAttack()
    {
        guardian.animator.SetBool("isAttacking", false);
        yield return new WaitForSeconds(guardian.Animation_Block_Length);
        isReadytoFight = false;
        guardian.isFighting = false;
    }
  
    public IEnumerator EndDodgeAttack()
    {
        guardian.animator.SetBool("isAttacking", false);
        yield return new WaitForSeconds(guardian.Animation_Dodge_Length);
        isReadytoFight = false;
        guardian.isFighting = false;
    }

    public IEnumerator EndTakingDamage()
    {
        guardian.animator.SetBool("isAttacking", false);
        yield return new WaitForSeconds(guardian.Animation_Damage_Length);
        isReadytoFight = false;
        guardian.isFighting = false;
    }

    public IEnumerator MaterialFlashWhite(float seconds)
    {
        // The emission is white for the wait, then back to black.
        guardian.guardianMaterial.SetColor("_EmissionColor", Color.white);
        yield return new WaitForSeconds(seconds);
        guardian.guardianMaterial.SetColor("_EmissionColor", Color.black);
        guardian.isFlashing = false;
    }
}
