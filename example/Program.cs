/*
 * Runs the game from the command line. args[0] sets the save folder, which otherwise is
 * WaveShooter under local application data, and args[1] sets how many seconds to play, 30 by
 * default. It loads the menu, chooses the first difficulty and waits for a WaveManager to appear.
 * It then prints one status line for each simulated second.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        // The order of registration sets the build indices, and LoadScene(0) expects Menu to be
        // first.
        Host.AddScene("Menu", MenuScene.Build);
        Host.AddScene("Game", GameScene.Build);
    }
}

// The host's part: start at the menu, choose the first difficulty, then play the game and print its state.
public static class Program
{
    public static void Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WaveShooter");
        Directory.CreateDirectory(Application.persistentDataPath);
        // Invariant culture makes "2.5" parse the same whatever the machine's locale is.
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 30;
        Assets.Create();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Frame();

        // The player clicks the first difficulty button
        UnityEngine.Object.FindObjectOfType<SetDifficulty>().ChooseDifficulty(Assets.Difficulties[0]);
        // The wait stops after 600 frames; if no WaveManager has appeared by then, the play loop
        // still runs and prints zeros.
        for (int i = 0; i < 600 && !UnityEngine.Object.FindObjectOfType<WaveManager>(); i++) Host.Frame();

        // For 2.5 seconds, s takes only the values 1 and 2, so two lines are printed.
        for (int s = 1; s <= seconds; s++)
        {
            Host.Run(1);
            var waves = UnityEngine.Object.FindObjectOfType<WaveManager>();
            var health = UnityEngine.Object.FindObjectOfType<PlayerHealth>();
            var stats = UnityEngine.Object.FindObjectOfType<PlayerStatsManager>();
            // A missing Unity object tests false, so its fields show as 0.
            Console.WriteLine($"{s,3}s  wave {(waves ? waves.waveCount : 0)}  enemies {GameObject.FindGameObjectsWithTag("Enemy").Length}  health {(health ? health.health : 0)}  armour {(health ? health.armor : 0)}  points {(stats ? stats.points : 0)}");
        }
    }
}
