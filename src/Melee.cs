/*
 * Hit spawns the hitBox prefab at hitBoxParent's position and rotation, unparented, and destroys
 * it after 0.1 seconds.
 */
using UnityEngine;

public class Melee : MonoBehaviour
{
    public GameObject hitBox;
    public Transform hitBoxParent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Hit()
    {
        Destroy(Instantiate(hitBox, hitBoxParent.position, hitBoxParent.rotation), 0.1f);
    }
    
}
