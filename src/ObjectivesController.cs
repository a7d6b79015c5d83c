using UnityEngine;

/// <summary>
/// The story stage's objective, read from the stage and objectives tables (or forced by debugType):
/// a near-miss goal ends the stage won when reached, time running out loses it, and the table's
/// one-life and crash-ending rules apply.
/// </summary>
public class ObjectivesController : MonoBehaviour
{
    public enum ObjType
    {
        NearMiss = 0,
        EliminateOpponent = 1,
        TimeAttack = 4
    }

    public static int debugType = -1;

    public int type;
    public int nearMissCount;
    public bool finish;

    private int _Objective;
    private bool _OutOfTime;
    private bool _CrashEnded;

    void Awake()
    {
        _Objective = InGameTSVManager.instance.GetObjectiv(StageController.s_currentStageID);
        type = debugType == -1 ? InGameTSVManager.instance.GetObjectivesType(_Objective, StageController.s_currentStageID) : debugType;
    }

    void Update()
    {
        if (!Global.isStoryMode || finish || !GameController.instance.GameStarted)
            return;

        // A crash that ends the stage finishes it here, after the car has counted the crash.
        if (_CrashEnded)
        {
            End(false);
            return;
        }

        if (type == (int)ObjType.NearMiss && nearMissCount >= InGameTSVManager.instance.GetNearMissCount(_Objective, StageController.s_currentStageID))
        {
            End(true);
            return;
        }

        // Time running out loses the stage unless a revive adds time; each run-out is counted
        // for the time-attack revive limit.
        bool outOfTime = GameController.instance.gameTime <= 0;
        if (outOfTime && !_OutOfTime)
        {
            ReviveWindow.countReviveTimeOut++;
            GameController.instance.StageWon = false;
        }
        _OutOfTime = outOfTime;
    }

    public bool IsOneLifeAmount()
    {
        return Global.isStoryMode && InGameTSVManager.instance.IsOneLifeObjective(_Objective);
    }

    public void CrashAction()
    {
        if (Global.isStoryMode && !finish && InGameTSVManager.instance.IsCrashEndingObjective(_Objective))
            _CrashEnded = true;
    }

    /// <summary>Near misses over the objective's count: 1 when the near-miss goal is reached.</summary>
    public float NearMissShare()
    {
        return nearMissCount / (float)InGameTSVManager.instance.GetNearMissCount(_Objective, StageController.s_currentStageID);
    }

    private void End(bool won)
    {
        finish = true;
        GameController.instance.StageWon = won;
        GameController.instance.FinishGame();
    }
}
