/*
 * Runs a state-pattern enemy in Unity. Awake builds one object per state, each given this
 * component, and Start makes the standing state current. Each frame Update finds the player, hands
 * control to currentState.UpdateState, then refreshes the shared fields that the states read:
 * player position, waypoint distance, orientation, death, levitation attack points, magic damage
 * and flashing. FixedUpdate measures the distance to the player and raycasts ahead for them.
 * States steer the body through Move and FacePlayer, and trigger events go to whichever state is
 * current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class StatePatternHag : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several of these exist, the last one to wake is the one stored here.
    /// </summary>
    public static StatePatternHag instance;

    // Core State Behaviours
    [HideInInspector] public ChaseStateHag chaseState;
    [HideInInspector] public FlourishStateHag flourishState;
    [HideInInspector] public FightStateHag fightState;
    [HideInInspector] public LevitateStateHag levitateState;
    [HideInInspector] public StandingStateHag standingState;
    [HideInInspector] public BackStepStateHag backStepState;

    /// <summary>
    /// Is the standing state from Start onward; UpdateAttackPositions picks the levitation case by
    /// comparing this reference with levitateState.
    /// </summary>
    public IHagState currentState;
    public string currentStateName;

    // Pathfinding
    public bool havePath;
    public Path path;
    public bool arrivedAtLiftDestination;

    // Player
    public GameObject playerTarget;
    /// <summary>
    /// Copied in Update after the state has run, so during UpdateState it still holds the previous
    /// frame's position.
    /// </summary>
    [HideInInspector] public Vector3 playerTargetPosition;
    /// <summary>
    /// Compared against the tag of whatever the forward ray in FixedUpdate hits.
    /// </summary>
    private string playerTag = "Player";
    public Vector3 newLastPosition;
    [HideInInspector] public float backStepThreshold = 0.7f; // Threshold for literal distance required from player to allow melee attack, while Chasing Player

    // For Flashing Colour test
    public MeshRenderer meshRendererFlag;

    // Hag Materials for flashing
    public Material hagMaterial;
    public SkinnedMeshRenderer hagMeshRenderer;

    // For ElectricRing Particle System to be instantiated when taking Damage from Player
    public GameObject damageParticleSystem;
    /// <summary>
    /// Set by CheckDamage and cleared by MaterialFlashWhite when its wait ends.
    /// </summary>
    [HideInInspector] public bool isFlashing;

    // Guardian States
    public bool isReadyToChase;
    
    // Attributes
    public float moveSpeed = 0.5f, rotateSpeed = 20f;
    public float minTime = 3f, maxTime = 8f;

    // Animation Clip durations
    public float Animation_Attack_Length = 1f;
    /// <summary>
    /// These and Animation_Attack_Length start at 1 second and are replaced in Awake by the length
    /// of the matching clip; a clip name that is not found leaves the 1-second value.
    /// </summary>
    public float Animation_Alarmed_Length = 1f;
    public float Animation_Damage_Length = 1f;
    public float Animation_Death_Length = 1f;
    public float Animation_Attack_Levitating_Length = 1f;

    /// <summary>
    /// Lowered by DecrementHealth without a floor; for example, ten hits of 20 take 200 to 0, and
    /// Update then starts the death routine.
    /// </summary>
    public float monsterHealth = 200f;

    // Health
    public bool isTakingDamage;
    public bool isTakingMagicDamage;
    /// <summary>
    /// Counts down from 4 to 1 to choose the next spoken line; it never goes below 1.
    /// </summary>
    private int hitByMagicSpeechCount = 4;

    // Detect Player in Front
    public Transform eyes;
    public LayerMask myLayerMask;
    /// <summary>
    /// Measured from the eyes transform, not from the body's origin.
    /// </summary>
    public float distanceToPlayer;
    public bool playerInFront;

    // Movement
    public AudioSource source;
    public Vector3 endPosition, startPosition;
    public int currentWaypoint;

    // Camera Focus
    public SphereCollider bodyColliderRef;

    // Animation
    public Animator animator;

    // For Flamethrower Angle Check
    public bool playerIsOriented;
    public AngleRadar angleRadarScriptRef;

    // Magic Ability
    public Hags_MagicAttack_Ability MagicAbility;

    public GameObject pointingCube;

    // Particle Systems
    public GameObject combatsparksemitpoint;
    public GameObject PR_HagsGhostlyVoice;

    // For Debug
    public float distanceToWaypoint;

    // For LevitateState
    public bool playerIsElevated;
    [HideInInspector] public float lowPitchRange = 0.75f;
    [HideInInspector] public float highPitchRange = 1.25f;
    /// <summary>
    /// Height that all seven attack points bob around while levitating; the sine keeps them between
    /// 6.2 and 8.2.
    /// </summary>
    private float levitateCenter = 7.2f;

    // Attack Points for Attack State
    public Vector3 collisionPoint;
    /// <summary>
    /// Copied from the room manager's markers in Start; only their y is changed later, and only in
    /// the levitate state.
    /// </summary>
    public Vector3 attackPoint1, attackPoint2, attackPoint3, attackPoint4, attackPoint5, attackPoint6, attackPoint7;
    public Vector3 attackPointHag;

    /// <summary>
    /// Latch so GetPlayer takes the player reference once and stops asking afterwards.
    /// </summary>
    private bool foundPlayer;

    private void Awake()
    {
        instance = this;

        // Each state holds this component, and through it reads and writes the public fields
        // above.
        chaseState = new ChaseStateHag(this);
        flourishState = new FlourishStateHag(this);
        fightState = new FightStateHag(this);
        levitateState = new LevitateStateHag(this);
        standingState = new StandingStateHag(this);
        backStepState = new BackStepStateHag(this);

        // Reading .material gives this renderer its own material instance, so the emission flash
        // below changes only this Hag.
        hagMaterial = hagMeshRenderer.material;

        MagicAbility = GetComponent<Hags_MagicAttack_Ability>();

        bodyColliderRef = GetComponent<SphereCollider>();

        animator = GetComponent<Animator>();

        // The list includes this object's own transform as well as every child transform.
        var transformsList = GetComponentsInChildren<Transform>();

        // Get Pointing Cube
        foreach (var item in transformsList)
        {
            if (item.gameObject.name == "Pointing Cube")
            {
                pointingCube = item.gameObject;
            }
        }
        angleRadarScriptRef = pointingCube.GetComponent<AngleRadar>();

        // Get combat spark points
        foreach (var item in transformsList)
        {
            if (item.gameObject.name == "CombatSparksEmitPoint")
            {
                combatsparksemitpoint = item.gameObject;
            }
        }

        // Must run after the animator is assigned above, because it reads the clips from the
        // animator's controller.
        UpdateAnimClipTimes();
    }

    private void Start()
    {
        currentState = standingState;

        // Attack positions from Inspector
        attackPoint1 = HagsTower3_RoomManager.instance.AttackPosition1.transform.position;
        // These seven copies are taken once, so moving the markers afterwards has no effect on the
        // attack points.
        attackPoint2 = HagsTower3_RoomManager.instance.AttackPosition2.transform.position;
        attackPoint3 = HagsTower3_RoomManager.instance.AttackPosition3.transform.position;
        attackPoint4 = HagsTower3_RoomManager.instance.AttackPosition4.transform.position;
        attackPoint5 = HagsTower3_RoomManager.instance.AttackPosition5.transform.position;
        attackPoint6 = HagsTower3_RoomManager.instance.AttackPosition6.transform.position;
        attackPoint7 = HagsTower3_RoomManager.instance.AttackPosition7.transform.position;
    }

    private void Update()
    {
        // Keeps retrying until the StateManager reports a player, so the state update below can
        // see the reference.
        GetPlayer();

        // Update current state
        currentState.UpdateState();
        // A sword blow is seen only by the state it lands in: outside the fight it costs nothing
        // and is not kept for later.
        isTakingDamage = false;

        // For Inspector Debugging
        currentStateName = currentState.ToString();

        // Get target position
        playerTargetPosition = playerTarget.transform.position;

        // Worked out after the state has run, so Move uses the distance from the previous frame.
        distanceToWaypoint = Vector3.Distance(endPosition, transform.position);

        CheckPlayerAngle();

        // The death routine sets isDead at once, so it starts only once, on the first frame at or
        // below zero health.
        if (monsterHealth <= 0 && !animator.GetBool("isDead"))
        {
            StartCoroutine(EnemyDiesRoutine());
        }

        UpdateAttackPositions();

        CheckDamage();

        // For Flashing
        if (isFlashing)
        {
            StartCoroutine(MaterialFlashWhite(0.2f));
        }
    }

    private void GetPlayer()
    {
        // The player may not exist yet during the first frames; until it does, playerTarget keeps
        // its Inspector value.
        if (StateManager.manager.Player != null && !foundPlayer)
        {
            foundPlayer = true;
            playerTarget = StateManager.manager.Player;
        }
    }

    private void FixedUpdate()
    {
        playerIsElevated = HagsTower3_RoomManager.instance.playerIsInGallery;

        if (playerTarget != null)
        {
            // Skipped until a player reference exists, which leaves distanceToPlayer at its last
            // value.
            distanceToPlayer = Vector3.Distance(playerTarget.transform.position, eyes.transform.position);
        }        

        // Detect Player in front
        RaycastHit hit;
        // The ray is 0.75 units long and only tests layers in myLayerMask.
        if (Physics.Raycast(eyes.transform.position, transform.forward, out hit, 0.75f, myLayerMask))
        {
            // If the ray hits something that is not the player, neither branch runs, so
            // playerInFront keeps its previous value.
            if (hit.collider.CompareTag(playerTag))
            {
                playerInFront = true;
                // A hit also replaces the player reference and passes it to the angle radar, which
                // marks the player as found.
                playerTarget = hit.transform.gameObject;
                angleRadarScriptRef.playerTarget = playerTarget;
                angleRadarScriptRef.playerFound = true;
            }
        }
        else
        {
            playerInFront = false;
        }        
    }

    #region Core Functions

    public void Move() // Move to a waypoint
    {
        // MoveTowards never overshoots; at moveSpeed 0.5 and 60 fps the step is about 0.0083 units
        // per frame.
        transform.position = Vector3.MoveTowards(transform.position, endPosition, Time.deltaTime * moveSpeed);

        Vector3 targetDir = endPosition - transform.position;

        // Turning stops within 0.03 units of the waypoint, and a zero direction is never passed to
        // LookRotation.
        if ((distanceToWaypoint > 0.03f) && targetDir != Vector3.zero)
        {
            Quaternion newRotation = Quaternion.LookRotation(endPosition - transform.position);
            // The Lerp factor is deltaTime times rotateSpeed, so at 60 fps about a third of the
            // remaining angle is closed each frame, and any factor of 1 or more snaps straight to
            // the target.
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * rotateSpeed);
        }

    }

    public void FacePlayer() // Turn on the spot toward the player, level with the floor
    {
        if (playerTarget != null)
        {
            Vector3 targetDir = playerTarget.transform.position - transform.position;
            // Flattening y keeps the turn to yaw only, so the body never tips toward a player
            // above or below it.
            targetDir.y = 0;
            if (targetDir != Vector3.zero)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(targetDir), Time.deltaTime * rotateSpeed);
            }
        }
    }
    
    #endregion


    #region Alter Character Data / Callbacks
    public void CheckPlayerAngle()
    {
        if (angleRadarScriptRef.isOriented)
        {
            playerIsOriented = true;
        }
        else
        {
            playerIsOriented = false;
        }
    }
    #endregion

    #region Complete Objective(s) / Callbacks

    public IEnumerator EnemyDiesRoutine()
    {
        // A move speed of zero makes any later Move call a standstill while the death clip plays.
        moveSpeed = 0;
        animator.SetBool("isDead", true);

        // Waits for the length of the FallBackwards clip, as read in UpdateAnimClipTimes.
        yield return new WaitForSeconds(Animation_Death_Length);

        StartParticles();

        // Play Hags Vocalizing Dying Sound
        Instantiate(PR_HagsGhostlyVoice, transform.position, transform.rotation);

        DestroyGuardian();
    }
    
    public void StartParticles() // Particle explosion when Hag dies
    {
        // Loads the prefab by name from a Resources folder and places a copy at the Hag's
        // position, to be removed after 10 seconds.
        GameObject deathSmokeParticle = Instantiate(Resources.Load("PR_HagsDeath_Explosion", typeof(GameObject))) as GameObject;
        deathSmokeParticle.transform.position = transform.position;
        Destroy(deathSmokeParticle, 10f);
    }

    public void DestroyGuardian() // When Hag has been defeated
    {
        Destroy(gameObject);
    }

    #endregion

    #region Get Character Data / Callbacks
    public void DecrementHealth(int healthAmount)
    {
        monsterHealth -= healthAmount;
    }
    #endregion

    #region Trigger Callbacks
    private void OnTriggerEnter(Collider other)
    {
        // Passes collisions to the current state, so the same contact can mean different things in
        // different states.
        currentState.OnTriggerEnter(other);
    }

    private void OnTriggerExit(Collider other)
    {
        currentState.OnTriggerExit(other);
    }
    #endregion

    public void UpdateAnimClipTimes()
    {
        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;

        foreach (AnimationClip clip in clips)
        {
            switch (clip.name)
            {
                case "Hag_Attack_Swipe":
                    Animation_Attack_Length = clip.length;
                    break;

                case "Hag_Alarmed":
                    Animation_Alarmed_Length = clip.length;
                    break;

                case "Hag_RecoilFromBlow":
                    Animation_Damage_Length = clip.length;
                    break;

                case "FallBackwards":
                    Animation_Death_Length = clip.length;
                    break;

                case "Hag_Attack_Levitating":
                    Animation_Attack_Levitating_Length = clip.length;
                    break;

                default:
                    break;
            }
        }
    }
        
    public void UpdateAttackPositions()
    {

        if (currentState == levitateState)
        {
            float newY = levitateCenter;

            // All seven points get the same y, 7.2 + sin(2t), while x and z are kept; for example,
            // at t = 0.785 the sine is 1, giving y = 8.2, and the cycle repeats about every 3.14
            // seconds.
            attackPoint1 = new Vector3(attackPoint1.x, newY + Mathf.Sin(Time.time * 2f), attackPoint1.z);
            attackPoint2 = new Vector3(attackPoint2.x, newY + Mathf.Sin(Time.time * 2f), attackPoint2.z);
            attackPoint3 = new Vector3(attackPoint3.x, newY + Mathf.Sin(Time.time * 2f), attackPoint3.z);
            attackPoint4 = new Vector3(attackPoint4.x, newY + Mathf.Sin(Time.time * 2f), attackPoint4.z);
            attackPoint5 = new Vector3(attackPoint5.x, newY + Mathf.Sin(Time.time * 2f), attackPoint5.z);
            attackPoint6 = new Vector3(attackPoint6.x, newY + Mathf.Sin(Time.time * 2f), attackPoint6.z);
            attackPoint7 = new Vector3(attackPoint7.x, newY + Mathf.Sin(Time.time * 2f), attackPoint7.z);
        }
    }
    
    public void CheckDamage()
    {
        // The flag is set elsewhere and used up here, so each magic hit gets one flash, one
        // trigger and one sound.
        if (isTakingMagicDamage)
        {            
            isFlashing = true;
            isTakingMagicDamage = false;
            animator.SetTrigger("isTakingMagicDamage");

            HagsAudioManager.instance.Play("impactSoundEffect");

            // While the Hag is casting, no line is spoken and the speech counter does not move.
            if (!MagicAbility.casting)
            {
                HagHitByMagic_Speech();
            }            
        }        
    }

    public IEnumerator MaterialFlashWhite(float seconds)
    {
        // The emission is white for the wait, then back to black.
        hagMaterial.SetColor("_EmissionColor", Color.white);

        yield return new WaitForSeconds(seconds);

        hagMaterial.SetColor("_EmissionColor", Color.black);
        isFlashing = false;
    }
    #region Hag Vocalization When Hit By Dragons Spell

    void PlayScratchSound()
    {
        HagsAudioManager.instance.Play("ScratchSoundEffect");
    }

    void HagHitByMagic_Speech()
    {
        // Hits play Aargh, Ooh and Aargh in turn, each followed two seconds later by a longer
        // line; after that, every hit plays Aaow, because the count stays at 1.
        if (hitByMagicSpeechCount == 4)
        {
            hitByMagicSpeechCount--;
            HagsAudioManager.instance.Play("Aargh");
            // Invoke calls the method by name after 2 seconds, so renaming Numpty means changing
            // this string too.
            Invoke("Numpty", 2);
        }
        else if (hitByMagicSpeechCount == 3)
        {
            hitByMagicSpeechCount--;
            HagsAudioManager.instance.Play("Ooh");
            Invoke("NoTea", 2);
        }
        else if (hitByMagicSpeechCount == 2)
        {
            hitByMagicSpeechCount--;
            HagsAudioManager.instance.Play("Aargh");
            Invoke("GiveMeBack", 2);
        }
        else if (hitByMagicSpeechCount == 1)
        {
            HagsAudioManager.instance.Play("Aaow");
        }
    }

    void Numpty()
    {
        HagsAudioManager.instance.Play("ThatHurtYaWeeNumpty");
    }

    void NoTea()
    {
        HagsAudioManager.instance.Play("NoTeaForYouDragon");
    }

    void GiveMeBack()
    {
        HagsAudioManager.instance.Play("GiveMeBackMyDragon");
    }
    #endregion
}
