// Stand-in for Unity's Gizmos: editor drawing, which does nothing here.
namespace UnityEngine
{
    /// <summary>Editor-only drawing; no-ops.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
