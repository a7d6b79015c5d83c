using UnityEngine;

/// <summary>
/// The leaderboard screen: shows a game-services board, or a reconnect prompt when they are out of reach.
/// </summary>
public class LeaderboardUI : MonoBehaviour
{
    public static LeaderboardUI instance;

    public GameObject reconnect;

    public string leaderboardId;

    private void Awake()
    {
        instance = this;
    }

    public void Show(string id)
    {
        leaderboardId = id;
        reconnect.SetActive(false);
        gameObject.SetActive(true);
    }

    public void ShowReconnect()
    {
        reconnect.SetActive(true);
        gameObject.SetActive(true);
    }
}
