/*
 * Awake copies the inspector recipe lists by rarity into static fields. These point at the same
 * list objects, stay null until a holder wakes, and the last holder to wake wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticRecipeHolder : MonoBehaviour
{
    public List<Recipe> commonRecipes;
    public List<Recipe> rareRecipes;
    public List<Recipe> legendaryRecipes;

    public static List<Recipe> staticCommonRecipes;
    public static List<Recipe> staticRareRecipes;
    public static List<Recipe> staticLegendaryRecipes;

    void Awake()
    {
        staticCommonRecipes = commonRecipes;
        staticRareRecipes = rareRecipes;
        staticLegendaryRecipes = legendaryRecipes;
    }
}
