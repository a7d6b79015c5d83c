// Stand-in for the Fabric SoundPack engine-sound plug-in: keeps each named engine sound's state (no audio).
using System.Collections.Generic;

namespace Fabric.SoundPack
{
    /// <summary>Engine sounds by event name, with their playing, RPM, load and volume state readable.</summary>
    public static class Engine
    {
        public sealed class Sound
        {
            public bool playing;
            public float rpm, load, volume = 1f;
        }

        public static readonly Dictionary<string, Sound> Sounds = new Dictionary<string, Sound>();

        static Sound Get(string eventName)
        {
            if (!Sounds.TryGetValue(eventName, out Sound s)) Sounds[eventName] = s = new Sound();
            return s;
        }

        public static void Start(string eventName) => Get(eventName).playing = true;
        public static void Stop(string eventName) => Get(eventName).playing = false;
        public static void SetVolume(string eventName, float volume) => Get(eventName).volume = volume;
        public static void SetRPM(string eventName, float rpm) => Get(eventName).rpm = rpm;
        public static void SetLoad(string eventName, float load) => Get(eventName).load = load;

        internal static void Reset()
        {
            Sounds.Clear();
        }
    }
}
