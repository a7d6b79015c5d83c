using UnityEngine;

/// <summary>
/// One lane of the road, between two lines (leftLine at the greater z); oncoming lanes carry the
/// backward traffic.
/// </summary>
[System.Serializable]
public class Track
{
    public GameObject leftLine;
    public GameObject rightLine;
    public bool oncoming;
}
