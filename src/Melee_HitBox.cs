/*
 * Deals damage once, when enabled, to every collider within size whose own object has EnemyHealth.
 * For each hit it spawns that enemy's damage-number prefab under the UIManager's bossIconParent,
 * pins it to the enemy's position and shows the Weapon hitmarker.
 */
using UnityEngine;


public class Melee_HitBox : MonoBehaviour
{
    public float size;
    public int damage;

    private Weapon weapon;

    // Awake runs before OnEnable, which deals the damage and needs the weapon
    void Awake()
    {
        weapon = FindObjectOfType<Weapon>();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, size);
    }
    
    private void OnEnable()
    {
        // Hits are counted per collider, so an enemy with two qualifying colliders inside the
        // sphere takes damage twice.
        Collider[] enemies = Physics.OverlapSphere(transform.position, size);
        
        foreach (var enemy in enemies)
        {
            GameObject enem = enemy.gameObject;
            if (enem.GetComponent<EnemyHealth>())
            {
                enem.GetComponent<EnemyHealth>().TakeDamage(damage);
                var t_damageNumber = Instantiate(enem.GetComponent<EnemyHealth>().damageNumberPrefab);
                t_damageNumber.transform.SetParent(FindObjectOfType<UIManager>().bossIconParent);
                DamageNumber t_script = t_damageNumber.GetComponent<DamageNumber>();
                t_script.SetDamage(damage);
                t_script.targetObject = enem.transform.position;
                weapon.ShowHitmarker();
            }
            
        }

    }

}
