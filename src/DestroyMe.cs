/*
 * Destroys its object after destroyTime seconds, or at once through Bye.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour
{
    public float destroyTime = 10000;

    void Start()
    {
        Destroy(gameObject, destroyTime);
    }

    public void Bye(){
        Destroy(gameObject);
    }
}
