/*
 * Adds up scaled seconds while canCount is true; clearing it pauses the count without resetting
 * it.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    public bool canCount = true;
    public float elapsedTime;

    void Update()
    {
        if (canCount)
            elapsedTime += Time.deltaTime;
    }
}
