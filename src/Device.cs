/// <summary>The screen's shape: width over height (16:9 landscape unless the host sets another).</summary>
public static class Device
{
    public static float UIRange = 16f / 9f;
}
