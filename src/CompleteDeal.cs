using UnityEngine;

public class CompleteDeal : MonoBehaviour
{
    public GameObject Check;
    public Dealer Dealer;
    bool playerInside;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Read here, not in OnTriggerStay, so a press on a frame without a physics step counts.
        if (playerInside && Input.GetKeyDown(KeyCode.E))
        {
            Dealer.StopDealing();
        }
    }
    
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<PlayerHealth>())
        {
            Check.SetActive(true);
            playerInside = true;
        }
        else
        {
            Check.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Check.SetActive(false);
        playerInside = false;
    }

    // The stand leaves with the player still at this point; the next deal starts without him.
    void OnDisable()
    {
        playerInside = false;
    }
}
