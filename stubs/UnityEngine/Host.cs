// The host's entry into the engine stand-in (not a Unity type): runs frames, presses keys, touches the screen, loads scenes, holds device settings.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the example and the tests use to drive the game the way the Unity player would.</summary>
    public static class Host
    {
        public static bool SignedIn;
        public static string UserName = "Player";
        public static bool RewardedVideoCached;
        public static bool MusicActive;
        public static NetworkReachability Internet = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string LastOpenedUrl;

        /// <summary>Drops every object at once (no messages) and puts time, prefs, input, scene, settings and plug-ins back to their start.</summary>
        public static void Reset()
        {
            EngineLoop.Reset();
            Physics.Reset();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Acceleration = Vector3.zero;
            Resources.Reset();
            SceneManager.Reset();
            SignedIn = false;
            UserName = "Player";
            RewardedVideoCached = false;
            MusicActive = false;
            Internet = NetworkReachability.ReachableViaLocalAreaNetwork;
            LastOpenedUrl = null;
            Social.Reset();
            MIVEFEN.Ads.AdManager.Reset();
            MIVEFEN.Rater.Standard.StandardRater.Reset();
            SharePlugin.Reset();
            Fabric.SoundPack.Engine.Reset();
            Purchasing.StoreStandIn.Reset();
        }

        /// <summary>One frame of dt unscaled seconds.</summary>
        public static void Step(float dt = 0.02f) => EngineLoop.Step(dt);

        /// <summary>Steps until that much unscaled time has passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) EngineLoop.Step(dt);
        }

        public static void PressKey(KeyCode key) => Input.Press(key.ToString());
        public static void PressKey(string name) => Input.Press(name);

        /// <summary>The device's tilt that Input.acceleration reads (in g; x to the right of the screen, zero without a tilt).</summary>
        public static Vector3 Acceleration;

        /// <summary>A finger at a point of the 1920 x 1080 screen (pixels from the bottom left) in that phase, for the next frame.</summary>
        public static void Touch(Vector2 screenPoint, TouchPhase phase, int fingerId = 0) =>
            Input.AddTouch(new UnityEngine.Touch { fingerId = fingerId, position = screenPoint, phase = phase });

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause.</summary>
        public static void Pause(bool paused) => EngineLoop.Broadcast("OnApplicationPause", paused);

        public static void LoadScene(string name)
        {
            Time.level = 0;
            SceneManager.Loaded(name);
        }
    }
}
