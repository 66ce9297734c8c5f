/*
 * Every checkInterval seconds, turns to face the player and casts rayCount rays fanned over 35
 * degrees of yaw, all on one side of the facing direction. playerInSight is set if any ray's
 * nearest hit within rayDistance is tagged Player.
 */
using UnityEngine;

public class LineOfSight : MonoBehaviour
{
    public Transform player;

    public float checkInterval = 0.1f; // Interval for checking line of sight
    public int rayCount = 15; // Number of rays to cast
    public float rayDistance = 10f; // Length of each ray
    public bool playerInSight;

    private void Start()
    {
        // checkInterval is read only here, so changing it later does not change the repeat rate.
        InvokeRepeating("CheckLineOfSight", 0, checkInterval);
        player = GameObject.Find("GameManager").GetComponent<GameManager>().player.transform;
    }

    void CheckLineOfSight()
    {
        transform.LookAt(player);
        playerInSight = false;

        // With rayCount 15 the step is about 2.33 degrees, so the rays run from 0 to about 32.7
        // degrees.
        float angleStep = 35f / rayCount;

        for (int i = 0; i < rayCount; i++)
        {
            Vector3 rayDirection = Quaternion.Euler(0, angleStep * i, 0) * transform.forward;
            RaycastHit hit;

            // Raycast reports only the nearest collider, so anything between this object and the
            // player blocks that ray.
            if (Physics.Raycast(new Ray(transform.position, rayDirection), out hit, rayDistance))
            {
                if (hit.collider.CompareTag("Player"))
                {
                    playerInSight = true;
                    break;
                }
            }
        }
    }
}
