/// <summary>The levels chosen in the VIP mode windows.</summary>
public static class VipModeWindows
{
    public static int playerAmountLvl;
    public static int turnnsAmountLvl;
}
