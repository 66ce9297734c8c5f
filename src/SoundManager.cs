/*
 * Spawns one-shot sound prefabs at a position through the static instance set in Awake. Each copy
 * is destroyed after five seconds, which also ends any longer sound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    [Header("SFX")]
    public GameObject pickUpSFX;
    public GameObject completeObjectiveSFX;

    void Awake()
    {
        instance = this;
    }

    public void PickUp(Vector3 position)
    {
        Destroy(Instantiate(pickUpSFX, position, Quaternion.identity), 5f);
    }

    public void CompleteObjective(Vector3 position)
    {
        Destroy(Instantiate(completeObjectiveSFX, position, Quaternion.identity), 5f);
    }
}
