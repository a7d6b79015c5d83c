using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's string table (Resources/Strings.tsv, one "key TAB text" a line), read on first use.
/// </summary>
public static class LocalizationManager
{
    private static Dictionary<string, string> s_Texts;

    /// <summary>
    /// A key missing from the table is shown as itself.
    /// </summary>
    public static string GetText(string key)
    {
        if (s_Texts == null)
        {
            s_Texts = new Dictionary<string, string>();
            foreach (string line in Resources.Load<TextAsset>("Strings").text.Split('\n'))
            {
                string[] cells = line.TrimEnd('\r').Split('\t');
                if (cells.Length > 1)
                {
                    s_Texts[cells[0]] = cells[1].Replace("\\n", "\n");
                }
            }
        }
        string text;
        return s_Texts.TryGetValue(key, out text) ? text : key;
    }
}
