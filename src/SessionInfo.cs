/// <summary>
/// Holds game counters as static fields; Session reads Global.SessionsCount.
/// </summary>
public static class SessionInfo
{
    public static int GameCounter = 0;
    public static int GameBalance = 0;
    public static int WonInARow = 0;
    public static int GameCounterForAd = 0;
    public static int Session => Global.SessionsCount;
}
