/*
 * Copies the player's base numbers from the health, movement and weapon components, plus two armor
 * values from the current difficulty, into the shared manager's default stats. It then has the
 * recipe manager rebuild the current stats from those defaults. While canUpdateGuns is set, it
 * pushes the current weapon stats back into the two loadout slots every frame, so recipe changes
 * reach the guns. Defaults are read from the loadout itself, so whatever a slot holds when
 * SetDefStats or NewWeaponStats runs becomes the base that recipes modify.
 */
using UnityEngine;
using TMPro;

public class PlayerSetStats : MonoBehaviour
{
    /// <summary>
    /// Found by object name in Start; its GameObject also carries the RecipeManager that
    /// SetDefStats and NewWeaponStats call.
    /// </summary>
    private PlayerStatsManager playerStats;

    private Weapon weapon;
    private PlayerMovement playerMove;
    private PlayerHealth playerHealth;

    /// <summary>
    /// Off by default, so loadout values stay untouched until something sets this; when on, Update
    /// overwrites the weapon stats each frame.
    /// </summary>
    public bool canUpdateGuns = false;

    // Start is called before the first frame update
    void Start()
    {
        playerStats = GameObject.Find("RecipeManager").GetComponent<PlayerStatsManager>();

        weapon = GetComponent<Weapon>();
        playerMove = GetComponent<PlayerMovement>();
        playerHealth = GetComponent<PlayerHealth>();

        // Needs all three sibling components and the manager found above, since SetDefStats reads
        // every one of them.
        SetDefStats();
    }

    private void Update()
    {
        if (canUpdateGuns)
        {
            HandleWeaponStats();
        }
    }

    public void SetDefStats() // MAIN
    {
        // Manager Stats //

        playerStats.defStats.maxHealth = playerHealth.maxHealth;
        playerStats.defStats.walkingSpeed = playerMove.maxWalkingSpeed;
        playerStats.defStats.sprintingSpeed = playerMove.maxSpeedSprintMod;
        playerStats.defStats.maxSpeed = playerMove.airMaxSpeed;
        playerStats.defStats.jumpHeight = playerMove.jumpForce;

        // Armor limit and regen rate come from the selected difficulty, not from PlayerHealth, so
        // difficulty sets the base before recipes apply.
        playerStats.defStats.maxArmor = SetDifficulty.currentDifficulty.startArmor;
        playerStats.defStats.armorRegen = playerHealth.armorRegen;
        playerStats.defStats.armorRegenSpeed = SetDifficulty.currentDifficulty.startArmorRegenRate;
        playerStats.defStats.armorPenetration = playerHealth.armorPenetration;

        // Slot 0 feeds the primary fields and slot 1 the secondary ones, so the loadout must hold
        // at least two entries.
        playerStats.defStats.primaryWeaponClipSize = weapon.loadout[0].clipsize;
        playerStats.defStats.primaryWeaponDamage = weapon.loadout[0].damage;
        playerStats.defStats.primaryWeaponFireRate = weapon.loadout[0].firerate;
        playerStats.defStats.primaryWeaponStashSize = weapon.loadout[0].ammo;
        playerStats.defStats.primaryWeaponRecoil = weapon.loadout[0].recoilAmount;
        playerStats.defStats.primaryWeaponAimRecoil = weapon.loadout[0].AIMrecoilAmount;
        playerStats.defStats.primaryWeaponAimSpeed = weapon.loadout[0].aimSpeed;

        playerStats.defStats.secondaryWeaponClipSize = weapon.loadout[1].clipsize;
        playerStats.defStats.secondaryWeaponDamage = weapon.loadout[1].damage;
        playerStats.defStats.secondaryWeaponFireRate = weapon.loadout[1].firerate;
        playerStats.defStats.secondaryWeaponStashSize = weapon.loadout[1].ammo;
        playerStats.defStats.secondaryWeaponRecoil = weapon.loadout[1].recoilAmount;
        playerStats.defStats.secondaryWeaponAimRecoil = weapon.loadout[1].AIMrecoilAmount;
        playerStats.defStats.secondaryWeaponAimSpeed = weapon.loadout[1].aimSpeed;

        // Copies the new defaults into current stats; the recipe pass below then reapplies every
        // owned recipe on top of them.
        playerStats.ResetStats();

        // Recipe Stats //

        playerStats.gameObject.GetComponent<RecipeManager>().UpdatePlayerStats();
    }

