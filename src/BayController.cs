/// <summary>
/// The road's lay-bys: while the player is in one, leaving the road edge is no crash.
/// </summary>
public static class BayController
{
    public static bool s_InBay;
}
