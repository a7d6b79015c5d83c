/*
 * Runs the revive offer at the end of a run. A countdown plays, during which the player can revive
 * by watching a rewarded video or paying hard currency; otherwise the run moves on to its end.
 * Show first checks the mode's finish flags and CanRevive. It then sets the hard price and
 * countdown speed, activates the window, starts CountDown and lays out the buttons through
 * Refresh. Both revive paths end in ExecuteRevive, which grants a life, counts the revive and
 * resumes play after an on-screen count. When the countdown expires, SkipRevive ends the run.
 * Static counters keep revive counts across shows until Init clears them.
 */
using UnityEngine;
using System.Collections;
using MIVEFEN.Ads;

public class ReviveWindow : MonoBehaviour
{
    [SerializeField]
    TextMesh _CounterText, _HardPrice;
    [SerializeField]
    GameButton _VideoRevive, _HardRevive;
    [SerializeField]
    Popup _Popup; [SerializeField] GameButton _Skip;

    /// <summary>
    /// Set while the not-enough-currency popup is open, and freezes CountDown in place.
    /// </summary>
    bool _IsCounterPaused;
    float additionalTime;

    private static int maxRevive;
    /// <summary>
    /// Counts revives in the current run. It is compared against the per-stage limits and also
    /// raises the hard price. Being static, it survives disabling; only Init resets it.
    /// </summary>
    private static int countRevive;
    public static int countReviveTimeOut = 0;

    /// <summary>
    /// startPos is the top button slot, and offset is the vertical gap between the two buttons.
    /// Refresh positions both buttons from these values.
    /// </summary>
    Vector3 startPos;
    float offset;
    public static ReviveWindow Instance;

    bool RewardedVideoClosedEventBool = false;

    #region Properties

    /// <summary>
    /// In story mode with a time-attack objective, revive is refused once the timeout count goes
    /// above the stage's time-attack revive count.
    /// </summary>
    public static bool CanRevive
    {
        get
        {
            var timeAttackCountRevive = InGameTSVManager.instance.TimeReviveCountTimeAttack(StageController.s_currentStageID);
            // Example: a stage allowing 2 time-attack revives refuses a revive once
            // countReviveTimeOut reaches 3.
            if (Global.isStoryMode && ModeManager.Instance.objectivesController.type == (int)ObjectivesController.ObjType.TimeAttack && timeAttackCountRevive < countReviveTimeOut)
                return false;
            else
                return canReviveVideo || canReviveHard;
        }
    }

    private static bool canReviveVideo
    {
        get
        {
            if (Global.isMultiplayerMode)
                return false;

            // Daily races allow one ad revive, and other modes use the stage's limit. A video
            // revive also needs a network connection and a cached ad.
            var maxReviveAd = Global.playModeType == Global.PlayModeType.daily_race ? 1 : InGameTSVManager.instance.ReviveAdAmount(StageController.s_currentStageID);

            return countRevive < maxReviveAd && (Application.internetReachability != NetworkReachability.NotReachable
                && AdManager.Instance.IsRewardedVideoCached());
        }
    }

    public static int hardPrice = 0;

    private static bool canReviveHard
    {
        get
        {
            var maxReviveHard = Global.playModeType == Global.PlayModeType.daily_race ? 1 : InGameTSVManager.instance.ReviveHardAmount(StageController.s_currentStageID);

            // The price is computed only while it is 0, so a price set by Show is kept until
            // OnDisable resets it. Example: base cost 10 and a step of 5 after 2 revives gives 10
            // + 2*5 = 20. A result of 0 disables the hard revive.
            if (hardPrice == 0) hardPrice = InGameTSVManager.instance.ReviveHardCost(StageController.s_currentStageID) + countRevive * InGameTSVManager.instance.ReviveHardCostIteration(StageController.s_currentStageID);

            return countRevive < maxReviveHard && hardPrice > 0;
        }
    }
    #endregion

    private void Awake()
    {
        Instance = this;
        // These values are read once, before Refresh first moves the buttons.
        startPos = _VideoRevive.transform.position;
        offset = Mathf.Abs(_VideoRevive.transform.position.y - _HardRevive.transform.position.y);
    }

    private void Update()
    {
        // Hides the video button every frame while offline or while video revive is unavailable.
        // Only Refresh shows it again.
        if ((Application.internetReachability == NetworkReachability.NotReachable || !canReviveVideo))
        {            
            _VideoRevive.gameObject.SetActive(false);        
        }
    }

