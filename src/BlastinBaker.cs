/*
 * Drives one enemy through patrol, chase and attack on a NavMeshAgent. Each physics step it picks
 * a state from two sphere checks against whatIsPlayer and the line-of-sight flag on los. Patrol
 * wanders to random ground points found by downward raycasts, and chase sprints at the player.
 * Attack halts the agent, turns it and fires a random Attack trigger. The rest of the attack cycle
 * runs through public methods that this class never calls: ThrowAtPlayer spawns the projectile,
 * FinishAttack schedules the reset of alreadyAttacked, CanWalkAgain releases canWalkMidAttack, and
 * the BigFists pair toggles the missile loop in Update.
 */
using UnityEngine;
using UnityEngine.AI;

public class BlastinBaker : MonoBehaviour
{
    [Header("General Settings")]
    public bool last, isMelee, rangedToEch, attackpointRot;
    public LineOfSight los;

    [Header("Sound")]
    public GameObject Attack1SFX;
    [Header("Sound")]
    public GameObject Attack2SFX;

    [Header("Movement Settings")]
    public float speed;
    public float sprintSpeed;

    [Header("Game Manager and Agent")]
    public GameManager gameMan;
    public NavMeshAgent agent;

    [Header("Player and Look At")]
    public Transform player;
    public bool lookAt, lateLookAt;

    [Header("Attack Settings")]
    public Transform attackPoint;
    public float forwardForce;
    public float upwardForce;
    public Animator anim;

    [Header("Layer Settings")]
    public LayerMask whatIsGround, whatIsPlayer;

    [Header("Points and Damage")]
    public int damage;

    [Header("Patroling Settings")]
    public Vector3 walkPoint;
    public bool walkPointSet;
    public float walkPointRange;

    [Header("Attacking Settings")]
    public float timeBetweenAttacks;
    bool alreadyAttacked;
    public GameObject projectile, missile;
    public float missileCooldown;
    private GameObject t_projectile;

    [Header("State Settings")]
    public float sightRange;
    public float attackRange, missileRange;
    public bool playerInSightRange, playerInAttackRange;

    [Header("Death Settings")]
    public Transform lookAtThing;

    [Header("Additional Attack Points")]
    public Transform attackPoint2;
    public Transform attackPoint3;

    bool lookYes;

    [Header("Ragdoll Settings")]
    public GameObject ragdollParent;

    public float projectileLifetime;

    bool canWalkMidAttack = true;

    bool spawnMissiles;
    float currentLaserTime;

    float bigFistCooldownCurrent;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();

        gameMan = GameObject.Find("GameManager").GetComponent<GameManager>();

        // The first walk-point search waits one second; Patroling queues the later ones.
        Invoke("SearchWalkPoint", 1f);
        gameMan.enemies.Add(gameObject);

        player = gameMan.player.transform;

        agent.speed = speed;

        // Difficulty scales these once: with enemyAggressiveness 1.5 a sightRange of 20 becomes
        // 30, and an enemyfirerateMultiplier above 1 lengthens the pause before ResetAttack.
        sightRange *= SetDifficulty.currentDifficulty.enemyAggressiveness;

