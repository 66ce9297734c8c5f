using UnityEngine;
using UnityEngine.UI;

public class ByRecipeDealer : MonoBehaviour
{
    public RecipeUIShower recipeShower;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Button>().interactable = recipeShower.recipe.cost <= PlayerDataManager.instance.beanBucks;
    }
    
    public void GetRecipe()
    {
        FindObjectOfType<RecipeManager>().AddRecipe(recipeShower.recipe);
        FindObjectOfType<PlayerStatsManager>().LoseBeanBucks(recipeShower.recipe.cost);
        gameObject.SetActive(false);
    }
}
