/*
 * Runs the recipe choice screen: frees the cursor, stops the player's body, shows three panels and
 * fills them with random recipes drawn by rarity. The second pick must differ from the first and
 * the third from both, so each slot redraws until it does. After a choice, HasChosen waits one
 * second, then marks the choice as made and locks and hides the cursor again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecipeUIManager : MonoBehaviour
{
    public bool chosenRecipe = false;
    /// <summary>
    /// Thresholds on one random value from 0 to 1: below 0.65 picks common, from 0.65 up to 0.9
    /// picks rare, and the rest picks legendary, about 65, 25 and 10 percent.
    /// </summary>
    public float commonChance = 0.65f;
    public float rareChance = 0.9f;

    public GameObject uiPart;
    public RecipeUIShower ui_recipe1;
    public RecipeUIShower ui_recipe2;
    public RecipeUIShower ui_recipe3;

    List<GameObject> uiRecipes = new List<GameObject>();

    public void StartRecipeChoosing()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        // Cleared here and set again only by the coroutine below, so it reads false while the
        // choice is open.
        chosenRecipe = false;

        var playerGO = FindObjectOfType<PlayerHealth>().gameObject;
        // Zeroes the player's velocity so the body does not keep moving while the menu is up.
        playerGO.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

        ui_recipe1.gameObject.SetActive(true);
        ui_recipe2.gameObject.SetActive(true);
        ui_recipe3.gameObject.SetActive(true);

        // REFRESH UI
        uiPart.SetActive(false);
        // Turning the container off and back on re-enables it even when it was already active.
        uiPart.SetActive(true);

        float randomValue = Random.value;
        Recipe newRecipe;

        if (randomValue < commonChance)
        {
            newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticCommonRecipes);
        }
        else if (randomValue < rareChance)
        {
            newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticRareRecipes);
        }
        else
        {
            newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticLegendaryRecipes);
        }

        ui_recipe1.recipe = newRecipe;
        Recipe lastRecipe = newRecipe;

        // Redraws until the pick differs from slot one; this ends only if the reachable lists hold
        // at least two distinct recipes.
        while (true)
        {
            randomValue = Random.value;

            if (randomValue < commonChance)
            {
                newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticCommonRecipes);
            }
            else if (randomValue < rareChance)
            {
                newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticRareRecipes);
            }
            else
            {
                newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticLegendaryRecipes);
            }

            if (newRecipe != lastRecipe)
            {
                break;
            }
        }

        ui_recipe2.recipe = newRecipe;
        lastRecipe = newRecipe;

        while (true)
        {
            randomValue = Random.value;

            if (randomValue < commonChance)
            {
                newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticCommonRecipes);
            }
            else if (randomValue < rareChance)
            {
                newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticRareRecipes);
            }
            else
            {
                newRecipe = GetRandomRecipeFromList(StaticRecipeHolder.staticLegendaryRecipes);
            }

            // Slot three must differ from both earlier picks, which needs three distinct recipes
            // for the loop to end.
            if (newRecipe != lastRecipe && newRecipe != ui_recipe1.recipe)
            {
                break;
            }
        }

        ui_recipe3.recipe = newRecipe;

        ui_recipe1.UpdateRecipeInfo();
        ui_recipe2.UpdateRecipeInfo();
        ui_recipe3.UpdateRecipeInfo();
    }

    private Recipe GetRandomRecipeFromList(List<Recipe> recipeList)
    {
        // Integer Random.Range excludes the upper bound, so every index it returns is valid; an
        // empty list gives index 0, and the lookup throws.
        var randomIndex = Random.Range(0 ,recipeList.Count);
        return recipeList[randomIndex];
    }

    public void NewIcons()
    {
        foreach (GameObject uiRecipe in uiRecipes)
        {
            Destroy(uiRecipe);
        }
        uiRecipes.Clear();

        for (int i = 0; i < GetComponent<RecipeManager>().playerRecipes.Count; i++)
        {
        }
    }

    public void HasChosen()
    {
        StartCoroutine(HasChosenCO());
    }

    private IEnumerator HasChosenCO()
    {
        // The one-second wait keeps the cursor free and chosenRecipe false until it passes.
        yield return new WaitForSeconds(1f);
        FindObjectOfType<RecipeUIManager>().chosenRecipe = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
