/*
 * Drives one enemy through patrol, chase and attack on each physics step, choosing the state from
 * two overlap spheres and a LineOfSight flag. Patrol picks random ground points for the
 * NavMeshAgent, the chase sprints at the player, and attacking holds the agent still and fires a
 * random animator trigger. The rest of each attack runs through public methods that are called in
 * sequence: StartAttack1 and StopAttack1 bracket a laser that LateUpdate fires every frame,
 * ThrowAtPlayer launches a leading projectile, and FinishAttack and CanWalkAgain release the
 * attack and movement locks. GetRagdollBits must run before RagdollOn or RagdollOff.
 */
using UnityEngine;
using UnityEngine.AI;

public class MegaWatt : MonoBehaviour
{
    [Header("General Settings")]
    public bool last;
    public bool isMelee;
    public bool rangedToEch;
    public bool attackpointRot;
    public LineOfSight los;
    public GameObject laser;

    [Header("Sound Effects")]
    public GameObject Attack1SFX;
    /// <summary>
    /// Movement lock: AttackPlayer clears it and only CanWalkAgain sets it again, so until then
    /// ChasePlayer and Patroling issue no destinations.
    /// </summary>
    private bool canWalkMidAttack = true;

    [Header("Attack1")]
    public Transform head;
    public LayerMask canBeShot;
    /// <summary>
    /// Minimum seconds between laser hits, e.g. 0.5 allows at most two hits per second no matter
    /// how many frames the beam is on.
    /// </summary>
    public float timeBetweenDamage;
    public int laserDamage;
    bool Attack1 = false;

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
    public Transform muzzlePoint;
    public GameObject muzzle;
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
    /// <summary>
    /// Set when an attack trigger fires and cleared only by ResetAttack, so no new attack animation
    /// starts until timeBetweenAttacks has passed.
    /// </summary>
    bool alreadyAttacked;
    public GameObject projectile;
    GameObject t_projectile;

    [Header("State Settings")]
    public float sightRange, attackRange;
    public bool playerInSightRange, playerInAttackRange;

    [Header("Death Settings")]
    public Transform lookAtThing;

    [Header("Additional Attack Points")]
    public Transform attackPoint2;
    public Transform attackPoint3;

    private bool lookYes = false;

    [Header("Ragdoll Settings")]
    public GameObject ragdollParent;
    private float currentLaserTime;
    /// <summary>
    /// Lets only the first of the many queued SearchWalkPoint calls pick a point for each patrol
    /// leg.
    /// </summary>
    private bool hasWalkPointBeenSet;
    private float currentTimer;
    public float projectileLifetime;

    private Collider[] ragdollCol;
    private Rigidbody[] ragdollRig;

    /// <summary>
    /// Needs a scene object named "GameManager" that has a player. The difficulty scaling applies
    /// once, e.g. sightRange 20 with enemyAggressiveness 1.5 becomes 30.
    /// </summary>
    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        gameMan = GameObject.Find("GameManager").GetComponent<GameManager>();
        Invoke("SearchWalkPoint", 1f);
        gameMan.enemies.Add(this.gameObject);
        player = gameMan.player.transform;
        agent.speed = speed;

