// Stand-in for Unity's Coroutine and its yield instructions (WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate).
using System.Collections;

namespace UnityEngine
{
    /// <summary>A running coroutine; yielding it waits until it finishes.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int mark;
        internal double until;
        internal bool done;
        internal Coroutine parent;
    }

    /// <summary>Waits the given scaled seconds.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits until the end of the frame.</summary>
    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>Waits until after the next FixedUpdate.</summary>
    public sealed class WaitForFixedUpdate
    {
    }
}