        timeBetweenAttacks *= SetDifficulty.currentDifficulty.enemyfirerateMultiplier;
    }

    private void FixedUpdate()
    {
        //Check for sight and attack range
        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        // If attackRange exceeds sightRange and the player is only inside attack range, none of
        // the four tests matches and the agent keeps its last destination.
        if (!playerInSightRange && !playerInAttackRange) Patroling();
        if (playerInSightRange && !playerInAttackRange) ChasePlayer();
        if (playerInAttackRange && playerInSightRange && los.playerInSight) AttackPlayer();
        if (playerInSightRange && playerInAttackRange && !los.playerInSight) ChasePlayer();

        if (currentTimer >= 0)
        {
            currentTimer -= Time.deltaTime;
        }
    }

    private void Update()
    {
        // The first missile spawns as soon as the cooldown is spent, then one every
        // missileCooldown seconds; stopping does not reset the cooldown, so a restart resumes the
        // leftover countdown.
        if (spawnMissiles)
        {
            if (bigFistCooldownCurrent <= 0)
            {
                ShootRaycastAndSpawnMissiles();
                bigFistCooldownCurrent = missileCooldown;
            }
            else
            {
                bigFistCooldownCurrent -= Time.deltaTime;
            }
        }
    }

    private void LateUpdate()
    {
        // Set by AttackPlayer when lateLookAt is on; aiming in LateUpdate overrides the pose the
        // Animator wrote this frame.
        if (lookYes)
        {
            lookAtThing.LookAt(player);
        }
    }

    private void Patroling()
    {
        // This runs every physics step while no point is set, so several searches can be queued;
        // after one succeeds, hasWalkPointBeenSet makes the rest return early.
        if (!walkPointSet) 
        {
            anim.SetBool("IsWalking", false);
            anim.SetBool("IsRunning", false);
            Invoke("SearchWalkPoint", 1f);
        }

        if (canWalkMidAttack && walkPointSet)
        {
            agent.speed = speed;
            agent.SetDestination(walkPoint);
        }

        anim.SetBool("IsRunning", false);
        anim.SetBool("IsWalking", true);

        // The point is dropped when the timer runs out or when the agent is within 3 units of it,
        // so an unreachable point is abandoned after a few seconds.
        if (currentTimer <= 0)
        {
            walkPointSet = false;
            hasWalkPointBeenSet = false;
        }

        if (agent.remainingDistance < 3)
        {
            walkPointSet = false;
            hasWalkPointBeenSet = false;
        }

        agent.speed = speed;
    }

    bool hasWalkPointBeenSet = false;

    float currentTimer;

    /// <summary>
    /// Casts down from 100 units above a random X/Z offset within walkPointRange, up to 1000 units
    /// against whatIsGround; on a miss nothing is set and Patroling queues another try.
    /// </summary>
    private void SearchWalkPoint()
    {
        if (hasWalkPointBeenSet)
        {
            return;
        }
        //Calculate random point in range
        float randomZ = Random.Range(-walkPointRange, walkPointRange);
        float randomX = Random.Range(-walkPointRange, walkPointRange);

        //calculated range
        if (Physics.Raycast(new Vector3(transform.position.x + randomX, transform.position.y + 100, transform.position.z + randomZ), -Vector3.up, out var hit, 1000, whatIsGround))
        {
            walkPoint = hit.point;
            walkPointSet = true;

            anim.SetBool("IsWalking", true);
            anim.SetBool("IsRunning", false);

            agent.speed = speed;

            lookYes = false;

            hasWalkPointBeenSet = true;
        }
        // Integer Random.Range excludes its maximum, so the timeout is 4 to 9 whole seconds, and
        // it is reset even when the raycast missed.
        currentTimer = Random.Range(4, 10);
    }

    private void ChasePlayer()
    {
        if (canWalkMidAttack)
        {
            agent.SetDestination(player.position);
            agent.speed = sprintSpeed;
        }

        anim.SetBool("IsWalking", false);
        anim.SetBool("IsRunning", true);

        lookYes = false;

        if (lookAt) lookAtThing.LookAt(null);
    }

    private void AttackPlayer()
    {
        // Stays false until CanWalkAgain is called, so neither patrol nor chase moves the agent
        // meanwhile.
        canWalkMidAttack = false;
        //make sure the enemy doesnt move
        agent.SetDestination(transform.position);
        agent.speed = 0;

        if (lookAt)
        {
            if (lateLookAt)
            {
                lookYes = true;
            }
            else
            {
                // Slerp clamps its factor to 1, so 360 times a 0.02 second step gives 7.2 and the
                // body faces the player fully in one call.
                float rotationSpeed = 360;

                // Determine which direction to rotate towards
                Vector3 targetDirection = player.position - transform.position;

                // The step size is equal to speed times frame time.
                Quaternion targetRotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDirection), rotationSpeed * Time.deltaTime);

                // Rotate towards the target
                transform.rotation = targetRotation;

                // Keep only the y rotation so the enemy doesn't tilt or flip
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

                lookAtThing.LookAt(player);
            }
        }

        anim.SetBool("IsWalking", false);
        anim.SetBool("IsRunning", false);

        //Attack code here
        if (!alreadyAttacked)
        {
            anim.SetTrigger("Attack" + UnityEngine.Random.Range(1, 3));
            alreadyAttacked = true;
        }
    }

    /// <summary>
    /// Ranged mode leads the player: with the attack point 20 units away and forwardForce 40, time
    /// is 0.5, so a player moving 4 units per second along X is led by 2 units. The player needs a
    /// Rigidbody. Melee mode parents the spawn to attackPoint so it moves with it.
    /// </summary>
    public void ThrowAtPlayer()
    {
        if (!isMelee)
        {
            agent.SetDestination(transform.position);

            alreadyAttacked = true;
            //calculate the velocity that would predict where the player is going to be in the amount of time the bullet travels to that distance
            Vector3 targetPoint = player.transform.position;
            Vector3 targetVelocity = player.GetComponent<Rigidbody>().velocity;
            float distance = Vector3.Distance(attackPoint.position, targetPoint);
            float time = distance / forwardForce;

            //calculate this new point and shoot at that point instead of where the player is
            Vector3 predictedPoint = targetPoint + targetVelocity * time;
            Vector3 directionWithoutSpread = predictedPoint - attackPoint.position;

            Quaternion baseRot = Quaternion.LookRotation(directionWithoutSpread);

            t_projectile = Instantiate(projectile, attackPoint.position, baseRot);

            if (t_projectile.GetComponent<Rigidbody>())
            {
                Rigidbody projectileRb = t_projectile.GetComponent<Rigidbody>();
                projectileRb.AddForce(directionWithoutSpread.normalized * forwardForce, ForceMode.Impulse);
                projectileRb.AddForce(attackPoint.up * upwardForce, ForceMode.Impulse);
            }

            Destroy(Instantiate(Attack1SFX, transform.position, transform.rotation), 6f);

            Destroy(t_projectile, projectileLifetime);
        }

        if (isMelee)
        {
            t_projectile = Instantiate(projectile, attackPoint.position, attackPoint.rotation, attackPoint.transform);

            alreadyAttacked = true;
        }
    }

    public void StartSpawningBigFists()
    {
        spawnMissiles = true;
    }

    public void StopSpawningBigFists()
    {
        spawnMissiles = false;
    }

    public void ShootRaycastAndSpawnMissiles()
    {
        // Picks a point within missileRange in 3D and casts straight down from 100 units above it;
        // if no ground is hit, nothing spawns this time.
        Vector3 raycastPos = transform.position + Random.insideUnitSphere * missileRange;

        Ray checkRay = new Ray(raycastPos + Vector3.up * 100f, Vector3.down);

        if (Physics.Raycast(checkRay, out RaycastHit raycastHit, Mathf.Infinity, whatIsGround))
        {
            GameObject instFist = Instantiate(missile, raycastHit.point, Quaternion.identity);

            instFist.transform.rotation = Quaternion.Euler(instFist.transform.rotation.x, Random.Range(0f, 360f), instFist.transform.rotation.z);
        }
    }

    public void Attack2SFXMake()
    {
        Destroy(Instantiate(Attack2SFX, transform.position, transform.rotation), 6f);
    }

    public void FinishAttack()
    {
        // ResetAttack runs timeBetweenAttacks seconds after this call, which lets AttackPlayer
        // fire the next trigger.
        Invoke("ResetAttack", timeBetweenAttacks);
    }

    public void CanWalkAgain()
    {
        canWalkMidAttack = true;
    }

    //stuff from enemy ai:

    void no()
    {
        // t_projectile holds only the latest spawn, so only that one is removed.
        Destroy(t_projectile);
    }

    void ResetAttack()
    {
        alreadyAttacked = false;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);

        Gizmos.color = Color.cyan;

        Gizmos.DrawWireSphere(transform.position, missileRange);
    }
}
