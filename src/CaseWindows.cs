using UnityEngine;

/// <summary>
/// The case-opening windows, one a case.
/// </summary>
public class CaseWindows : MonoBehaviour
{
    public GameObject[] windows;

    /// <summary>
    /// Shows the window of the zero-based case index and hides the others; an index with no window shows none.
    /// </summary>
    public void TryShowCaseWindows(int caseIndex)
    {
        for (int i = 0; i < windows.Length; i++)
        {
            windows[i].SetActive(i == caseIndex);
        }
    }
}
