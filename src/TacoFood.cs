/*
 * A collectible taco ingredient. Start finds the TacoStand and creates a follow icon under the
 * UI's bossIconParent that tracks targetObject. When the player touches the ingredient, the
 * stand's count rises and the assemble notice fires on the last one. The icon and the ingredient
 * are then destroyed and a pickup sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacoFood : MonoBehaviour
{
    public TacoStand tacoStand;
    public Transform targetObject;
    public GameObject icon;
    public Sprite sprite;

    GameObject ui_interact;
    Transform ui_interactParent;

    void Start()
    {
        // Overrides the Inspector value with the first stand found.
        tacoStand = FindObjectOfType<TacoStand>();

        ui_interactParent = GameObject.Find("UIManager").GetComponent<UIManager>().bossIconParent;
        ui_interact = Instantiate(icon);
        ui_interact.transform.SetParent(ui_interactParent);
        ui_interact.GetComponent<ButtonFollowObject>().targetObject = targetObject;
        ui_interact.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<PlayerMovement>())
        {
            tacoStand.foodCollected += 1;

            // Exact equality: with foodToSpawn 3, the notice fires on the third pickup only.
            if (tacoStand.foodCollected == tacoStand.foodToSpawn)
            {
                tacoStand.AssembleTacoNotif();
            }

            // Destroyed separately because the icon is parented to the UI, not to this object.
            Destroy(ui_interact);

            SoundManager.instance.PickUp(transform.position);

            Destroy(gameObject);
        }
    }
}
