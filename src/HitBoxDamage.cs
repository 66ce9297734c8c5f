/*
 * As a trigger, it damages a PlayerHealth on entry, using the owning Enemy's damage, or its own
 * dmg when nonEnemy is set. With lava set, triggers are ignored; collisions deal dmg instead, and
 * ring also launches the player and destroys this object unless no is set.
 */
using UnityEngine;

public class HitBoxDamage : MonoBehaviour
{
    public Enemy enemy;
    public bool lava;
    public bool nonEnemy;
    public int dmg;
    public bool ring;
    public bool no;

    public int upForce;
    public int backForce;
    
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(lava == false)
        {
            if (nonEnemy == false)
            {
                if(other.GetComponent<PlayerHealth>())
                {
                    // Needs enemy to be assigned, as Enemy.ThrowAtPlayer does for its melee
                    // hitboxes.
                    other.GetComponent<PlayerHealth>().TakeDamage(enemy.damage);
                }
            }
            else if (nonEnemy == true)
            {
                if (other.GetComponent<PlayerHealth>())
                {
                    other.GetComponent<PlayerHealth>().TakeDamage(dmg);
                }
            }
            
            
        }

    }
    
    private void OnCollisionEnter(Collision collision)
    {
        if (lava == true)
        {
            if (collision.gameObject.GetComponent<PlayerHealth>())
            {
                collision.gameObject.GetComponent<PlayerHealth>().TakeDamage(dmg);

                if (ring == true)
                {
                    // Requires PlayerMovement on the same object as PlayerHealth.
                    collision.gameObject.GetComponent<PlayerMovement>().JumpImpulse(upForce);
                    
                    if(no == false)
                        Destroy(this.gameObject);
                }
            }
            
        }
    }
}