    public void Refresh()
    {
        // i counts the hidden buttons above. Each hidden button lifts the later buttons by one
        // offset, so the visible buttons fill slots from the top. Example: with no video revive, i
        // becomes 1 and the hard button moves up from startPos - offset to startPos.
        int i = 0;
        // Both buttons are reset to their default slots first, so repeated calls do not accumulate
        // shifts.
        _VideoRevive.transform.position = startPos;
        _HardRevive.transform.position = startPos - new Vector3(0, offset, 0);

        if (canReviveVideo)
        {
            _VideoRevive.gameObject.SetActive(true);
            _VideoRevive.transform.position = _VideoRevive.transform.position + new Vector3(0, offset * i, 0);
        }
        else
        {
            _VideoRevive.gameObject.SetActive(false);
            i++;
        }
        if (canReviveHard)
        {
            _HardRevive.gameObject.SetActive(true);
            _HardRevive.transform.position = _HardRevive.transform.position + new Vector3(0, offset * i, 0);
            _HardPrice.text = hardPrice.ToString();
        }
        else
        {
            _HardRevive.gameObject.SetActive(false);
            i++;
        }
    }

    void OnEnable()
    {
        // The ad callbacks are attached only while the window is active, and OnDisable detaches
        // them again.
        AdManager.RewardedVideoReceivedRewardEvent += ReviveAfterWatched;
        AdManager.RewardedVideoDismissedEvent += UnlockMenu;
    }

    void OnDisable()
    {
        AdManager.RewardedVideoReceivedRewardEvent -= ReviveAfterWatched;
        AdManager.RewardedVideoDismissedEvent -= UnlockMenu;
        // Clearing the price makes canReviveHard recompute it next time.
        hardPrice = 0;
    }

    public void Init()
    {
        countRevive = 0;
        countReviveTimeOut = 0;
    }

    public void Show()
    {
        Show(5);
    }

    public void Show(int _hardPrice, bool _videoRevive, float _additionalTime)
    {
        // The player's collider is switched off even when the window is already open and the
        // method returns early.
        GameController.instance.playerObj.carCollider.enabled = false;
        if (gameObject.activeInHierarchy) return;
        // A time scale of 1 gives the default countdown of 50 steps of 0.1 s each, about 5 seconds
        // in total.
        _TimeScale = 1;
        hardPrice = _hardPrice;
        additionalTime = _additionalTime;
        gameObject.SetActive(true);

        StartCoroutine(CountDown());

        Refresh();
    }

