using UnityEngine;

public class CompleteDeal : MonoBehaviour
{
    public GameObject Check;
    public Dealer Dealer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<PlayerHealth>())
        {
            Check.SetActive(true);
            if (Input.GetKeyDown(KeyCode.E))
            {
                Dealer.StopDealing();
            }
        }
        else
        {
            Check.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Check.SetActive(false);
    }
}
