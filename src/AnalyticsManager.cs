/*
 * Each game event is a static call that builds a text name, with an id appended where one is
 * passed, and logs it with an [Analytics] prefix through Send.
 */
using UnityEngine;

/// <summary>Game events; with no analytics service here, each is written to the log.</summary>
public static class AnalyticsManager
{
    public static int stage1Win;
    public static int stage2Win;
    public static int stage1Lose;
    public static int stage2Lose;

    public static void stage_id_1_win()
    {
        Send("stage_id_1_win");
    }

    public static void stage_id_2_win()
    {
        Send("stage_id_2_win");
    }

    public static void stage_win_info_GameplayWin()
    {
        Send("stage_win_info_GameplayWin");
    }

    public static void stage_win_info_Play()
    {
        Send("stage_win_info_Play");
    }

    public static void unlock_stage(int stageId)
    {
        // The id is appended after a space: unlock_stage(3) logs "unlock_stage 3".
        Send("unlock_stage " + stageId);
    }

    public static void case_normal()
    {
        Send("case_normal");
    }

    public static void tut_case_open()
    {
        Send("tut_case_open");
    }

    public static void buy(ShopItemParameters item)
    {
        // Reads item.bundleID, so item must not be null.
        Send("buy " + item.bundleID);
    }

    private static void Send(string gameEvent)
    {
        Debug.Log("[Analytics] " + gameEvent);
    }
}