    /// <summary>
    /// Refreshes only one slot's defaults after a weapon change and leaves the other slot's base
    /// intact. Any index other than 0 or 1 updates nothing, but the reset and recipe pass still
    /// run.
    /// </summary>
    public void NewWeaponStats(int index)
    {
        if (index == 0)
        {
            playerStats.defStats.primaryWeaponClipSize = weapon.loadout[0].clipsize;
            playerStats.defStats.primaryWeaponDamage = weapon.loadout[0].damage;
            playerStats.defStats.primaryWeaponFireRate = weapon.loadout[0].firerate;
            playerStats.defStats.primaryWeaponStashSize = weapon.loadout[0].ammo;
            playerStats.defStats.primaryWeaponRecoil = weapon.loadout[0].recoilAmount;
            playerStats.defStats.primaryWeaponAimRecoil = weapon.loadout[0].AIMrecoilAmount;
            playerStats.defStats.primaryWeaponAimSpeed = weapon.loadout[0].aimSpeed;
        }
        else if (index == 1)
        {
            playerStats.defStats.secondaryWeaponClipSize = weapon.loadout[1].clipsize;
            playerStats.defStats.secondaryWeaponDamage = weapon.loadout[1].damage;
            playerStats.defStats.secondaryWeaponFireRate = weapon.loadout[1].firerate;
            playerStats.defStats.secondaryWeaponStashSize = weapon.loadout[1].ammo;
            playerStats.defStats.secondaryWeaponRecoil = weapon.loadout[1].recoilAmount;
            playerStats.defStats.secondaryWeaponAimRecoil = weapon.loadout[1].AIMrecoilAmount;
            playerStats.defStats.secondaryWeaponAimSpeed = weapon.loadout[1].aimSpeed;
        }

        playerStats.ResetStats();
        playerStats.gameObject.GetComponent<RecipeManager>().UpdatePlayerStats();
    }

    /// <summary>
    /// Runs each frame while canUpdateGuns is true and writes the current, recipe-modified stats
    /// into the loadout. Damage is truncated toward zero, so 12.8 becomes 12.
    /// </summary>
    public void HandleWeaponStats() // IMPORTANT !!! !!! !!!
    {
        weapon.loadout[0].clipsize = playerStats.currentStats.primaryWeaponClipSize;
        weapon.loadout[1].clipsize = playerStats.currentStats.secondaryWeaponClipSize;

        weapon.loadout[0].ammo = playerStats.currentStats.primaryWeaponStashSize;
        weapon.loadout[1].ammo = playerStats.currentStats.secondaryWeaponStashSize;

        weapon.loadout[0].firerate = playerStats.currentStats.primaryWeaponFireRate;
        weapon.loadout[1].firerate = playerStats.currentStats.secondaryWeaponFireRate;

        weapon.loadout[0].damage = (int)playerStats.currentStats.primaryWeaponDamage;
        weapon.loadout[1].damage = (int)playerStats.currentStats.secondaryWeaponDamage;

        weapon.loadout[0].recoilAmount = playerStats.currentStats.primaryWeaponRecoil;
        weapon.loadout[1].recoilAmount = playerStats.currentStats.secondaryWeaponRecoil;

        weapon.loadout[0].AIMrecoilAmount = playerStats.currentStats.primaryWeaponAimRecoil;
        weapon.loadout[1].AIMrecoilAmount = playerStats.currentStats.secondaryWeaponAimRecoil;

        weapon.loadout[0].aimSpeed = playerStats.currentStats.primaryWeaponAimSpeed;
        weapon.loadout[1].aimSpeed = playerStats.currentStats.secondaryWeaponAimSpeed;
    }
}
