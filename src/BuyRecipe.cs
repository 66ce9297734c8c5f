/*
 * Handles the choice of one recipe shown by a RecipeUIShower. Unless safe is set, it adds the
 * recipe to RecipeManager, charges its cost, and hides the other two offered recipe panels. In
 * every case it tells RecipeUIManager a choice was made and plays the Chosen animation from the
 * start.
 */
using UnityEngine;

public class BuyRecipe : MonoBehaviour
{
    public RecipeUIShower recipeShower;
    public Animator anim;
    public bool safe;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GetRecipe()
    {
        // With safe set, no recipe is added, nothing is charged and the panels stay as they are.
        // Only the choice is recorded.
        if (!safe)
        {
            FindObjectOfType<RecipeManager>().AddRecipe(recipeShower.recipe);
            // Special recipes are paid for with bean bucks and every other rarity with points.
            if (recipeShower.recipe.rarity == Recipe.Rarity.Special)
                FindObjectOfType<PlayerStatsManager>().LoseBeanBucks(recipeShower.recipe.cost);
            else
                FindObjectOfType<PlayerStatsManager>().LosePoints(recipeShower.recipe.cost);

            // Each slot stays active only if it is the shower that was picked, so the two unchosen
            // offers are hidden.
            FindObjectOfType<RecipeUIManager>().ui_recipe1.gameObject.SetActive(FindObjectOfType<RecipeUIManager>().ui_recipe1.gameObject == recipeShower.gameObject);
            FindObjectOfType<RecipeUIManager>().ui_recipe2.gameObject.SetActive(FindObjectOfType<RecipeUIManager>().ui_recipe2.gameObject == recipeShower.gameObject);
            FindObjectOfType<RecipeUIManager>().ui_recipe3.gameObject.SetActive(FindObjectOfType<RecipeUIManager>().ui_recipe3.gameObject == recipeShower.gameObject);
            
        }

        FindObjectOfType<RecipeUIManager>().HasChosen();

        anim.Play("Chosen", 0, 0f);
    }
}
