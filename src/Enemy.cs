/*
 * Runs a NavMesh enemy through patrol, chase and attack, choosing among them each physics step
 * from two sphere checks against the player layer. Awake registers it with the GameManager, caches
 * the player and scales sight range and attack interval by difficulty. AttackPlayer only fires the
 * animator's Attack trigger; the clip then calls ThrowAtPlayer, which spawns a projectile or a
 * parented melee hitbox and schedules ResetAttack. After an attack the agent stays put until
 * CanWalkAgain is called. The ragdoll helpers swap the animator, capsule and agent for limb
 * physics.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Collections;

public class Enemy : MonoBehaviour
{
    #region Inspector Variables
    [Header("General Settings")]
    public bool last;
    public bool isMelee;
    public bool rangedToEch;
    public bool attackpointRot;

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
    // More shoty shoot
    public bool predictionShots;
    public float accuracy;
    public Transform attackPoint;
    public Transform muzzlePoint;
    public GameObject muzzle;
    public float forwardForce;
    public float upwardForce;
    public Animator anim;
    
    [Header("Layer Settings")]
    public LayerMask whatIsGround;
    public LayerMask whatIsPlayer;

    [Header("Points and Damage")]
    public int damage;

    [Header("Patroling Settings")]
    public Vector3 walkPoint;
    public bool walkPointSet;
    public float walkPointRange;

    [Header("Attacking Settings")]
    public float timeBetweenAttacks;
    /// <summary>
    /// Set when the Attack trigger fires and cleared only by ResetAttack, which only ThrowAtPlayer
    /// schedules, so there is one attack animation per cycle.
    /// </summary>
    bool alreadyAttacked;
    /// <summary>
    /// Holds the most recently spawned projectile or melee hitbox and is overwritten on every
    /// throw.
    /// </summary>
    GameObject t_projectile;
    public GameObject projectile;

    [Header("State Settings")]
    public float sightRange;
    public float attackRange;
    public bool playerInSightRange;
    public bool playerInAttackRange;

    [Header("Death Settings")]
    public Transform lookAtThing; // This is a dummy transform placed infront of the player head
    [Header("Additional Attack Points")] 
    public Transform attackPoint2;
    public Transform attackPoint3;
    /// <summary>
    /// When true, LateUpdate aims lookAtThing at the player after the animator has posed the rig.
    /// </summary>
    private bool lookYes = false;

    [Header("Ragdoll Settings")] 
    public GameObject ragdollParent;
    public float projectileLifetime;

    #endregion
    
    /// <summary>
    /// Cleared by AttackPlayer and set again only by CanWalkAgain; while it is false, Patroling and
    /// ChasePlayer leave the agent's destination alone.
    /// </summary>
    private bool canWalkMidAttack = true;

    /// <summary>
    /// Makes SearchWalkPoint return early, so the many queued Invokes from Patroling cannot replace
    /// a point until it is cleared on arrival or timeout.
    /// </summary>
    private bool hasWalkPointBeenSet;

    /// <summary>
    /// Seconds left before a patrol point is abandoned; SearchWalkPoint uses the integer
    /// Random.Range, giving 4 to 9.
    /// </summary>
    private float currentTimer;
    
    // Private Collider array for ragdolls
    private Collider[] ragdollCol;
    
    // Private Rigidbody array for ragdolls
    private Rigidbody[] ragdollRig;


    #region Awake, Update, FixedUpdate
    
    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        // Instantiate the gameMan here from the find
        gameMan = GameObject.Find("GameManager").GetComponent<GameManager>();

        // The first walk-point search runs one second after spawning.
        Invoke(nameof(SearchWalkPoint), 1f);

        gameMan.enemies.Add(this.gameObject);

        player = gameMan.player.transform;

        agent.speed = speed;

        // The scaling is applied once, to the inspector values: a sightRange of 20 with
        // aggressiveness 1.5 becomes 30.
        sightRange *= SetDifficulty.currentDifficulty.enemyAggressiveness;
        timeBetweenAttacks *= SetDifficulty.currentDifficulty.enemyfirerateMultiplier;
    }

    private void FixedUpdate()
    {
        // Only overlap with the player layer is tested, with no line of sight, so the ranges reach
        // through walls.
        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        // If attackRange exceeds sightRange, a player inside attack range but outside sight range
        // matches none of the three branches, and the enemy does nothing.
        if (!playerInSightRange && !playerInAttackRange)
        {
            Patroling();
        }

        
        if (playerInSightRange && !playerInAttackRange)
        {
            ChasePlayer();
        }

        
        if (playerInAttackRange && playerInSightRange)
        {
            AttackPlayer();
        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step. The countdown stops once it drops
        // below zero, leaving a small negative value.
        if (currentTimer >= 0)
        {
            currentTimer -= Time.deltaTime;
        }

    }
    private void LateUpdate()
    {
        if (lookYes)
        {
            lookAtThing.LookAt(player);
        }
        
    }
    #endregion

    #region AI Movement

    /// <summary>
    /// Walks toward the current walk point at walking speed. The point is dropped when the timer
    /// runs out or the agent is within 3 units, which lets SearchWalkPoint pick a new one.
    /// </summary>
    private void Patroling()
    {
        if (!walkPointSet)
        {
            anim.SetBool("IsWalking", false);
            anim.SetBool("IsRunning", false);
            // This queues one more Invoke on every physics step while no point is set; the
            // hasWalkPointBeenSet guard turns the extra calls into no-ops.
            Invoke(nameof(SearchWalkPoint), 1f);
        }

        if (canWalkMidAttack && walkPointSet)
        {
            agent.speed = speed;
            agent.SetDestination(walkPoint);
        }

        // These run every step and override the false values set above, so the walk animation
        // plays even while waiting for a point.
        anim.SetBool("IsRunning", false);
        anim.SetBool("IsWalking", true);

        if (currentTimer <= 0)
        {
            walkPointSet = false;
            hasWalkPointBeenSet = false;
        }

        if (agent.remainingDistance < 3f)
        {
            walkPointSet = false;
            hasWalkPointBeenSet = false;
        }

    }

    /// <summary>
    /// Picks a random x/z offset within ±walkPointRange and casts down from 100 units above it to
    /// find ground. At the origin with range 10, the ray starts somewhere in x,z [-10,10] at y =
    /// 100 and can reach 1000 units.
    /// </summary>
    private void SearchWalkPoint()
    {
        if (hasWalkPointBeenSet)
            return;
        float t_randomZ = Random.Range(-walkPointRange, walkPointRange);
        float t_randomX = Random.Range(-walkPointRange, walkPointRange);
        
        // Casts a ray downwards from above the walkpoint
        if (Physics.Raycast(
                new Vector3(transform.position.x + t_randomX, transform.position.y + 100, transform.position.z + t_randomZ),
                -Vector3.up, out RaycastHit t_hit, 1000f, whatIsGround))
        {
            walkPoint = t_hit.point;
            walkPointSet = true;

            anim.SetBool("IsWalking", true);
            anim.SetBool("IsRunning", false);

            agent.speed = speed;

            lookYes = false;
            hasWalkPointBeenSet = true;
        }
        // The timer is reset even when the ray misses; walkPointSet then stays false, so Patroling
        // keeps requesting searches.
        currentTimer = Random.Range(4, 10);
    }

    /// <summary>
    /// Runs toward the player's current position at sprintSpeed, provided movement has not been
    /// locked by an attack.
    /// </summary>
    private void ChasePlayer()
    {
        if(canWalkMidAttack)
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

    /// <summary>
    /// Stops the agent by targeting its own position at zero speed, and locks movement until
    /// CanWalkAgain. Facing is done here or deferred to LateUpdate.
    /// </summary>
    private void AttackPlayer()
    {
        // Enemy stops walking
        canWalkMidAttack = false;
        agent.SetDestination(transform.position);
        agent.speed = 0f;

        if (lookAt)
        {
            
            // With lateLookAt, aiming is left to LateUpdate so it overrides the animated pose.
            if (lateLookAt)
            {
                lookYes = true;
            }
            else
            {
                // 360 × deltaTime is at least 1 for any step of 1/360 s or longer (0.02 × 360 =
                // 7.2), and Slerp clamps t, so the body snaps to face the player.
                float speed = 360f;
                var direction = player.position - transform.position;
                var rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), speed * Time.deltaTime);
                transform.rotation = rotation;
                // Zeroing pitch and roll keeps the body upright when the player is above or below.
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0); 

                lookAtThing.LookAt(player);
            }
          
        }

        anim.SetBool("IsWalking", false);
        anim.SetBool("IsRunning", false);

        if (!alreadyAttacked)
        {
            anim.SetTrigger("Attack");
            alreadyAttacked = true;
        }
    }

    // Called in Attacking Animation Clip
    public void ThrowAtPlayer()
    {
        // The ranged branch stops the agent and fires one rigidbody projectile with an impulse,
        // using either predicted lead or random spray.
        if (!isMelee)
        {
            // Stop Moving
            agent.SetDestination(transform.position);
            alreadyAttacked = true;
            if (predictionShots)
            {
                // Attack with prediciton shooting
                Vector3 t_playerPosition = player.transform.position;
                // Requires a Rigidbody on the player.
                Vector3 t_playerVelocity = player.GetComponent<Rigidbody>().velocity;
                // Flight time is estimated as distance / forwardForce, treating the impulse as
                // speed. A distance of 20 and a force of 40 give 0.5 s, so a velocity of (4,0,0)
                // with accuracy 1 leads the shot by 2 units; accuracy 0 aims at the current
                // position.
                float t_flightDuration = (Vector3.Distance(attackPoint.position, t_playerPosition) / forwardForce);
                Vector3 t_firingVector = (t_playerPosition + t_playerVelocity * t_flightDuration * accuracy) - attackPoint.position;

                Quaternion t_projectileRotation = Quaternion.LookRotation(t_firingVector);

                t_projectile = Instantiate(projectile, attackPoint.position, t_projectileRotation);
                if (t_projectile.GetComponent<Rigidbody>())
                {
                    Rigidbody t_rb = t_projectile.GetComponent<Rigidbody>();
                    t_rb.AddForce(t_firingVector.normalized * forwardForce, ForceMode.Impulse);
                    // The upward impulse is not part of the lead calculation, so shots arc above
                    // the aim line.
                    t_rb.AddForce(attackPoint.up * upwardForce, ForceMode.Impulse);
                }
                    
                if (muzzlePoint != null)
                {
                    Destroy(Instantiate(muzzle, muzzlePoint.position, muzzlePoint.rotation), 1f);
                }

                Invoke(nameof(ResetAttack), timeBetweenAttacks);
                Destroy(t_projectile, projectileLifetime);
                
            }
            else if (!predictionShots)
            {
                // Attack without prediction shooting (aka dumb ai). Mainly for mages

                Vector3 t_bulletSpray = Random.insideUnitSphere * (1 - (this.accuracy));
                // The spray scales with 1 - accuracy: accuracy 1 fires straight along
                // attackPoint.forward, while 0.8 adds an offset of up to 0.2 before normalising.
                // The spawn rotation ignores the spray.
                Vector3 t_forward = attackPoint.forward + t_bulletSpray;
                
                t_projectile = Instantiate(projectile, attackPoint.position, attackPoint.rotation);
                if (t_projectile.GetComponent<Rigidbody>())
                {
                    Rigidbody rb = t_projectile.GetComponent<Rigidbody>();
                    rb.AddForce(t_forward.normalized * forwardForce, ForceMode.Impulse);
                    rb.AddForce(attackPoint.up * upwardForce, ForceMode.Impulse);
                }
                    
                if (muzzlePoint != null)
                {
                    Destroy(Instantiate(muzzle, muzzlePoint.position, muzzlePoint.rotation), 1f);
                }

                Invoke(nameof(ResetAttack), timeBetweenAttacks);
                Destroy(t_projectile, projectileLifetime);
            }
        }

        // The melee hitbox is parented to attackPoint so it follows the animation. It is not timed
        // out here; no() destroys the latest one.
        if (isMelee)
        {
            t_projectile = Instantiate(projectile, attackPoint.position, attackPoint.rotation, attackPoint.transform);
            // HitBoxDamage reads damage from this reference when its nonEnemy flag is false.
            t_projectile.GetComponent<HitBoxDamage>().enemy = this.gameObject.GetComponent<Enemy>();
            alreadyAttacked = true;
            Invoke(nameof(ResetAttack), timeBetweenAttacks);
            
        }
        
        }

    /// <summary>
    /// Lerps attackPoint's local rotation linearly over duration, so it is halfway at duration / 2,
    /// then assigns the exact target after the loop.
    /// </summary>
    private IEnumerator SmoothRotate(Quaternion startRotation, Quaternion targetRotation, float blendFactor, float duration)
    {
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            attackPoint.localRotation = Quaternion.Lerp(startRotation, targetRotation, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null; // Wait for the next frame
        }
        
        // Ensure the object reaches the exact target rotation
        attackPoint.localRotation = targetRotation;
    }
    /// <summary>
    /// The only place that re-enables movement after AttackPlayer locks it.
    /// </summary>
    public void CanWalkAgain()
    {
        canWalkMidAttack = true;
    }

    void no()
    {
        Destroy(t_projectile);
    }

    void ResetAttack()
    {
        alreadyAttacked = false;
    }

    #endregion

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }

    /// <summary>
    /// Must run before RagdollOn or RagdollOff, which iterate these arrays; the results include
    /// ragdollParent's own components.
    /// </summary>
    private void GetRagdollBits()
    {
        ragdollCol = ragdollParent.GetComponentsInChildren<Collider>();
        ragdollRig = ragdollParent.GetComponentsInChildren<Rigidbody>();
    }
    

    /// <summary>
    /// Disables the animator, main capsule and agent, enables the limb colliders, makes the limb
    /// bodies dynamic, and then disables this script so its state updates stop.
    /// </summary>
    private void RagdollOn()
    {
        anim.enabled = false;
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
        agent.enabled = false;

        foreach (Collider col in ragdollCol)
        {
            col.enabled = true;
        }
        
        foreach (Rigidbody rig in ragdollRig)
        {
            rig.isKinematic = false;
        }

        GetComponent<Enemy>().enabled = false;
    }
    
    /// <summary>
    /// Reverses RagdollOn, restoring the capsule and agent before the animator and script resume.
    /// </summary>
    private void RagdollOff()
    {
        foreach (Collider col in ragdollCol)
        {
            col.enabled = false;
        }
        
        foreach (Rigidbody rig in ragdollRig)
        {
            rig.isKinematic = true;
        }
        
        gameObject.GetComponent<CapsuleCollider>().enabled = true;
        agent.enabled = true;
        anim.enabled = true;

        GetComponent<Enemy>().enabled = true;
    }
}
