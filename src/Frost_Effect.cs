/*
 * Put under an enemy's "Effects" child by Weapon: takes slowdownRate (0.5 = half) off the speed of
 * that enemy's NavMeshAgent, and off the speed and sprintSpeed that its Enemy or boss script sets
 * the agent to whenever it walks or chases, and gives back what it took when it goes after lifetime.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;

public class Frost_Effect : MonoBehaviour
{
    NavMeshAgent agent;
    float slowedBy;
    List<(MonoBehaviour script, FieldInfo field, float taken)> slowedSpeeds = new List<(MonoBehaviour, FieldInfo, float)>();

    public void SetStats(float slowdownRate, float lifetime)
    {
        // effect -> Effects -> enemy
        agent = transform.parent.parent.GetComponent<NavMeshAgent>();
        slowedBy = agent.speed * slowdownRate;
        agent.speed -= slowedBy;

        foreach (MonoBehaviour script in agent.GetComponents<MonoBehaviour>())
            foreach (string name in new[] { "speed", "sprintSpeed" })
                if (script.GetType().GetField(name) is FieldInfo field)
                {
                    float taken = (float)field.GetValue(script) * slowdownRate;
                    field.SetValue(script, (float)field.GetValue(script) - taken);
                    slowedSpeeds.Add((script, field, taken));
                }

        Invoke(nameof(Thaw), lifetime);
    }

    void Thaw()
    {
        agent.speed += slowedBy;
        foreach (var (script, field, taken) in slowedSpeeds)
            field.SetValue(script, (float)field.GetValue(script) + taken);
        Destroy(gameObject);
    }
}
