/*
 * Stove station that cooks the raw food. When the player stands in its trigger holding raw food,
 * it shows the food on the stove and counts currentTimeToCook up by frame time until it reaches
 * timeToCook. It then shows a pickup icon, and a player in the trigger takes the cooked food,
 * which flags the objective and moves the icon to the serving point. CoockOff reads
 * currentTimeToCook every frame for its progress bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class CookOff_Stove : MonoBehaviour
{
    public GameObject food;
    public GameObject currentFood;
    public GameObject foodOnStove;
    public CoockOff cook;

    public float timeToCook;
    public float currentTimeToCook;

    public bool canCollectFood;
    public bool startCooking;

    public Transform targetObjectIcon;
    public GameObject icon;
    public Sprite sprite;
    bool done;
    GameObject ui_interact;

    void Start()
    {
        cook = FindObjectOfType<CoockOff>();
        // Copied from the objective, whose Start sets it from difficulty before it spawns this
        // stove.
        timeToCook = cook.TimeToCook;

        GameObject.Find("UIManager").GetComponent<UIManager>().ui_captureSlider.value = currentTimeToCook;
        currentTimeToCook = 0;
    }

    void Update()
    {

        if (startCooking)
        {
            // Example: with timeToCook 5 at 60 frames a second, the count takes about 300 frames,
            // and this check flags the food ready on the frame after the count passes 5.
            if (currentTimeToCook >= timeToCook)
            {
                canCollectFood = true;
                ServeFoodNotif();
                startCooking = false;
            }
            else if(currentTimeToCook < timeToCook)
            {
                currentTimeToCook += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Uses OnTriggerStay rather than enter, so a player who is already standing here when cooking
    /// ends picks up the food without leaving.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (cook.gotUncookedFood)
        {
            if (other.gameObject.GetComponent<PlayerHealth>())
            {
                foodOnStove.SetActive(true);
                // Destroys the raw food the fridge placed in the player's hands, through
                // FindObjectOfType.
                Destroy(FindObjectOfType<CookOff_Frigde>().currentFood);
                other.gameObject.GetComponent<Weapon>().currentWeapon.SetActive(true);
                other.gameObject.GetComponent<Weapon>().enabled = true;
                SoundManager.instance.PickUp(transform.position);
                Destroy(ui_interact);
                startCooking = true;

                // Cleared so the placing step runs only once for each raw food.
                cook.gotUncookedFood = false;
            }
        }

        if (canCollectFood)
        {
            if (other.gameObject.GetComponent<PlayerHealth>())
            {
                foodOnStove.SetActive(false);
                currentFood = Instantiate(food, other.gameObject.GetComponent<Weapon>().weaponParent);
                other.gameObject.GetComponent<Weapon>().currentWeapon.SetActive(false);
                other.gameObject.GetComponent<Weapon>().enabled = false;
                cook.gotCookedFood = true;
                cook.ServeFoodNotif();
                SoundManager.instance.PickUp(transform.position);
                Destroy(ui_interact);
                // Cleared so the pickup happens once; it is set again only by Update when cooking
                // ends.
                canCollectFood = false;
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
