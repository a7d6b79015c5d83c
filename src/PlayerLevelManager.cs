using UnityEngine;

/// <summary>The player's experience, kept in PlayerPrefs.</summary>
public class PlayerLevelManager
{
    public static PlayerLevelManager Instance = new PlayerLevelManager();

    /// <summary>The stage's exp per star won, plus that much again for a finished mission.</summary>
    public void AddExpForStoryMode(int stageId, bool win, int stars, bool completeSomeMission)
    {
        int exp = InGameTSVManager.instance.GetExp(stageId) * ((win ? stars : 0) + (completeSomeMission ? 1 : 0));
        PlayerPrefs.SetInt("playerExp", PlayerPrefs.GetInt("playerExp", 0) + exp);
    }
}
