/*
 * Runs one shop button for a single gun. The button greys out when the gun is already unlocked or
 * the player cannot pay the dealer's weaponCost, and a purchase charges that cost, records the
 * unlock and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWeapon : MonoBehaviour
{
    public Image gunIcon;
    public Gun gun;
    public LoadoutButtonType type;
    public Dealer dealer;
    
    // Start is called before the first frame update
    void Start()
    {
        if (gun != null)
        {
            if (StaticGunHolder.instance.unlockedPrimaryGuns.Contains(gun) || StaticGunHolder.instance.unlockedSecondaryGuns.Contains(gun))
            {
                GetComponent<Button>().interactable = false;
            }
            
            else 
            if (FindObjectOfType<PlayerDataManager>().beanBucks < dealer.weaponCost)
            {
                GetComponent<Button>().interactable = false;
            }
        }
    }

    public void UpdateInfo()
    {
        gunIcon.sprite = gun.icon;
        type = gun.loadoutType;
    }
    
    public void PickGun()
    {
       FindObjectOfType<PlayerStatsManager>().LoseBeanBucks(dealer.weaponCost);

            // The gun is added according to its loadout type, by name to the saved data and as the
            // Gun to the runtime holder; a type other than Primary or Secondary is charged and
            // saved without unlocking anything.
            if (type == LoadoutButtonType.Primary)
            {
                PlayerDataManager.instance.unlockedPrimaryGuns.Add(gun.name);
                StaticGunHolder.instance.unlockedPrimaryGuns.Add(gun);
            }

            if (type == LoadoutButtonType.Secondary)
            {
                PlayerDataManager.instance.unlockedSecondaryGuns.Add(gun.name);
                StaticGunHolder.instance.unlockedSecondaryGuns.Add(gun);
            }
            
            SaveSystem.SaveData(PlayerDataManager.instance);

            GetComponent<Button>().interactable = false;
    }
    
    public void DisableButton()
    {
        GetComponent<Button>().interactable = false;
    }
}
