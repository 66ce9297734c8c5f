/*
 * Defines the recipe asset: a name, icon, rarity, cost and three lists of effects. Each effect
 * names a target stat, an operation and an amount. RecipeManager applies the player effects first,
 * then the gun effects, then the status effects, each list in its stored order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets recipe assets be created from the Create menu under Recipe.
/// </summary>
[CreateAssetMenu(fileName = "New Recipe", menuName = "Recipe")]
public class Recipe : ScriptableObject
{
    public enum Rarity
    {
        Common,
        Rare,
        Legendary,
        Special
    }

    public enum GoodOrBad
    {
        Postive,
        Negative
    }

    /// <summary>
    /// In RecipeManager, Plus and Minus add or subtract. Multiply and Divide change only positive
    /// stats, except that Multiply on zero adds the amount minus one.
    /// </summary>
    public enum EffectType
    {
        Minus,
        Plus,
        Multiply,
        Divide
    }

    public string name;
    public Sprite icon;
    public Rarity rarity;
    public int cost;

    [Header("Effects")]
    public List<PlayerNumberbasedEffect> playerNumberbasedEffect = new List<PlayerNumberbasedEffect>();
    /// <summary>
    /// Stash and clip effects land on integer stats and are rounded to whole numbers; the other gun
    /// effects stay float.
    /// </summary>
    public List<GunNumberBasedEffect> gunNumberBasedEffect = new List<GunNumberBasedEffect>();
    /// <summary>
    /// These target static fields on PlayerEffectManager rather than currentStats.
    /// </summary>
    public List<StatusEffect> statusEffects = new List<StatusEffect>();
}

[System.Serializable]
public class PlayerNumberbasedEffect
{
    public enum Effect
    {
        Max_Player_Health,
        Player_Walking_Speed,
        Player_Sprinting_Speed,
        Player_Jump_Height,
        Player_Max_Speed,
        Max_Player_Armor,
        Player_Armor_Regen,
        Player_Armor_Speed,
        Player_Armor_Penetration,
    }

    public Effect effect;
    public Recipe.EffectType type;
    public float amount;
    public string optinalExplination;
    public Recipe.GoodOrBad goodOrBad;
}

[System.Serializable]
public class GunNumberBasedEffect
{
    public enum Effect
    {
        Primary_Weapon_Stash_Size,
        Primary_Weapon_Clip_Size,
        Primary_Weapon_Firerate,
        Primary_Weapon_Damage,
        Primary_Weapon_Recoil,
        Primary_Weapon_AimRecoil,
        Primary_Weapon_AimSpeed,

        Secondary_Weapon_Stash_Size,
        Secondary_Weapon_Clip_Size,
        Secondary_Weapon_Firerate,
        Secondary_Weapon_Damage,
        Secondary_Weapon_Recoil,
        Secondary_Weapon_AimRecoil,
        Secondary_Weapon_AimSpeed
    }

    public Effect effect;
    public Recipe.EffectType type;
    public float amount;
    public string optinalExplination;
    public Recipe.GoodOrBad goodOrBad;
}

[System.Serializable]
public class StatusEffect
{
    public enum Effect
    {
        Fire_Chance,
        Fire_Damage,
        Fire_Lifetime,
        Frost_Chance,
        Frost_SlowdownRate,
        Frost_Lifetime,
        Electricity_Chance,
        Electricity_Damage,
        Electricity_Lifetime,
        Electricity_Size
    }

    public Effect effect;
    public Recipe.EffectType type;
    public float amount;
    public string optinalExplination;
    public Recipe.GoodOrBad goodOrBad;
}
