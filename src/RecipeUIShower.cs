using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RecipeUIShower : MonoBehaviour
{
    public Recipe recipe;

    [Header("UI")]
    public TextMeshProUGUI recipeName;
    public Image icon;
    public TextMeshProUGUI rarity;
    public TextMeshProUGUI cost;
    public TextMeshProUGUI effects;

    public void UpdateRecipeInfo()
    {
        recipeName.text = recipe.name;
        icon.sprite = recipe.icon;
        rarity.text = recipe.rarity.ToString();
        // Special recipes cost bean bucks, the rest points.
        cost.text = (recipe.rarity == Recipe.Rarity.Special ? "b " : "p ") + recipe.cost;

        // One line per effect: its explanation, else what it changes and by how much, green when good, red when bad.
        List<string> lines = new List<string>();
        foreach (PlayerNumberbasedEffect e in recipe.playerNumberbasedEffect)
            lines.Add(Mark(e.goodOrBad, string.IsNullOrEmpty(e.optinalExplination) ? e.effect + " " + e.type + " " + e.amount : e.optinalExplination));
        foreach (GunNumberBasedEffect e in recipe.gunNumberBasedEffect)
            lines.Add(Mark(e.goodOrBad, string.IsNullOrEmpty(e.optinalExplination) ? e.effect + " " + e.type + " " + e.amount : e.optinalExplination));
        foreach (StatusEffect e in recipe.statusEffects)
            lines.Add(Mark(e.goodOrBad, string.IsNullOrEmpty(e.optinalExplination) ? e.effect + " " + e.type + " " + e.amount : e.optinalExplination));
        effects.text = string.Join("\n", lines);
    }

    static string Mark(Recipe.GoodOrBad goodOrBad, string line) =>
        (goodOrBad == Recipe.GoodOrBad.Postive ? "<color=green>" : "<color=red>") + line + "</color>";
}
