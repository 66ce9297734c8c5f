/*
 * Keeps the on-screen box count current every frame and, once a recipe has been chosen, lets the T
 * key spend one box to call Initialize on every Gun in the Weapon loadout. Pressing T with no
 * boxes left shows a separate alert instead.
 */
using UnityEngine;

public class PizzaBoxSystem : MonoBehaviour
{
    public int pizzaBoxes;
    private RecipeUIManager recipeUI;
    private UIManager uiMan;

    void Awake()
    {
        uiMan = FindObjectOfType<UIManager>();
        recipeUI = FindObjectOfType<RecipeUIManager>();
    }

    void Update()
    {
        uiMan.pizzaBoxes_ui.text = pizzaBoxes.ToString();

        // No box can be spent until a recipe is chosen, but the counter above still updates before
        // this check.
        if(!recipeUI.chosenRecipe)
            return;

        if(pizzaBoxes > 0 && Input.GetKeyDown(KeyCode.T))
        {
            foreach(Gun g in this.GetComponent<Weapon>().loadout)
                g.Initialize();

            pizzaBoxes--;
            // Turning the alert off and then on again makes it re-run its enable behaviour even if
            // it was already visible, so repeated presses replay it.
            uiMan.pizzaBoxes_alertMoreAmmo.SetActive(false);
            uiMan.pizzaBoxes_alertMoreAmmo.SetActive(true);
        }

        else if(pizzaBoxes <= 0 && Input.GetKeyDown(KeyCode.T))
        {
            uiMan.pizzaBoxes_alert.SetActive(false);
            uiMan.pizzaBoxes_alert.SetActive(true);
        }
    }
}
