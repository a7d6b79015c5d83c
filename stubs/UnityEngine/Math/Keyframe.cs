// Stand-in for Unity's Keyframe.
namespace UnityEngine
{
    /// <summary>One key of an AnimationCurve: a value at a time.</summary>
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }
}
