using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [Header("Player")]
    public GameObject player;
    public DeathScreen deathScreen;

    [Header("Enemies Active")]
    // Enemies add themselves in Awake and leave it when they die; WaveManager clears the list each wave.
    public List<GameObject> enemies = new List<GameObject>();
}
