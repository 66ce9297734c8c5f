// Part of the engine stand-in: Debug, printing to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