    private float _TimeScale = 1;
    public void Show(float duration)
    {
        GameController.instance.playerObj.carCollider.enabled = false;
        if (gameObject.activeInHierarchy) return;
        // When the current mode has finished or no revive is possible, the run ends here without
        // showing the window.
        if (Global.isStoryMode && ModeManager.Instance.objectivesController.finish || Global.isMultiplayerMode && ModeManager.Instance.multiplayerController.finish
            || Global.isVipMode && ModeManager.Instance.vipModeController.finish || !CanRevive)
        {
            if (Global.playModeType == Global.PlayModeType.daily_race && FirebaseRemoteConfig.killswitch.dailyUpdate)
            {
                GameController.instance.FinishGame();
            }
            else
            {
                GameInterface.instance.OpenResultWindow();
            }

            return;
        }

        // The price grows with each revive already used in this run. Example: base 10 and step 5
        // after one revive gives 15.
        hardPrice = InGameTSVManager.instance.ReviveHardCost(StageController.s_currentStageID) + countRevive * InGameTSVManager.instance.ReviveHardCostIteration(StageController.s_currentStageID);
        // Stretches each countdown step so the countdown of 5 lasts about duration seconds.
        // Example: a duration of 10 gives 0.2 s per step.
        _TimeScale = duration / 5f;
        gameObject.SetActive(true);

        StartCoroutine(CountDown());

        Refresh();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void VideoRevive()
    {
        // blockUI stops a second action while an ad is being handled. UnlockMenu or
        // ReviveAfterWatched clears it, or the else branch below does when no ad is cached.
        if (AdManager.blockUI) return;
        else AdManager.blockUI = true;

        if (AdManager.Instance.IsRewardedVideoCached())
        {
            // Pauses the game for the ad. Because WaitForSeconds uses scaled time, the countdown
            // also stalls until time scale returns to 1.
            Time.timeScale = 0;
            RewardedVideoClosedEventBool = true;
            AdManager.Instance.TryShowRewardedVideo();
        }
        else
        {
            AdManager.blockUI = false;
        }
    }

    void UnlockMenu()
    {
        Time.timeScale = 1;
        AdManager.blockUI = false;
    }

    public void HardRevive()
    {
        if (AdManager.blockUI) return;
        int price = 0;
        // In daily races with the killswitch flag set, the price given to Show is charged. In all
        // other cases the price is recomputed from the stage table and the revive count.
        if (Global.playModeType == Global.PlayModeType.daily_race && FirebaseRemoteConfig.killswitch.dailyUpdate)
        {
            price = hardPrice;
        }
        else
        {
            price = InGameTSVManager.instance.ReviveHardCost(StageController.s_currentStageID) + countRevive * InGameTSVManager.instance.ReviveHardCostIteration(StageController.s_currentStageID);
        }
        if (ShopManager.instance.GetMoney(ShopManager.CurrencyType.hard) >= price)
        {
            ShopManager.instance.DebitBalance(price, ShopManager.CurrencyType.hard);
            ExecuteRevive();
        }
        else
        {
            // When the player cannot pay, the countdown is paused and a popup is shown. The
            // popup's close callback resumes the countdown.
            _IsCounterPaused = true;
            _Popup.Show(Translations.Get("gameplay_noTime_revive_noCash"), Translations.Get("button_ok"), () => { _IsCounterPaused = true; }, () => { _IsCounterPaused = false; });
        }
    }

    private void ReviveAfterWatched()
    {
        RewardedVideoClosedEventBool = false;

        AdManager.blockUI = false;
        Time.timeScale = 1;

        ResultWindow.s_IsAfterVideo = true;
        ExecuteRevive();
    }

    private void ExecuteRevive()
    {
        // Extra time is added only if the clock has run out. A revive with time remaining keeps
        // the current clock.
        if (GameController.instance.gameTime <= 0)
        {
            if (Global.playModeType == Global.PlayModeType.daily_race && FirebaseRemoteConfig.killswitch.dailyUpdate)
            {
                GameController.instance.gameTime += additionalTime;
            }
            else
            {
                GameController.instance.gameTime += InGameTSVManager.instance.StageReviveTime(StageController.s_currentStageID);
            }
        }

        PlayerCarControl.LifeAmount++;
        countRevive++;
        GameInterface.instance.CloseResultWindow();
        GameInterface.instance.brokenGlass.SetActive(false);

        // Clears game over and keeps the game paused with the car resetting. The on-screen count
        // then calls ResetCar.
        GameController.instance.gameOver = false;
        GameController.instance.isPaused = true;
        GameController.instance.carResetting = true;

        // The camera starts at the car's speed at the moment of the revive.
        GameController.instance.carCamera.speed = GameController.instance.playerObj.currentSpeed;

        GameController.instance.playerObj.isMoving = true;
        GameController.instance.playerObj.ResetNitro();
        GameInterface.instance.StartCounting(() => this.ResetCar());

        Hide();
    }

    void ResetCar()
    {
        BayController.s_InBay = false;
        // Invoke with a delay of 0 calls RestartCar by name on the player object.
        GameController.instance.playerObj.Invoke("RestartCar", 0);
    }

    private void SkipRevive()
    {
        if (AdManager.blockUI) return;

        StopCoroutine(CountDown());
        PlayerCarControl.LifeAmount = -1;
        GameController.instance.gameTime = -1;

        // Daily races with the killswitch flag set, and VIP mode, finish the game directly. Every
        // other mode opens the result window.
        if (Global.playModeType == Global.PlayModeType.daily_race && FirebaseRemoteConfig.killswitch.dailyUpdate || Global.isVipMode)

        {
            GameController.instance.FinishGame();
        }
        else
        {
            GameInterface.instance.OpenResultWindow();
        }

        Hide();
    }

    IEnumerator CountDown()
    {
        // Each new countdown clears the pause flag, so a popup from an earlier show cannot freeze
        // it.
        _IsCounterPaused = false;

        // Counts down from 5 in 0.1 steps. The text rounds to a whole number, so 4.4 displays as
        // 4.
        float counter = 5;
        while (counter > 0)
        {
            if (_IsCounterPaused)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForEndOfFrame();
                _CounterText.text = counter.ToString("0");
                yield return new WaitForSeconds(_TimeScale * .1f);
                counter-= 0.1f;
            }
        }
        // Runs only if the countdown reaches zero. A revive hides the window first, and
        // deactivating the object stops this coroutine.
        SkipRevive();
    }
}
