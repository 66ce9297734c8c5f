/*
 * Holds the status-effect prefabs Weapon puts on the enemies it hits, and the chances and stats of
 * those effects. The stats are static so RecipeManager can add to them; ResetStats puts them back
 * before the recipes are applied again.
 */
using UnityEngine;

public class PlayerEffectManager : MonoBehaviour
{
    public static PlayerEffectManager instance;

    [Header("Effect Prefabs")]
    public GameObject Def_Fire;
    public GameObject Def_Frost;
    public GameObject Def_Electricity;

    // Chances are 0 to 1 against Random.value; takeoffs are the share of the hit's damage left out.
    public static float fire_chance, fire_lifetime, fire_damageTakeoff;
    public static int fire_damage;
    public static float frost_chance, frost_slowdownRate, frost_lifetime;
    public static float electricity_chance, electricity_lifetime, electricity_size, electricity_damageTakeoff;
    public static int electricity_damage;

    static PlayerEffectManager()
    {
        ResetStats();
    }

    void Awake()
    {
        instance = this;
    }

    // No effect triggers until a recipe raises its chance.
    public static void ResetStats()
    {
        fire_chance = 0;
        fire_lifetime = 3;
        fire_damageTakeoff = 0.25f;
        fire_damage = 5;

        frost_chance = 0;
        frost_slowdownRate = 0.5f;
        frost_lifetime = 3;

        electricity_chance = 0;
        electricity_lifetime = 1;
        electricity_size = 3;
        electricity_damageTakeoff = 0.25f;
        electricity_damage = 10;
    }
}
