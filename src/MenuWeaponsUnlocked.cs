/*
 * Menu logic for the weapon picker. Start sets the Discord activity to the menu and adds Gun
 * objects for the saved gun names in PlayerDataManager to StaticGunHolder's unlocked lists.
 * ShowPrimaryGuns and ShowSecondaryGuns open the picker box and fill it with one button per gun,
 * disabling locked ones. Each button gets a reference back to this object, and PickGun hands the
 * chosen gun to the loadout and closes the box.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuWeaponsUnlocked : MonoBehaviour
{
    public GameObject weapon_ui_button;
    public Transform weapon_ui_parent;
    public GameObject weapon_ui_box;
    public TextMeshProUGUI weapon_ui_title;
    public Image primary;
    public Image secondary;

    public LoadoutCustomizer loadout;
    private void Awake()
    {
        
    }

    private void Start()
    {
        FindObjectOfType<DiscordActivitySetter>().state = "Sitting around in the Menu";
        FindObjectOfType<DiscordActivitySetter>().details = "";
        if (PlayerDataManager.instance.unlockedPrimaryGuns.Count > 0)
        {
            foreach (string gunName in PlayerDataManager.instance.unlockedPrimaryGuns)
            {
                // A saved name with no matching gun falls back to the first gun in the full list,
                // so an unknown name unlocks primaryGuns[0].
                Gun unlockedGun = StaticGunHolder.instance.primaryGuns.Find(gun => gun.name == gunName)
                          ?? StaticGunHolder.instance.primaryGuns[0];
                // This skips guns already in the unlocked list, so repeated names or an earlier
                // load add nothing twice.
                if (!StaticGunHolder.instance.unlockedPrimaryGuns.Contains(unlockedGun))
                {
                    StaticGunHolder.instance.unlockedPrimaryGuns.Add(unlockedGun);
                }
            }
        }

        if (PlayerDataManager.instance.unlockedSecondaryGuns.Count > 0)
        {
            foreach (string gunName in PlayerDataManager.instance.unlockedSecondaryGuns)
            {
                Gun unlockedGun = StaticGunHolder.instance.secondaryGuns.Find(gun => gun.name == gunName)
                          ?? StaticGunHolder.instance.secondaryGuns[0];
                if (!StaticGunHolder.instance.unlockedSecondaryGuns.Contains(unlockedGun))
                {
                    StaticGunHolder.instance.unlockedSecondaryGuns.Add(unlockedGun);
                }
            }
        }
    }

    private void Update()
    {
    }

    public void PickGun(Gun gun, LoadoutButtonType type)
    {
        // Any type other than Primary or Secondary picks nothing but still closes the box.
        switch (type)
        {
            case LoadoutButtonType.Primary:
                loadout.PickPrimaryGun(gun);
                break;
                
            case LoadoutButtonType.Secondary:
                loadout.PickSecondaryGun(gun);
                break;
        }

        weapon_ui_box.SetActive(false);
    }
    
    public void ShowPrimaryGuns()
    {
        weapon_ui_box.SetActive(true);
        weapon_ui_title.text = "Primary Weapons";

        // GetComponentsInChildren includes weapon_ui_parent itself, hence the check. Destroy takes
        // effect at frame end, and the buttons created below are not in this array, so they
        // survive.
        foreach (RectTransform g in weapon_ui_parent.GetComponentsInChildren<RectTransform>())
        {
            if (g != weapon_ui_parent.transform)
            {
                Destroy(g.gameObject);
            }
        }

        foreach (Gun g in StaticGunHolder.instance.primaryGuns)
        {
            GameObject clone = Instantiate(weapon_ui_button, weapon_ui_parent);
            clone.GetComponent<LoadoutButton>().gun = g;
            clone.GetComponent<LoadoutButton>().weapons = this;
            clone.GetComponent<LoadoutButton>().type = LoadoutButtonType.Primary;
            clone.GetComponent<LoadoutButton>().UpdateInfo();
            // Locked guns stay listed, but their buttons cannot be clicked.
            if(!StaticGunHolder.instance.unlockedPrimaryGuns.Contains(g))
                clone.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Works like ShowPrimaryGuns, but draws on secondaryGuns, the secondary unlocked list and the
    /// Secondary button type.
    /// </summary>
    public void ShowSecondaryGuns()
    {
        weapon_ui_box.SetActive(true);
        weapon_ui_title.text = "Secondary Weapons";
            
        foreach (RectTransform g in weapon_ui_parent.GetComponentsInChildren<RectTransform>())
        {
            if (g != weapon_ui_parent.transform)
            {
                Destroy(g.gameObject);
            }
        }
            
        foreach (Gun g in StaticGunHolder.instance.secondaryGuns)
        {
            GameObject clone = Instantiate(weapon_ui_button, weapon_ui_parent);
            clone.GetComponent<LoadoutButton>().gun = g;
            clone.GetComponent<LoadoutButton>().weapons = this;
            clone.GetComponent<LoadoutButton>().type = LoadoutButtonType.Secondary;
            clone.GetComponent<LoadoutButton>().UpdateInfo();
            if (!StaticGunHolder.instance.unlockedSecondaryGuns.Contains(g))
                clone.GetComponent<Button>().interactable = false;
        }
    }
}
