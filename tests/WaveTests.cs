using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaveTests : GameTest
{
    static Enemy[] Foes => UnityEngine.Object.FindObjectsOfType<Enemy>();

    [Fact] // Wave 1 spawns out of the player's sight; a cleared wave starts the next; "chilli" + Enter switches the enemy set.
    public void WavesSpawnAndFollow()
    {
        LoadGame();
        // The chef's count rises from wave 1 to a key wave 5, a quarter of the way each wave
        Waves.normalEnemies[0].waves.Add(new WaveData { Wave = 5, SpawnCountMultiplier = 3 });
        Host.Run(4.2f);
        var waves = Waves;
        var player = Find<PlayerHealth>().transform.position;
        Assert.Equal(1, waves.waveCount);
        Assert.Equal(2, Foes.Length);
        Assert.All(Foes, e =>
        {
            Assert.Equal("Chef(Clone)", e.name);
            Assert.Contains(waves.normalEnemiesSpawns, s => s.position == e.transform.position);
            Assert.True(Vector3.Distance(player, e.transform.position) > 10);
        });
        Host.Run(8);
        Assert.Equal(1, waves.waveCount);
        Host.Type("chilli\n");
        Host.Frame();
        var message = ChackRallara.instance.text;
        Assert.True(ChackRallara.instance.rallaraOn);
        Assert.True(message.gameObject.activeInHierarchy);
        Assert.Equal("Chilli mode enabled!", message.text);
        Host.Run(2.1f);
        Assert.False(message.gameObject.activeSelf);
        NextWave();
        Assert.Equal(2, waves.waveCount);
        Assert.Equal(1.5f, waves.normalEnemies[0].CurrentSpawnCountMultiplier);
        Assert.NotEmpty(Foes);
        Assert.All(Foes, e => Assert.Equal("Chilli(Clone)", e.name));
        AssertNoException();
    }

    [Fact] // The wavesPerBoss-th wave shows the intro; its end spawns the boss, whose health bar shows as it fights and follows its health; the Baker's fists hurt the player, not the Baker.
    public void Bosses()
    {
        LoadGame();
        Waves.wavesPerBoss = 2;
        var megaWatt = Waves.bossEnemies.Single(b => b.introName == "MegaWatt");
        Waves.bossEnemies.RemoveAll(b => b.introName != "Blastin Baker");
        Waves.bossEnemies[0].startWave = megaWatt.startWave = 2;
        var ui = Find<UIManager>();
        Host.Run(4.2f);
        Assert.NotEmpty(Foes);
        Assert.False(ui.bossMusic.activeSelf);
        RunUntil(() => { Kill(); return Waves.waveCount == 2; });
        RunUntil(() => ui.bossMusic.activeSelf, 3);
        Assert.Empty(Foes);
        var intro = Enumerable.Range(0, ui.bossIntroParent.childCount).Select(ui.bossIntroParent.GetChild).Single(t => t.gameObject.activeSelf);
        RunUntil(() => Find<BossIcon>(), 4);
        Assert.False(intro.gameObject.activeSelf);
        var boss = Find<BossIcon>();
        Assert.Equal(intro.name + "(Clone)", boss.name);
        var health = boss.GetComponent<EnemyHealth>();
        boss.transform.position = new Vector3(0, 0, 12);
        Host.Frame();
        var bar = boss.ui_interact.transform.Find("Icon/Slider").GetComponent<Slider>();
        Assert.True(bar.gameObject.activeInHierarchy);
        Assert.Equal(1500, bar.maxValue);
        health.TakeDamage(400);
        Host.Frame();
        Assert.Equal(1100, bar.value);

        // Its fists land where the player stands beside it
        boss.GetComponent<BlastinBaker>().missileRange = 0;
        Find<PlayerHealth>().transform.position = boss.transform.position + new Vector3(1.2f, 1.05f, 0);
        var dead = Find<GameManager>().deathScreen;
        int taken = dead.DamageTaken;
        RunUntil(() => Find<HitBoxDamage>(), 10);
        Host.Run(0.1f);
        Assert.Equal(1100, health.health);
        Assert.True(dead.DamageTaken >= taken + 20);
        // Made a melee boss, its throw swings a fist from its attack point
        var baker = boss.GetComponent<BlastinBaker>();
        var fist = baker.projectile = baker.missile;
        baker.isMelee = true;
        RunUntil(() => baker.attackPoint.childCount > 0, 10);

        // The next boss, MegaWatt, turns its laser off as each of its attacks ends, and swings too when melee
        Waves.bossEnemies[0] = megaWatt;
        Waves.wavesPerBoss = 3;
        RunUntil(() => { Kill(); return Waves.waveCount == 3; });
        RunUntil(() => Find<MegaWatt>(), 10);
        var brain = Find<MegaWatt>();
        brain.projectile = fist;
        brain.isMelee = true;
        bool swung = false;
        var laser = typeof(MegaWatt).GetField("Attack1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        float on = 0, longest = 0;
        for (int i = 0; i < 60 * 15; i++)
        {
            Find<PlayerHealth>().transform.position = brain.transform.position + new Vector3(0, 1.05f, 8);
            Host.Frame();
            on = (bool)laser.GetValue(brain) ? on + 1 / 60f : 0;
            longest = Math.Max(longest, on);
            swung |= brain.attackPoint.childCount > 0;
        }
        Assert.InRange(longest, 2, 2.4f);
        Assert.True(swung);
        AssertNoException();
    }

    [Fact] // Enemies patrol, chase a player in sight range, attack in attack range, and their shots and strikes hurt the player.
    public void EnemiesFight()
    {
        LoadGame();
        var player = Find<PlayerHealth>();
        int Hurt() => player.maxHealth + player.maxArmor - player.health - player.armor;
        // The turret shoots at a player in its range
        player.transform.position = new Vector3(-14, 1.05f, -20);
        RunUntil(() => Hurt() > 0, 2);
        player.transform.position = new Vector3(0, 1.05f, 0);
        // A cook comes up to its attack range, where its strike reaches the player
        RunUntil(() => Waves.waveCount == 1, 1);
        var cook = UnityEngine.Object.Instantiate(Waves.normalEnemies[1].enemyPrefab, new Vector3(0, 0, 6), Quaternion.identity);
        int hurt = Hurt();
        RunUntil(() => Hurt() > hurt, 3);
        Assert.Equal(cook.GetComponent<Enemy>().damage, Hurt() - hurt);
        UnityEngine.Object.Destroy(cook);
        Host.Run(6);
        var chef = Foes[0];
        Assert.True(chef.walkPointSet && chef.anim.GetBool("IsWalking"));
        chef.transform.position = new Vector3(0, 0, 14);
        Host.Frame();
        Assert.True(chef.playerInSightRange && !chef.playerInAttackRange && chef.anim.GetBool("IsRunning"));
        RunUntil(() => chef.playerInAttackRange, 3);
        Host.Frame();
        Assert.True(chef.transform.position.z < 11);
        Assert.True(chef.anim.GetBool("Attack"));
        // The player steps out of its attack range as it throws: the shot still lands, then it walks again and chases
        hurt = Hurt();
        player.transform.position = new Vector3(0, 1.05f, chef.transform.position.z - 14);
        float z = chef.transform.position.z;
        RunUntil(() => Hurt() > hurt, 2);
        Host.Run(1);
        Assert.True(chef.transform.position.z < z - 2);
        AssertNoException();
    }

    [Fact] // Every third wave an objective holds the next wave until it is captured.
    public void Objectives()
    {
        LoadGame();
        var waves = Waves;
        waves.objectiveEvents.RemoveAll(o => o.name != "Capture Point");
        Host.Run(4.2f);
        NextWave();
        NextWave();
        Assert.Equal(3, waves.waveCount);
        var capture = Find<CaptureObjective>();
        Assert.False(waves.canStartNextWave);
        Assert.True(Find<UIManager>().ui_capture.activeSelf);
        Assert.Equal(SetDifficulty.currentDifficulty.CaptureTime, Find<UIManager>().ui_captureSlider.maxValue);
        Kill();
        Host.Frame();
        Assert.Empty(Find<GameManager>().enemies);
        Host.Run(8);
        Assert.Equal(3, waves.waveCount);
        Assert.True(Find<RecipeUIManager>().chosenRecipe);
        Find<PlayerHealth>().transform.position = capture.transform.position + Vector3.up * 1.05f;
        RunUntil(() => waves.canStartNextWave, 15);
        Host.Frame();
        Assert.True(capture == null);
        Assert.False(Find<UIManager>().ui_capture.activeSelf);
        Host.Run(0.5f);
        Assert.False(Find<RecipeUIManager>().chosenRecipe);
        UnityEngine.Object.FindObjectsOfType<BuyRecipe>().Single(b => b.safe).GetRecipe();
        RunUntil(() => waves.waveCount == 4, 5);
        AssertNoException();
    }

    [Fact] // With too few spawn points out of the player's sight, the boss, the stove and every taco ingredient still come, near him.
    public void TooFewFreeSpawnPointsStillSpawn()
    {
        foreach (var objective in new[] { "Cook Off", "Taco Tuesday" })
        {
            LoadGame();
            var waves = Waves;
            var player = Find<PlayerHealth>().transform;
            waves.wavesPerBoss = 2;
            waves.bossEnemiesSpawns.RemoveRange(1, 2);
            waves.cookOffSpawns.RemoveRange(2, 2);
            waves.tacoSpawns.RemoveRange(3, 3);
            waves.objectiveEvents.RemoveAll(o => o.name != objective);
            Host.Run(4.2f);
            player.position = waves.bossEnemiesSpawns[0].position + Vector3.up * 1.05f;
            RunUntil(() => { Kill(); return waves.waveCount == 2; });
            RunUntil(() => Find<BossIcon>(), 8);
            player.position = (objective == "Cook Off" ? waves.cookOffSpawns : waves.tacoSpawns)[0].position + Vector3.up * 1.05f;
            NextWave();
            Assert.Equal(3, waves.waveCount);
            if (objective == "Cook Off") Assert.NotNull(Find<CookOff_Stove>());
            else Assert.Equal(3, Find<TacoStand>().foodCollected + UnityEngine.Object.FindObjectsOfType<TacoFood>().Length);
        }
        AssertNoException();
    }

    [Fact] // A spawn point with the player within its sightRange gets no enemy, whichever point the player stands at.
    public void SpawnPointsNearThePlayerAreSkipped()
    {
        for (int n = 0; n < 4; n++)
        {
            LoadGame(1);
            var near = Waves.normalEnemiesSpawns[n].position;
            Find<PlayerHealth>().transform.position = near + Vector3.up * 1.05f;
            var spawnedAt = new System.Collections.Generic.Dictionary<Enemy, Vector3>();
            for (int i = 0; i < 300; i++, Host.Frame()) foreach (var e in Foes) spawnedAt.TryAdd(e, e.transform.position);
            Assert.Equal(3, spawnedAt.Count);
            Assert.All(spawnedAt.Values, p => Assert.True(Vector3.Distance(near, p) > 10));
        }
        AssertNoException();
    }
}
