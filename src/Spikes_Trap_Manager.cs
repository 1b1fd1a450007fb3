/*
 * Runs a spike trap: trigger entries set flags, and Update acts on them the next frame. A player
 * who enters loses 40 health and sees damage flashes on all four sides. An enemy inside is hit for
 * 150 after one second. Each hit resets the trap animation two seconds later, and any trigger exit
 * clears every flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spikes_Trap_Manager : MonoBehaviour {
    private Animator SpikesAnimatorControllerRef;
    public bool spikeTrapActive;
    private GameObject EnemyRef;
    public AudioClip AudioRef;
    private AudioSource source;
    public bool playerHit = false, enemyHit = false;

    // Use this for initialization
    void Start() {
        SpikesAnimatorControllerRef = GetComponent<Animator>();
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        if(playerHit) {
            playerHit = false;
            HealthManager.instance.SendMessage("DecrementHealth", 40);
            UIButtonListeners.instance.SendMessage("DisplayDamageAhead");
            UIButtonListeners.instance.SendMessage("DisplayDamageRightSide");
            UIButtonListeners.instance.SendMessage("DisplayDamageBehind");
            UIButtonListeners.instance.SendMessage("DisplayDamageLeftSide");
            StartCoroutine(ResetTrapAfterSeconds(2));
        }
        // Both flags are needed, so an exit in the same frame as the enemy's entry cancels the
        // hit.
        if (spikeTrapActive && enemyHit) {
            enemyHit = false;
            StartCoroutine(SpikeEnemyAfterSeconds(1));
            StartCoroutine(ResetTrapAfterSeconds(2));
        }
    }

    void OnTriggerEnter(Collider col) {
        if (col.tag == "Player") {
            spikeTrapActive = true;
            SpikesAnimatorControllerRef.SetBool("Trap_Activated", true);
            source.PlayOneShot(AudioRef, 1f);
            playerHit = true;
        }
        if (col.tag == "Enemy") {
            spikeTrapActive = true;
            enemyHit = true;
            // Only the latest enemy to enter is kept; an earlier one still inside is no longer the
            // target.
            EnemyRef = col.gameObject;
        }
    }

    void OnTriggerStay(Collider col) { }

    void OnTriggerExit() {
        spikeTrapActive = false;
        playerHit = false;
        enemyHit = false;
    }

    public IEnumerator SpikeEnemyAfterSeconds(int seconds) {
        yield return new WaitForSeconds(seconds);
        SpikesAnimatorControllerRef.SetBool("Trap_Activated", true);
        source.PlayOneShot(AudioRef, 1f);
        // Unity reports a destroyed object as null, so an enemy removed during the one-second wait
        // is skipped.
        if (EnemyRef != null) {
            EnemyRef.GetComponent<StatePatternGuardian>().DecrementHealth(150);
        }
    }

    public IEnumerator ResetTrapAfterSeconds(int seconds) {
        yield return new WaitForSeconds(seconds);
        SpikesAnimatorControllerRef.SetBool("Trap_Activated", false);
    }
}