        sightRange *= SetDifficulty.currentDifficulty.enemyAggressiveness;
        timeBetweenAttacks *= SetDifficulty.currentDifficulty.enemyfirerateMultiplier;
    }

    private void FixedUpdate()
    {
        // Both flags only test for colliders on whatIsPlayer inside the radius, and los supplies
        // visibility. If the player is inside attackRange but outside sightRange, no branch runs
        // and the agent keeps its last orders.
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

        if (currentTimer >= 0)
            currentTimer -= Time.deltaTime;
    }

    void LateUpdate()
    {
        if (lookYes)
        {
            lookAtThing.LookAt(player);
        }

        // This cooldown counts down even while the beam is off, so a new Attack1 can hit at once.
        if (currentLaserTime >= 0)
        {
            currentLaserTime -= Time.deltaTime;
        }

        if(Attack1)
        {
            head.LookAt(player);
            agent.speed = 0;

            // While Attack1 is set, the head aims at the player and the agent stays still. A line
            // object is spawned on every frame that the ray hits and is destroyed 0.05 s later,
            // which keeps the beam redrawn.
            if (Physics.Raycast(head.position, head.forward, out RaycastHit hit, 1000, canBeShot))
            {
                GameObject el = Instantiate(laser, new Vector3(0, 0, 0), Quaternion.identity);
                el.GetComponent<LineRenderer>().SetPosition(0, head.position);
                el.GetComponent<LineRenderer>().SetPosition(1, hit.point);

                // Damage lands only after the cooldown has run out, and the cooldown then restarts
                // at timeBetweenDamage.
                if (currentLaserTime <= 0)
                {
                    if (hit.collider.gameObject.GetComponent<PlayerHealth>())
                    {
                        hit.collider.gameObject.GetComponent<PlayerHealth>().TakeDamage(laserDamage);
                    }
                    currentLaserTime = timeBetweenDamage;
                }

                Destroy(el, 0.05f);
            }

            Debug.DrawRay(head.position, head.forward * 1000, Color.red);
        }
        else
        {
            head.LookAt(null);
            head.localRotation = Quaternion.identity;
        }
    }

    private void Patroling()
    {
        // This queues a call on every physics step while no point is set; hasWalkPointBeenSet
        // makes the extra calls return early.
        if (!walkPointSet) {
            anim.SetBool("IsWalking", false);
            anim.SetBool("IsRunning", false);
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

        // A leg ends when the SearchWalkPoint timer runs out or the agent comes within 3 units of
        // its goal. Clearing both flags lets the next search pick a new point.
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

        // The ray starts 100 units above a random offset (within ±walkPointRange on each axis) and
        // casts down 1000. On a miss, walkPointSet stays false and patrol retries.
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

        // Uses the integer overload, so a leg lasts 4 to 9 seconds. The timer is reset even when
        // the raycast missed.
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

        if(lookAt)
        {
            lookAtThing.LookAt(null);
        }
    }

    private void AttackPlayer()
    {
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
                // Slerp clamps its factor at 1, and 360 × 0.02 s = 7.2, so the body faces the
                // player in one step. The euler reset then removes pitch and roll.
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
            // The integer Random.Range excludes its upper bound, so this fires "Attack1" or
            // "Attack2" with equal odds.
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

            // Treats distance / forwardForce as the flight time: at 20 units and forwardForce 40
            // that is 0.5 s, so a player moving sideways at 4 units/s is led by 2 units. The
            // player must have a Rigidbody.
            Vector3 p_pos = player.transform.position;
            Vector3 p_velocity = player.gameObject.GetComponent<Rigidbody>().velocity;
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

            if(muzzlePoint != null)
            {
                Destroy(Instantiate(muzzle, muzzlePoint.position, muzzlePoint.rotation), 1f);
            }

            // Schedules its own cooldown end, separate from FinishAttack.
            Invoke("ResetAttack", timeBetweenAttacks);
            Destroy(t_projectile, projectileLifetime);
        }

        else if(isMelee)
        {
            // Parents the new projectile to attackPoint so that it moves with the swing.
            t_projectile = Instantiate(projectile, attackPoint.position, attackPoint.rotation, attackPoint);

            alreadyAttacked = true;
            Invoke("ResetAttack", timeBetweenAttacks);
        }
    }

    public void CoolSFX()
    {
        Destroy(Instantiate(Attack1SFX, transform.position, transform.rotation), 6);
    }

    public void FinishAttack()
    {
        Invoke("ResetAttack", timeBetweenAttacks);
    }

    public void StartAttack1()
    {
        // Holds the agent still and turns the beam on; StopAttack1 turns it off and restores
        // sprintSpeed.
        agent.speed = 0;
        Attack1 = true;
    }

    public void StopAttack1()
    {
        agent.speed = sprintSpeed;
        Attack1 = false;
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
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }

    void GetRagdollBits()
    {
        // RagdollOn and RagdollOff loop over these cached arrays, so this must run first.
        ragdollCol = ragdollParent.GetComponentsInChildren<Collider>();
        ragdollRig = ragdollParent.GetComponentsInChildren<Rigidbody>();
    }

    void RagdollOn()
    {
        // Hands the body to physics: the animator, main capsule, agent and the Enemy component
        // switch off, limb colliders switch on and limb rigidbodies become non-kinematic.
        anim.enabled = false;
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
        agent.enabled = false;

        foreach (Collider col in ragdollCol)
            col.enabled = true;

        foreach (Rigidbody rig in ragdollRig)
            rig.isKinematic = false;

        GetComponent<Enemy>().enabled = false;
    }

    void RagdollOff()
    {
        // Makes the limbs kinematic again before the capsule, agent and animator come back.
        foreach (Collider col in ragdollCol)
            col.enabled = false;

        foreach (Rigidbody rig in ragdollRig)
            rig.isKinematic = true;

        gameObject.GetComponent<CapsuleCollider>().enabled = true;
        agent.enabled = true;
        anim.enabled = true;

        GetComponent<Enemy>().enabled = true;
    }
}
