/*
 * A score token is flung in a random direction and shows the child model matching its point value.
 * After a randomised delay it flies toward the player. A quarter second later it credits the
 * points to PlayerStatsManager and the death screen tally, and then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PointEffect : MonoBehaviour
{
    public float UpwardForce;
    public float ForwardForce;
    public float delay;
    public float speed;
    public int point;

    public GameObject point1, point5, point10, point50, point100, point500, point1000;
    private bool woosh;
    private Transform player; 

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerHealth>().transform;

        Rigidbody rb = GetComponent<Rigidbody>();
        // A random unit direction combined with a fixed upward impulse scatters tokens in a burst.
        Vector3 dir = Random.insideUnitSphere.normalized;
        rb.AddForce(dir * ForwardForce, ForceMode.Impulse);
        rb.AddForce(Vector3.up * UpwardForce, ForceMode.Impulse);

        // Only the child matching point exactly is shown; any other value leaves all of them
        // hidden while still awarding the points.
        point1.SetActive(point == 1);
        point5.SetActive(point == 5);
        point10.SetActive(point == 10);
        point50.SetActive(point == 50);
        point100.SetActive(point == 100);
        point500.SetActive(point == 500);
        point1000.SetActive(point == 1000);

        StartCoroutine(EffectDelay());
    }

    // Update is called once per frame
    void Update()
    {
        if (woosh)
        {
            // Lerping by speed*deltaTime moves a fixed fraction of the remaining distance each
            // frame, so the token slows as it nears the player.
            transform.position = Vector3.Lerp(transform.position, player.position, speed * Time.deltaTime);
        }
    }

    IEnumerator EffectDelay()
    {
        // With delay 2 the wait is between 1.5 and 2.5 seconds.
        yield return new WaitForSeconds(Random.Range(delay - 0.5f, delay + 0.5f));
        woosh = true;
        yield return new WaitForSeconds(0.25f);
        // Points are credited on a timer after homing starts, whether or not the token has
        // visually reached the player.
        FindObjectOfType<PlayerStatsManager>().GainPoints(point);
        FindObjectOfType<GameManager>().deathScreen.PointsCollected += point;
        Destroy(this.gameObject);
    }
}
