// Stand-in for Unity's Input and KeyCode: keys the host presses for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    /// <summary>GetKeyDown is true during the frame after Host.PressKey.</summary>
    public static class Input
    {
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString().ToLowerInvariant());
        public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());

        internal static void Press(string name) => pressed.Add(name.ToLowerInvariant());

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            down.Clear();
            pressed.Clear();
        }
    }
}
