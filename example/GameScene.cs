/*
 * Build creates the whole game scene in code and activates it at the end. It resets roots, picks a
 * difficulty if none is set, and then runs the builders in a fixed order: Prefabs, the holders,
 * Hud, Player, World, Menus. Later steps read the static fields that earlier ones fill, such as
 * canvas, ui, player and the enemy prefabs. The layer constants serve as object layers and,
 * shifted, as bitmasks throughout these files.
 */
using System;
using System.Collections.Generic;
using EZCameraShake;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// Build index 1: the game. Managers, HUD, the player, the arena with its spawn points, bench and dealer,
// and the prefabs of enemies, bosses, objectives and rewards.
public static partial class GameScene
{
    /// <summary>
    /// For masks, each layer number becomes a bit: PlayerLayer 9 gives 1 &lt;&lt; 9 = 512.
    /// </summary>
    public const int EnemyLayer = 7, GroundLayer = 8, PlayerLayer = 9, NoRay = 2;
    static GameObject canvas, player;
    static UIManager ui;

    public static void Build()
    {
        // roots is replaced on each Build, so a repeated build starts from an empty list.
        roots = new List<GameObject>();
        // Started straight from the game scene: the first difficulty
        if (SetDifficulty.currentDifficulty == null) SetDifficulty.currentDifficulty = Assets.Difficulties[0];
        Prefabs();

        // Holders and save data (the menu's holders come along when the game is started from it)
        Assets.Holders((name, type) => Obj(name, null, type));

        Hud();
        Player();
        World();
        Menus();
        // Nothing in roots is switched on until every builder has finished wiring references.
        foreach (var go in roots) go.SetActive(true);
    }

    static void Player()
    {
        player = Obj("Player", null, typeof(Rigidbody), typeof(CapsuleCollider));
        player.tag = "Player";
        player.layer = PlayerLayer;
        // The player starts 1.05 above the floor's top surface at y = 0.
        player.transform.position = V(0, 1.05f, 0);
        player.GetComponent<Rigidbody>().mass = 3;
        var capsule = player.GetComponent<CapsuleCollider>();
        capsule.center = V(0, 0.2932222f, 0);
        capsule.height = 2.586444f;

        // Model, then the camera rig: Recoil yes/GunRecoil/Recoil/{cam/Main Camera, Weapon/WeaponHolder}
        var model = Obj("Model", player, typeof(Animator), typeof(MeshRenderer));
        var recoilYes = At(Obj("Recoil yes", player), 0, 0.812f, 0);
        var gunRecoil = Obj("GunRecoil", recoilYes);
        var recoil = Obj("Recoil", gunRecoil, typeof(CameraShaker));
        recoil.GetComponent<CameraShaker>().enabled = false;
        var cam = Obj("cam", recoil);
        var main = Obj("Main Camera", cam, typeof(Camera));
        main.tag = "MainCamera";
        var weaponRoot = Obj("Weapon", recoil);
        // The weapon holder sits 0.3 right, 0.3 down and 0.5 forward of the Weapon root.
        var holder = At(Obj("WeaponHolder", weaponRoot, typeof(Animator), typeof(SwayNBobScript)), 0.3f, -0.3f, 0.5f);

        // Weapon first: PlayerSetStats reads its loadout in Start, before PlayerHealth's Update takes the stats
        var w = player.AddComponent<Weapon>();
        // The base loadout is the AR and the Pistol, the first entries of their lists. Both are
        // also unlocked by Holders.
        w.base_loadout = new List<Gun> { Assets.PrimaryGuns[0], Assets.SecondaryGuns[0] };
        // The loadout has two empty slots, primary and secondary.
        w.loadout = new List<Gun> { null, null };
        w.weaponParent = holder.transform;
        w.cam = main.transform;
        w.netCam = main.GetComponent<Camera>();
        w.recoilCam = recoil.transform;
        w.anotherRecoilCam = gunRecoil.transform;
        w.defFOV = 90;
        w.weaponHolderAnimator = holder.GetComponent<Animator>();
        // hitMarker comes from Hud, which must have run already.
        w.hitAnim = ui.hitMarker.GetComponent<Animator>();
        w.sway = holder.GetComponent<SwayNBobScript>();
        // The mask leaves out NoRay and the player's own layer: 4 | 512 = 516, then inverted.
        w.canBeShot = ~(1 << NoRay | 1 << PlayerLayer);
        w.playerDesign = model;
        var trail = Assets.Prefab("BulletTrail", typeof(LineRenderer), typeof(LineRender), typeof(DestroyMe));
        // Each bullet trail lives for 0.1 s.
        trail.GetComponent<DestroyMe>().destroyTime = 0.1f;
        w.bulletTrail = trail.GetComponent<LineRender>();
        w.melee = Assets.Prefab("Melee", typeof(Animator), typeof(Melee), typeof(DestroyMe));
        // The melee object lasts 0.66 s, the same length as its clip, which fires Hit at 0.25 s.
        w.melee.GetComponent<DestroyMe>().destroyTime = 0.66f;
        var melee = w.melee.GetComponent<Melee>();
        melee.hitBoxParent = At(Obj("HitBoxParent", w.melee), 0, 0, 1).transform;
        Animate(w.melee, "", 0.66f, (0.25f, "Hit", null));
        melee.hitBox = Assets.Prefab("MeleeHitBox", typeof(Melee_HitBox));
        Set(melee.hitBox.GetComponent<Melee_HitBox>(), "size", 1.5f, "damage", 50);

        player.AddComponent<PlayerSetStats>();
        var health = player.AddComponent<PlayerHealth>();
        // Health and armor start full: 100 and 50, the same maximums the HUD sliders use.
        health.maxHealth = health.health = 100;
        health.maxArmor = health.armor = 50;
        health.armorRegen = 5;
        health.armorRegenSpeed = 2;
        var move = player.AddComponent<PlayerMovement>();
        move.playerCam = cam.transform;
        move.orientation = player.transform;
        move.animator = model.GetComponent<Animator>();
        move.recoil = recoilYes.transform;
        move.sprintMultiplier = 1.5f;
        move.maxWalkingSpeed = 10;
        move.maxSpeedSprintMod = 15;
        move.airMaxSpeed = 20;
        // The ground mask is 256 | 1 = 257, which is GroundLayer plus layer 0.
        move.whatIsGround = 1 << GroundLayer | 1;
        var look = player.AddComponent<Look>();
        look.player = player.transform;
        look.cam = cam.transform;
        look.weapon = weaponRoot.transform;
        look.maxAngle = 90;
        player.AddComponent<PizzaBoxSystem>();
    }

