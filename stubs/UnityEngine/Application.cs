// Part of the engine stand-in: Application (data folder set by the host; Quit tells the host).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        public static void Quit() => Host.QuitRequested = true;
    }
}
