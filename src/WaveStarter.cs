/*
 * Starts the first wave's StartNextWave coroutine when the scene begins.
 */
using UnityEngine;

public class WaveStarter : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(FindObjectOfType<WaveManager>().StartNextWave());
    }
}
