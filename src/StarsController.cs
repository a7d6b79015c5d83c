using UnityEngine;

/// <summary>
/// Stars per stage kept in PlayerPrefs (the best result; -1 while the stage is locked, the first
/// stage open from the start); a stage won unlocks the next.
/// </summary>
public class StarsController : MonoBehaviour
{
    public GameObject[] starIcons;

    public int GetStars(int stageId)
    {
        return PlayerPrefs.GetInt("stars" + stageId, stageId == 0 ? 0 : -1);
    }

    public void SetStars(int stageId, int stars)
    {
        if (stars > GetStars(stageId))
            PlayerPrefs.SetInt("stars" + stageId, stars);
        if (stars > 0 && GetStars(stageId + 1) == -1)
            PlayerPrefs.SetInt("stars" + (stageId + 1), 0);
    }

    public void ShowStars(int stageId, int stars)
    {
        for (int i = 0; i < starIcons.Length; i++)
        {
            starIcons[i].SetActive(i < stars);
        }
    }
}
