/*
 * Scatters a pickup with a random impulse, then pulls it to the player and credits its point
 * value. Start launches it and runs EffectDelay. EffectDelay sets woosh, which Update reads to
 * pull the pickup in, and 0.25 seconds later adds point to the player's bean bucks and the death
 * screen tally before destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeanBuckEffect : MonoBehaviour
{
    public float UpwardForce;
    public float ForwardForce;
    public float delay;
    public float speed;
    public int point;

    private bool woosh;
    private Transform player;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerHealth>().transform;
        Rigidbody rb = GetComponent<Rigidbody>();

        Vector3 randomForwardDirection = Random.insideUnitSphere.normalized;
        rb.AddForce(randomForwardDirection * ForwardForce, ForceMode.Impulse);

        rb.AddForce(Vector3.up * UpwardForce, ForceMode.Impulse);

        StartCoroutine(EffectDelay());
    }

    // Update is called once per frame
    void Update()
    {
        if (woosh){
            transform.position = Vector3.Lerp(transform.position, player.position, speed * Time.deltaTime);
        }
    }

    IEnumerator EffectDelay(){
        // With delay 2, the wait falls between 1.5 and 2.5 seconds.
        yield return new WaitForSeconds(Random.Range(delay - 0.5f, delay + 0.5f));
        woosh = true;
        yield return new WaitForSeconds(0.25f);
        FindObjectOfType<PlayerStatsManager>().GainBeanBucks(point);
        FindObjectOfType<GameManager>().deathScreen.BeanBucksCollected += point;
        Destroy(gameObject);
    }
}
