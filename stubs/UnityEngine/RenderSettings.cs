// Stand-in for Unity's RenderSettings: fog distances.
namespace UnityEngine
{
    /// <summary>Scene render settings (fog range).</summary>
    public static class RenderSettings
    {
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }
}
