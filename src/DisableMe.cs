using UnityEngine;

public class DisableMe : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Disable(){
        gameObject.SetActive(false);
    }
}
