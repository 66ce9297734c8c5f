/*
 * Put under an enemy's "Effects" child by Weapon: burns that enemy for damage once a second and
 * goes after lifetime.
 */
using System.Collections;
using UnityEngine;

public class Fire_Effect : MonoBehaviour
{
    public void SetStats(int damage, float lifetime)
    {
        StartCoroutine(Burn(damage));
        Destroy(gameObject, lifetime);
    }

    IEnumerator Burn(int damage)
    {
        // effect -> Effects -> enemy
        EnemyHealth enemy = transform.parent.parent.GetComponent<EnemyHealth>();

        while (true)
        {
            yield return new WaitForSeconds(1f);
            enemy.TakeDamage(damage);
        }
    }
}
