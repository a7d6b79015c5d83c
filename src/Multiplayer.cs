/*
 * Holds the multiplayer match state shared across the game and runs the opponent search for the
 * registered stage. Registering a stage subscribes RetrySearchPlayer to StageMenu.selectStage and
 * runs it at once; each retry clears the opponent, stops the stage's coroutines and either reports
 * why no search can run (offline, not signed in, stage locked, checked in that order) or starts
 * Search on the stage. Search waits a frame, then builds local and online from the car's power and
 * the run Matchmaker returns, and hands both to the stage. Unregistering clears the stage and
 * drops the subscription.
 */
using UnityEngine;
using System.Collections;
using GameServer;

/// <summary>
/// Multiplayer session state: the local rider, the opponent found on the game server and the ghost race flags.
/// </summary>
public static class Multiplayer
{
    public static MultiplayerUser local;
    public static MultiplayerUser online;
    public static bool pause;
    public static bool multiplayerAsynchronous;
    public static bool endSearch;
    public static float Distance;

    static MultiplayerStage s_Stage;

    public static bool isStoryMode
    {
        get { return Global.isStoryMode; }
    }

    public static bool tutorialOn
    {
        get { return TutorialController.tutorialOn; }
    }

    /// <summary>
    /// The wandering pin on the ghost's line: local z between the edges.
    /// </summary>
    public static class PinSettings
    {
        public static float leftEdge = -2f;
        public static float rightEdge = 2f;

        /// <summary>
        /// Draws a float between the edges, so with the defaults anywhere from -2 to 2.
        /// </summary>
        public static float getNewZ()
        {
            return Random.Range(leftEdge, rightEdge);
        }

        public static float getSpeed()
        {
            return Random.Range(0.5f, 2f);
        }

        public static float getTime()
        {
            return Random.Range(0.5f, 2f);
        }
    }

    public static void RegisterMultiplayerStage(MultiplayerStage stage)
    {
        s_Stage = stage;
        StageMenu.selectStage += RetrySearchPlayer;
        RetrySearchPlayer();
    }

    public static void UnregisterMultiplayerStage()
    {
        s_Stage = null;
        StageMenu.selectStage -= RetrySearchPlayer;
    }

    public static void RetrySearchPlayer()
    {
        if (s_Stage == null)
            return;

        online = null;
        // A search still running for the stage selected before is dropped.
        s_Stage.StopAllCoroutines();
        if (!Connectivity.IsInternetConnected())
            s_Stage.OfflineGame();
        else if (!Social.localUser.authenticated)
            s_Stage.NoAuthorization();
        else if (StageController.CurrentStageLocked)
            s_Stage.LockStage();
        else
        {
            s_Stage.RefreshGame();
            s_Stage.StartCoroutine(Search(s_Stage));
        }
    }

    static IEnumerator Search(MultiplayerStage stage)
    {
        // Waiting one frame lets endSearch, or a stage registered in between, cancel the search
        // before local and online are filled.
        yield return null;

        if (endSearch || s_Stage != stage)
            yield break;

        int power = InGameTSVManager.instance.GetCarPower(GarageController.selectedCarIndex, GarageController.CurrentCarInfo.speed);
        RecordedRun run = Matchmaker.Search(power);

        local = new MultiplayerUser(Social.localUser.userName);
        local.power = power;
        local.carID = GarageController.selectedCarIndex;
        // Rank gives the local player's position for the same power the search used.
        local.position = Matchmaker.Rank(power);

        online = new MultiplayerUser(run.name);
        online.power = run.power;
        online.position = run.position;
        online.carID = run.car;
        online.raceTime = run.raceTime;
        online.endRace = run.end;
        online.crash = run.crashSeconds;

        stage.ShowPlayer(local, online);
    }
}
