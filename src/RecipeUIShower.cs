/*
 * Fills a recipe card from its Recipe: the name, icon and rarity, a cost with its currency prefix,
 * and one coloured line per effect from the three effect lists. Nothing here runs on its own, so
 * UpdateRecipeInfo has to be called after recipe is set.
 */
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
            lines.Add(Line(e.goodOrBad, e.optinalExplination, e.effect, e.type, e.amount));
        foreach (GunNumberBasedEffect e in recipe.gunNumberBasedEffect)
            lines.Add(Line(e.goodOrBad, e.optinalExplination, e.effect, e.type, e.amount));
        foreach (StatusEffect e in recipe.statusEffects)
            lines.Add(Line(e.goodOrBad, e.optinalExplination, e.effect, e.type, e.amount));
        // The lines keep list order: player effects first, then gun effects, then status effects.
        // A recipe with no effects leaves the text empty.
        effects.text = string.Join("\n", lines);
    }

    /// <summary>
    /// A given explanation replaces the generated text. Without one, the effect, type and amount
    /// are joined with spaces, so an amount of 0.5 ends the line with " 0.5". Any value other than
    /// Postive is coloured red.
    /// </summary>
    static string Line(Recipe.GoodOrBad goodOrBad, string explanation, object effect, Recipe.EffectType type, float amount) =>
        (goodOrBad == Recipe.GoodOrBad.Postive ? "<color=green>" : "<color=red>")
        + (string.IsNullOrEmpty(explanation) ? effect + " " + type + " " + amount : explanation) + "</color>";
}
