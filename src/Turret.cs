/*
 * A stationary turret that yaws toward the player while in range and plays its Animation whenever
 * it is not cooling down. Shoot does the firing and is not called here. alreadyAttacked gates both
 * the animation replay and Shoot, and ResetAttack clears it after fireRate seconds.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Turret : MonoBehaviour
{
    public Transform player;
    public Transform attackPoint;
    public Transform muzzlePoint;
    public GameObject projectile;
    public GameObject muzzle;
    public Transform Head;

    private GameManager gameMan;

    public float range = 10f;
    public float fireRate = 1f;

    public float forwardForce;
    public float upwardForce;

    private bool alreadyAttacked;
    private float timeBetweenAttacks;



    void Start()
    {
        // fireRate is used as seconds between shots, so a value of 2 fires at most one shot every
        // 2 seconds.
        timeBetweenAttacks = fireRate;
        gameMan = GameObject.Find("GameManager").GetComponent<GameManager>();
        player = gameMan.player.transform;
    }

    void Update()
    {
        if (player != null)
        {
            if (Vector3.Distance(transform.position, player.position) <= range)
            {
                Vector3 direction = player.position - transform.position;
                // Flattening the direction keeps the turret to yaw only.
                direction.y = 0;
                Quaternion rotation = Quaternion.LookRotation(direction);
                // Covers about 10 × deltaTime of the remaining angle per frame, roughly 17% at 60
                // fps, for an eased turn.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 10f);
                if (!alreadyAttacked)
                    GetComponent<Animation>().Play();
            }
            
        }
        
    }

    public void Shoot()
    {
        if (!alreadyAttacked)
        {
            alreadyAttacked = true;
            Vector3 playerPosition = player.position;
            // Requires a Rigidbody on the player, and another on the projectile below.
            Vector3 playerVelocity = player.GetComponent<Rigidbody>().velocity;
            // The same estimate as Enemy: a distance of 20 with forwardForce 40 gives 0.5 s of
            // lead. Here the lead is applied in full, with no accuracy factor.
            float flightDuration = (Vector3.Distance(attackPoint.position, playerPosition) / forwardForce);

            Vector3 firingVector = (playerPosition + playerVelocity * flightDuration) - attackPoint.position;

            Quaternion projectileRotation = Quaternion.LookRotation(firingVector);

            GameObject obj = Instantiate(projectile, attackPoint.position, projectileRotation);

            Rigidbody rb = obj.GetComponent<Rigidbody>();

            rb.AddForce(firingVector.normalized * forwardForce, ForceMode.Impulse);
            rb.AddForce(attackPoint.up * upwardForce, ForceMode.Impulse);

            if (muzzlePoint != null)
            {
                Destroy(Instantiate(muzzle, muzzlePoint.position, muzzlePoint.rotation), 1f);
            }

            Invoke(nameof(ResetAttack), timeBetweenAttacks);
            // Projectiles are removed after 5 seconds.
            Destroy(obj, 5);
        }
    }

    void ResetAttack()
    {
        alreadyAttacked = false;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
