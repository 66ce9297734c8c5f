/*
 * Passes damage from this hit zone to the linked EnemyHealth, doing nothing if none is set.
 */
using UnityEngine;

public class EnemyHitBox : MonoBehaviour
{
    public EnemyHealth enemy;

    public void TakeDamage(int damage)
    {
        if (enemy != null)
        {
            enemy.TakeDamage(damage);
        }
    }
}
