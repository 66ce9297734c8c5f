/*
 * Fridge station that gives the player raw food once. It finds the objective and shows a follow
 * icon at start. When the player first enters, it opens, puts raw food in the player's weapon
 * holder, hides and disables the weapon, and moves the icon to the stove.
 */
using UnityEngine;
using UnityEngine.UI;

public class CookOff_Frigde : MonoBehaviour
{
    public GameObject food;
    public GameObject currentFood;
    public CoockOff cook;
    public Transform targetObjectIcon;
    public GameObject icon;
    public Sprite sprite;
    bool done;
    GameObject ui_interact;
    /// <summary>
    /// Cleared after the first pickup, so the fridge gives food only once.
    /// </summary>
    public bool canGetFood = true;


    void Start()
    {
        cook = FindObjectOfType<CoockOff>();
        canGetFood = true;
        ServeFoodNotif();
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (canGetFood)
        {
            if (other.gameObject.GetComponent<PlayerHealth>())
            {
                GetComponent<Animator>().Play("Open", 0, 0f);
                // Parented to weaponParent so the food is carried in place of the hidden weapon;
                // the stove later destroys it through currentFood.
                currentFood = Instantiate(food, other.gameObject.GetComponent<Weapon>().weaponParent);
                other.gameObject.GetComponent<Weapon>().currentWeapon.SetActive(false);
                other.gameObject.GetComponent<Weapon>().enabled = false;
                Destroy(ui_interact);
                SoundManager.instance.PickUp(transform.position);
                // Moves the player's cue to the stove, the next step.
                FindObjectOfType<CookOff_Stove>().ServeFoodNotif();
                cook.gotUncookedFood = true;
                canGetFood = false;
            }
        }
    }

    public void ServeFoodNotif()
    {
        ui_interact = Instantiate(icon);
        ui_interact.transform.SetParent(GameObject.Find("UIManager").GetComponent<UIManager>().bossIconParent);
        ui_interact.GetComponent<ButtonFollowObject>().targetObject = targetObjectIcon;
        ui_interact.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
    }
}
