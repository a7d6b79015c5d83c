/// <summary>
/// Kinds of daily mission shown by MissionUI.
/// </summary>
public enum MissionType
{
    ONE_WHEEL,
    OVERTAKE,
    WRONG_WAY,
    AI
}
