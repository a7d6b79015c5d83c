/// <summary>What the player's VIP level grants: free cases and the race cash multiplier.</summary>
public class VipModeLevelCap
{
    public bool free_box;
    private float bonusRace;

    public VipModeLevelCap(bool freeBox, float bonusRace)
    {
        free_box = freeBox;
        this.bonusRace = bonusRace;
    }

    public float GetBonusRace()
    {
        return bonusRace;
    }
}
