/*
 * Runs the options panel. On enable it loads steering (0–2) and acceleration (0–1) from
 * PlayerPrefs, translates the labels and subscribes to the menu's RefreshEvent. Toggles cycle the
 * current values and redraw through UpdatePane. On disable it unsubscribes and writes both values
 * back, but only if either differs from the loaded one. The sign-in button and blendaFake stay
 * visible while the player is not logged in, and this is rechecked every frame. colliderLock goes
 * up when the language menu opens and comes down 0.1 s after the next redraw.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour
{
    /// <summary>
    /// This array is static and is overwritten with translated labels on each redraw, so every
    /// instance shares the latest language's text.
    /// </summary>
    public static string[] steeringMode = new string[3] { "tilt", "buttons", "swipe" };

    public TextMesh textSteering;

    public TextMesh textAcceleration;

    public TextMesh textLeaderBoards;

    public TextMesh lang;

    public GameObject colliderLock;

    [SerializeField]
    private GameObject signInBtn;

    [SerializeField]
    private GameObject blendaFake;

    private readonly string[] accelerationMode = new string[2] { "auto", "manual" };

    private int startSteering = -1;

    private int currentSteering = -1;

    private int startAcceleration = -1;

    private int currentAcceleration = -1;

    private void Update()
    {
        signInBtn.SetActive(!GPSManager.instance.IsLoggedIn());
        blendaFake.SetActive(!GPSManager.instance.IsLoggedIn());
    }

    private void OnEnable()
    {
        MenuController.instance.RefreshEvent += Refresh;
        steeringMode[0] = Translations.Get("button_settings_Steer_tilt");
        steeringMode[1] = Translations.Get("button_settings_Steer_buttons");
        steeringMode[2] = Translations.Get("button_settings_Steer_swipe");
        accelerationMode[0] = Translations.Get("button_settings_Acceleration_auto");
        accelerationMode[1] = Translations.Get("button_settings_Acceleration_manual");
        signInBtn.SetActive(!GPSManager.instance.IsLoggedIn());
        blendaFake.SetActive(!GPSManager.instance.IsLoggedIn());
        startSteering = PlayerPrefs.GetInt("steering", 0);
        currentSteering = startSteering;
        startAcceleration = PlayerPrefs.GetInt("acceleration", 0);
        currentAcceleration = startAcceleration;
        UpdatePane();
        // Hides the language label's grandparent object each time the panel is enabled.
        lang.gameObject.transform.parent.transform.parent.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        MenuController.instance.RefreshEvent -= Refresh;
        // Both keys are written together when either one changed; toggling back to the starting
        // value saves nothing.
        if (startSteering != currentSteering || startAcceleration != currentAcceleration)
        {
            PlayerPrefs.SetInt("steering", currentSteering);
            PlayerPrefs.SetInt("acceleration", currentAcceleration);
        }
    }

    private void UpdatePane()
    {
        steeringMode[0] = Translations.Get("button_settings_Steer_tilt");
        steeringMode[1] = Translations.Get("button_settings_Steer_buttons");
        steeringMode[2] = Translations.Get("button_settings_Steer_swipe");
        accelerationMode[0] = Translations.Get("button_settings_Acceleration_auto");
        accelerationMode[1] = Translations.Get("button_settings_Acceleration_manual");
        // currentSteering and currentAcceleration index the arrays directly, so stored values must
        // stay within 0–2 and 0–1.
        textSteering.text = steeringMode[currentSteering];
        signInBtn.SetActive(!GPSManager.instance.IsLoggedIn());
        blendaFake.SetActive(!GPSManager.instance.IsLoggedIn());
        textAcceleration.text = accelerationMode[currentAcceleration];
        lang.text = LanguageController.GetCurrentLang();
        // The method name string must match HideColliderLock for Invoke to find it.
        Invoke("HideColliderLock", 0.1f);
    }

    private void ToggleSteering()
    {
        // The value is incremented first and then wrapped: 2 becomes 3, which resets to 0.
        if (++currentSteering > 2)
        {
            currentSteering = 0;
        }
        UpdatePane();
    }

    private void ToggleAcceleration()
    {
        if (++currentAcceleration > 1)
        {
            currentAcceleration = 0;
        }
        UpdatePane();
    }

    private void LogToLeaderBoards()
    {
        GPSManager.instance.LogIn(false);
        GPSManager.instance.OpenLeaderboards(GPSManager.LeaderboardType.Multiplayer);
    }

    public void ToggleLanguage()
    {
        MenuController.instance.OpenLanguage();
        colliderLock.SetActive(true);
    }

    public void Refresh()
    {
        UpdatePane();
    }

    public void HideColliderLock()
    {
        colliderLock.SetActive(false);
    }
}
