/*
 * Keeps an enemy's health and adds each hit to the death screen's damage totals. The first time
 * health reaches zero, it counts a kill, drops the enemy from GameManager's list, spawns point
 * tokens and a bean buck effect, and destroys itself.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [Header("Health")]
    public int health;
    public int maxHealth;

    [Header("Rewards")]
    public int pointsToGive;
    public GameObject pointEffect;
    public int beanBucksToGive;
    public GameObject beanBuckEffect;

    [Header("UI")]
    public GameObject damageNumberPrefab;

    private bool dead;

    void Start()
    {
        // WaveManager scales health right after spawning, so the starting health is taken here.
        maxHealth = health;
    }

    public void TakeDamage(int damage)
    {
        GameManager gameMan = FindObjectOfType<GameManager>();
        DeathScreen deathScreen = gameMan.deathScreen;
        health -= damage;
        deathScreen.DamageDone += damage;
        if (damage > deathScreen.MostDamageDone)
            deathScreen.MostDamageDone = damage;

        // The dead flag stops hits that land before Destroy takes effect from counting a second
        // kill.
        if (health <= 0 && !dead)
        {
            dead = true;
            deathScreen.Kills++;
            gameMan.enemies.Remove(gameObject);

            // The points drop as tokens of the sizes PointEffect shows, largest first.
            int pointsLeft = pointsToGive;
            // For example, 1234 points split greedily into tokens of 1000, 100, 100, 10, 10, 10,
            // 1, 1, 1 and 1.
            foreach (int size in new int[] { 1000, 500, 100, 50, 10, 5, 1 })
            {
                for (; pointsLeft >= size; pointsLeft -= size)
                    Instantiate(pointEffect, transform.position, Quaternion.identity).GetComponent<PointEffect>().point = size;
            }

            if (beanBucksToGive > 0)
                Instantiate(beanBuckEffect, transform.position, Quaternion.identity).GetComponent<BeanBuckEffect>().point = beanBucksToGive;

            Destroy(gameObject);
        }
    }
}
