/// <summary>A stage's side mission (overtakes, one-wheel or wrong-way distance): a goal and the cash it pays.</summary>
public class StageMission
{
    public bool IsAvailable;
    public float Progress;
    public float Goal;
    public int Reward;

    public StageMission(float goal, int reward)
    {
        Goal = goal;
        Reward = reward;
        IsAvailable = goal > 0;
    }

    public bool IsFinished(float progress)
    {
        return progress >= Goal;
    }

    public int CheckAndGetReward(float progress)
    {
        return IsAvailable && IsFinished(progress) ? Reward : 0;
    }
}
