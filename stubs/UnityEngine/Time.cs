// Stand-in for Unity's Time: frame time driven by Host.Step.
namespace UnityEngine
{
    /// <summary>Scaled and unscaled time of the frame loop.</summary>
    public static class Time
    {
        internal static double now, real, level;
        internal static float frameDelta;
        internal static bool inFixed;

        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Reads the frame clock even inside fixed steps, unlike Unity, where Time.time during a
        /// fixed step gives fixedTime.
        /// </summary>
        public static float time => (float)now;
        public static float timeSinceLevelLoad => (float)level;
        public static float realtimeSinceStartup => (float)real;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameDelta = dt * timeScale;
            now += frameDelta;
            level += frameDelta;
            real += dt;
        }

        internal static void Reset()
        {
            now = real = level = 0;
            frameDelta = 0f;
            inFixed = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
