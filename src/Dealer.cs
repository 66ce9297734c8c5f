/*
 * Runs a travelling weapon and recipe shop. StartDealing shows the stand and its screen marker and
 * draws four distinct gun indices and three distinct recipe indices; ShowWeapons and ShowRecipes
 * later turn those draws into buttons and recipe panels. The drawn indices persist until the next
 * StartDealing, so reopening the shop within one visit shows the same offer. StopDealing hides the
 * marker and plays the Outro animation on the first child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Dealer : MonoBehaviour
{
    public int weaponCost, recipeCost;

    public TextMeshProUGUI weaponCost_ui;

    public TextMeshProUGUI recipeCost_ui;

    public bool stoppedDealing = false;

    public GameObject dealer_ui;

    public GameObject weapon_ui_button;

    public Transform weapon_ui_parent;

    public Transform targetObject;

    public GameObject icon;
    public Sprite sprite;
    private GameObject ui_interact;
    private Transform ui_interactParent;

    public List<Button> weaponButtons, recipeButtons;

    public RecipeUIShower ui_recipe1, ui_recipe2, ui_recipe3;
    
    public int[] randomIndicesArray;
    public int[] randomIndicesArrayRecipe;

    // Start is called before the first frame update
    void Start()
    {
        weaponCost_ui.text = weaponCost + " per Weapon";
        recipeCost_ui.text = recipeCost + " per Recipe";
        // The marker is a ButtonFollowObject placed under the UI manager's icon parent and
        // tracking targetObject; it stays hidden until StartDealing.
        ui_interactParent = GameObject.Find("UIManager").GetComponent<UIManager>().bossIconParent;
        ui_interact = Instantiate(icon);
        ui_interact.transform.SetParent(ui_interactParent);
        ui_interact.GetComponent<ButtonFollowObject>().targetObject = targetObject;
        ui_interact.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
        ui_interact.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // This only disables: once buttons are greyed out here, nothing in this class turns them
        // back on.
        if (PlayerDataManager.instance.beanBucks < weaponCost)
        {
            foreach (var b in weaponButtons)
            {
                b.GetComponent<Button>().interactable = false;
            }
        }
    }

    public void StartDealing()
    {
        stoppedDealing = false;
        ui_interact.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(true);
        HashSet<int> uniqueIndices = new HashSet<int>();
        // The loop ends only after four distinct indices are drawn, so dealerGuns must hold at
        // least four guns, and dealerRecipes at least three for the next loop.
        while (uniqueIndices.Count < 4)
        {
            int randomIndex = UnityEngine.Random.Range(0, StaticGunHolder.instance.dealerGuns.Count);
            uniqueIndices.Add(randomIndex);
        }

        randomIndicesArray = uniqueIndices.ToArray();

        HashSet<int> uniqueIndicesRecipe = new HashSet<int>();
        while (uniqueIndicesRecipe.Count < 3)
        {
            int randomIndex = UnityEngine.Random.Range(0, StaticGunHolder.instance.dealerRecipes.Count);
            uniqueIndicesRecipe.Add(randomIndex);
        }

        randomIndicesArrayRecipe = uniqueIndicesRecipe.ToArray();

        foreach (var b in recipeButtons)
        {
            b.gameObject.SetActive(true);
        }
    }

    public void ShowWeapons()
    {
        // GetComponentsInChildren also returns the parent's own RectTransform, hence the check;
        // the old buttons are destroyed at end of frame, after the new ones are added.
        foreach (var c in weapon_ui_parent.GetComponentsInChildren<RectTransform>())
        {
            if (c != weapon_ui_parent.transform)
            {
                Destroy(c.gameObject);
            }
        }
        
        weaponButtons.Clear();

        for (int i = 0; i < 4; i++)
        {
            var bw = Instantiate(weapon_ui_button, weapon_ui_parent);
            bw.GetComponent<BuyWeapon>().gun = StaticGunHolder.instance.dealerGuns[randomIndicesArray[i]];
            bw.GetComponent<BuyWeapon>().UpdateInfo();
            bw.GetComponent<BuyWeapon>().dealer = this;
            bw.GetComponent<BuyWeapon>().type = StaticGunHolder.instance.dealerGuns[randomIndicesArray[i]].loadoutType;
            
            // Guns already owned as primary or secondary are shown but cannot be bought.
            if (StaticGunHolder.instance.unlockedPrimaryGuns.Contains(StaticGunHolder.instance.dealerGuns[randomIndicesArray[i]]) || StaticGunHolder.instance.unlockedSecondaryGuns.Contains(StaticGunHolder.instance.dealerGuns[randomIndicesArray[i]]))
            {
                bw.GetComponent<Button>().interactable = false;
            }
            
            weaponButtons.Add(bw.GetComponent<Button>());
        }
    }

    public void ShowRecipes()
    {
        ui_recipe1.gameObject.SetActive(true);
        ui_recipe2.gameObject.SetActive(true);
        ui_recipe3.gameObject.SetActive(true);

        // Each panel takes one of the three indices drawn in StartDealing, which must have run
        // first.
        ui_recipe1.recipe = StaticGunHolder.instance.dealerRecipes[randomIndicesArrayRecipe[0]];
        ui_recipe2.recipe = StaticGunHolder.instance.dealerRecipes[randomIndicesArrayRecipe[1]];
        ui_recipe3.recipe = StaticGunHolder.instance.dealerRecipes[randomIndicesArrayRecipe[2]];

        ui_recipe1.UpdateRecipeInfo();
        ui_recipe2.UpdateRecipeInfo();
        ui_recipe3.UpdateRecipeInfo();
    }

    public void StopDealing()
    {
        stoppedDealing = true;
        ui_interact.SetActive(false);
        // Restarts the Outro state at time 0 on layer 0, even if it is already playing.
        transform.GetChild(0).gameObject.GetComponent<Animator>().Play("Outro", 0, 0f);
    }
}
