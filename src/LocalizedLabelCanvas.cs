using UnityEngine.UI;

/// <summary>
/// UI Text label showing the string of localizationId with localizationParams filled in.
/// </summary>
public class LocalizedLabelCanvas : LocalizedLabel
{
    public override string text
    {
        get { return GetComponent<Text>().text; }
        set { GetComponent<Text>().text = value; }
    }
}
