// Part of the engine stand-in: Time, advanced by Host.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Realtime;
        internal static float s_Delta;
        internal static bool s_InFixed;
        // inside FixedUpdate and the physics step deltaTime is the fixed step
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float time => (float)s_Time;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        internal static int frameCount;

        internal static void Reset()
        {
            s_Time = s_Realtime = 0; s_Delta = 0; s_InFixed = false;
            fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0;
        }
    }
}
