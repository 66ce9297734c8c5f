using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's world, time and input are static: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world with the example's assets and scenes, and a save folder of its own.
// What the game logs (and every exception the stand-in catches in a message) is kept in Log.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "wave-tests-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(Log);
        Host.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Assets.Create();
        Scenes.Register();
    }

    // The menu, as the program starts it.
    protected void LoadMenu()
    {
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    // The game scene, as the menu loads it after a difficulty is chosen.
    protected void LoadGame(int difficulty = 0)
    {
        SetDifficulty.currentDifficulty = Assets.Difficulties[difficulty];
        SceneManager.LoadScene(1);
        Host.Frame();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    // Runs frames with a key held down.
    protected static void Hold(KeyCode key, float seconds)
    {
        Host.Press(key);
        Host.Run(seconds);
        Host.Release(key);
        Host.Frame();
    }

    protected static WaveManager Waves => Find<WaveManager>();

    protected static void RunUntil(Func<bool> done, float seconds = 20)
    {
        for (float t = 0; t < seconds && !done(); t += 1 / 60f) Host.Frame();
        Assert.True(done());
    }

    // Kills every enemy, as shots would.
    protected static void Kill() { foreach (var h in UnityEngine.Object.FindObjectsOfType<EnemyHealth>()) h.TakeDamage(h.health); }

    // Kills the wave's enemies as they come until the next wave starts, then lets it spawn.
    protected static void NextWave()
    {
        int wave = Waves.waveCount;
        RunUntil(() => { Kill(); return Waves.waveCount > wave; });
        Host.Run(7);
    }

    protected void AssertNoException() => Assert.DoesNotContain("Exception", Log.ToString());

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(console);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
