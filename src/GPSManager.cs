using UnityEngine;

/// <summary>
/// Game-services sign-in (Social.localUser) and the leaderboards.
/// </summary>
public class GPSManager : MonoBehaviour
{
    public enum LeaderboardType
    {
        Multiplayer
    }

    public static GPSManager instance;

    private void Awake()
    {
        instance = this;
    }

    public bool IsLoggedIn()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// The multiplayer ON/OFF labels follow the answer.
    /// </summary>
    public void LogIn(bool silent)
    {
        Social.localUser.Authenticate(success => MultiplayerStoreModeUI.RefresUIAction());
    }

    /// <summary>
    /// Signed out, the leaderboard screen offers to reconnect instead.
    /// </summary>
    public void OpenLeaderboards(LeaderboardType type)
    {
        if (IsLoggedIn())
        {
            LeaderboardUI.instance.Show(GPGSIds.multiplayer);
        }
        else
        {
            LeaderboardUI.instance.ShowReconnect();
        }
    }
}