    static void World()
    {
        // The floor is a 120 × 120 box, 1 thick and centered at y = -0.5, so its top is at y = 0.
        var floor = At(Obj("Floor", null, typeof(BoxCollider), typeof(MeshRenderer)), 0, -0.5f, 0);
        floor.layer = GroundLayer;
        floor.GetComponent<BoxCollider>().size = V(120, 1, 120);

        // Spawn points, each skipped while the player is within its sightRange
        var spawns = Obj("Spawns", null);
        // The numbers are read as x,z pairs, and the points are named from 1. For example,
        // Points("Boss", 10, 0, 30, 0, -30, 30, 0) makes Boss1 at (0, 30), Boss2 at (0, -30) and
        // Boss3 at (30, 0). An odd count makes xz[i + 1] throw.
        List<Transform> Points(string name, float range, params float[] xz)
        {
            var list = new List<Transform>();
            var group = Obj(name, spawns);
            for (int i = 0; i < xz.Length; i += 2)
            {
                var check = At(Obj(name + (i / 2 + 1), group, typeof(EnemySpawnPlayerCheck)), xz[i], 0, xz[i + 1]).GetComponent<EnemySpawnPlayerCheck>();
                check.sightRange = range;
                check.whatIsPlayer = 1 << PlayerLayer;
                list.Add(check.transform);
            }
            return list;
        }

        // GameManager: waves, alerts and the clock
        var gm = Obj("GameManager", null, typeof(GameManager), typeof(WaveManager), typeof(Alert), typeof(Timer), typeof(WaveStarter));
        gm.GetComponent<GameManager>().player = player;
        var waves = gm.GetComponent<WaveManager>();
        waves.initialSpawnDelay = 1;
        waves.enemySpawnDelay = 0.5f;
        waves.maxEnemiesAtOnce = 30;
        waves.enemies = new List<GameObject>();
        // Chefs come from wave 1 with a multiplier of 1, and cooks from wave 2 with 0.5.
        waves.normalEnemies = new List<EnemyWaveData> { Wave(chef, 1, 1), Wave(cook, 2, 0.5f) };
        waves.chefEnemies = new List<EnemyWaveData> { Wave(cook, 3, 0.5f) };
        waves.ChilliMode = new List<EnemyWaveData> { Wave(chilli, 1, 1) };
        waves.bossEnemies = new List<BossWaveData>
        {
            new BossWaveData { enemyPrefab = megaWatt, startWave = 1, introName = "MegaWatt" },
            new BossWaveData { enemyPrefab = sushiSamurai, startWave = 1, introName = "Sushi Samurai" },
            new BossWaveData { enemyPrefab = blastinBaker, startWave = 10, introName = "Blastin Baker" },
        };
        waves.objectiveEvents = new List<GameObject> { capture, cookOff, taco };
        waves.normalEnemiesSpawns = Points("Enemy", 10, 25, 0, -25, 0, 0, 25, 0, -25);
        waves.bossEnemiesSpawns = Points("Boss", 10, 0, 30, 0, -30, 30, 0);
        // Objective points use a sight range of 0.
        waves.objectiveEventsSpawns = Points("Objective", 0, 12, 12, -12, -12);
        waves.tacoSpawns = Points("Taco", 3, 15, 0, -15, 0, 0, 15, 0, -15, 10, -10, -10, 10);
        waves.cookOffSpawns = Points("CookOff", 3, 18, 5, -18, -5, 5, -18, -5, 18);
        waves.moveEvents = Points("Bench", 0, -8, 8, 8, -8);
        var alert = gm.GetComponent<Alert>();
        alert.alert = Brief(Off(UI("Alert", canvas)), 2);
        alert.title = Text("Title", alert.alert);
        alert.goodSFX = Off(Obj("GoodSFX", gm, typeof(AudioSource)));
        alert.badSFX = Off(Obj("BadSFX", gm, typeof(AudioSource)));
        // ChackRallara's text is the hidden "Chilli" text under the Canvas, shown briefly for 2.
        Obj("ChackRallara", null, typeof(ChackRallara)).GetComponent<ChackRallara>().text = Brief(Off(UI("Chilli", canvas, typeof(TextMeshProUGUI))), 2).GetComponent<TextMeshProUGUI>();

        // Upgrade bench: stand in its trigger and press E, then click Pizza or Coffee and Buy
        var bench = At(Obj("UpgradeBench", null, typeof(UpgradeBench), typeof(Animator), typeof(BoxCollider)), -8, 0, 8);
        waves.upgradeBench = bench;
        // The trigger is shifted 1.5 toward -z, in front of the bench, where PlayerPoint also
        // stands.
        Zone(bench, V(0, 1.5f, -1.5f), V(4, 3, 5));
        var ub = bench.GetComponent<UpgradeBench>();
        ub.title = Obj("Title", bench, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        ub.desc = Obj("Desc", bench, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        ub.cost = Obj("Cost", bench, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        Set(ub, "playerPoint", At(Obj("PlayerPoint", bench), 0, 1, -2).transform, "playerPointAway", At(Obj("PlayerPointAway", bench), 0, 1, -5).transform);
        ub.selectAmmo = Off(Obj("SelectAmmo", bench));
        ub.selectHealth = Off(Obj("SelectHealth", bench));
        ub.cantBuy = Off(Obj("CantBuy", bench));
        // Pizza buys Ammo for 500 and Coffee buys Health for 750. Buy costs 0 and sits lower,
        // between the two.
        foreach (var (name, upgrade, cost, x, y) in new[] { ("Pizza", "Ammo", 500, -0.6f, 1.8f), ("Coffee", "Health", 750, 0.6f, 1.8f), ("Buy", "Buy", 0, 0f, 1.3f) })
        {
            var b = At(Obj(name, bench, typeof(BoxCollider), typeof(MeshRenderer), typeof(UpgradeBenchButton)), x, y, 0);
            b.GetComponent<BoxCollider>().size = V(0.5f, 0.3f, 0.2f);
            var button = b.GetComponent<UpgradeBenchButton>();
            button.bench = ub;
            button.upgrade = upgrade;
            button.cost = cost;
        }

        Dealer();

        var turret = At(Obj("Turret", null, typeof(Turret), typeof(Animation)), -20, 0, -20).GetComponent<Turret>();
        // The turret's Shoot clip is 0.5 s long, with its Shoot event at 0.3 s.
        Animate(turret.gameObject, "Shoot", 0.5f, (0.3f, "Shoot", null));
        turret.Head = At(Obj("Head", turret.gameObject), 0, 1.5f, 0).transform;
        // The turret fires from and flashes at the same point, 1 in front of its head.
        turret.attackPoint = turret.muzzlePoint = At(Obj("AttackPoint", turret.Head.gameObject), 0, 0, 1).transform;
        turret.projectile = bullet;
        turret.muzzle = Assets.MuzzleFlash;
        turret.range = 12;
        turret.fireRate = 1.5f;
        turret.forwardForce = 20;

        var sound = Obj("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        sound.pickUpSFX = Assets.Prefab("PickUpSFX", typeof(AudioSource));
        sound.completeObjectiveSFX = Assets.Prefab("CompleteObjectiveSFX", typeof(AudioSource));
        var effects = Obj("PlayerEffectManager", null, typeof(PlayerEffectManager)).GetComponent<PlayerEffectManager>();
        effects.Def_Fire = Assets.Prefab("Fire", typeof(Fire_Effect));
        effects.Def_Frost = Assets.Prefab("Frost", typeof(Frost_Effect));
        effects.Def_Electricity = Assets.Prefab("Electricity", typeof(Electricity_Effect));
    }

    // The current multiplier is set too: the chilli set is never brought up to date by the waves
    static EnemyWaveData Wave(GameObject prefab, int wave, float multiplier) =>
        new EnemyWaveData { enemyPrefab = prefab, CurrentSpawnCountMultiplier = multiplier, waves = new List<WaveData> { new WaveData { Wave = wave, SpawnCountMultiplier = multiplier } } };

    // The dealer: its stand (E opens the shop) and deal point (E ends the deal) come with child 0
    static void Dealer()
    {
        // The dealer stands at (8, 0, 8), diagonally opposite the bench's move point.
        var dealer = At(Obj("Dealer", null, typeof(Dealer)), 8, 0, 8).GetComponent<Dealer>();
        var stand = Brief(Off(Obj("Stand", dealer.gameObject, typeof(MeshRenderer), typeof(BoxCollider), typeof(DealerStand))), 1, "Outro");
        Zone(stand, V(0, 1.5f, 0), V(3, 3, 3));
        var ds = stand.GetComponent<DealerStand>();
        ds.Dealer = dealer;
        ds.Check = Off(Obj("Check", stand));
        // The deal point is a child of the stand, placed 6 behind it along z, with its own 3 × 3 ×
        // 3 trigger.
        var point = At(Obj("Deal Point", stand, typeof(BoxCollider), typeof(CompleteDeal)), 0, 0, -6);
        Zone(point, V(0, 1.5f, 0), V(3, 3, 3));
        point.GetComponent<CompleteDeal>().Dealer = dealer;
        point.GetComponent<CompleteDeal>().Check = Off(Obj("Check", point));
        dealer.targetObject = stand.transform;
        dealer.icon = icon;
        dealer.sprite = Assets.Blank;
        // Weapons and recipes both cost 5 at the dealer.
        dealer.weaponCost = 5;
        dealer.recipeCost = 5;

        var shop = dealer.dealer_ui = Off(UI("DealerUI", canvas));
        dealer.weaponCost_ui = Text("WeaponCost", shop);
        dealer.recipeCost_ui = Text("RecipeCost", shop);
        dealer.weapon_ui_parent = UI("Weapons", shop).transform;
        // The button prefab carries its own Icon child, which BuyWeapon fills with the gun's icon.
        var button = Assets.Prefab("WeaponButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(BuyWeapon));
        button.GetComponent<BuyWeapon>().gunIcon = UI("Icon", button, typeof(Image)).GetComponent<Image>();
        dealer.weapon_ui_button = button;
        dealer.weaponButtons = new List<Button>();
        dealer.recipeButtons = new List<Button>();
        var panels = new RecipeUIShower[3];
        for (int i = 0; i < 3; i++)
        {
            panels[i] = RecipePanel("Recipe" + (i + 1), shop);
            // Dealer recipe panels use ByRecipeDealer instead of BuyRecipe. Each button is added
            // to recipeButtons in panel order.
            var buy = UI("Buy", panels[i].gameObject, typeof(Button), typeof(ByRecipeDealer));
            buy.GetComponent<ByRecipeDealer>().recipeShower = panels[i];
            dealer.recipeButtons.Add(buy.GetComponent<Button>());
        }
        dealer.ui_recipe1 = panels[0];
        dealer.ui_recipe2 = panels[1];
        dealer.ui_recipe3 = panels[2];
    }

    // A trigger volume the player's shots and the line-of-sight rays pass through
    static void Zone(GameObject go, Vector3 center, Vector3 size)
    {
        // The object must already have a BoxCollider, or the assignments below throw. Only this
        // object moves to NoRay; its children keep their own layers.
        var box = go.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
        go.layer = NoRay;
    }
}
