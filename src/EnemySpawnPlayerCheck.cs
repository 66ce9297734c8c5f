using UnityEngine;

// Spawners skip this spawn point while the player is within sightRange of it.
public class EnemySpawnPlayerCheck : MonoBehaviour
{
    public float sightRange;
    public LayerMask whatIsPlayer;
}
