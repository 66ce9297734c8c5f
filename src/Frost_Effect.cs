/*
 * Put under an enemy's "Effects" child by Weapon: takes slowdownRate (0.5 = half) off the speed of
 * that enemy's NavMeshAgent and gives it back when it goes after lifetime.
 */
using UnityEngine;
using UnityEngine.AI;

public class Frost_Effect : MonoBehaviour
{
    NavMeshAgent agent;
    float slowedBy;

    public void SetStats(float slowdownRate, float lifetime)
    {
        // effect -> Effects -> enemy
        agent = transform.parent.parent.GetComponent<NavMeshAgent>();
        slowedBy = agent.speed * slowdownRate;
        agent.speed -= slowedBy;

        Invoke(nameof(Thaw), lifetime);
    }

    void Thaw()
    {
        agent.speed += slowedBy;
        Destroy(gameObject);
    }
}
