using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class StatePatternGuardian : MonoBehaviour
{
    // Core State Behaviours
    [HideInInspector] public PatrolStateGuardian patrolState;
    [HideInInspector] public AlertStateGuardian alertState;
    [HideInInspector] public ChaseStateGuardian chaseState;
    [HideInInspector] public FightStateGuardian fightState;
    [HideInInspector] public BackStepStateGuardian backStepState;
    [HideInInspector] public PauseStateGuardian pauseState;

    public IGuardianState currentState;
    public string currentStateName;
    public string stateName;
    public string previousStateName;

    // Pathfinding
    public bool havePath;
    public Path path;
    public bool passingWaypoint;

    // Patrol
    public Vector3 patrolPoint0, patrolPoint1, patrolPoint2, patrolPoint3;
    public Vector3[] patrolPointArray;
    public int currentPatrolPoint;

    // Player
    public GameObject playerTarget;
    [HideInInspector] public Vector3 playerTargetPosition;
    private string playerTag = "Player";
    private string enemyTag = "Enemy";
    public Vector3 newLastPosition;
    [HideInInspector] public float backStepThreshold = 0.7f; // Threshold for literal distance required from player to allow melee attack, while Chasing Player

    // For Flashing Colour test
    public MeshRenderer meshRendererFlag;

    // Guardian Materials for flashing
    public Material guardianMaterial;
    public SkinnedMeshRenderer guardianMeshRenderer;

    // Particle Systems: damage, block sparks and death smoke
    public GameObject damageParticleSystem;
    public GameObject thisParticleSystem;
    public GameObject deathParticleSystem;
    [HideInInspector] public bool isFlashing;

    // Guardian States
    public bool isReadyToPatrol;
    public bool isReadyToChase;
    public bool isFighting;

    // Attributes
    public float moveSpeed = 0.5f, rotateSpeed = 20f;
    public float minTime = 3f, maxTime = 8f;

    // Animation Clip durations
    public float Animation_Alert_Length = 1f;
    public float Animation_Damage_Length = 1f;
    public float Animation_Death_Length = 1f;
    public float Animation_Block_Length = 1f;
    public float Animation_Dodge_Length = 1f;

    public float monsterHealth = 200f;

    // Health
    public bool isTakingDamage;

    // Detect Player around
    public Transform eyes;
    public LayerMask myLayerMask;
    public float distanceToPlayer;
    public bool playerInFront, playerBehind, playerToLeft, playerToRight;
    public bool playerAhead, playerRear;
    public bool enemyInFront;

    // Movement
    public AudioSource source;
    public Vector3 endPosition, startPosition;
    public int currentWaypoint;

    // Audio
    public AudioClip impactSoundEffect;
    public AudioClip blockSoundEffect;

    // Animation
    public Animator animator;

    // Angle Check
    public bool playerIsOriented;
    public AngleRadar angleRadarScriptRef;

    public GameObject pointingCube;

    // Obstruction Check
    public bool isObstructed;
    public BoxDetectorGuardian boxDetectorScriptRef;

    // For Debug
    public float distanceToWaypoint;

    public bool playerIsElevated;
    [HideInInspector] public float lowPitchRange = 0.75f;
    [HideInInspector] public float highPitchRange = 1.25f;

    public Vector3 collisionPoint;

    private void Awake()
    {
        // The patrol state fills the four slots in its constructor.
        patrolPointArray = new Vector3[4];

        patrolState = new PatrolStateGuardian(this);
        alertState = new AlertStateGuardian(this);
        chaseState = new ChaseStateGuardian(this);
        fightState = new FightStateGuardian(this);
        backStepState = new BackStepStateGuardian(this);
        pauseState = new PauseStateGuardian(this);

        // Reading .material makes a per-renderer instance, so the flash affects only this guardian.
        guardianMaterial = guardianMeshRenderer.material;

        animator = GetComponent<Animator>();
        source = GetComponent<AudioSource>();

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

        boxDetectorScriptRef = GetComponentInChildren<BoxDetectorGuardian>();

        // Clip names must match the controller's clips exactly, or the matching length keeps its
        // 1 second default.
        UpdateAnimClipTimes();
    }

    private void Start()
    {
        startPosition = transform.position;
        currentState = patrolState;
    }

    private void Update()
    {
        GetPlayer();

        // Update current state
        currentState.UpdateState();

        // Names the state for previousStateName, which the pause state reads.
        stateName = currentState.ToString();

        if (playerTarget != null)
        {
            playerTargetPosition = playerTarget.transform.position;
        }

        distanceToWaypoint = Vector3.Distance(endPosition, transform.position);

        CheckPlayerAngle();

        isObstructed = boxDetectorScriptRef.isColliding;
    }

    private void GetPlayer()
    {
        if (StateManager.manager.Player != null)
        {
            playerTarget = StateManager.manager.Player;
        }
    }

    private void FixedUpdate()
    {
        if (playerTarget != null)
        {
            distanceToPlayer = Vector3.Distance(playerTarget.transform.position, eyes.transform.position);
        }

        // Short rays reach the next cell on each side, long ones look further ahead and behind.
        playerInFront = LookForPlayer(transform.forward, 1f);
        playerBehind = LookForPlayer(-transform.forward, 1f);
        playerToLeft = LookForPlayer(transform.TransformDirection(Vector3.left), 1f);
        playerToRight = LookForPlayer(transform.TransformDirection(Vector3.right), 1f);
        playerAhead = LookForPlayer(transform.forward, 4f);
        playerRear = LookForPlayer(-transform.forward, 4f);

        // Detect another enemy in the way
        RaycastHit hit;
        enemyInFront = Physics.Raycast(eyes.transform.position, transform.forward, out hit, 1f, myLayerMask) && hit.collider.CompareTag(enemyTag);
    }

    bool LookForPlayer(Vector3 direction, float distance)
    {
        RaycastHit hit;
        if (Physics.Raycast(eyes.transform.position, direction, out hit, distance, myLayerMask))
        {
            if (hit.collider.CompareTag(playerTag))
            {
                playerTarget = hit.transform.gameObject;
                angleRadarScriptRef.playerTarget = playerTarget;
                angleRadarScriptRef.playerFound = true;
                return true;
            }
        }
        return false;
    }

    #region Core Functions

    public void Move() // Move to a waypoint
    {
        transform.position = Vector3.MoveTowards(transform.position, endPosition, Time.deltaTime * moveSpeed);

        Vector3 targetDir = endPosition - transform.position;

        // The 0.03 margin and the zero check keep LookRotation from getting a zero vector at the
        // waypoint. distanceToWaypoint is the value from the previous Update.
        if ((distanceToWaypoint > 0.03f) && targetDir != Vector3.zero)
        {
            Quaternion newRotation = Quaternion.LookRotation(endPosition - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * rotateSpeed);
        }
    }

    #endregion

    #region Alter Character Data / Callbacks
    public void CheckPlayerAngle()
    {
        playerIsOriented = angleRadarScriptRef.isOriented;
        playerIsElevated = angleRadarScriptRef.isElevated;
    }
    #endregion

    #region Complete Objective(s) / Callbacks

    public void StartParticles() // Particle explosion when the guardian dies
    {
        GameObject deathSmokeParticle = Instantiate(deathParticleSystem, transform.position, Quaternion.identity);
        // The smoke outlives the guardian, which is destroyed right after this call.
        Destroy(deathSmokeParticle, 10f);
    }

    public void DestroyGuardian() // When the guardian has been defeated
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
                case "Guardian_Alert":
                    Animation_Alert_Length = clip.length;
                    break;

                case "Guardian_TakeDamage":
                    Animation_Damage_Length = clip.length;
                    break;

                case "Guardian_Death":
                    Animation_Death_Length = clip.length;
                    break;

                case "Guardian_Block":
                    Animation_Block_Length = clip.length;
                    break;

                case "Guardian_Dodge":
                    Animation_Dodge_Length = clip.length;
                    break;

                default:
                    break;
            }
        }
    }
}
