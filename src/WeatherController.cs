using UnityEngine;

/// <summary>
/// The scene's weather effects, shown only while effects are on in the options (fxEnabled).
/// </summary>
public class WeatherController : MonoBehaviour
{
    public static WeatherController I;

    public GameObject[] effects = new GameObject[0];

    void Awake()
    {
        I = this;
        UpdateFxSettings();
    }

    public void UpdateFxSettings()
    {
        bool on = PlayerPrefs.GetInt("fxEnabled", 1) == 1;
        foreach (GameObject effect in effects)
            effect.SetActive(on);
    }
}
