/*
 * Keeps the gun lists on one object that outlives scene loads and is reached through the static
 * instance. These are every primary and secondary gun, the unlocked ones, and the dealer's guns
 * and recipes.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticGunHolder : MonoBehaviour
{
    public static StaticGunHolder instance;

    [Header("Guns")]
    public List<Gun> primaryGuns;
    public List<Gun> secondaryGuns;

    [Header("Unlocked")]
    public List<Gun> unlockedPrimaryGuns = new List<Gun>();
    public List<Gun> unlockedSecondaryGuns = new List<Gun>();

    [Header("Dealer")]
    public List<Gun> dealerGuns;
    public List<Recipe> dealerRecipes;

    void Awake()
    {
        // The first holder lives on through scene loads, any later one removes itself.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            // Returning here leaves instance unchanged, so the surviving holder's unlocked lists
            // stay the ones in use.
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
