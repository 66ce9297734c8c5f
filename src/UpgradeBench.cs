/*
 * Runs an in-world upgrade station. Pressing E inside its trigger parks the player at playerPoint
 * with looking, shooting and collision switched off and the cursor freed. Pressing E again, or
 * buying, drops them at playerPointAway with all of that restored. UpgradeBenchButton calls
 * ShowUpgrade on hover, ChooseUpgrade on click and BuyUpgrade to spend points. A shared
 * half-second coolDown keeps one E press from both entering and leaving.
 */
using UnityEngine;
using TMPro;

public class UpgradeBench : MonoBehaviour
{
    public TextMeshPro title;
    public TextMeshPro desc;
    public TextMeshPro cost;
    [SerializeField]
    private Transform playerPoint;
    [SerializeField]
    private Transform playerPointAway;
    private Vector3 playerOriPos;
    private Quaternion playerOriRot;
    private bool active;
    public GameObject player;
    /// <summary>
    /// Seconds before E is accepted again. Each enter or exit adds 0.5, and Update counts it down
    /// below zero.
    /// </summary>
    private float coolDown;
    public GameObject selectAmmo;
    public GameObject selectHealth;
    public GameObject cantBuy;
    /// <summary>
    /// Set by ChooseUpgrade and read by the cantBuy indicator in Update and by BuyUpgrade.
    /// </summary>
    string currentUpgrade;
    int currentCost;
    PlayerStatsManager playerStats;

    void Start()
    {
        playerStats = FindObjectOfType<PlayerStatsManager>();
    }

