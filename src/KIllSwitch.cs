/// <summary>Remote switches for features.</summary>
public static class KIllSwitch
{
    public static bool dailyUpdate = true;
    /// <summary>
    /// multiplayerAvailable returns this flag as it stands, with no further check.
    /// </summary>
    public static bool multiplayer = true;

    public static bool multiplayerAvailable()
    {
        return multiplayer;
    }
}
