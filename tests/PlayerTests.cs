/*
 * Plays the game scene with simulated keys and mouse to check movement, health and armour, the
 * death screen, recipe offers and their effects, and the points HUD. Frames step at 1/60 s, so
 * speeds and turn angles are checked against that step. NextWave and Kill clear waves quickly, and
 * objectives are cut down to one so that a given event comes up. Several recipes are built in code
 * from single effects, which lets each arithmetic operation be checked with known numbers and then
 * removed again.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Op = Recipe.EffectType;

public class PlayerTests : GameTest
{
    static string Text(string path) => GameObject.Find(path).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Horizontal speed only, so jumps and falls don't count.
    /// </summary>
    static float Flat(Rigidbody rb) => new Vector3(rb.velocity.x, 0, rb.velocity.z).magnitude;

    [Fact] // WASD moves, Shift sprints, Space jumps from the ground only, C slides; speed stays under the maximum; the mouse turns the view.
    public void Moving()
    {
        LoadGame();
        Host.Run(1);
        var move = Find<PlayerMovement>();
        var rb = move.GetComponent<Rigidbody>();
        var stats = Find<PlayerStatsManager>().currentStats;
        var slow = ScriptableObject.CreateInstance<Recipe>();
        // With the default top speed of 20 and walking speed of 10, this gives a cap of 14. The
        // sprint check then needs more than 13, and the fastest speed seen must lie between 10 and
        // 14.
        slow.playerNumberbasedEffect.Add(new PlayerNumberbasedEffect { effect = PlayerNumberbasedEffect.Effect.Player_Max_Speed, type = Op.Minus, amount = 6 });
        Find<RecipeManager>().AddRecipe(slow);
        float top = 0;
        // Steps frames at 60 a second and records the fastest horizontal speed seen.
        void Run(float s) { for (int i = (int)(s * 60); i > 0; i--) { Host.Frame(); top = Math.Max(top, Flat(rb)); } }

        Host.Press(KeyCode.W);
        Run(1);
        Assert.True(move.transform.position.z > 5 && move.walking && move.animator.GetBool("Walking"));
        Assert.InRange(Flat(rb), stats.walkingSpeed * 0.9f, stats.walkingSpeed * 1.1f);
        Host.Press(KeyCode.LeftShift);
        Run(1);
        Assert.True(move.sprinting && move.animator.GetBool("Sprinting"));
        Assert.True(Flat(rb) > stats.walkingSpeed * 1.3f);
        Host.Press(KeyCode.C);
        Run(0.2f);
        Assert.True(move.isCrouching && move.animator.GetBool("Sliding"));
        // Sliding halves the capsule's height.
        Assert.Equal(2.586444f / 2, move.GetComponent<CapsuleCollider>().height, 3);
        Host.Release(KeyCode.C);
        Host.Release(KeyCode.LeftShift);
        Host.Release(KeyCode.W);
        Run(1.5f);
        // After all keys are released for 1.5 s, the player has stopped, stood up and is on the
        // ground.
        Assert.True(!move.isCrouching && Flat(rb) < 1 && move.grounded);
        Assert.True(top > stats.walkingSpeed && top <= stats.maxSpeed);

        float y = move.transform.position.y;
        Host.Press(KeyCode.Space);
        Run(0.4f);
        // In 0.4 s a jump rises more than a metre.
        Assert.True(!move.grounded && move.transform.position.y > y + 1);
        Host.Release(KeyCode.Space);
        Run(0.1f);
        float rising = rb.velocity.y;
        Host.Press(KeyCode.Space);
        Run(0.05f);
        // Pressing Space again in the air adds no lift, and the vertical speed keeps falling.
        Assert.True(rb.velocity.y < rising);
        Host.Release(KeyCode.Space);
        Run(2);
        Assert.True(move.grounded);
        Assert.Equal(y, move.transform.position.y, 1);

        var look = Find<Look>();
        Host.MouseMove(12, 6);
        Host.Frame();
        // One frame of mouse movement turns the view by the distance times sens times the 1/60 s
        // step. Upward pitch shows as 360 minus that angle.
        Assert.Equal(12 * look.sens / 60, move.transform.eulerAngles.y, 2);
        Assert.Equal(360 - 6 * look.sens / 60, look.cam.localEulerAngles.x, 2);
        AssertNoException();
    }

    [Fact] // Armour takes hits first and regenerates; the HUD follows; at zero health the death screen lists the run.
    public void HealthArmourDeath()
    {
        LoadGame();
        Host.Run(4.5f);
        var player = Find<PlayerHealth>();
        var ui = Find<UIManager>();
        var foes = UnityEngine.Object.FindObjectsOfType<Enemy>();
        foreach (var e in foes) { e.enabled = false; e.GetComponent<NavMeshAgent>().enabled = false; }
        // One chef shoots from within its attack range; each shot waits for its hit
        var chef = foes[0];
        // The chef is set 6 m down z, and the shots only count once their hit lands.
        chef.transform.position = new Vector3(0, 0, 6);
        chef.enabled = true;
        int shots = 0;
        // Waits up to 3 s for health plus armour to drop, then 0.4 s more so one shot is counted
        // once.
        void Shot() { int hp = player.health + player.armor; RunUntil(() => player.health + player.armor < hp, 3); Host.Run(0.4f); shots++; }

        Shot();
        // Each shot takes 10. The first leaves the armour at 40 and doesn't touch health.
        Assert.Equal((100, 40), (player.health, player.armor));
        Assert.Equal(("100", "40"), (ui.ui_currentHealth.text, ui.ui_currentArmor.text));
        Assert.Equal(40, ui.ui_armorSlider.value, 0);
        Assert.True(ui.hurtArmor.activeSelf && !ui.hurt1.activeSelf);
        while (player.health == 100 && shots < 30) Shot();
        Assert.Equal(0, player.armor);
        Assert.InRange(player.health, 90, 99);
        Shot();
        Assert.InRange(player.health, 80, 89);
        Assert.True(ui.hurt1.activeSelf);
        Assert.Equal(player.health.ToString(), ui.ui_currentHealth.text);
        Assert.Equal(player.health, ui.ui_healthSlider.value, 0);
        Assert.True(ui.hurt2.GetComponent<UnityEngine.UI.Image>().color.a > 0);
        chef.enabled = false;
        Host.Run(9.5f);
        Assert.Equal(0, player.armor);
        Host.Run(1);
        // Armour stays at 0 for 9.5 s after the last hit and has 5 back one second later.
        Assert.Equal((5, "5"), (player.armor, ui.ui_currentArmor.text));

        var kill = foes[1].GetComponent<EnemyHealth>();
        int dealt = kill.health;
        // This kill is the single one, and the damage dealt, that the death screen should list.
        kill.TakeDamage(dealt);
        Host.Run(2);
        chef.enabled = true;
        var death = Find<DeathScreen>();
        while (!death.transform.GetChild(0).gameObject.activeSelf && shots < 60) Shot();
        var timer = Find<Timer>();
        float alive = timer.elapsedTime;
        Host.Run(1);
        // The timer stops at death.
        Assert.Equal(alive, timer.elapsedTime);
        Assert.Null(GameObject.Find("Canvas"));
        // The time is minutes, seconds and hundredths. For example, 75.25 s gives 01:15.25.
        string time = string.Format("{0:00}:{1:00}.{2:00}", Math.Floor(alive / 60), Math.Floor(alive % 60), Math.Floor(alive * 100 % 100));
        // Damage dealt appears twice, as the total and the biggest hit, and damage taken is 10 per
        // shot counted.
        Assert.Equal(new[] { time, "1", dealt.ToString(), dealt.ToString(), (shots * 10).ToString(), "0", "0", "25", "0" }, death.stats.text.Split('\n'));
        Assert.Equal("Normal", death.difficulty.text);
        AssertNoException();
    }

    [Fact] // After wave 3 three different recipes are offered; the pick is paid for and changes the player's and guns' stats.
    public void Recipes()
    {
        LoadGame();
        // Only the Capture Point objective is kept, so that objective is the one after wave 3.
        Waves.objectiveEvents.RemoveAll(o => o.name != "Capture Point");
        var choice = Find<RecipeUIManager>();
        Host.Run(4.2f);
        NextWave();
        NextWave();
        Assert.Equal(3, Waves.waveCount);
        Assert.False(choice.uiPart.activeSelf);
        Kill();
        // Standing on the capture point opens the offer, and chosenRecipe going false marks that
        // it started.
        Find<PlayerHealth>().transform.position = Find<CaptureObjective>().transform.position + Vector3.up * 1.05f;
        RunUntil(() => !choice.chosenRecipe);
        var panels = new[] { choice.ui_recipe1, choice.ui_recipe2, choice.ui_recipe3 };
        Assert.True(choice.uiPart.activeSelf);
        Assert.Equal(3, panels.Select(p => p.recipe).Distinct().Count());
        Assert.All(panels, p => Assert.Equal((p.recipe.name, "p " + p.recipe.cost), (p.recipeName.text, p.cost.text)));

        var psm = Find<PlayerStatsManager>();
        // The panel with the most gun effects is picked, so the gun's stats are sure to change.
        var pick = panels.OrderByDescending(p => p.recipe.gunNumberBasedEffect.Count).First();
        int points = psm.points;
        pick.GetComponentInChildren<BuyRecipe>().GetRecipe();
        Assert.Equal(points - pick.recipe.cost, psm.points);
        Assert.Equal(new[] { pick.recipe }, Find<RecipeManager>().playerRecipes);
        // After buying, only the bought panel stays shown. About a second later the whole offer
        // closes.
        Assert.All(panels, p => Assert.Equal(p == pick, p.gameObject.activeSelf));
        Host.Run(1.1f);
        Assert.True(choice.chosenRecipe);
        Assert.False(choice.uiPart.activeSelf);
        var s = psm.currentStats;
        var gun = Find<Weapon>().loadout[0];
        // Compares every field of the stats by reflection. At least one has to differ from the
        // defaults.
        Assert.Contains(typeof(PlayerStats).GetFields(), f => !f.GetValue(s).Equals(f.GetValue(psm.defStats)));
        // The equipped gun takes its clip, damage and recoil from the current stats, and they
        // differ from the asset's.
        Assert.Equal((s.primaryWeaponClipSize, (int)s.primaryWeaponDamage, s.primaryWeaponRecoil, s.primaryWeaponAimRecoil), (gun.clipsize, gun.damage, gun.recoilAmount, gun.AIMrecoilAmount));
        Assert.NotEqual((Assets.PrimaryGuns[0].clipsize, Assets.PrimaryGuns[0].damage, Assets.PrimaryGuns[0].recoilAmount, Assets.PrimaryGuns[0].AIMrecoilAmount), (gun.clipsize, gun.damage, gun.recoilAmount, gun.AIMrecoilAmount));
        RunUntil(() => Waves.waveCount == 4);

        // The next offer shows after its wave, and a Skip takes it off the screen too
        RunUntil(() => { Kill(); return choice.uiPart.activeSelf; });
        // The one button marked safe is the Skip.
        choice.uiPart.GetComponentsInChildren<BuyRecipe>().Single(b => b.safe).GetRecipe();
        Host.Run(1.1f);
        Assert.False(choice.uiPart.activeSelf);

        // A bad effect reads differently from a good one
        panels[0].recipe = Assets.CommonRecipes.Single(r => r.name == "Crispy Bacon");
        panels[0].UpdateRecipeInfo();
        // A good effect is written in green and a bad one in red, as effect, operation and amount.
        Assert.Equal(new[] { "<color=green>Max_Player_Armor Plus 25</color>", "<color=red>Player_Jump_Height Minus 0.5</color>" }, panels[0].effects.text.Split('\n'));
        AssertNoException();
    }

    [Fact] // Points and bean bucks show and change; alerts show; icons follow their targets on screen.
    public void PointsAndHud()
    {
        LoadGame();
        // Only Taco Tuesday is kept, so its alert is the one that comes up.
        Waves.objectiveEvents.RemoveAll(o => o.name != "Taco Tuesday");
        Host.Run(4.2f);
        Assert.Equal(("p 0", "b 0"), (Text("Canvas/Points/Points"), Text("Canvas/Points/BeanBucks")));
        Host.Type("chilli\n");
        NextWave();
        // Wave 1's kills give 50 points, and the newest popup shows the last token's 5 or 10.
        Assert.Equal("p 50", Text("Canvas/Points/Points"));
        Assert.Matches(@"^\+(5|10)$", Text("Canvas/Points/NewPoints/NewPoints"));
        int chillies = UnityEngine.Object.FindObjectsOfType<Enemy>().Length;
        var alert = Find<Alert>();
        RunUntil(() => { Kill(); return Waves.waveCount == 3; });
        RunUntil(() => alert.alert.activeSelf, 3);
        Assert.Equal("! Taco Tuesday !", alert.title.text);
        Host.Run(2.1f);
        Assert.False(alert.alert.activeSelf);
        // Each chilli adds 35 points and one bean buck. For example, two chillies give p 120 and b
        // 2.
        Assert.Equal(("p " + (50 + 35 * chillies), "b " + chillies, "+1"), (Text("Canvas/Points/Points"), Text("Canvas/Points/BeanBucks"), Text("Canvas/Points/NewBeanBucks/NewPoints")));

        var cam = Find<Weapon>().netCam;
        var icons = Find<UIManager>().bossIconParent.GetComponentsInChildren<ButtonFollowObject>();
        // There is one icon for each TacoFood in the scene.
        Assert.Equal(UnityEngine.Object.FindObjectsOfType<TacoFood>().Length, icons.Length);
        Vector3 before = icons[0].transform.position;
        Host.MouseMove(30, 0);
        Host.Frame();
        Assert.NotEqual(before, icons[0].transform.position);
        // After the view turns, each icon sits on its target's screen point.
        Assert.All(icons, i => Assert.Equal(cam.WorldToScreenPoint(i.targetObject.position), i.transform.position));
        AssertNoException();
    }

    [Fact] // Armour takes a hit first and only what it cannot hold reaches health; without armour the whole hit does.
    public void ArmourAbsorbsThenOverflows()
    {
        LoadGame();
        Host.Frame();
        var player = Find<PlayerHealth>();
        (int, int) Hit(int armor, int dmg) { player.health = 100; player.armor = armor; player.TakeDamage(dmg); Host.Frame(); return (player.health, player.armor); }
        // Armour of 10 takes 10 of the 20 damage and health takes the other 10. Armour of 30 takes
        // all 20 and keeps 10. With no armour, health takes all 20.
        Assert.Equal((90, 0), Hit(10, 20));
        Assert.Equal((100, 10), Hit(30, 20));
        Assert.Equal((80, 0), Hit(0, 20));
    }

    [Fact] // Plus, Minus, Multiply (from zero too) and Divide change float and int stats, and removing the recipe undoes them.
    public void RecipeEffectsOfEachType()
    {
        LoadGame();
        Host.Frame();
        var r = ScriptableObject.CreateInstance<Recipe>();
        void Add(PlayerNumberbasedEffect.Effect e, Op t, float a) => r.playerNumberbasedEffect.Add(new PlayerNumberbasedEffect { effect = e, type = t, amount = a });
        void Gun(GunNumberBasedEffect.Effect e, Op t, float a) => r.gunNumberBasedEffect.Add(new GunNumberBasedEffect { effect = e, type = t, amount = a });
        Add(PlayerNumberbasedEffect.Effect.Max_Player_Health, Op.Plus, 25);
        Add(PlayerNumberbasedEffect.Effect.Player_Walking_Speed, Op.Minus, 2);
        Add(PlayerNumberbasedEffect.Effect.Player_Jump_Height, Op.Multiply, 2);
        Add(PlayerNumberbasedEffect.Effect.Player_Armor_Speed, Op.Divide, 4);
        Add(PlayerNumberbasedEffect.Effect.Player_Max_Speed, Op.Plus, 5);
        Gun(GunNumberBasedEffect.Effect.Primary_Weapon_Clip_Size, Op.Plus, 5);
        Gun(GunNumberBasedEffect.Effect.Secondary_Weapon_Clip_Size, Op.Minus, 2);
        Gun(GunNumberBasedEffect.Effect.Primary_Weapon_Stash_Size, Op.Multiply, 1.5f);
        Gun(GunNumberBasedEffect.Effect.Secondary_Weapon_Stash_Size, Op.Divide, 4);
        r.statusEffects.Add(new StatusEffect { effect = StatusEffect.Effect.Fire_Chance, type = Op.Multiply, amount = 1.5f });
        r.statusEffects.Add(new StatusEffect { effect = StatusEffect.Effect.Electricity_Damage, type = Op.Divide, amount = 3 });
        var manager = Find<RecipeManager>();
        var s = Find<PlayerStatsManager>().currentStats;
        manager.AddRecipe(r);
        Host.Frame();
        // Each result follows from a default and one operation: health 100 + 25, walking 10 - 2,
        // jump 550 × 2, armour regeneration 2 / 4 and top speed 20 + 5.
        Assert.Equal((125f, 8f, 1100f, 0.5f, 25f), (s.maxHealth, s.walkingSpeed, s.jumpHeight, s.armorRegenSpeed, s.maxSpeed));
        // The guns' stats are worked out the same way: primary clip 30 + 5, secondary clip 12 - 2,
        // primary stash 120 × 1.5 and secondary stash 60 / 4.
        Assert.Equal((35, 10, 180, 15), (s.primaryWeaponClipSize, s.secondaryWeaponClipSize, s.primaryWeaponStashSize, s.secondaryWeaponStashSize));
        // Multiplying the fire chance, which starts at 0, still gives 0.5. The whole-number
        // electricity damage goes from 10 / 3 to 3.
        Assert.Equal((0.5f, 3), (PlayerEffectManager.fire_chance, PlayerEffectManager.electricity_damage));
        Assert.Equal((125, 35), (Find<PlayerHealth>().maxHealth, Find<Weapon>().loadout[0].clipsize));
        // A second copy counts on the recipe's icon, which stays while one is left
        manager.AddRecipe(r);
        manager.RemoveRecipe(r);
        Assert.Equal("1", manager.smalluiRecipeParent.GetChild(0).Find("Amount").GetComponent<TMPro.TextMeshProUGUI>().text);
        manager.RemoveRecipe(r);
        Host.Frame();
        Assert.Equal(0, manager.smalluiRecipeParent.childCount);
        // Once the last copy is removed, every stat, including the electricity damage, is back at
        // its default.
        Assert.Equal((100f, 10f, 30, 0f, 10), (s.maxHealth, s.walkingSpeed, s.primaryWeaponClipSize, PlayerEffectManager.fire_chance, PlayerEffectManager.electricity_damage));
    }

    [Fact] // Each offer shows three different recipes, none repeating another pick of the same offer.
    public void RecipeOfferNeverRepeats()
    {
        LoadGame();
        Host.Frame();
        var choice = Find<RecipeUIManager>();
        // Picks are random, so 200 offers give repeats many chances to show up.
        for (int i = 0; i < 200; i++)
        {
            choice.StartRecipeChoosing();
            Assert.Equal(3, new[] { choice.ui_recipe1.recipe, choice.ui_recipe2.recipe, choice.ui_recipe3.recipe }.Distinct().Count());
        }
    }
}
