using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI Text label showing the string of localizationId with localizationParams filled in.
/// </summary>
public class LocalizedLabelCanvas : MonoBehaviour
{
    public string localizationId;

    public string[] localizationParams;

    public string text
    {
        get { return GetComponent<Text>().text; }
        set { GetComponent<Text>().text = value; }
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
        text = localizationParams == null ? value : string.Format(value, localizationParams);
    }
}
