/*
 * Builds every shared asset the scenes use in code and keeps them in static fields: two
 * difficulties, seven guns with generated model hierarchies, four tiers of recipes and four
 * shot-effect prefabs. Create must run before anything reads these fields. Inside Create, the shot
 * prefabs are made before the guns because MakeGun copies MuzzleFlash, GunShot, BulletHole and
 * EnemyBulletHole into each gun. Holders then hands new copies of the lists to holder components,
 * so a scene can change its own lists without touching these. Prefab and Child are the shared
 * object builders, and P, G and S wrap effect values that MakeRecipe sorts into a recipe's three
 * effect lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Effect = PlayerNumberbasedEffect.Effect;
using GunEffect = GunNumberBasedEffect.Effect;
using Status = StatusEffect.Effect;
using Op = Recipe.EffectType;

// The project's assets: difficulties, guns with their models, recipes and the shared prefabs.
public static class Assets
{
    /// <summary>
    /// Placeholder sprite that carries only a name. GameScene hands it to the dealer and the
    /// objectives as their icon sprite.
    /// </summary>
    public static Sprite Blank;
    public static Material BlankMaterial;
    public static List<Difficulty> Difficulties;
    /// <summary>
    /// DealerGuns reuses the same Gun instances as the primary and secondary lists (smg, lmg,
    /// revolver, machinePistol), so editing one of those assets changes it in both lists.
    /// </summary>
    public static List<Gun> PrimaryGuns, SecondaryGuns, DealerGuns;
    /// <summary>
    /// SpecialRecipes are not given to the recipe holder; Holders puts them in the gun holder's
    /// dealerRecipes instead.
    /// </summary>
    public static List<Recipe> CommonRecipes, RareRecipes, LegendaryRecipes, SpecialRecipes;
    public static GameObject MuzzleFlash, GunShot, BulletHole, EnemyBulletHole;

    /// <summary>
    /// Order matters here. The shot prefabs must exist before the MakeGun calls read them, and the
    /// revolver must exist before its scope is added. A second call replaces every list and builds
    /// a fresh set of prefabs.
    /// </summary>
    public static void Create()
    {
        Blank = Art("Blank");
        BlankMaterial = Mat("Blank");
        // Arguments follow MakeDifficulty's order. Hard, for example, starts with 25 armor instead
        // of 50, regenerates at 3 instead of 2, uses 1.5 for amount scaling, points and
        // aggressiveness, 0.75 for the enemy firerate multiplier and 2 for the enemy health
        // multiplier, with 5 taco food, 15 cook time and 15 capture time. GameScene falls back to
        // index 0, so Normal must stay first.
        Difficulties = new List<Difficulty>
        {
            MakeDifficulty("Normal", 50, 2f, 1f, 1f, 1f, 1f, 1f, 3, 10, 10f),
            MakeDifficulty("Hard", 25, 3f, 1.5f, 1.5f, 1.5f, 0.75f, 2f, 5, 15, 15f),
        };

        // Shot effects shared by every gun
        MuzzleFlash = Prefab("MuzzleFlash");
        GunShot = Prefab("GunShot");
        BulletHole = Prefab("BulletHole");
        EnemyBulletHole = Prefab("EnemyBulletHole");

        // name, kind, slot, clip, stash, damage, pellets, burst (1 = hold), firerate (s), reload (s), accuracy, aim accuracy, aim FOV, recoil
        var ar = MakeGun("AR", GunType.AR, LoadoutButtonType.Primary, 30, 120, 25, 1, 1, 0.1f, 2f, 20f, 5f, 60f, 1.5f);
        var smg = MakeGun("SMG", GunType.SMG, LoadoutButtonType.Primary, 25, 150, 16, 1, 1, 0.06f, 1.6f, 30f, 10f, 65f, 1f);
        // GunType.Shotgun is the only type for which MakeGun adds ShotgunReloading and the looping
        // Reload clip.
        var shotgun = MakeGun("Shotgun", GunType.Shotgun, LoadoutButtonType.Primary, 6, 36, 12, 8, 0, 0.8f, 0.5f, 60f, 40f, 70f, 5f);
        // The LMG is typed as AR, so it gets the plain model with an Animator only.
        var lmg = MakeGun("LMG", GunType.AR, LoadoutButtonType.Primary, 60, 180, 22, 1, 1, 0.09f, 3.5f, 35f, 12f, 60f, 2f);
        var pistol = MakeGun("Pistol", GunType.Pistol, LoadoutButtonType.Secondary, 12, 60, 30, 1, 0, 0.2f, 1.2f, 15f, 4f, 70f, 2f);
        var revolver = MakeGun("Revolver", GunType.Pistol, LoadoutButtonType.Secondary, 6, 36, 60, 1, 0, 0.5f, 2.5f, 10f, 2f, 65f, 4f);
        var machinePistol = MakeGun("Machine Pistol", GunType.SMG, LoadoutButtonType.Secondary, 18, 90, 14, 1, 1, 0.08f, 1.4f, 35f, 15f, 70f, 1f);
        // The revolver is scoped: Weapon switches its scope's camera on when it is equipped
        var scope = revolver.model.AddComponent<SniperCamera>();
        // The Find path depends on the Anchor/Design hierarchy built in MakeGun. If either name
        // changes there, Find returns null and reading .gameObject throws.
        scope.sniperCam = Child(revolver.model.transform.Find("Anchor/Design").gameObject, "ScopeCamera", Vector3.zero, typeof(Camera)).GetComponent<Camera>();
        // The scope camera is kept inactive in the prefab, so it renders nothing until it is
        // switched on.
        scope.sniperCam.gameObject.SetActive(false);
        PrimaryGuns = new List<Gun> { ar, smg, shotgun, lmg };
        SecondaryGuns = new List<Gun> { pistol, revolver, machinePistol };
        DealerGuns = new List<Gun> { smg, lmg, revolver, machinePistol };

        // Recipes: player, gun and status effects of every rarity
        CommonRecipes = new List<Recipe>
        {
            MakeRecipe("Hearty Stew", Recipe.Rarity.Common, 500, P(Effect.Max_Player_Health, Op.Plus, 25, "+25 max health")),
            MakeRecipe("Espresso", Recipe.Rarity.Common, 500, P(Effect.Player_Walking_Speed, Op.Multiply, 1.1f), P(Effect.Player_Sprinting_Speed, Op.Multiply, 1.1f)),
            MakeRecipe("Extra Cheese", Recipe.Rarity.Common, 500, G(GunEffect.Primary_Weapon_Clip_Size, Op.Plus, 5), G(GunEffect.Secondary_Weapon_Clip_Size, Op.Plus, 2)),
            MakeRecipe("Crispy Bacon", Recipe.Rarity.Common, 500, P(Effect.Max_Player_Armor, Op.Plus, 25), P(Effect.Player_Jump_Height, Op.Minus, 0.5f, "", Recipe.GoodOrBad.Negative)),
        };
        RareRecipes = new List<Recipe>
        {
            MakeRecipe("Hot Sauce", Recipe.Rarity.Rare, 1500, G(GunEffect.Primary_Weapon_Damage, Op.Multiply, 1.25f), G(GunEffect.Primary_Weapon_Recoil, Op.Multiply, 1.2f, "", Recipe.GoodOrBad.Negative)),
            MakeRecipe("Chilli Flakes", Recipe.Rarity.Rare, 1500, S(Status.Fire_Chance, Op.Plus, 0.2f, "20% chance to burn"), S(Status.Fire_Damage, Op.Plus, 5), S(Status.Fire_Lifetime, Op.Plus, 3)),
            MakeRecipe("Ice Cream", Recipe.Rarity.Rare, 1500, S(Status.Frost_Chance, Op.Plus, 0.2f, "20% chance to freeze"), S(Status.Frost_SlowdownRate, Op.Plus, 0.1f), S(Status.Frost_Lifetime, Op.Plus, 3)),
            MakeRecipe("Steady Hands", Recipe.Rarity.Rare, 1500, G(GunEffect.Primary_Weapon_AimRecoil, Op.Divide, 2), G(GunEffect.Primary_Weapon_AimSpeed, Op.Multiply, 1.5f), G(GunEffect.Secondary_Weapon_AimSpeed, Op.Multiply, 1.5f)),
        };
        LegendaryRecipes = new List<Recipe>
        {
            MakeRecipe("Popping Candy", Recipe.Rarity.Legendary, 3000, S(Status.Electricity_Chance, Op.Plus, 0.2f, "20% chance to shock"), S(Status.Electricity_Damage, Op.Plus, 10), S(Status.Electricity_Lifetime, Op.Plus, 2), S(Status.Electricity_Size, Op.Plus, 4)),
            MakeRecipe("Chef's Special", Recipe.Rarity.Legendary, 3000, P(Effect.Max_Player_Health, Op.Multiply, 1.5f), G(GunEffect.Primary_Weapon_Firerate, Op.Divide, 1.25f), P(Effect.Player_Armor_Regen, Op.Plus, 5)),
            MakeRecipe("Iron Pan", Recipe.Rarity.Legendary, 3000, P(Effect.Player_Armor_Speed, Op.Minus, 0.5f), P(Effect.Player_Armor_Penetration, Op.Multiply, 0.8f), P(Effect.Player_Walking_Speed, Op.Minus, 1, "", Recipe.GoodOrBad.Negative)),
        };
        SpecialRecipes = new List<Recipe>
        {
            MakeRecipe("Golden Burger", Recipe.Rarity.Special, 5, P(Effect.Max_Player_Health, Op.Plus, 50), P(Effect.Max_Player_Armor, Op.Plus, 50)),
            MakeRecipe("Energy Drink", Recipe.Rarity.Special, 5, P(Effect.Player_Max_Speed, Op.Plus, 3), P(Effect.Player_Jump_Height, Op.Plus, 2)),
            MakeRecipe("Secret Recipe", Recipe.Rarity.Special, 5, G(GunEffect.Secondary_Weapon_Damage, Op.Multiply, 1.5f), G(GunEffect.Secondary_Weapon_Firerate, Op.Divide, 1.2f), G(GunEffect.Secondary_Weapon_Recoil, Op.Divide, 1.5f), G(GunEffect.Secondary_Weapon_AimRecoil, Op.Divide, 1.5f)),
            MakeRecipe("Family Pack", Recipe.Rarity.Special, 5, G(GunEffect.Primary_Weapon_Stash_Size, Op.Plus, 60), G(GunEffect.Secondary_Weapon_Stash_Size, Op.Plus, 30)),
        };
    }

    // The holders and save data both scenes start with; obj(name, component) makes each root object
    public static void Holders(Func<string, Type, GameObject> obj)
    {
        // The callback must return an object that carries the requested component. Otherwise
        // GetComponent returns null and the field assignments below throw.
        var guns = obj("StaticGunHolder", typeof(StaticGunHolder)).GetComponent<StaticGunHolder>();
        // Every holder gets a new list, so adding to or removing from it leaves the static lists
        // alone. The Gun and Recipe objects inside are still shared.
        guns.primaryGuns = new List<Gun>(PrimaryGuns);
        guns.secondaryGuns = new List<Gun>(SecondaryGuns);
        guns.dealerGuns = new List<Gun>(DealerGuns);
        guns.dealerRecipes = new List<Recipe>(SpecialRecipes);
        var recipes = obj("StaticRecipeHolder", typeof(StaticRecipeHolder)).GetComponent<StaticRecipeHolder>();
        recipes.commonRecipes = new List<Recipe>(CommonRecipes);
        recipes.rareRecipes = new List<Recipe>(RareRecipes);
        recipes.legendaryRecipes = new List<Recipe>(LegendaryRecipes);
        var data = obj("PlayerDataManager", typeof(PlayerDataManager)).GetComponent<PlayerDataManager>();
        // Unlocks are stored by name and must match the names MakeGun gives (g.name), so renaming
        // a gun means updating these strings too.
        data.unlockedPrimaryGuns = new List<string> { "AR", "Shotgun" };
        data.unlockedSecondaryGuns = new List<string> { "Pistol" };
        // A new save starts with no recipes unlocked.
        data.unlockedRecipes = new List<string>();
        obj("DiscordActivitySetter", typeof(DiscordActivitySetter)).GetComponent<DiscordActivitySetter>().applicationId = "1000000000000000000";
    }

    // A prefab: taken out of the scene before its components are added, so they never run
    public static GameObject Prefab(string name, params System.Type[] components)
    {
        // Only RectTransform is passed to the constructor. Every other type is added after
        // Host.Prefab, in the order given.
        var go = new GameObject(name, Array.FindAll(components, t => t == typeof(RectTransform)));
        Host.Prefab(go);
        foreach (var t in components) if (t != typeof(RectTransform)) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Child builds the same way as Prefab, except the object is parented instead of being handed
    /// to Host.Prefab.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, Vector3 localPosition, params System.Type[] components)
    {
        var go = new GameObject(name, Array.FindAll(components, t => t == typeof(RectTransform)));
        // The local position is set only after parenting, so the offset is measured from the
        // parent rather than the world origin.
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = localPosition;
        foreach (var t in components) if (t != typeof(RectTransform)) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The sprite has a name and no texture.
    /// </summary>
    public static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// The material uses the Standard shader and is named after its argument.
    /// </summary>
    public static Material Mat(string name) => new Material(Shader.Find("Standard")) { name = name };

    /// <summary>
    /// Each argument is copied into the field of the same meaning. The name serves as the asset
    /// name, the display name and the icon sprite's name.
    /// </summary>
    static Difficulty MakeDifficulty(string name, int armor, float armorRegenRate, float amountScaling, float pointMult, float aggressiveness, float firerateMult, float healthMult, int tacoFood, int timeToCook, float captureTime)
    {
        var d = ScriptableObject.CreateInstance<Difficulty>();
        d.name = d.dificultyName = name;
        d.dificultyIcon = Art(name);
        d.startArmor = armor;
        d.startArmorRegenRate = armorRegenRate;
        d.enemyAmountScaling = amountScaling;
        d.pointMultiplier = pointMult;
        d.enemyAggressiveness = aggressiveness;
        d.enemyfirerateMultiplier = firerateMult;
        d.enemyhealthMultiplier = healthMult;
        d.TacoFood = tacoFood;
        d.TimeToCook = timeToCook;
        d.CaptureTime = captureTime;
        return d;
    }

    /// <summary>
    /// Clip and stash set both the capacity and the current count, so every gun starts full.
    /// aimSpeed, recoil return and shootAnims are fixed for all guns.
    /// </summary>
    static Gun MakeGun(string name, GunType type, LoadoutButtonType slot, int clip, int stash, int damage, int pellets, int burst, float firerate, float reload, float accuracy, float aimAccuracy, float aimFOV, float recoil)
    {
        var g = ScriptableObject.CreateInstance<Gun>();
        g.name = name;
        g.icon = Art(name);
        g.gunType = type;
        g.loadoutType = slot;
        g.clipsize = g.clip = clip;
        g.ammo = g.stash = stash;
        g.damage = damage;
        g.pellets = pellets;
        g.burst = burst;
        g.shootAnims = 1;
        g.firerate = firerate;
        g.reload = reload;
        g.accuracy = accuracy;
        g.aimAccuracy = aimAccuracy;
        // Stabilize speed is twice the hip accuracy. For example, the shotgun's 60 becomes 120.
        g.stabilizeSpeed = accuracy * 2;
        g.aimSpeed = 10;
        g.aimFOV = aimFOV;
        g.recoilAmount = recoil;
        // Aimed recoil is half the hip recoil. For example, the revolver's 4 becomes 2.
        g.AIMrecoilAmount = recoil / 2;
        g.recoilReturnSpeed = 5;
        g.recoilReturndelay = 0.1f;
        g.effect = MuzzleFlash;
        g.localSFX = GunShot;
        g.bulletHole = BulletHole;
        g.enemyHitBulletHole = EnemyBulletHole;

        // Model: Anchor/Design/ShootPoint that moves between the States poses
        g.model = type == GunType.Shotgun ? Prefab(name + " Model", typeof(Animator), typeof(ShotgunReloading)) : Prefab(name + " Model", typeof(Animator));
        var anchor = Child(g.model, "Anchor", Vector3.zero);
        var design = Child(anchor, "Design", Vector3.zero, typeof(MeshRenderer));
        // ShootPoint sits 0.5 forward and 0.05 up from Design.
        Child(design, "ShootPoint", new Vector3(0, 0.05f, 0.5f));
        // The shotgun's reload clip loads a shell each time round, while the Animator's "Reload" stays on
        if (type == GunType.Shotgun) SceneParts.Animate(g.model, "Reload", reload, (reload, "LoadShell", null));
        // The three poses are offsets under States. ADS moves -0.2 sideways, 0.05 up and -0.1
        // back, and Crouch moves -0.1 sideways and -0.05 down.
        var states = Child(g.model, "States", Vector3.zero);
        Child(states, "HIP", Vector3.zero);
        Child(states, "ADS", new Vector3(-0.2f, 0.05f, -0.1f));
        Child(states, "Crouch", new Vector3(-0.1f, -0.05f, 0));
        return g;
    }

    /// <summary>
    /// Each effect is sorted by type into one of three lists. Anything that is neither a player nor
    /// a gun effect is cast to StatusEffect, and an object of any other type makes that cast throw
    /// InvalidCastException.
    /// </summary>
    static Recipe MakeRecipe(string name, Recipe.Rarity rarity, int cost, params object[] effects)
    {
        var r = ScriptableObject.CreateInstance<Recipe>();
        ((UnityEngine.Object)r).name = r.name = name;
        r.icon = Art(name);
        r.rarity = rarity;
        r.cost = cost;
        foreach (var e in effects)
        {
            if (e is PlayerNumberbasedEffect p) r.playerNumberbasedEffect.Add(p);
            else if (e is GunNumberBasedEffect g) r.gunNumberBasedEffect.Add(g);
            else r.statusEffects.Add((StatusEffect)e);
        }
        return r;
    }

    /// <summary>
    /// P, G and S share their defaults: empty text and Postive.
    /// </summary>
    static PlayerNumberbasedEffect P(Effect e, Op t, float amount, string text = "", Recipe.GoodOrBad good = Recipe.GoodOrBad.Postive) =>
        new PlayerNumberbasedEffect { effect = e, type = t, amount = amount, optinalExplination = text, goodOrBad = good };

    static GunNumberBasedEffect G(GunEffect e, Op t, float amount, string text = "", Recipe.GoodOrBad good = Recipe.GoodOrBad.Postive) =>
        new GunNumberBasedEffect { effect = e, type = t, amount = amount, optinalExplination = text, goodOrBad = good };

    static StatusEffect S(Status e, Op t, float amount, string text = "", Recipe.GoodOrBad good = Recipe.GoodOrBad.Postive) =>
        new StatusEffect { effect = e, type = t, amount = amount, optinalExplination = text, goodOrBad = good };
}
