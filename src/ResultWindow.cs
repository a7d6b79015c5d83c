using System;
using MIVEFEN.Ads;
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
    public MissionSummary missionSummary;
    public MissionUI[] missionRows;
    public Sprite[] missionIcons;
    public StageSummary stageSummary;
    public GameObject doubleCashButton;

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
        Global.FavouriteCarName = game.playerObj.carName;
        if (Global.isVipMode)
            missionSummary.InitVipMode();
        else if (Global.isStoryMode)
            ShowMissions();
        AdManager.RewardedVideoReceivedRewardEvent += DoubleAfterWatched;
        AdManager.RewardedVideoDismissedEvent += UnlockMenu;

        if (Logger.Instance != null)
            Logger.Instance.Log(string.Format("distance {0:0} m, crashes {1}, near misses {2}, score {3}, won {4}\n", game.distanceTravelled, game.crashes, nearMisses, game.score, game.StageWon));
    }

    void OnDisable()
    {
        AdManager.RewardedVideoReceivedRewardEvent -= DoubleAfterWatched;
        AdManager.RewardedVideoDismissedEvent -= UnlockMenu;
    }

    /// <summary>
    /// The stage's objective, and each available side mission in a row with its goal and progress
    /// (icons by MissionType), ticked when done.
    /// </summary>
    private void ShowMissions()
    {
        missionSummary.InitObjective();
        StageController stage = StageController.Current;
        stage.RefreshProgress();
        for (int i = 0; i < stage.AvailableMissions.Count; i++)
        {
            StageMission mission = stage.AvailableMissions[i];
            MissionType type = mission == stage.Overtake ? MissionType.OVERTAKE : mission == stage.OneWheel ? MissionType.ONE_WHEEL : MissionType.WRONG_WAY;
            missionRows[i].gameObject.SetActive(true);
            missionRows[i].Set(mission.Goal, (int)mission.Progress, missionIcons[(int)type], type);
        }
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

    /// <summary>The double-cash button: shows a rewarded video only when one is cached and the device is online.</summary>
    public void DoubleCash()
    {
        if (AdManager.blockUI || !Connectivity.IsInternetConnected() || !AdManager.Instance.IsRewardedVideoCached())
            return;
        AdManager.blockUI = true;
        AdManager.Instance.TryShowRewardedVideo();
    }

    void DoubleAfterWatched()
    {
        stageSummary.DoubleMoney();
        doubleCashButton.SetActive(false);
    }

    void UnlockMenu()
    {
        AdManager.blockUI = false;
    }

    public void Garage()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
