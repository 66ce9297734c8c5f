// Part of the engine stand-in: Screen, Cursor, QualitySettings and RenderSettings (values kept, nothing shown).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    // The player keeps its resolution and screen mode between starts, in the PlayerPrefs file
    public static class Screen
    {
        const string Width = "Screenmanager Resolution Width", Height = "Screenmanager Resolution Height", Mode = "Screenmanager Fullscreen mode";
        /// <summary>
        /// Unity reports the current window width; this stub returns the saved value, 1920 when
        /// unset.
        /// </summary>
        public static int width => PlayerPrefs.GetInt(Width, 1920);
        public static int height => PlayerPrefs.GetInt(Height, 1080);
        public static bool fullScreen { get => PlayerPrefs.GetInt(Mode, 1) == 1; set => PlayerPrefs.SetInt(Mode, value ? 1 : 0); }
        /// <summary>
        /// Unity lists the modes the display supports; this stub always gives these two.
        /// </summary>
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        public static void SetResolution(int w, int h, bool full)
        {
            PlayerPrefs.SetInt(Width, w);
            PlayerPrefs.SetInt(Height, h);
            fullScreen = full;
        }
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
