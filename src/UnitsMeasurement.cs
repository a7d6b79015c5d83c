/// <summary>Localised unit names.</summary>
public static class UnitsMeasurement
{
    public static string seconds
    {
        // Fetched from the string table on every read, not cached.
        get { return LocalizationManager.GetText("seconds"); }
    }
}
