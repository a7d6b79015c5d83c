/// <summary>
/// The remote config flags: road edges crash or clamp, the world bend, lives and revives, and the
/// kill switches.
/// </summary>
public static class FirebaseRemoteConfig
{
    /// <summary>The kill switches as remote config hands them out; they live in KIllSwitch.</summary>
    public class KillswitchConfig
    {
        public bool dailyUpdate
        {
            get { return KIllSwitch.dailyUpdate; }
        }
    }

    public static bool boundary;
    public static bool curvedShaderAvaible = true;
    public static bool revive_global = true;
    public static KillswitchConfig killswitch = new KillswitchConfig();
}
