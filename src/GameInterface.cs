/*
 * Draws the race HUD from GameController's state and from calls made by race code. Awake publishes
 * the static instance that GameController uses. Start initialises the revive window, so that field
 * must be set before the object becomes active. Update rewrites the seconds left every frame, the
 * countdown runs as a coroutine that calls back when done, and the revive window opens by name
 * through Invoke.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The race HUD: the time left, the combo counter, floating score and cash, the 3-2-1 countdown,
/// the crash flash, the broken glass of a lost last life, and the pause, revive and result windows.
/// </summary>
public class GameInterface : MonoBehaviour
{
    public static GameInterface instance;

    public PlayerList playerList;
    public NearMissObjectives nearMissObjectives;
    public GameButton hornButton;
    public CrashFlash whiteScreen;
    public GameObject brokenGlass;
    public GameObject loadingWindow;
    public GameObject pauseWindow;
    public ReviveWindow reviveWindow;
    public ResultWindow resultWindow;
    public TextMesh comboText;
    public TextMesh counterText;
    public TextMesh timeText;
    public GameObject floatingText;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        reviveWindow.Init();
    }

    void Update()
    {
        // CeilToInt rounds up, so 2.1 seconds shows 3; Max keeps a negative clock at 0.
        timeText.text = Mathf.Max(0, Mathf.CeilToInt(GameController.instance.gameTime)).ToString();
    }

    public void SetComboCount(int count)
    {
        // Counts of 0 or 1 clear the text; 2 shows "x2".
        comboText.text = count > 1 ? "x" + count : "";
    }

    public void ShowFloatingText(Vector3 viewportPos, int amount, bool isScore)
    {
        // Each call clones the template, which can stay inactive. The copy is shown only after its
        // text and colour are set.
        GameObject text = Instantiate(floatingText);
        text.transform.SetParent(transform);
        text.transform.localPosition = new Vector3(viewportPos.x, viewportPos.y, 0f);
        FloatingText floating = text.GetComponent<FloatingText>();
        floating.textMesh.text = "+" + amount;
        floating.SetColor(isScore ? Color.white : Color.green);
        text.SetActive(true);
    }

    public void UpdateLifes(bool lesser)
    {
        // Shown only when a lost life leaves 0 or fewer.
        if (lesser && PlayerCarControl.LifeAmount <= 0)
            brokenGlass.SetActive(true);
    }

    public void StartCounting(Action onFinished)
    {
        StartCoroutine(Counting(onFinished));
    }

    IEnumerator Counting(Action onFinished)
    {
        counterText.gameObject.SetActive(true);
        // Shows 3, 2 and 1, each for one second of scaled time, then hides the counter and runs
        // the callback.
        for (int i = 3; i > 0; i--)
        {
            counterText.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }
        counterText.gameObject.SetActive(false);
        onFinished();
    }

    public void OpenResultWindow()
    {
        resultWindow.gameObject.SetActive(true);
    }

    public void CloseResultWindow()
    {
        resultWindow.gameObject.SetActive(false);
    }

    public void Pause()
    {
        // A time scale of 0 halts scaled time, and with it the countdown's WaitForSeconds, until
        // Resume sets it back to 1.
        Time.timeScale = 0f;
        pauseWindow.SetActive(true);
    }

    /// <summary>The pause window's button: time runs again and the window closes.</summary>
    public void Resume()
    {
        Time.timeScale = 1f;
        pauseWindow.SetActive(false);
    }

    /// <summary>
    /// Private, but reached through GameController's Invoke("OpenReviveWindow", 1f) by its name, so
    /// renaming it stops that call.
    /// </summary>
    void OpenReviveWindow()
    {
        reviveWindow.Show();
    }
}
