using UnityEngine;

public class DamageTrigger : MonoBehaviour
{
    public float size;
    public int damage;
    private Weapon weapon;
    void Awake()
    {
        weapon = FindObjectOfType<Weapon>();
    }
    void OnDrawGizmosSelected(){
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, size);
    }
    void OnEnable(){
        // So we check if there is an enemy in the given radius
        Collider[] colliders = Physics.OverlapSphere(transform.position, size);

        // Then we check if the enemy has a health, if so we proceeed to deal damage.
        foreach (Collider collider in colliders)
        {
            // Get the GameObject associated with the collider
            GameObject hitObject = collider.gameObject;

            // Check if the hit object is an enemy.
            if (hitObject.GetComponent<EnemyHealth>() != null)
            {
                hitObject.GetComponent<EnemyHealth>().TakeDamage(damage);
                GameObject clone = Instantiate(
                    hitObject.GetComponent<EnemyHealth>().damageNumberPrefab
                );
                clone.transform.SetParent(FindObjectOfType<UIManager>().bossIconParent);
                DamageNumber dmgNum = clone.GetComponent<DamageNumber>();
                dmgNum.SetDamage(damage);
                dmgNum.targetObject = hitObject.transform.position;
                weapon.ShowHitmarker();
            }
            else if (hitObject.GetComponent<PlayerHealth>() != null){
                hitObject.GetComponent<PlayerHealth>().TakeDamage(damage);
            }
        }
    }
}
