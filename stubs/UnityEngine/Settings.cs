// Part of the engine stand-in: Screen, Cursor, QualitySettings and RenderSettings (values kept, nothing shown).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() => SetResolution(1920, 1080, true);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class QualitySettings
    {
        static int s_Level;
        public static void SetQualityLevel(int index) => s_Level = index;
        public static int GetQualityLevel() => s_Level;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}
