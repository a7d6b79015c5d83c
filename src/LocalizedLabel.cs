/*
 * Sets a TextMesh's text from the string table on enable when localizationId is set;
 * LocalizedLabelCanvas overrides text to write a UI Text instead.
 */
using UnityEngine;

/// <summary>
/// TextMesh label showing the string of localizationId with localizationParams filled in.
/// </summary>
public class LocalizedLabel : MonoBehaviour
{
    public string localizationId;

    public string[] localizationParams;

    public virtual string text
    {
        get { return GetComponent<TextMesh>().text; }
        set { GetComponent<TextMesh>().text = value; }
    }

    private void OnEnable()
    {
        if (!string.IsNullOrEmpty(localizationId))
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        string value = LocalizationManager.GetText(localizationId);
        // Without params the looked-up string is used as is, braces included.
        text = localizationParams == null ? value : string.Format(value, localizationParams);
    }
}
