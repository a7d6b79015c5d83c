// Stand-in for Unity's AnimationCurve.
using System;

namespace UnityEngine
{
    /// <summary>A curve through keyframes, evaluated linearly between keys and held flat past the ends.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (p, q) => p.time.CompareTo(q.time));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // Keys are joined by straight lines here, while Unity interpolates with each
                    // key's tangents, so only curves with linear tangents evaluate alike.
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
