/*
 * On its first collision with anything outside layer 7, a normal bullet spawns its impact effect
 * and damages any PlayerHealth it hit. A chili bullet instead spawns the effect after delay
 * without dealing damage.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public GameObject normalHit;
    public int damage;

    public float delay;
    public bool chili;

    public float normalHitLifetime;
    
    
    void Start()
    {
        // Caps every bullet's life at 10 seconds, whether or not it hits anything.
        Destroy(this.gameObject, 10f);
        
        if (chili == true)
        {
            Invoke(nameof(BigEffect), delay);
            Destroy(this.gameObject, delay);
        }
    }

    /// <summary>
    /// Stored so BigEffect can face the impact effect along the surface normal; a chili timer
    /// started in Start reads whatever contact holds at that moment.
    /// </summary>
    private ContactPoint contact;
    private bool hasHit;
    
    private void OnCollisionEnter(Collision collision)
    {
        
        if (collision.gameObject.layer != 7 && !hasHit)
        {
            hasHit = true;
            contact = collision.GetContact(0);
        
            if (chili == false)
            {
                BigEffect();
            
                if (collision.gameObject.GetComponent<PlayerHealth>())
                {
                    collision.gameObject.GetComponent<PlayerHealth>().TakeDamage(damage);
                    Debug.Log("hit Player");
                }
            }

            if (chili == true)
            {
                Invoke(nameof(BigEffect), delay);
                Destroy(this.gameObject, delay);
            }
        
            // The bullet is removed delay seconds after any qualifying collision.
            Destroy(this.gameObject, delay);

        }
        
    }

    public void BigEffect()
    {
        GameObject instantiatedNormalHit = Instantiate(normalHit, transform.position, transform.rotation);
        instantiatedNormalHit.transform.forward = contact.normal;

        Destroy(instantiatedNormalHit, normalHitLifetime);
        
    }
    
    void Update()
    {
        
    }
}
