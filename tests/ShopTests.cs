/*
 * Drives the running game through the test host (key presses, frames, mouse) to check the dealer
 * shop, the upgrade bench and the pause menu. Results are read back from the save file, the static
 * gun holder, the scene's managers and UI objects. OpenDealer writes a save with a chosen
 * bean-buck balance before loading, so the game starts from that balance and those unlocks.
 * AtBench and Tap act through the game's own input handling, while Click calls a button's handler
 * directly but only when the button could really be pressed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The key is held across one 0.02-second frame, and a further frame after release lets scripts
    /// see the key go up.
    /// </summary>
    static void Tap(KeyCode key) { Host.Press(key); Host.Frame(0.02f); Host.Release(key); Host.Frame(); }

    /// <summary>
    /// An inactive or non-interactable button does nothing, as a real click would. A frame passes
    /// either way so the UI updates before the caller asserts.
    /// </summary>
    static void Click(Button button, Action handler)
    {
        if (button.gameObject.activeInHierarchy && button.interactable) handler();
        Host.Frame();
    }

    /// <summary>
    /// Moves the player by setting the transform directly instead of walking, keeping the 1.05
    /// height the tests use throughout.
    /// </summary>
    static void StandAt(float x, float z) => Find<PlayerHealth>().transform.position = new Vector3(x, 1.05f, z);

    Dealer OpenDealer(int beanBucks)
    {
        // The save must exist before LoadGame reads it. The balance is spliced into the JSON as a
        // bare number.
        File.WriteAllText(dataPath + "/player.fooddata", "{\"unlockedPrimaryGuns\":[\"AR\"],\"unlockedSecondaryGuns\":[\"Pistol\"],\"unlockedRecipes\":[],\"beanBucks\":" + beanBucks + "}");
        LoadGame();
        Host.Frame();
        var dealer = Find<Dealer>();
        dealer.StartDealing();
        Host.Frame();
        StandAt(8, 8);
        // Gives the stand a moment to notice the player before E is pressed.
        Host.Run(0.1f);
        Tap(KeyCode.E);
        Assert.True(dealer.dealer_ui.activeSelf);
        return dealer;
    }

    static void AtBench(params string[] parts)
    {
        StandAt(-8, 7);
        Host.Run(0.6f);
        Tap(KeyCode.E);
        Host.Run(1);
        foreach (var part in parts)
        {
            // Each part's world position is projected to screen space and clicked there. Each
            // click takes three frames: move, down, up.
            Host.MousePosition(Camera.main.WorldToScreenPoint(GameObject.Find("UpgradeBench/" + part).transform.position));
            Host.Frame();
            Host.MouseDown(0);
            Host.Frame();
            Host.MouseUp(0);
            Host.Frame();
        }
    }

    // The dealer is brought as WaveManager brings it after wave 4 (StartDealing), then opened with E at its stand.
    [Fact]
    public void DealerVisit()
    {
        var dealer = OpenDealer(20);
        var gun = dealer.weaponButtons[0].GetComponent<BuyWeapon>();
        Click(gun.GetComponent<Button>(), gun.PickGun);
        var saved = SaveSystem.LoadPlayer();
        // The first gun costs 5, so the 20 written by OpenDealer drops to 15.
        Assert.Equal(15, saved.beanBucks);
        Assert.Contains(gun.gun.name, saved.unlockedPrimaryGuns.Concat(saved.unlockedSecondaryGuns));
        Assert.Contains(gun.gun, StaticGunHolder.instance.unlockedPrimaryGuns.Concat(StaticGunHolder.instance.unlockedSecondaryGuns));
        // A bought gun's button is turned off so it cannot be bought twice.
        Assert.False(gun.GetComponent<Button>().interactable);
        var recipe = dealer.recipeButtons[0].GetComponent<ByRecipeDealer>();
        Click(dealer.recipeButtons[0], recipe.GetRecipe);
        Assert.Contains(recipe.recipeShower.recipe, Find<RecipeManager>().playerRecipes);
        Assert.Equal(15 - recipe.recipeShower.recipe.cost, SaveSystem.LoadPlayer().beanBucks);
        Assert.Equal(recipe.recipeShower.recipe.cost + " per Recipe", dealer.recipeCost_ui.text);
        Host.Run(0.5f);
        Tap(KeyCode.E);
        Assert.False(dealer.dealer_ui.activeSelf);
        StandAt(8, 2);
        Host.Run(0.5f);
        // A press on a short frame that holds no physics step: the frame before ends half-way between two
        Host.Frame(0.03f - Time.time % 0.02f);
        Host.Press(KeyCode.E);
        Host.Frame(1 / 240f);
        Host.Release(KeyCode.E);
        Host.Frame();
        Assert.True(dealer.stoppedDealing);
        Host.Run(1);
        Assert.False(dealer.transform.GetChild(0).gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void UpgradeBenchPurchases()
    {
        LoadGame();
        var player = Find<PlayerHealth>();
        var stats = Find<PlayerStatsManager>();
        var boxes = player.GetComponent<PizzaBoxSystem>();
        // Pizza costs 500 (1500 to 1000) and coffee 750 (1000 to 250).
        stats.points = 1500;
        player.health = 40;
        AtBench("Pizza", "Buy");
        Assert.Equal(1, boxes.pizzaBoxes);
        Assert.Equal(1000, stats.points);
        AtBench("Coffee", "Buy");
        Assert.Equal(player.maxHealth, player.health);
        Assert.Equal(250, stats.points);
        var gun = player.GetComponent<Weapon>().loadout[0];
        // Firing for half a second empties part of the clip. T then refills it and uses up the one
        // pizza box.
        Host.MouseDown(0);
        Host.Run(0.5f);
        Host.MouseUp(0);
        Host.Frame();
        Assert.True(gun.clip < gun.clipsize);
        Tap(KeyCode.T);
        Assert.Equal(gun.clipsize, gun.clip);
        Assert.Equal(0, boxes.pizzaBoxes);
        AssertNoException();
    }

    [Fact]
    public void PauseAndResume()
    {
        LoadGame();
        var pause = Find<PauseMenu>();
        var panel = pause.transform.GetChild(0).gameObject;
        Tap(KeyCode.Escape);
        float t = Time.time;
        Host.Run(1);
        Assert.True(PauseMenu.paused && panel.activeSelf);
        // While paused, game time stands still through a whole second of frames.
        Assert.Equal(t, Time.time);
        Tap(KeyCode.Escape);
        Host.Run(0.5f);
        Assert.False(PauseMenu.paused || panel.activeSelf);
        Assert.True(Time.time > t);
        Tap(KeyCode.Escape);
        // Restart reloads the Game scene, so the old PauseMenu compares as destroyed and a new one
        // is found. The time scale is back to 1 even though the menu was open.
        pause.Restart();
        Host.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(!pause && Find<PauseMenu>() && !PauseMenu.paused);
        Assert.Equal(1, Time.timeScale);
        Tap(KeyCode.Escape);
        // Quit loads the scene at build index 0, again with normal time scale.
        Find<PauseMenu>().Quit();
        Host.Frame();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
        AssertNoException();
    }

    // Too few bean bucks: no gun or recipe can be bought, nothing is taken; with the exact cost a recipe can be.
    [Fact]
    public void DealerRefusesWithoutBeanBucks()
    {
        var dealer = OpenDealer(4);
        foreach (var b in dealer.weaponButtons) Click(b, b.GetComponent<BuyWeapon>().PickGun);
        foreach (var b in dealer.recipeButtons) Click(b, b.GetComponent<ByRecipeDealer>().GetRecipe);
        var saved = SaveSystem.LoadPlayer();
        Assert.Equal(4, saved.beanBucks);
        // The save still lists only the two starting guns.
        Assert.Equal(new[] { "AR", "Pistol" }, saved.unlockedPrimaryGuns.Concat(saved.unlockedSecondaryGuns));
        Assert.Empty(StaticGunHolder.instance.unlockedPrimaryGuns.Concat(StaticGunHolder.instance.unlockedSecondaryGuns));
        Assert.Empty(Find<RecipeManager>().playerRecipes);
        // One more buck brings the balance to 5, exactly the first recipe's cost.
        Find<PlayerStatsManager>().GainBeanBucks(1);
        Host.Frame();
        Click(dealer.recipeButtons[0], dealer.recipeButtons[0].GetComponent<ByRecipeDealer>().GetRecipe);
        Assert.Single(Find<RecipeManager>().playerRecipes);
        AssertNoException();
    }

    // Too few points: neither a pizza box nor coffee is given, nothing is taken.
    [Fact]
    public void BenchRefusesWithoutPoints()
    {
        LoadGame();
        var player = Find<PlayerHealth>();
        var stats = Find<PlayerStatsManager>();
        // 400 is below both the 500 for pizza and the 750 for coffee.
        stats.points = 400;
        player.health = 40;
        AtBench("Pizza", "Buy", "Coffee", "Buy");
        Assert.True(GameObject.Find("UpgradeBench/CantBuy").activeSelf);
        Assert.Equal(0, player.GetComponent<PizzaBoxSystem>().pizzaBoxes);
        Assert.Equal(40, player.health);
        Assert.Equal(400, stats.points);
        AssertNoException();
    }
}