    void OnTriggerStay(Collider other)
    {
        // Checked on every physics step while a collider carrying PlayerMovement stays inside and
        // E is held; active and coolDown stop repeats.
        if (Input.GetKey(KeyCode.E) && coolDown <= 0 && !active && other.gameObject.GetComponent<PlayerMovement>())
        {
            player = other.gameObject;
            playerOriPos = other.transform.position;
            playerOriRot = other.transform.rotation;
            active = true;
            player.GetComponent<Look>().cam.rotation = Quaternion.identity;
            GameObject.Find("UIManager").GetComponent<UIManager>().crosshair.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            gameObject.GetComponent<Animator>().Play("Active", 0, 0.0f);
            coolDown += 0.5f;
        }
    }
    void Update()
    {
        if (coolDown >= 0)
        {
            coolDown -= Time.deltaTime;
        }
        // Runs even when nobody is at the bench. Before any choice currentCost is 0, so the
        // indicator stays hidden.
        cantBuy.SetActive(playerStats.points < currentCost);
        if (active == true)
        {
            // Eases the player toward playerPoint at about Time.deltaTime × 7 of the remaining gap
            // per frame; the disables below are reapplied every frame while active.
            player.transform.position = Vector3.Lerp(player.transform.position, playerPoint.position, Time.deltaTime * 7);
            player.transform.rotation = Quaternion.Slerp(player.transform.rotation, playerPoint.rotation, Time.deltaTime * 7);
            player.GetComponent<CapsuleCollider>().enabled = false;
            player.GetComponent<Weapon>().canShoot = false;
            player.GetComponent<Look>().enabled = false;
            player.GetComponent<Weapon>().weaponParent.gameObject.SetActive(false);
            player.GetComponent<Weapon>().enabled = false;
            player.GetComponent<Rigidbody>().isKinematic = true;
            Camera cam = player.transform.Find("Recoil yes/GunRecoil/Recoil/cam/Main Camera").GetComponent<Camera>();
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 58f, Time.deltaTime * 7);
        }
        // GetKeyDown fires once per press, and entering added 0.5 s of coolDown, so the press that
        // opened the bench cannot close it at once.
        if (Input.GetKeyDown(KeyCode.E) && active == true && coolDown <= 0)
        {
            active = false;
            player.transform.position = playerPointAway.position;
            player.transform.rotation = playerPointAway.rotation;
            player.GetComponent<CapsuleCollider>().enabled = true;
            player.GetComponent<Look>().enabled = true;
            player.GetComponent<Weapon>().weaponParent.gameObject.SetActive(true);
            player.GetComponent<Rigidbody>().isKinematic = false;
            player.GetComponent<Look>().cam.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, player.GetComponent<Look>().cam.rotation.w);
            GameObject.Find("UIManager").GetComponent<UIManager>().crosshair.SetActive(true);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            Camera cam = player.transform.Find("Recoil yes/GunRecoil/Recoil/cam/Main Camera").GetComponent<Camera>();
            cam.fieldOfView = player.GetComponent<Weapon>().defFOV;
            gameObject.GetComponent<Animator>().Play("NonActive", 0, 0.0f);
            selectAmmo.SetActive(false);
            selectHealth.SetActive(false);
            coolDown += 0.5f;
            // The weapon stays disabled until ResetShooting runs 0.1 seconds after leaving.
            Invoke(nameof(ResetShooting), 0.1f);
        }
    }

    public void ResetShooting()
    {
        player.GetComponent<Weapon>().enabled = true;
    }

    /// <summary>
    /// Leaves like the E press in Update but skips the cooldown check and the field-of-view reset;
    /// BuyUpgrade calls it after a purchase.
    /// </summary>
    public void GetOut()
    {
        active = false;
        player.transform.position = playerPointAway.position;
        player.transform.rotation = playerPointAway.rotation;
        player.GetComponent<CapsuleCollider>().enabled = true;
        player.GetComponent<Look>().enabled = true;
        player.GetComponent<Weapon>().weaponParent.gameObject.SetActive(true);
        player.GetComponent<Rigidbody>().isKinematic = false;
        player.GetComponent<Look>().cam.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, player.GetComponent<Look>().cam.rotation.w);
        GameObject.Find("UIManager").GetComponent<UIManager>().crosshair.SetActive(true);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        gameObject.GetComponent<Animator>().Play("NonActive", 0, 0.0f);
        selectAmmo.SetActive(false);
        selectHealth.SetActive(false);
        coolDown += 0.5f;
        Invoke(nameof(ResetShooting), 0.1f);
    }

    /// <summary>
    /// Hover preview only: stores nothing, so the highlight and stored price stay on the last
    /// clicked choice.
    /// </summary>
    public void ShowUpgrade(string upgrade, int t_cost)
    {
        if (upgrade == "Ammo")
        {
            title.text = "Pizza";
            desc.text = "Refills ammo on the fly, Tasty!";
            cost.text = "p " + t_cost.ToString();
        }
        else if (upgrade == "Health")
        {
            title.text = "Hot Cofee";
            desc.text = "Restores all health, very hot";
            cost.text = "p " + t_cost.ToString();
        }
    }

    /// <summary>
    /// Any other string leaves texts and highlights unchanged yet still overwrites the stored
    /// upgrade and price.
    /// </summary>
    public void ChooseUpgrade(string upgrade, int t_cost)
    {
        if (upgrade == "Ammo")
        {
            title.text = "Pizza";
            desc.text = "Refills ammo on the fly, Tasty!";
            cost.text = "p " + t_cost.ToString();
            selectAmmo.SetActive(true);
            selectHealth.SetActive(false);
        }
        else if (upgrade == "Health")
        {
            title.text = "Hot Cofee";
            desc.text = "Restores all health, very hot";
            selectAmmo.SetActive(false);
            selectHealth.SetActive(true);
            cost.text = "p " + t_cost.ToString();
        }
        currentCost = t_cost;
        currentUpgrade = upgrade;
    }

    public void BuyUpgrade()
    {
        // With too few points nothing happens and the player stays at the bench. Otherwise Ammo
        // adds one pizza box, Health refills to maxHealth, and points are deducted.
        if (FindObjectOfType<PlayerStatsManager>().points >= currentCost)
        {
            if (currentUpgrade == "Ammo")
            {
                player.GetComponent<PizzaBoxSystem>().pizzaBoxes += 1;
            }
            else if (currentUpgrade == "Health")
            {
                player.GetComponent<PlayerHealth>().health = player.GetComponent<PlayerHealth>().maxHealth;
            }
            FindObjectOfType<PlayerStatsManager>().LosePoints(currentCost);
            GetOut();
        }
    }
}
