using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The story stage-select menu.
/// </summary>
public class StageMenu : MonoBehaviour
{
    public static event Action selectStage;

    public string raceScene;
    public MissionLoader missionLoader;

    public void SelectStage(int stageId)
    {
        StageController.s_currentStageID = stageId;
        if (StageController.Current != null)
        {
            StageController.Current.StageID = stageId;
        }
        if (selectStage != null)
        {
            selectStage();
        }
    }

    /// <summary>Starts the selected stage; one past the story progress is locked and not started.</summary>
    public void PlayStage()
    {
        if (StageController.CurrentStageLocked)
            return;
        Global.isStoryMode = true;
        if (Global.isVipMode)
            missionLoader.InitVipMode();
        else
            missionLoader.InitObjective();
        SceneManager.LoadScene(raceScene);
    }
}
