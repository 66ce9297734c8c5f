/*
 * Opens and closes the dealer's shop screen from a trigger. Holding E inside it shows the UI and
 * freezes the player's collider, weapon, look and rigidbody, and a later E press in Update undoes
 * each of those changes. A 0.4 second cooldown separates the two, so the press that opens the shop
 * is not read as the close.
 */
using UnityEngine;

public class DealerStand : MonoBehaviour
{
    public GameObject Check;
    public Dealer Dealer;

    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public bool active = false;
    private float coolDown = 0f;
    // Update is called once per frame
    void Update()
    {
        if (coolDown >= 0)
        {
            // The count stops just below zero, so adding 0.4 after, say, -0.01 gives a 0.39 second
            // wait.
            coolDown -= Time.deltaTime;
        }
        
        if (active && coolDown <= 0 && Input.GetKeyDown(KeyCode.E))
        {
            Dealer.dealer_ui.SetActive(false);
            player.GetComponent<CapsuleCollider>().enabled = true;
            player.GetComponent<Weapon>().canShoot = true;
            player.GetComponent<Look>().enabled = true;
            player.GetComponent<Weapon>().weaponParent.gameObject.SetActive(true);
            player.GetComponent<Weapon>().enabled = true;
            player.GetComponent<Rigidbody>().isKinematic = false;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            active = false;
            coolDown += 0.4f;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<PlayerHealth>())
        {
            Check.SetActive(true);
            player = other.gameObject;
            // GetKey, not GetKeyDown, since OnTriggerStay runs on physics steps and could miss the
            // single frame of a press; holding E reopens the shop only after the cooldown.
            if (Input.GetKey(KeyCode.E) && !active && coolDown <= 0)
            {
                Dealer.dealer_ui.SetActive(true);
                player.GetComponent<CapsuleCollider>().enabled = false;
                player.GetComponent<Weapon>().canShoot = false;
                player.GetComponent<Look>().enabled = false;
                player.GetComponent<Weapon>().weaponParent.gameObject.SetActive(false);
                player.GetComponent<Weapon>().enabled = false;
                player.GetComponent<Rigidbody>().isKinematic = true;
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                active = true;
                coolDown += 0.4f;
                Dealer.ShowWeapons();
                Dealer.ShowRecipes();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Check.SetActive(false);
    }
}
