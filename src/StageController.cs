using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running stage: its side missions and their progress, and the multiplayer bar whose ghost it
/// starts when the race starts.
/// </summary>
public class StageController : MonoBehaviour
{
    public static int s_currentStageID;

    public static StageController Current { get; private set; }

    public static StageController _CurentStageController
    {
        get { return Current; }
    }

    /// <summary>The selected stage is locked while it lies past the story progress.</summary>
    public static bool CurrentStageLocked
    {
        get { return s_currentStageID > PlayerPrefs.GetInt("storyProgress", 0); }
    }

    private static StageDistanceMultiplayer s_DistanceMultiplayer;

    public int StageID;
    public List<StageMission> AvailableMissions;
    public StageMission Overtake;
    public StageMission OneWheel;
    public StageMission WrongWay;

    private bool _RaceStarted;

    public static void RegisterDistanceMultiplayerController(StageDistanceMultiplayer controller)
    {
        s_DistanceMultiplayer = controller;
    }

    void Awake()
    {
        Current = this;
        StageID = s_currentStageID;
        Overtake = InGameTSVManager.instance.GetMission(StageID, "overtake");
        OneWheel = InGameTSVManager.instance.GetMission(StageID, "oneWheel");
        WrongWay = InGameTSVManager.instance.GetMission(StageID, "wrongWay");
        AvailableMissions = new List<StageMission> { Overtake, OneWheel, WrongWay }.FindAll(mission => mission.IsAvailable);
    }

    void Update()
    {
        if (GameController.instance == null)
            return;

        RefreshProgress();

        if (!_RaceStarted && GameController.instance.GameStarted)
        {
            _RaceStarted = true;
            if (Logger.Instance != null)
                Logger.Instance.StartRace();
            if (s_DistanceMultiplayer != null && Multiplayer.online != null)
            {
                s_DistanceMultiplayer.ShowMultiplayer();
                s_DistanceMultiplayer.SimulateRace(Multiplayer.online);
            }
        }
    }

    /// <summary>The one-wheel and wrong-way missions take the race's distances.</summary>
    public void RefreshProgress()
    {
        OneWheel.Progress = OneWheelDrivingButton.s_DistanceTravelled;
        WrongWay.Progress = GameController.instance.wrongWayDistance;
    }

    /// <summary>A crash that costs a life shows on the player's mark of the multiplayer bar.</summary>
    public void OnCrash(bool light)
    {
        if (!light && s_DistanceMultiplayer != null && s_DistanceMultiplayer.local != null)
            s_DistanceMultiplayer.local.Crash();
    }

    public void OnOverTake()
    {
        Overtake.Progress++;
    }
}
