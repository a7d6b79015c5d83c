/// <summary>
/// Second name of the string table: reads LocalizationManager's.
/// </summary>
public static class Translations
{
    public static string Get(string key)
    {
        return LocalizationManager.GetText(key);
    }
}
