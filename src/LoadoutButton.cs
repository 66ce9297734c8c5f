/*
 * Shows one gun's icon on request and passes a click on to MenuWeaponsUnlocked.PickGun, together
 * with this button's slot type.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadoutButton : MonoBehaviour
{
    public Image gunIcon;
    public Gun gun;
    public LoadoutButtonType type;
    public MenuWeaponsUnlocked weapons;

    void Start()
    {
        
    }

    public void UpdateInfo()
    {
        gunIcon.sprite = gun.icon;
    }

    public void PickGun()
    {
        weapons.PickGun(gun, type);
    }
}
