/// <summary>
/// The language of the string table, as the options pane names it.
/// </summary>
public static class LanguageController
{
    public static string GetCurrentLang()
    {
        return LocalizationManager.GetText("language");
    }
}
