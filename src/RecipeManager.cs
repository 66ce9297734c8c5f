/*
 * Keeps the list of recipes the player owns and mirrors it as small icon entries with copy counts.
 * Whenever the list changes, the player's stats are rebuilt from scratch. Each rebuild resets
 * currentStats from the defaults and resets PlayerEffectManager, then walks every owned recipe in
 * the order it was acquired and applies its effects one by one. Because the operations stack in
 * that order, the same recipes can give different totals in a different order. Two helpers do the
 * float and int arithmetic, and three dispatchers map each effect enum to the field it changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RecipeManager : MonoBehaviour
{
    /// <summary>
    /// Ordered and may hold duplicates: owning a recipe twice applies its effects twice, and the
    /// order here is the order the effects apply.
    /// </summary>
    public List<Recipe> playerRecipes = new List<Recipe>();

    /// <summary>
    /// Set in Start to the manager's currentStats component, so writes through ref land directly in
    /// the shared current stats.
    /// </summary>
    private PlayerStats playerStats;
    public PlayerStatsManager playerStatsManager;

    public Transform smalluiRecipeParent;
    public GameObject smalluiRecipe;

    private GameManager gameMan;

    void Start()
    {
        gameMan = FindObjectOfType<GameManager>();
        // Must be set before any recipe effect is applied, because every dispatcher writes through
        // this reference.
        playerStats = playerStatsManager.currentStats;
        UpdatePlayerStats();
    }

    public void AddRecipe(Recipe recipe)
    {
        // Adds to the death screen's collected total on every addition, including repeats.
        gameMan.deathScreen.RecipesCollected++;
        // Added before the UI step, so the count shown there already includes this copy.
        playerRecipes.Add(recipe);
        AddRecipeUI(recipe);
        UpdatePlayerStats();
    }

    public void RemoveRecipe(Recipe recipe)
    {
        // List.Remove drops only the first matching copy. If the recipe is not owned, the list is
        // unchanged, but the UI and stats are still refreshed.
        playerRecipes.Remove(recipe);
        RemoveRecipeUI(recipe);
        UpdatePlayerStats();
    }

    private void AddRecipeUI(Recipe recipe)
    {
        // GetComponentsInChildren includes the parent itself and all nested children, so every
        // level is searched for an Icon child.
        Transform[] transforms = smalluiRecipeParent.GetComponentsInChildren<Transform>();

        Transform recipeUI = null;

        foreach (Transform transform in transforms)
        {
            Transform iconTransform = transform.Find("Icon");
            // Entries are matched by sprite, so two different recipes with the same icon share one
            // entry.
            if (iconTransform != null && iconTransform.GetComponent<Image>().sprite == recipe.icon)
            {
                recipeUI = transform;
                break;
            }
        }

        if (recipeUI == null)
        {
            // The first copy gets a new entry with only its icon set; the Amount text keeps
            // whatever the template holds.
            GameObject go = Instantiate(smalluiRecipe, smalluiRecipeParent);
            go.transform.Find("Icon").GetComponent<Image>().sprite = recipe.icon;
        }
        else
        {
            // From the second copy on, the label shows the full count, for example 2 after picking
            // the same recipe twice.
            var amount = ObjectCounter.CountOccurrences(playerRecipes, recipe);
            recipeUI.Find("Amount").GetComponent<TextMeshProUGUI>().text = amount.ToString();
        }
    }

    private void RemoveRecipeUI(Recipe recipe)
    {
        Transform[] transforms = smalluiRecipeParent.GetComponentsInChildren<Transform>();

        Transform recipeUI = null;

        foreach (Transform transform in transforms)
        {
            Transform iconTransform = transform.Find("Icon");
            if (iconTransform != null && iconTransform.GetComponent<Image>().sprite == recipe.icon)
            {
                recipeUI = transform;
                break;
            }
        }

        if (recipeUI != null)
        {
            // The entry stays, with its count, while a copy of the recipe is left.
            var amount = ObjectCounter.CountOccurrences(playerRecipes, recipe);
            // Counted after removal, so removing one of three copies shows 2, and removing the
            // last copy destroys the entry.
            if (amount > 0)
                recipeUI.Find("Amount").GetComponent<TextMeshProUGUI>().text = amount.ToString();
            else
                Destroy(recipeUI.gameObject);
        }
    }

    public void UpdatePlayerStats() // MAIN
    {
        // Starting from defaults each time keeps effects from piling up across rebuilds; without
        // these resets, each call would apply every recipe again on top of the last result.
        playerStatsManager.ResetStats();
        PlayerEffectManager.ResetStats();
        // Order matters: with base health 100, Plus 20 then Multiply 1.5 gives 180, while Multiply
        // 1.5 then Plus 20 gives 170.
        foreach (Recipe recipe in playerRecipes)
        {
            ApplyRecipeEffects(recipe);
        }
    }

    /// <summary>
    /// Applies player effects first, then gun effects, then status effects, each list in its stored
    /// order.
    /// </summary>
    private void ApplyRecipeEffects(Recipe recipe)
    {
        foreach (PlayerNumberbasedEffect effect in recipe.playerNumberbasedEffect)
        {
            ApplyPlayerNumberBasedEffect(effect);
        }

        foreach (GunNumberBasedEffect effect in recipe.gunNumberBasedEffect)
        {
            ApplyGunNumberBasedEffect(effect);
        }

        foreach (StatusEffect effect in recipe.statusEffects)
        {
            ApplyStatusEffect(effect);
        }
    }

    /// <summary>
    /// Changes one float in place through ref, so the dispatchers can pass fields of currentStats
    /// or PlayerEffectManager directly.
    /// </summary>
    private void ApplyEffectStats_Float(ref float stat, float amount, Recipe.EffectType effectType)
    {
        switch (effectType)
        {
            case Recipe.EffectType.Plus:
                stat += amount;
                break;

            case Recipe.EffectType.Minus:
                stat -= amount;
                break;

            case Recipe.EffectType.Multiply:
                // A zero stat cannot be scaled, so Multiply turns it into the amount minus one:
                // 1.5 on 0 gives 0.5.
                if (stat == 0)
                {
                    stat += amount - 1;
                }
                else if (stat > 0)
                {
                    // Only positive stats are scaled; a negative stat passes through Multiply
                    // unchanged.
                    stat *= amount;
                }
                break;
            case Recipe.EffectType.Divide:
                // Divide leaves zero and negative stats unchanged; for positive ones, 10 divided
                // by 4 gives 2.5.
                if (stat > 0)
                {
                    stat /= amount;
                }
                break;
        }
    }

    private void ApplyEffectStats_Int(ref int stat, float amount, Recipe.EffectType effectType)
    {
        // Multiply and Divide work on this float copy and round once at the end. A clip of 30
        // times 1.5 gives 45, and 7 divided by 2 gives 3.5, which rounds to 4 because
        // Mathf.RoundToInt sends halves to the even integer.
        float exactStat = stat;

        switch (effectType)
        {
            case Recipe.EffectType.Plus:
                // Plus and Minus round the amount first, so an amount of 2.4 adds 2.
                stat += Mathf.RoundToInt(amount);
                break;

            case Recipe.EffectType.Minus:
                stat -= Mathf.RoundToInt(amount);
                break;

            case Recipe.EffectType.Multiply:
                if (stat == 0)
                {
                    // Same zero rule as the float helper, but rounded: Multiply 1.5 on 0 gives
                    // 0.5, which rounds to 0, while Multiply 2 on 0 gives 1.
                    exactStat += amount - 1;
                }
                else if (stat > 0)
                {
                    exactStat *= amount;
                }
                stat = Mathf.RoundToInt(exactStat);
                break;
            case Recipe.EffectType.Divide:
                if (stat > 0)
                {
                    exactStat /= amount;
                }
                stat = Mathf.RoundToInt(exactStat);
                break;
        }
    }

    /// <summary>
    /// Each enum value maps to one float field of currentStats; a value with no case here is
    /// ignored.
    /// </summary>
    private void ApplyPlayerNumberBasedEffect(PlayerNumberbasedEffect effect)
    {
        switch (effect.effect)
        {
            case PlayerNumberbasedEffect.Effect.Max_Player_Health:
                ApplyEffectStats_Float(ref playerStats.maxHealth, effect.amount, effect.type);
                break;
            case PlayerNumberbasedEffect.Effect.Player_Walking_Speed:
                ApplyEffectStats_Float(ref playerStats.walkingSpeed, effect.amount, effect.type);
                break;
            case PlayerNumberbasedEffect.Effect.Player_Sprinting_Speed:
                ApplyEffectStats_Float(ref playerStats.sprintingSpeed, effect.amount, effect.type);
                break;
            case PlayerNumberbasedEffect.Effect.Player_Max_Speed:
                ApplyEffectStats_Float(ref playerStats.maxSpeed, effect.amount, effect.type);
                break;
            case PlayerNumberbasedEffect.Effect.Player_Jump_Height:
                ApplyEffectStats_Float(ref playerStats.jumpHeight, effect.amount, effect.type);
                break;
            case PlayerNumberbasedEffect.Effect.Player_Armor_Speed:
                ApplyEffectStats_Float(ref playerStats.armorRegenSpeed, effect.amount, effect.type);
                break;
            case PlayerNumberbasedEffect.Effect.Max_Player_Armor:
                ApplyEffectStats_Float(ref playerStats.maxArmor, effect.amount, effect.type);
                break;
            case PlayerNumberbasedEffect.Effect.Player_Armor_Penetration:
                ApplyEffectStats_Float(ref playerStats.armorPenetration, effect.amount, effect.type);
                break;
            case PlayerNumberbasedEffect.Effect.Player_Armor_Regen:
                ApplyEffectStats_Float(ref playerStats.armorRegen, effect.amount, effect.type);
                break;
        }
    }

    /// <summary>
    /// Stash and clip sizes are integers and go through the rounding helper; the other gun stats
    /// are floats.
    /// </summary>
    private void ApplyGunNumberBasedEffect(GunNumberBasedEffect effect)
    {
        switch (effect.effect)
        {
            // Primary
            case GunNumberBasedEffect.Effect.Primary_Weapon_Stash_Size:
                ApplyEffectStats_Int(ref playerStats.primaryWeaponStashSize, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Primary_Weapon_Clip_Size:
                ApplyEffectStats_Int(ref playerStats.primaryWeaponClipSize, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Primary_Weapon_Firerate:
                ApplyEffectStats_Float(ref playerStats.primaryWeaponFireRate, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Primary_Weapon_Damage:
                ApplyEffectStats_Float(ref playerStats.primaryWeaponDamage, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Primary_Weapon_Recoil:
                ApplyEffectStats_Float(ref playerStats.primaryWeaponRecoil, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Primary_Weapon_AimRecoil:
                ApplyEffectStats_Float(ref playerStats.primaryWeaponAimRecoil, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Primary_Weapon_AimSpeed:
                ApplyEffectStats_Float(ref playerStats.primaryWeaponAimSpeed, effect.amount, effect.type);
                break;

            // Secondary
            case GunNumberBasedEffect.Effect.Secondary_Weapon_Stash_Size:
                ApplyEffectStats_Int(ref playerStats.secondaryWeaponStashSize, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Secondary_Weapon_Clip_Size:
                ApplyEffectStats_Int(ref playerStats.secondaryWeaponClipSize, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Secondary_Weapon_Firerate:
                ApplyEffectStats_Float(ref playerStats.secondaryWeaponFireRate, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Secondary_Weapon_Damage:
                ApplyEffectStats_Float(ref playerStats.secondaryWeaponDamage, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Secondary_Weapon_Recoil:
                ApplyEffectStats_Float(ref playerStats.secondaryWeaponRecoil, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Secondary_Weapon_AimRecoil:
                ApplyEffectStats_Float(ref playerStats.secondaryWeaponAimRecoil, effect.amount, effect.type);
                break;
            case GunNumberBasedEffect.Effect.Secondary_Weapon_AimSpeed:
                ApplyEffectStats_Float(ref playerStats.secondaryWeaponAimSpeed, effect.amount, effect.type);
                break;
        }
    }

    /// <summary>
    /// These write to static fields on PlayerEffectManager, after UpdatePlayerStats has called
    /// PlayerEffectManager.ResetStats. The two damage values are integers and get rounded.
    /// </summary>
    private void ApplyStatusEffect(StatusEffect effect)
    {
        switch (effect.effect)
        {
            case StatusEffect.Effect.Fire_Chance:
                ApplyEffectStats_Float(ref PlayerEffectManager.fire_chance, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Fire_Damage:
                ApplyEffectStats_Int(ref PlayerEffectManager.fire_damage, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Fire_Lifetime:
                ApplyEffectStats_Float(ref PlayerEffectManager.fire_lifetime, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Frost_Chance:
                ApplyEffectStats_Float(ref PlayerEffectManager.frost_chance, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Frost_SlowdownRate:
                ApplyEffectStats_Float(ref PlayerEffectManager.frost_slowdownRate, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Frost_Lifetime:
                ApplyEffectStats_Float(ref PlayerEffectManager.frost_lifetime, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Electricity_Chance:
                ApplyEffectStats_Float(ref PlayerEffectManager.electricity_chance, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Electricity_Damage:
                ApplyEffectStats_Int(ref PlayerEffectManager.electricity_damage, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Electricity_Lifetime:
                ApplyEffectStats_Float(ref PlayerEffectManager.electricity_lifetime, effect.amount, effect.type);
                break;
            case StatusEffect.Effect.Electricity_Size:
                ApplyEffectStats_Float(ref PlayerEffectManager.electricity_size, effect.amount, effect.type);
                break;
        }
    }
}
