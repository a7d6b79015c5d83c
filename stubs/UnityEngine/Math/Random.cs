// Stand-in for Unity's Random.
namespace UnityEngine
{
    /// <summary>Random numbers from one seedable generator.</summary>
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        /// <summary>
        /// A seed does not reproduce Unity's numbers, because this stub draws from System.Random
        /// rather than Unity's own generator.
        /// </summary>
        public static void InitState(int seed) { s_random = new System.Random(seed); }

        /// <summary>
        /// The result can be 0 but never 1, whereas Unity's Random.value includes 1, so the float
        /// Range below never quite reaches its maximum.
        /// </summary>
        public static float value => (float)s_random.NextDouble();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive < maxExclusive ? s_random.Next(minInclusive, maxExclusive) : minInclusive;

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (Vector3.Dot(v, v) <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value) * 6f;
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            int sector = Mathf.FloorToInt(h) % 6;
            float f = h - Mathf.Floor(h);
            float p = v * (1f - s), q = v * (1f - s * f), t = v * (1f - s * (1f - f));
            switch (sector)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }
    }
}
