/*
 * Runs the same patrol, chase and attack cycle for a second enemy, choosing the state on each
 * physics step from overlap spheres and a LineOfSight flag. Attacking holds the agent still and
 * fires a random animator trigger. ThrowAtPlayer launches a projectile aimed ahead of the player,
 * and SlashAtPlayer pushes a slash object straight out from slashPoint. FinishAttack starts the
 * cooldown and CanWalkAgain lifts the movement lock that AttackPlayer sets. This version has no
 * laser or ragdoll.
 */
using UnityEngine;
using UnityEngine.AI;

public class SushiSamurai : MonoBehaviour
{
    [Header("General Settings")]
    public bool last;
    public bool isMelee;
    public bool rangedToEch;
    public bool attackpointRot;
    public LineOfSight los;

    [Header("Sound")]
    public GameObject Attack1SFX;
    [Header("Sound")]
    public GameObject Attack2SFX;
    /// <summary>
    /// Public here, so its starting value can be set per object. AttackPlayer clears it and only
    /// CanWalkAgain restores it.
    /// </summary>
    public bool canWalkMidAttack = true;

    [Header("Movement Settings")]
    public float speed;
    public float sprintSpeed;

    [Header("Game Manager and Agent")]
    public GameManager gameMan;
    public NavMeshAgent agent;

    [Header("Player and Look At")]
    public Transform player;
    public bool lookAt;
    public bool lateLookAt;

    [Header("Attack Settings")]
    public Transform attackPoint;
    public Transform slashPoint;
    public float forwardForce;
    public float upwardForce;
    public float slashForwardForce;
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
    public GameObject projectile;
    public GameObject slash;
    private GameObject t_projectile;

    [Header("State Settings")]
    public float sightRange, attackRange;
    public bool playerInSightRange, playerInAttackRange;

    [Header("Other")]
    public Transform lookAtThing;
    private bool lookYes = false;
    public float projectileLifetime;
    /// <summary>
    /// Set by the first SearchWalkPoint call of a leg so that the queued repeats return early.
    /// </summary>
    private bool hasWalkPointBeenSet;
    private float currentTimer;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        gameMan = GameObject.Find("GameManager").GetComponent<GameManager>();
        Invoke("SearchWalkPoint", 1f);
        gameMan.enemies.Add(this.gameObject);
        player = gameMan.player.transform;
        agent.speed = speed;

