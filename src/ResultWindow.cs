using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The window that opens at the end of a race: it records the race in the profile stats and the
/// race log, counts the race, and shows the money won.
/// </summary>
public class ResultWindow : MonoBehaviour
{
    public static bool s_IsAfterVideo;

    public TextMesh stageRewardText;
    public TextMesh totalMoneyText;
    public GameObject multiplayerSummary;

    private int _TotalMoney;

    void OnEnable()
    {
        GameController game = GameController.instance;
        int nearMisses = game.playerObj.overTaked;
        Global.RacesPlayed++;
        PlayerPrefs.SetFloat("distanceTravelled", PlayerPrefs.GetFloat("distanceTravelled", 0) + game.distanceTravelled / 1000f);
        PlayerPrefs.SetInt("crashesTotal", PlayerPrefs.GetInt("crashesTotal", 0) + game.crashes);
        PlayerPrefs.SetFloat("maxSpeed", Mathf.Max(PlayerPrefs.GetFloat("maxSpeed", 0), game.maxSpeed));
        PlayerPrefs.SetInt("nearMisses", Mathf.Max(PlayerPrefs.GetInt("nearMisses", 0), nearMisses));
        string scoreKey = ScoreKey();
        PlayerPrefs.SetInt(scoreKey, Mathf.Max(PlayerPrefs.GetInt(scoreKey, 0), game.score));
        // The multiplayer board shows only after a race with an opponent.
        if (multiplayerSummary != null)
            multiplayerSummary.SetActive(Multiplayer.online != null);

        if (Logger.Instance != null)
            Logger.Instance.Log(string.Format("distance {0:0} m, crashes {1}, near misses {2}, score {3}, won {4}\n", game.distanceTravelled, game.crashes, nearMisses, game.score, game.StageWon));
    }

    /// <summary>Story stages are timed; other races score one-way or two-way by their oncoming lanes.</summary>
    private static string ScoreKey()
    {
        if (Global.isStoryMode)
            return "scoreTime";
        return Array.Exists(GameController.instance.tracks, track => track.oncoming) ? "scoreTwoWay" : "scoreOneWay";
    }

    public void AddToTotalMoney(int amount)
    {
        _TotalMoney += amount;
        totalMoneyText.text = _TotalMoney.ToString();
    }

    public void Garage()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
