/*
 * Plays the game through the host's simulated input and clock to check shooting, reloading, weapon
 * swaps, aiming, melee, kill rewards, status effects and a gun's clip and stash arithmetic. Most
 * tests load the game scene, wait for wave 1 and use Foe to freeze every enemy and set one
 * straight ahead. They then press keys or buttons and assert on components found in the scene.
 * Click and Tap hold a button for one frame and release it in the next, so the game sees a
 * separate down frame and up frame. Each test ends by checking that the captured log holds no
 * exception.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class CombatTests : GameTest
{
    static void Click(int button = 0) { Host.MouseDown(button); Host.Frame(); Host.MouseUp(button); Host.Frame(); }

    static void Tap(KeyCode key) { Host.Press(key); Host.Frame(); Host.Release(key); Host.Frame(); }

    // Waits for wave 1, stops its enemies and puts one d metres in front of the view.
    static EnemyHealth Foe(float d)
    {
        Host.Run(4.5f);
        // Turning off both the Enemy script and its agent keeps every enemy where it is put and
        // stops it attacking, so a placed foe stays in the line of fire.
        foreach (var e in Object.FindObjectsOfType<Enemy>()) { e.enabled = false; e.GetComponent<NavMeshAgent>().enabled = false; }
        var foe = Find<EnemyHealth>();
        var cam = Find<Weapon>().cam;
        // The foe's transform is lowered one metre below the view line, and the result depends on
        // d alone, wherever the player stands.
        foe.transform.position = cam.position + cam.forward * d - Vector3.up;
        return foe;
    }

    static void Give(string recipe, int times)
    {
        // Searches the rare list, then the legendary list. First throws if no recipe has that
        // exact name.
        var r = Assets.RareRecipes.Concat(Assets.LegendaryRecipes).First(x => x.name == recipe);
        // Adds the same recipe object once per count, so the effect stacks on the player.
        for (int i = 0; i < times; i++) Find<RecipeManager>().AddRecipe(r);
    }

    /// <summary>
    /// Reads the text of the first DamageNumber under the boss icon parent, which is the figure
    /// shown for a hit.
    /// </summary>
    static string Shown(UIManager ui) => ui.bossIconParent.GetComponentInChildren<DamageNumber>().transform.Find("DamageNumber").GetComponent<TMPro.TextMeshProUGUI>().text;

    [Fact] // A click hits the enemy in view; R reloads; 2 and the wheel swap guns, a scoped one switching its camera on; the right button aims.
    public void Shooting()
    {
        // Set before LoadGame, so the loadout built as the scene loads takes the Revolver as its
        // second gun.
        PlayerPrefs.SetString("SecondaryWeapon", "Revolver");
        LoadGame();
        var w = Find<Weapon>();
        var ui = Find<UIManager>();
        var foe = Foe(5);
        int hp = foe.health;
        Click();
        Assert.Equal(hp - w.currentGun.damage, foe.health);
        // The trail ends where the shot struck. For a foe set 5 m out, that lies between 4.4 and
        // 4.6 m from the camera.
        Assert.InRange(Vector3.Distance(w.cam.position, Find<LineRender>().GetComponent<LineRenderer>().GetPosition(1)), 4.4f, 4.6f);
        Assert.Equal(w.currentGun.damage.ToString(), Shown(ui));
        Assert.True(ui.hitMarker.activeSelf);
        // One shot spends one round of the AR's 30.
        Assert.Equal(29, w.currentGun.clip);
        Assert.Equal("29", ui.ui_clip.text);
        Assert.True(w.currentBloom > 0);

        Tap(KeyCode.R);
        Assert.True(w.isReloading);
        Host.Run(2.1f);
        // The reload refills the spent round from a stash of 120, which gives 30 and 119.
        Assert.Equal((30, 119), (w.currentGun.clip, w.currentGun.stash));
        Assert.True(w.currentBloom <= 0);
        // A shot at nothing draws its trail out along the view
        foe.transform.position += Vector3.right * 20;
        Click();
        // With the foe moved 20 m aside nothing is hit, and the newest trail reaches about 1000 m
        // out.
        Assert.InRange(Vector3.Distance(w.cam.position, Object.FindObjectsOfType<LineRender>().Last().GetComponent<LineRenderer>().GetPosition(1)), 999, 1001);

        Tap(KeyCode.Alpha2);
        Assert.Equal("Revolver", w.currentGun.name);
        Assert.True(w.currentWeapon.GetComponent<SniperCamera>().sniperCam.gameObject.activeInHierarchy);
        // The short wait comes after the swap and before the shot.
        Host.Run(0.3f);
        Click();
        Tap(KeyCode.R);
        Host.Run(2.6f);
        // One revolver round is spent and reloaded from a stash of 36, which gives a full clip of
        // 6 and 35 left.
        Assert.Equal((6, 35), (w.currentGun.clip, w.currentGun.stash));
        // One scroll step goes back from the second gun to the first.
        Host.Scroll(1);
        Host.Frame();
        Assert.Equal("AR", w.currentGun.name);

        Host.MouseDown(1);
        Host.Run(0.5f);
        Assert.True(w.isAim);
        // Half a second of aiming has the field of view between 60 and 62. Letting go has it back
        // between 88 and 90.
        Assert.InRange(w.netCam.fieldOfView, 60, 62);
        Host.MouseUp(1);
        Host.Run(0.5f);
        Assert.False(w.isAim);
        Assert.InRange(w.netCam.fieldOfView, 88, 90);
        AssertNoException();
    }

    [Fact] // An empty shotgun reloads one shell each time round its reload clip until full.
    public void ShotgunReloadsAShellAtATime()
    {
        PlayerPrefs.SetString("PrimaryWeapon", "Shotgun");
        LoadGame();
        var w = Find<Weapon>();
        Host.Run(0.5f);
        // The gaps of 0.9 s space the shots so that each click fires, and six of them empty the
        // shotgun's clip.
        for (int i = 0; i < 6; i++) { Click(); Host.Run(0.9f); }
        Assert.Equal(0, w.currentGun.clip);
        // A click on an empty clip starts the reload rather than a shot.
        Click();
        var anim = w.currentWeapon.GetComponent<Animator>();
        Assert.True(w.currentGun.isReloading && anim.GetBool("Reload"));
        // Each pass checks that a shell has not landed 0.45 s in and has landed by 0.5 s. With i =
        // 3, for example, that is clip 3 and stash 33 (from 36). The reload flag and the
        // animator's Reload bool stay on until the sixth shell.
        for (int i = 1; i <= 6; i++)
        {
            Host.Run(0.45f);
            Assert.Equal(i - 1, w.currentGun.clip);
            Host.Run(0.05f);
            Assert.Equal((i, 36 - i), (w.currentGun.clip, w.currentGun.stash));
            Assert.Equal((i < 6, i < 6), (w.currentGun.isReloading, anim.GetBool("Reload")));
        }
        AssertNoException();
    }

    [Fact] // F swings; the swing's Hit damages the enemy within the hitbox's size only.
    public void MeleeSwing()
    {
        LoadGame();
        var w = Find<Weapon>();
        var foe = Foe(2);
        int hp = foe.health;
        Tap(KeyCode.F);
        // The gun is hidden while the swing plays, and the damage only lands later.
        Assert.False(w.currentWeapon.activeSelf);
        Assert.Equal(hp, foe.health);
        Host.Run(0.25f);
        // About 0.25 s into the swing the hit lands for 50.
        Assert.Equal(hp - 50, foe.health);
        // A foe set 2 m away is the only enemy in the hitbox, so every other enemy keeps full
        // health.
        Assert.All(Object.FindObjectsOfType<EnemyHealth>().Where(e => e != foe), e => Assert.Equal(e.maxHealth, e.health));
        Assert.Equal("50", Shown(Find<UIManager>()));
        Assert.True(Find<UIManager>().hitMarker.activeSelf);
        Host.Run(0.7f);
        // About 0.95 s after the key the gun shows again.
        Assert.True(w.currentWeapon.activeSelf);
        AssertNoException();
    }

    [Fact] // A killed chilli drops 35 points in tokens and a bean buck that fly to the player and are credited.
    public void EnemyHealthAndRewards()
    {
        LoadGame();
        var dead = Find<GameManager>().deathScreen;
        var stats = Find<PlayerStatsManager>();
        var player = Find<PlayerHealth>().transform;
        Host.Type("chilli\n");
        var foe = Foe(5);
        int hp = foe.health, beans = PlayerDataManager.instance.beanBucks;
        // With the button held, the gun fires on its own. The loop stops once the foe is
        // destroyed, since a destroyed Unity object tests false, or after 60 frames.
        Host.MouseDown();
        for (int i = 0; i < 60 && foe; i++) Host.Frame();
        Host.MouseUp();
        Assert.True(foe == null);
        Assert.Equal(1, dead.Kills);
        // The biggest single hit was 25. The last hit can go past the health that is left by as
        // much as 24, so DamageDone lies in hp to hp + 24.
        Assert.Equal(25, dead.MostDamageDone);
        Assert.InRange(dead.DamageDone, hp, hp + 24);
        // The kill drops four tokens worth 5, 10, 10 and 10, which makes the 35 points checked
        // once they are collected.
        Assert.Equal(new[] { 5, 10, 10, 10 }, Object.FindObjectsOfType<PointEffect>().Select(p => p.point).OrderBy(p => p));
        Assert.Equal(1, Find<BeanBuckEffect>().point);

        float nearest = float.MaxValue;
        // Frames run while any token or bean buck is still in the scene, for 200 frames at most.
        // The loop keeps the closest any token came to the player.
        for (int i = 0; i < 200 && (Find<PointEffect>() || Find<BeanBuckEffect>()); i++)
        {
            Host.Frame();
            foreach (var p in Object.FindObjectsOfType<PointEffect>()) nearest = Mathf.Min(nearest, Vector3.Distance(p.transform.position, player.position));
        }
        Assert.True(nearest < 1.5f, "tokens came to " + nearest);
        Assert.Equal((35, 35), (stats.points, dead.PointsCollected));
        Assert.Equal((beans + 1, 1), (PlayerDataManager.instance.beanBucks, dead.BeanBucksCollected));
        AssertNoException();
    }

    [Fact] // With frost, fire, then shock recipes, hits freeze (still for the lifetime), burn, then shock the enemy.
    public void StatusEffects()
    {
        LoadGame();
        var foe = Foe(5);
        var chef = foe.GetComponent<Enemy>();
        var agent = foe.GetComponent<NavMeshAgent>();
        var cam = Find<Weapon>().cam;
        // How far the enemy chases the player in half a second
        float Chase() { foe.transform.position = new Vector3(0, 0, 14); chef.enabled = agent.enabled = true; Host.Run(0.5f); chef.enabled = agent.enabled = false; return 14 - foe.transform.position.z; }
        Give("Ice Cream", 5);
        Click();
        Assert.NotNull(foe.GetComponentInChildren<Frost_Effect>());
        // While frozen the foe hardly moves at all.
        Assert.InRange(Chase(), 0, 0.01f);
        Host.Run(PlayerEffectManager.frost_lifetime);
        Assert.Null(foe.GetComponentInChildren<Frost_Effect>());
        Assert.Equal((3.5f, 6f), (chef.speed, chef.sprintSpeed));
        // Once the frost wears off, a sprint speed of 6 over 0.5 s closes about 3 m, hence the
        // range of 2.7 to 3.3.
        Assert.InRange(Chase(), 2.7f, 3.3f);
        // Chase left the foe off to one side, so it is put back in view before the next shot.
        foe.transform.position = cam.position + cam.forward * 5 - Vector3.up;

        Give("Chilli Flakes", 5);
        Host.Run(0.3f);
        int hp = foe.health;
        Click();
        Assert.NotNull(foe.GetComponentInChildren<Fire_Effect>());
        // This hit takes 18, and the burn then starts.
        Assert.Equal(hp - 18, foe.health);
        var dead = Find<GameManager>().deathScreen;
        int done = dead.DamageDone;
        Host.Run(1.05f);
        // About a second later one burn tick has added fire_damage to the run's damage total.
        Assert.Equal(done + PlayerEffectManager.fire_damage, dead.DamageDone);

        var recipes = Find<RecipeManager>();
        // A copy of the list is walked, because removing entries from a List while enumerating it
        // throws.
        foreach (var r in recipes.playerRecipes.ToArray()) recipes.RemoveRecipe(r);
        Give("Popping Candy", 5);
        // A second enemy, set 4 m out, stands in front of the burning foe at 5 m, so it takes the
        // shot. Its 18 plus the shock damage both count.
        Object.FindObjectsOfType<EnemyHealth>().First(e => e != foe).transform.position = cam.position + cam.forward * 4 - Vector3.up;
        Host.Run(0.3f);
        done = dead.DamageDone;
        Click();
        Assert.Equal(done + 18 + PlayerEffectManager.electricity_damage, dead.DamageDone);
        AssertNoException();
    }

    [Fact] // An empty clip fires nothing, a reload takes what the stash has, and T spends a pizza box to refill every gun.
    public void Gun_ClipAndStash_FireReloadRefill()
    {
        // A clone is used so the shared asset's clip and stash are left unchanged.
        var g = Assets.PrimaryGuns[0].Clone();
        int shots = 0;
        while (g.FireBullet()) shots++;
        Assert.Equal((30, 0), (shots, g.clip));
        g.stash = 10;
        // The reload can only take the 10 rounds the stash holds. A second reload with an empty
        // stash changes nothing.
        g.Reload();
        Assert.Equal((10, 0), (g.clip, g.stash));
        g.Reload();
        Assert.Equal(10, g.clip);

        LoadGame();
        var w = Find<Weapon>();
        var ui = Find<UIManager>();
        var boxes = Find<PizzaBoxSystem>();
        Host.Run(0.5f);
        Click();
        Tap(KeyCode.T);
        // With no pizza boxes, T only shows the alert, and the clip stays at 29.
        Assert.True(ui.pizzaBoxes_alert.activeSelf);
        Assert.Equal(29, w.currentGun.clip);
        boxes.pizzaBoxes = 1;
        w.loadout[1].stash = 0;
        Tap(KeyCode.T);
        // One box refills every gun: the AR's clip and its stash of 120, and the second gun's
        // stash back to 60.
        Assert.Equal((30, 120, 60), (w.currentGun.clip, w.currentGun.stash, w.loadout[1].stash));
        Assert.Equal(0, boxes.pizzaBoxes);
        Assert.True(ui.pizzaBoxes_alertMoreAmmo.activeSelf);
        AssertNoException();
    }
}
