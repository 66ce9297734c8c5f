/*
 * Builds the game scene's UI. Hud makes the Canvas, hands each HUD element to the UIManager, and
 * builds the recipe-choice screen on a RecipeManager object. Menus makes the pause menu and death
 * screen as root objects outside the Canvas. Hud must run before Player and World, which read
 * ui.hitMarker and canvas. Menus must run after World, because it looks up the GameManager among
 * the roots to give it the death screen.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// The game's HUD and menus: Canvas with the UIManager's references, the recipe choice, pause and death screen.
public static partial class GameScene
{
    static void Hud()
    {
        // canvas and ui are assigned first, since almost every element below hangs off one of
        // them.
        canvas = UI("Canvas", null);
        ui = Obj("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
        var hud = ui.aliveHUD = UI("HUD", canvas, typeof(UISway));
        var ammo = UI("AMMO", hud, typeof(Animator));
        ui.ui_clip = Text("Clip", ammo);
        ui.ui_ammo = Text("Stash", ammo);
        ui.ui_Primary = UI("Primary", ammo, typeof(Image)).GetComponent<Image>();
        ui.ui_Secondary = UI("Secondary", ammo, typeof(Image)).GetComponent<Image>();
        var health = UI("Health", hud);
        // The health slider runs from 0 to 100 and starts at 100, matching the maxHealth that
        // Player gives PlayerHealth.
        ui.ui_healthSlider = Slider("Slider", health, 0, 100, 100);
        ui.ui_currentHealth = Text("Current", health);
        ui.ui_maxHealth = Text("Max", health);
        var armor = UI("Armor", hud);
        // The armor range of 0 to 50 matches PlayerHealth's maxArmor of 50.
        ui.ui_armorSlider = Slider("Slider", armor, 0, 50, 50);
        ui.ui_currentArmor = Text("Current", armor);
        ui.ui_maxArmor = Text("Max", armor);
        ui.pizzaBoxes_ui = Text("PizzaBoxes", hud);
        ui.pizzaBoxes_alert = Brief(Off(UI("NoPizzaBoxes", hud)), 1.5f);
        ui.pizzaBoxes_alertMoreAmmo = Brief(Off(UI("MoreAmmo", hud)), 1.5f);
        ui.ui_wave = Text("Wave", hud);
        // The wave animation is added to the same object as the wave text.
        ui.wave_anim = ui.ui_wave.gameObject.AddComponent<Animation>();
        ui.crosshair = UI("Crosshair", hud, typeof(Image));
        ui.hitMarker = Brief(Off(UI("HitMarker", hud, typeof(Image))), 0.2f);
        ui.hurt1 = Brief(Off(UI("Hurt1", canvas, typeof(Image))), 0.5f);
        // Unlike Hurt1 and HurtArmor, Hurt2 goes through neither Off nor Brief.
        ui.hurt2 = UI("Hurt2", canvas, typeof(Image));
        ui.hurtArmor = Brief(Off(UI("HurtArmor", canvas, typeof(Image))), 0.5f);
        ui.ui_capture = Off(UI("Capture", canvas));
        // The capture slider runs from 0 to 1 and starts empty.
        ui.ui_captureSlider = Slider("Slider", ui.ui_capture, 0, 1, 0);
        ui.ui_captureTitle = Text("Title", ui.ui_capture);
        ui.bossIconParent = UI("Icons", canvas).transform;
        ui.bossMusic = Off(Obj("BossMusic", canvas, typeof(Animator), typeof(AudioSource)));
        // One intro a boss, named after its introName; its clip ends with BossIntro.EndIntro(introName)
        ui.bossIntroParent = UI("BossIntros", canvas).transform;
        // These names must equal the introName values in World's BossWaveData entries, including
        // the spaces.
        foreach (var name in new[] { "MegaWatt", "Sushi Samurai", "Blastin Baker" })
            Animate(Off(UI(name, ui.bossIntroParent.gameObject, typeof(Animator), typeof(BossIntro))), "", 3, (3, "EndIntro", name));

        // Points and bean bucks, looked up by path
        var points = UI("Points", canvas);
        Text("Points", points);
        Text("NewPoints", Brief(UI("NewPoints", points), 1));
        Text("BeanBucks", points);
        // Both panels use "NewPoints" as the name of their text.
        Text("NewPoints", Brief(UI("NewBeanBucks", points), 1));
        var aoe = UI("AOE UI", canvas);
        // Fire and Slow are the uiName values that Aoe stores in CansAoe.ui_AOE.
        Off(UI("Fire", aoe, typeof(Image)));
        Off(UI("Slow", aoe, typeof(Image)));
        var stats = UI("PlayerStats", canvas, typeof(PlayerStatsUI)).GetComponent<PlayerStatsUI>();
        stats.ui = Off(UI("Panel", stats.gameObject));
        Text("Text", stats.ui);

        // Recipe choice: three offers, a pick is paid for; Skip takes none
        var rm = Obj("RecipeManager", null, typeof(PlayerStats), typeof(PlayerStats), typeof(PlayerStatsManager), typeof(RecipeManager), typeof(RecipeUIManager));
        var psm = rm.GetComponent<PlayerStatsManager>();
        psm.defStats = rm.GetComponents<PlayerStats>()[0];
        psm.currentStats = rm.GetComponents<PlayerStats>()[1];
        var manager = rm.GetComponent<RecipeManager>();
        manager.playerStatsManager = psm;
        manager.smalluiRecipeParent = UI("RecipeIcons", canvas).transform;
        manager.smalluiRecipe = SmallRecipe();
        var choice = rm.GetComponent<RecipeUIManager>();
        // chosenRecipe starts as true.
        choice.chosenRecipe = true;
        // Every Buy and the Skip play the offer's Chosen clip, which ends by hiding it
        choice.uiPart = Brief(Off(UI("Recipes", canvas)), 1, "Chosen");
        var panels = new RecipeUIShower[3];
        // The three offer panels each get a Buy button tied to their own panel. All three buttons
        // share the Animator on uiPart.
        for (int i = 0; i < 3; i++)
        {
            panels[i] = RecipePanel("Recipe" + (i + 1), choice.uiPart);
            var buy = UI("Buy", panels[i].gameObject, typeof(Button), typeof(BuyRecipe)).GetComponent<BuyRecipe>();
            buy.recipeShower = panels[i];
            buy.anim = choice.uiPart.GetComponent<Animator>();
        }
        var skip = UI("Skip", choice.uiPart, typeof(Button), typeof(BuyRecipe)).GetComponent<BuyRecipe>();
        // Skip is the only button flagged safe. It points at the first panel so that recipeShower
        // is filled.
        skip.safe = true;
        skip.recipeShower = panels[0];
        skip.anim = choice.uiPart.GetComponent<Animator>();
        choice.ui_recipe1 = panels[0];
        choice.ui_recipe2 = panels[1];
        choice.ui_recipe3 = panels[2];
    }

    /// <summary>
    /// The recipe-choice screen and the dealer shop both use this panel layout.
    /// </summary>
    static RecipeUIShower RecipePanel(string name, GameObject parent)
    {
        var s = UI(name, parent, typeof(RecipeUIShower)).GetComponent<RecipeUIShower>();
        s.recipeName = Text("Name", s.gameObject);
        s.icon = UI("Icon", s.gameObject, typeof(Image)).GetComponent<Image>();
        s.rarity = Text("Rarity", s.gameObject);
        s.cost = Text("Cost", s.gameObject);
        s.effects = Text("Effects", s.gameObject);
        return s;
    }

    // An owned recipe's icon with its count
    static GameObject SmallRecipe()
    {
        // Each call builds a separate prefab, so the recipe bar and the death screen each get
        // their own.
        var go = Assets.Prefab("SmallRecipe", typeof(RectTransform));
        UI("Icon", go, typeof(Image));
        Text("Amount", go);
        return go;
    }

    static void Menus()
    {
        // Pause: Escape toggles it; its options set the view defaults on the first start
        var pause = UI("PauseMenu", null, typeof(Animator), typeof(PauseMenu)).GetComponent<PauseMenu>();
        var panel = Off(UI("Panel", pause.gameObject));
        // The buttons are created here without any click listeners.
        foreach (var name in new[] { "Resume", "Restart", "Quit" }) UI(name, panel, typeof(Button));
        pause.options = OptionsPanel(pause.gameObject).gameObject;

        // Death screen: outside the Canvas, which it hides
        var death = UI("DeathScreen", null, typeof(DeathScreen)).GetComponent<DeathScreen>();
        var page = Off(UI("Panel", death.gameObject));
        death.stats = Text("Stats", page);
        death.primaryWeapon_ui = UI("Primary", page, typeof(Image)).GetComponent<Image>();
        death.secondaryWeapon_ui = UI("Secondary", page, typeof(Image)).GetComponent<Image>();
        death.difficulty = Text("Difficulty", page);
        death.difficultyIcon = UI("DifficultyIcon", page, typeof(Image)).GetComponent<Image>();
        death.recipesParent = UI("Recipes", page).transform;
        death.recipe_ui = SmallRecipe();
        death.RandomQuote = Text("Quote", page);
        // Find returns null if no root named GameManager exists, and GetComponent would then
        // throw. This is why Menus has to follow World.
        roots.Find(r => r.name == "GameManager").GetComponent<GameManager>().deathScreen = death;
    }
}
