/*
 * Builds the game scene's prefabs and keeps them in static fields that the rest of GameScene
 * reads: pickup rewards, screen icons, enemy projectiles and damage zones, three enemies, three
 * bosses and the three objectives. Prefabs is the first builder Build calls, so World and Dealer
 * can later place these into wave lists, the turret and the shop. Foe is the base of every enemy,
 * and Boss adds a line of sight and a health-bar icon on top of it. Attack appends the two closing
 * events that every boss clip shares. Objectives runs last and builds the wave objectives.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static SceneParts;

// The game's prefabs: rewards, icons, enemies and bosses with their projectiles, and the objectives.
public static partial class GameScene
{
    /// <summary>
    /// These fields are assigned in Prefabs and Objectives, and read by World, Dealer and
    /// Objectives.
    /// </summary>
    static GameObject token, beanBuck, damageNumber, icon, bossBar, bullet, chef, cook, chilli, megaWatt, sushiSamurai, blastinBaker, capture, cookOff, taco;

    /// <summary>
    /// Order matters here. token, beanBuck and damageNumber must exist before any Foe call copies
    /// them into EnemyHealth. bossBar must exist before Boss, and bullet, chilliShot and hitBox
    /// must exist before the enemies that fire them.
    /// </summary>
    static void Prefabs()
    {
        // Score token with one model a value, bean buck, damage number
        token = Assets.Prefab("Point", typeof(Rigidbody), typeof(PointEffect));
        var pe = Set(token.GetComponent<PointEffect>(), "UpwardForce", 5, "ForwardForce", 2, "delay", 1, "speed", 10);
        // The loop adds seven children named 1 to 1000, one for each listed value, and sets each
        // into the matching field point1 through point1000.
        foreach (var n in new[] { 1, 5, 10, 50, 100, 500, 1000 }) Set(pe, "point" + n, Obj(n.ToString(), token, typeof(MeshRenderer)));
        beanBuck = Assets.Prefab("BeanBuck", typeof(Rigidbody), typeof(BeanBuckEffect));
        Set(beanBuck.GetComponent<BeanBuckEffect>(), "UpwardForce", 5, "ForwardForce", 2, "delay", 1, "speed", 10);
        damageNumber = Assets.Prefab("DamageNumber", typeof(RectTransform), typeof(DamageNumber));
        Text("DamageNumber", damageNumber);
        // Follows a target on screen, shown beyond maxDistance; a boss's health bar (Icon/Slider) at any distance
        icon = Assets.Prefab("Icon", typeof(RectTransform), typeof(ButtonFollowObject));
        UI("Icon", icon, typeof(Image));
        bossBar = Assets.Prefab("BossBar", typeof(RectTransform), typeof(ButtonFollowObject));
        bossBar.GetComponent<ButtonFollowObject>().maxDistance = -1;
        // The Slider is nested under the bar's Icon child, giving the Icon/Slider path.
        UI("Slider", UI("Icon", bossBar, typeof(Image)), typeof(Slider));

        // Projectiles, hitboxes and zones
        bullet = Shot("EnemyBullet", false, Assets.Prefab("BulletHit"));
        var fire = Aoe("FireZone", "Fire");
        // The fire zone deals 5 damage each tick, with a 0.5 s tick interval.
        Set(fire.GetComponent<CansAoe>(), "tickDamage", true, "damagePerTick", 5, "tickInterval", 0.5f);
        // The chilli shot carries the fire zone as its hit object. Shot gives it a 1.5 s delay and
        // a hit lifetime of 5.
        var chilliShot = Shot("ChilliBullet", true, fire);
        var hitBox = Assets.Prefab("CookHitBox", typeof(BoxCollider), typeof(HitBoxDamage), typeof(DestroyMe));
        // Zone needs the BoxCollider listed in the prefab. It turns the collider into a 1.5 × 2 ×
        // 1.5 trigger and moves the object to the NoRay layer.
        Zone(hitBox, V(0, 0, 0), V(1.5f, 2, 1.5f));
        hitBox.GetComponent<DestroyMe>().destroyTime = 0.3f;
        var slash = Assets.Prefab("Slash", typeof(Rigidbody), typeof(BoxCollider), typeof(HitBoxDamage));
        Zone(slash, V(0, 0, 0), V(2, 1, 0.5f));
        // With gravity off, the slash travels level when SushiSamurai pushes it with
        // slashForwardForce 15.
        slash.GetComponent<Rigidbody>().useGravity = false;
        Set(slash.GetComponent<HitBoxDamage>(), "nonEnemy", true, "dmg", 20);
        var fist = Assets.Prefab("BigFist", typeof(BoxCollider), typeof(HitBoxDamage), typeof(DestroyMe));
        Zone(fist, V(0, 1, 0), V(2.5f, 2, 2.5f));
        Set(fist.GetComponent<HitBoxDamage>(), "nonEnemy", true, "dmg", 20);
        fist.GetComponent<DestroyMe>().destroyTime = 3;
        var dough = Aoe("Dough", "Slow");
        // The dough zone is a child of the fist, so it is part of every fist and disappears when
        // the fist's 3 s DestroyMe runs out.
        dough.transform.SetParent(fist.transform);
        Set(dough.GetComponent<CansAoe>(), "slowDown", true, "slowDownSpeed", 4);
        // A single SFX prefab fills every boss sound slot below.
        var sfx = Assets.Prefab("BossSFX", typeof(AudioSource));

        // Enemies: a ranged chef, a melee cook, and the chilli that leaves fire behind
        chef = Foe("Chef", typeof(Enemy), 60, 25, 0, 15, 10, bullet).gameObject;
        // The AttackPoint found here is the child Foe created.
        Set(chef.GetComponent<Enemy>(), "predictionShots", true, "accuracy", 0.5f, "muzzle", Assets.MuzzleFlash, "muzzlePoint", chef.transform.Find("AttackPoint"));
        // The cook's 1.5 attack range and hitBox projectile make it fight at close quarters.
        cook = Foe("Cook", typeof(Enemy), 80, 30, 0, 15, 1.5f, hitBox).gameObject;
        Set(cook.GetComponent<Enemy>(), "isMelee", true, "damage", 15);
        // The chilli is the only plain enemy that gives a bean buck.
        chilli = Foe("Chilli", typeof(Enemy), 60, 35, 1, 15, 10, chilliShot).gameObject;
        Set(chilli.GetComponent<Enemy>(), "accuracy", 0.8f, "upwardForce", 3);

        // Bosses: line of sight, health bar icon, and their own attacks, each ending with FinishAttack and CanWalkAgain
        megaWatt = Boss("MegaWatt", typeof(MegaWatt), bullet);
        // The 3 s clip fires StartAttack1 and CoolSFX at 0.2 s and StopAttack1 at 2.5 s. Attack
        // then adds FinishAttack and CanWalkAgain at 3 s.
        Attack(megaWatt, "Attack1", 3, (0.2f, "StartAttack1", null), (0.2f, "CoolSFX", null), (2.5f, "StopAttack1", null));
        // Attack2's throw schedules its own cooldown end, so the clip ends with CanWalkAgain alone
        Animate(megaWatt, "Attack2", 1, (0.5f, "ThrowAtPlayer", null), (1, "CanWalkAgain", null));
        // canBeShot hits every layer except NoRay (2) and EnemyLayer (7). The excluded bits are 4
        // | 128 = 132, and the mask is their complement.
        Set(megaWatt.GetComponent<MegaWatt>(), "laser", Assets.Prefab("Laser", typeof(LineRenderer)), "head", Obj("LaserHead", megaWatt).transform,
            "canBeShot", ~(1 << NoRay | 1 << EnemyLayer), "timeBetweenDamage", 0.5f, "laserDamage", 10, "Attack1SFX", sfx);
        sushiSamurai = Boss("Sushi Samurai", typeof(SushiSamurai), bullet);
        // Both Sushi Samurai attacks last 1 s, with the action at 0.5 s and the closing pair at 1
        // s.
        Attack(sushiSamurai, "Attack1", 1, (0.5f, "SlashAtPlayer", null));
        Attack(sushiSamurai, "Attack2", 1, (0.5f, "ThrowAtPlayer", null));
        Set(sushiSamurai.GetComponent<SushiSamurai>(), "slash", slash, "slashPoint", sushiSamurai.transform.Find("AttackPoint"), "slashForwardForce", 15, "Attack1SFX", sfx, "Attack2SFX", sfx);
        blastinBaker = Boss("Blastin Baker", typeof(BlastinBaker), bullet);
        Attack(blastinBaker, "Attack1", 1, (0.5f, "ThrowAtPlayer", null));
        // The fists spawn from 0.2 s to 3 s, and the attack closes at 3.5 s.
        Attack(blastinBaker, "Attack2", 3.5f, (0.2f, "StartSpawningBigFists", null), (0.2f, "Attack2SFXMake", null), (3, "StopSpawningBigFists", null));
        Set(blastinBaker.GetComponent<BlastinBaker>(), "missile", fist, "missileCooldown", 1, "missileRange", 12, "Attack1SFX", sfx, "Attack2SFX", sfx);

        Objectives();
    }

    // An enemy on layer 7 tagged "Enemy", walking on the ground and looking for the player's layer
    static Component Foe(string name, Type brain, int health, int points, int beans, float sight, float attack, GameObject projectile)
    {
        var e = Assets.Prefab(name, typeof(CapsuleCollider), typeof(MeshRenderer), typeof(NavMeshAgent), typeof(Animator), typeof(EnemyHealth));
        e.tag = "Enemy";
        e.layer = EnemyLayer;
        // The capsule's center is raised by 1, so the collider stands on the ground from the
        // object's pivot.
        e.GetComponent<CapsuleCollider>().center = V(0, 1, 0);
        var h = e.GetComponent<EnemyHealth>();
        h.health = health;
        h.pointsToGive = points;
        h.beanBucksToGive = beans;
        h.pointEffect = token;
        h.beanBuckEffect = beanBuck;
        h.damageNumberPrefab = damageNumber;
        At(Obj("Effects", e), 0, 1, 0);
        // The head hit box points back to this same EnemyHealth, so hits on it and on the body
        // reduce one health pool.
        At(Obj("HitBox", e, typeof(EnemyHitBox)), 0, 1.6f, 0).GetComponent<EnemyHitBox>().enemy = h;
        // The attack clip throws, then lets the enemy walk again
        if (brain == typeof(Enemy)) Animate(e, "Attack", 0.8f, (0.4f, "ThrowAtPlayer", null), (0.8f, "CanWalkAgain", null));
        // The masks are single layers: 1 << GroundLayer is 256, and 1 << PlayerLayer is 512.
        return Set(e.AddComponent(brain), "speed", 3.5f, "sprintSpeed", 6, "anim", e.GetComponent<Animator>(), "whatIsGround", 1 << GroundLayer,
            "whatIsPlayer", 1 << PlayerLayer, "walkPointRange", 10, "timeBetweenAttacks", 2, "sightRange", sight, "attackRange", attack,
            "attackPoint", At(Obj("AttackPoint", e), 0, 1.2f, 1.2f).transform, "lookAtThing", At(Obj("LookAt", e), 0, 1.6f, 0).transform,
            "lookAt", true, "projectile", projectile, "forwardForce", 20, "projectileLifetime", 5, "damage", 10);
    }

    static GameObject Boss(string name, Type brain, GameObject projectile)
    {
        // All three bosses share the same numbers: 1500 health, 500 points, 5 bean bucks, sight 30
        // and attack range 15.
        var c = Foe(name, brain, 1500, 500, 5, 30, 15, projectile);
        var los = At(Obj("LineOfSight", c.gameObject, typeof(LineOfSight)), 0, 1.5f, 0).GetComponent<LineOfSight>();
        // The ray reaches 40, further than the boss's sight range of 30.
        los.rayDistance = 40;
        Set(c, "los", los);
        var bar = c.gameObject.AddComponent<BossIcon>();
        bar.icon = bossBar;
        // The health bar follows a point 3 above the boss's pivot.
        bar.targetObject = At(Obj("IconPoint", c.gameObject, typeof(MeshRenderer)), 0, 3, 0).transform;
        return c.gameObject;
    }

    /// <summary>
    /// FinishAttack and then CanWalkAgain are appended after the given events, both at the clip's
    /// end. For example, Sushi Samurai's Attack1 becomes SlashAtPlayer at 0.5 s, then FinishAttack
    /// and CanWalkAgain at 1 s.
    /// </summary>
    static void Attack(GameObject boss, string name, float length, params (float, string, object)[] events) =>
        Animate(boss, name, length, events.Append((length, "FinishAttack", null)).Append((length, "CanWalkAgain", null)).ToArray());

    // An enemy projectile: a chilli one leaves its hit effect after a delay instead of hurting
    static GameObject Shot(string name, bool chilli, GameObject hit)
    {
        var s = Assets.Prefab(name, typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(EnemyBullet));
        // NoRay is the same layer that Weapon and MegaWatt leave out of their canBeShot masks.
        s.layer = NoRay;
        s.GetComponent<SphereCollider>().radius = 0.15f;
        // Only chilli shots use gravity, so they arc. The chilli enemy adds upwardForce 3.
        s.GetComponent<Rigidbody>().useGravity = chilli;
        // Every shot deals 10 damage. The chilli shot waits 1.5 s and its hit object lasts 5,
        // while a plain shot has no delay and a lifetime of 1.
        Set(s.GetComponent<EnemyBullet>(), "damage", 10, "chili", chilli, "delay", chilli ? 1.5f : 0, "normalHit", hit, "normalHitLifetime", chilli ? 5 : 1);
        return s;
    }

    // A zone that hurts or slows the player inside and shows its "Canvas/AOE UI" child
    static GameObject Aoe(string name, string uiName)
    {
        var z = Assets.Prefab(name, typeof(BoxCollider), typeof(CansAoe));
        // The zone is 6 × 2 × 6, centered 1 above its pivot.
        Zone(z, V(0, 1, 0), V(6, 2, 6));
        // uiName is "Fire" or "Slow", matching the children Hud creates under "AOE UI".
        z.GetComponent<CansAoe>().ui_AOE = uiName;
        return z;
    }

    // Every third wave one of these holds the next wave until it is done
    static void Objectives()
    {
        // The capture root has no components of its own. Its Zone child holds the trigger and the
        // objective script, which refers back to this root through "parent".
        capture = Assets.Prefab("Capture Point");
        var zone = Obj("Zone", capture, typeof(BoxCollider), typeof(MeshRenderer), typeof(CaptureObjective));
        Zone(zone, V(0, 1.5f, 0), V(6, 3, 6));
        Set(zone.GetComponent<CaptureObjective>(), "parent", capture, "captureSpeedMultiplier", 1, "outOfCaptureSpeed", 0.5f, "maxSize", 1, "minSize", 0.3f, "ui_title", "Hold the kitchen");

        // Cook off: raw food from the fridge, cooked on the stove, served here
        cookOff = Assets.Prefab("Cook Off", typeof(BoxCollider), typeof(CoockOff));
        Zone(cookOff, V(0, 1.5f, 0), V(3, 3, 3));
        var fridge = Station("Fridge", typeof(CookOff_Frigde), "RawFood");
        // The fridge is the only station that also gets an Animator.
        fridge.AddComponent<Animator>();
        var stove = Station("Stove", typeof(CookOff_Stove), "CookedFood");
        // Food on the stove starts hidden.
        stove.GetComponent<CookOff_Stove>().foodOnStove = Off(Obj("FoodOnStove", stove, typeof(MeshRenderer)));
        Set(cookOff.GetComponent<CoockOff>(), "Frigde", fridge, "Stove", stove, "foodDone", Off(Obj("FoodDone", cookOff, typeof(MeshRenderer))),
            "targetObjectIcon", At(Obj("IconPoint", cookOff, typeof(MeshRenderer)), 0, 2.5f, 0).transform, "icon", icon, "sprite", Assets.Blank);

        // Taco: pick up every ingredient, then come back to assemble it
        taco = Assets.Prefab("Taco Tuesday", typeof(BoxCollider), typeof(MeshRenderer), typeof(TacoStand));
        Zone(taco, V(0, 1.5f, 0), V(3, 3, 3));
        var stand = taco.GetComponent<TacoStand>();
        stand.finishedTaco = Off(Obj("FinishedTaco", taco, typeof(MeshRenderer)));
        stand.targetObjectIcon = At(Obj("IconPoint", taco, typeof(MeshRenderer)), 0, 2.5f, 0).transform;
        stand.icon = icon;
        stand.sprite = Assets.Blank;
        stand.foodList = new System.Collections.Generic.List<TacoFood>();
        // Three foods are created, one per name, and each one's icon follows its own transform.
        foreach (var name in new[] { "Tortilla", "Meat", "Salsa" })
        {
            var food = Assets.Prefab(name, typeof(BoxCollider), typeof(MeshRenderer), typeof(TacoFood));
            Zone(food, V(0, 1, 0), V(1.5f, 2, 1.5f));
            var tf = food.GetComponent<TacoFood>();
            tf.targetObject = food.transform;
            tf.icon = icon;
            tf.sprite = Assets.Blank;
            stand.foodList.Add(tf);
        }
    }

    /// <summary>
    /// The script is added after the trigger is set up, so it is not part of Assets.Prefab's
    /// component list. Each station also gets its own food prefab, named by the food argument.
    /// </summary>
    static GameObject Station(string name, Type script, string food)
    {
        var s = Assets.Prefab(name, typeof(BoxCollider), typeof(MeshRenderer));
        Zone(s, V(0, 1.5f, 0), V(3, 3, 3));
        return Set(s.AddComponent(script), "food", Assets.Prefab(food, typeof(MeshRenderer)), "icon", icon, "sprite", Assets.Blank,
            "targetObjectIcon", At(Obj("IconPoint", s, typeof(MeshRenderer)), 0, 2.5f, 0).transform).gameObject;
    }
}