        // Scales once at spawn, e.g. timeBetweenAttacks 2 with enemyfirerateMultiplier 0.5 becomes
        // 1 second.
        sightRange *= SetDifficulty.currentDifficulty.enemyAggressiveness;
        timeBetweenAttacks *= SetDifficulty.currentDifficulty.enemyfirerateMultiplier;
    }

    private void FixedUpdate()
    {
        // Checks only for player-layer colliders in range; los decides visibility. Being inside
        // attackRange but outside sightRange matches no branch.
        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        // No player in sight
        if (!playerInSightRange && !playerInAttackRange) {
            // Patroling
            Patroling();
        }
        // Spot player
        else if (playerInSightRange && !playerInAttackRange) {
            // Chase player
            ChasePlayer();
        }
        // Close to player
        else if (playerInAttackRange && playerInSightRange && los.playerInSight) {
            // Attack player
            AttackPlayer();
        }
        else if (playerInSightRange && playerInAttackRange && !los.playerInSight) {
            // Chase player
            ChasePlayer();
        }

        // Counts down the patrol leg timer in fixed steps.
        if (currentTimer >= 0)
            currentTimer -= Time.deltaTime;
    }

    void LateUpdate()
    {
        if (lookYes)
        {
            lookAtThing.LookAt(player);
        }
    }

    private void Patroling()
    {
        if (!walkPointSet) {
            anim.SetBool("IsWalking", false);
            anim.SetBool("IsRunning", false);
            // Queued on every physics step until a point is found.
            Invoke("SearchWalkPoint", 1f);
        }
            
        if (canWalkMidAttack)
        {
            if (walkPointSet)
            {
                agent.speed = speed;
                agent.SetDestination(walkPoint);
            }
        }

        anim.SetBool("IsRunning", false);
        anim.SetBool("IsWalking", true);

        // Ends the leg on timeout or when the agent is within 3 units of its goal.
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

    private void SearchWalkPoint()
    {
        if (hasWalkPointBeenSet)
            return;

        float randomZ = Random.Range(-walkPointRange, walkPointRange);
        float randomX = Random.Range(-walkPointRange, walkPointRange);

        // A ray cast down from 100 units above a random offset finds the ground point. On a miss,
        // patrol tries again.
        if (Physics.Raycast(new Vector3(transform.position.x + randomX, transform.position.y + 100, transform.position.z + randomZ), -Vector3.up, out RaycastHit hit, 1000, whatIsGround))
        {
            walkPoint = hit.point;
            walkPointSet = true;
            anim.SetBool("IsWalking", true);
            anim.SetBool("IsRunning", false);
            agent.speed = speed;

            lookYes = false;

            hasWalkPointBeenSet = true;
        }

        // Integer range: each leg lasts 4 to 9 seconds.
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

        if (lookAt)
        {
            lookAtThing.LookAt(null);
        }
    }

    private void AttackPlayer()
    {
        // Freezes the agent and locks chase and patrol movement until CanWalkAgain.
        canWalkMidAttack = false;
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
                // The clamped Slerp factor turns the body fully in one step; only yaw is kept.
                float lookTurnSpeed = 360f;
                var rotation = Quaternion.LookRotation(player.position - transform.position);
                // Maintain y rotation of the enemy
                Quaternion targetRotation = Quaternion.Slerp(transform.rotation, rotation, lookTurnSpeed * Time.deltaTime);
                transform.rotation = targetRotation;
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                lookAtThing.LookAt(player);
            }
        }

        anim.SetBool("IsWalking", false);
        anim.SetBool("IsRunning", false);
        if (!alreadyAttacked) {
            // Picks "Attack1" or "Attack2", since the upper bound is excluded.
            anim.SetTrigger("Attack" + Random.Range(1, 3).ToString());
            alreadyAttacked = true;
        }
    }

    public void ThrowAtPlayer()
    {
        if (!isMelee)
        {
            agent.SetDestination(transform.position);

            alreadyAttacked = true;

            Vector3 p_pos = player.transform.position;
            Vector3 p_velocity = player.gameObject.GetComponent<Rigidbody>().velocity;
            // Leads the player by distance / forwardForce seconds: 30 units at forwardForce 60
            // gives 0.5 s of player velocity. The player must have a Rigidbody.
            float travelTime = Vector3.Distance(attackPoint.position, p_pos) / forwardForce;

            Vector3 lookPoint = p_pos + p_velocity * travelTime - attackPoint.position;
            var rotation = Quaternion.LookRotation(lookPoint);

            t_projectile = Instantiate(projectile, attackPoint.position, rotation);
            if (t_projectile.GetComponent<Rigidbody>())
            {
                Rigidbody rb = t_projectile.GetComponent<Rigidbody>();
                rb.AddForce(lookPoint.normalized * forwardForce, ForceMode.Impulse);
                rb.AddForce(attackPoint.up * upwardForce, ForceMode.Impulse);
            }

            // Does not schedule ResetAttack, so here the cooldown ends only through FinishAttack.
            Destroy(Instantiate(Attack2SFX, transform.position, transform.rotation), 6);

            Destroy(t_projectile, projectileLifetime);
        }

        else if (isMelee)
        {
            // Attaches the projectile to attackPoint.
            t_projectile = Instantiate(projectile, attackPoint.position, attackPoint.rotation, attackPoint);

            alreadyAttacked = true;
        }
    }

    public void SlashAtPlayer()
    {
        if (!isMelee)
        {
            agent.SetDestination(transform.position);

            alreadyAttacked = true;

            // Shares t_projectile with ThrowAtPlayer, so no() removes only whichever object was
            // spawned last.
            t_projectile = Instantiate(slash, slashPoint.position, slashPoint.rotation);
            if (t_projectile.GetComponent<Rigidbody>())
            {
                // A single impulse along slashPoint's forward axis with no lift, so the slash only
                // arcs if its Rigidbody uses gravity.
                t_projectile.GetComponent<Rigidbody>().AddForce(slashPoint.forward.normalized * slashForwardForce, ForceMode.Impulse);
            }

            Destroy(Instantiate(Attack1SFX, transform.position, transform.rotation), 6);
            Destroy(t_projectile, projectileLifetime);
        }
    }

    public void FinishAttack()
    {
        // Ends the alreadyAttacked lock after timeBetweenAttacks, letting AttackPlayer fire a new
        // trigger.
        Invoke("ResetAttack", timeBetweenAttacks);
    }

    public void CanWalkAgain()
    {
        canWalkMidAttack = true;
    }

    private void no()
    {
        Destroy(t_projectile);
    }

    private void ResetAttack()
    {
        alreadyAttacked = false;
    }

    void OnDrawGizmosSelected()
    {
        // Editor-only: red shows attackRange and yellow shows the difficulty-scaled sightRange
        // while the game runs.
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }
}
