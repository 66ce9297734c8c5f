// Part of the engine stand-in: Gizmos are editor drawing; here they are plain no-ops.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
