// Stand-in for Unity's Input, KeyCode, Touch and TouchPhase: keys the host presses and touches it makes for one frame, and the device tilt.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
    }

    /// <summary>A finger on the screen: its id, position in screen pixels and phase.</summary>
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>GetKeyDown is true and touches holds the host's touches during the frame after Host.PressKey and Host.Touch; acceleration is Host.Acceleration.</summary>
    public static class Input
    {
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly List<Touch> queued = new List<Touch>();

        public static Touch[] touches { get; private set; } = new Touch[0];
        public static Vector3 acceleration => Host.Acceleration;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString().ToLowerInvariant());
        public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());

        internal static void Press(string name) => pressed.Add(name.ToLowerInvariant());
        internal static void AddTouch(Touch touch) => queued.Add(touch);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            touches = queued.ToArray();
            queued.Clear();
        }

        internal static void Reset()
        {
            down.Clear();
            pressed.Clear();
            queued.Clear();
            touches = new Touch[0];
        }
    }
}
