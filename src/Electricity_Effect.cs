/*
 * Put under an enemy's "Effects" child by Weapon: shocks every enemy within size of it once, that
 * enemy included, and goes after lifetime.
 */
using UnityEngine;

public class Electricity_Effect : MonoBehaviour
{
    public void SetStats(int damage, float lifetime, float size)
    {
        // Counted per collider, like Melee_HitBox.
        foreach (Collider col in Physics.OverlapSphere(transform.position, size))
        {
            if (col.GetComponent<EnemyHealth>())
                col.GetComponent<EnemyHealth>().TakeDamage(damage);
        }

        Destroy(gameObject, lifetime);
    }
}
