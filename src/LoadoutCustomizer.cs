/*
 * Builds the player's loadout from the gun lists in StaticGunHolder. Choices saved in PlayerPrefs
 * are restored by gun name; the first gun of each list is the fallback. The result lives in the
 * static currentLoadout, which Update mirrors into the name labels every frame. The Pick methods
 * save the chosen gun's name, swap it into the loadout and refresh both icons.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asset pairing one primary and one secondary gun.
/// </summary>
[CreateAssetMenu(fileName = "New Loadout", menuName = "Loadout")]
public class Loadout : ScriptableObject
{
    public Gun primary;
    public Gun secondary;
}

public class LoadoutCustomizer : MonoBehaviour
{
    [Header("UI")]
    public TextMeshProUGUI primaryGunName;
    public TextMeshProUGUI secondaryGunName;
    public static Loadout currentLoadout;

    [Header("Buttons")]
    public Camera cam;
    public List<Gun> primaryGuns;
    public List<Gun> secondaryGuns;
    public int primaryGunsIndex = 0;
    public int secondaryGunsIndex = 0;

    public Image ui_primary;
    public Image ui_secondary;

    void Start()
    {
        primaryGuns = StaticGunHolder.instance.primaryGuns;
        secondaryGuns = StaticGunHolder.instance.secondaryGuns;

        const string primaryKey = "PrimaryWeapon";
        const string secondaryKey = "SecondaryWeapon";
        // A fresh loadout is built on every Start and replaces any earlier static value.
        Loadout screenLoadout = new Loadout();

        // If either key exists, both are read. A missing or unmatched name makes Find return null,
        // and ?? falls back to the first gun. Both lists must be non-empty.
        if (PlayerPrefs.HasKey(primaryKey) || PlayerPrefs.HasKey(secondaryKey))
        {
            string primaryWeapon = PlayerPrefs.GetString(primaryKey);
            string secondaryWeapon = PlayerPrefs.GetString(secondaryKey);

            screenLoadout.primary = primaryGuns.Find(gun => gun.name == primaryWeapon) ?? primaryGuns[0];
            screenLoadout.secondary = secondaryGuns.Find(gun => gun.name == secondaryWeapon) ?? secondaryGuns[0];
        }
        else
        {
            screenLoadout.primary = primaryGuns[0];
            screenLoadout.secondary = secondaryGuns[0];
        }

        currentLoadout = screenLoadout;
        ui_primary.sprite = currentLoadout.primary.icon;
        ui_secondary.sprite = currentLoadout.secondary.icon;
    }

    void Update()
    {
        primaryGunName.text = currentLoadout.primary.name;
        secondaryGunName.text = currentLoadout.secondary.name;
    }

    public void PickPrimaryGun(Gun gun)
    {
        // The gun must be in primaryGuns. Otherwise IndexOf returns -1 and the indexing below
        // throws.
        int index = primaryGuns.IndexOf(gun);

        PlayerPrefs.SetString("PrimaryWeapon", primaryGuns[index].name);
        currentLoadout.primary = primaryGuns[index];
        ui_primary.sprite = currentLoadout.primary.icon;
        ui_secondary.sprite = currentLoadout.secondary.icon;
    }

    public void PickSecondaryGun(Gun gun)
    {
        // Same precondition as above, but for secondaryGuns.
        int index = secondaryGuns.IndexOf(gun);

        PlayerPrefs.SetString("SecondaryWeapon", secondaryGuns[index].name);
        currentLoadout.secondary = secondaryGuns[index];
        ui_primary.sprite = currentLoadout.primary.icon;
        ui_secondary.sprite = currentLoadout.secondary.icon;
    }
}
