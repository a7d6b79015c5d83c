using UnityEngine;

/// <summary>
/// The race: its lanes, player car and camera; the clocks (raceTime up, gameTime down), the
/// player's distance, top speed, score and crash counters. Time running out ends the run the way a
/// crash on the last life does: the revive window opens a second later.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public bool isPaused;
    public bool GameStarted;
    public bool gameReady;
    public bool gameOver;
    public bool carResetting;
    public bool blockTurning;
    public bool StageWon;

    public PlayerCarControl playerObj;
    public Track[] tracks;
    public CarCamera carCamera;

    public int crashes;
    public int crashesAICar;
    public int crashesBarrier;
    public int crashesTrafficCar;
    public int score;
    public float maxSpeed;
    public float distanceTravelled;
    public float gameTime;
    public float raceTime;
    public float wrongWayDistance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        gameReady = true;
        GameStarted = true;
        // The stage's time scaled by the selected car's extra-time modifier (one-based level), or
        // the VIP stage's time.
        gameTime = Global.isVipMode ? VipModeController.stageTime : InGameTSVManager.instance.StageInitTime(StageController.s_currentStageID)
            * InGameTSVManager.instance.GetExtraTimeMod(GarageController.selectedCarIndex, GarageController.CurrentCarInfo.extraTime - 1);
        if (CurveWorldManager.Instance)
        {
            CurveWorldManager.Instance.SetPivotPoint(carCamera.transform);
            CurveWorldManager.Instance.StartCurving();
        }
    }

    void Update()
    {
        if (!GameStarted || isPaused || gameOver)
            return;

        raceTime += Time.deltaTime;
        gameTime -= Time.deltaTime;
        if (playerObj.isMoving)
        {
            float distance = Global.GetUnitySpeed(playerObj.currentSpeed) * Time.deltaTime;
            distanceTravelled += distance;
            int track = TrackAt(playerObj.transform.position.z);
            if (track >= 0 && tracks[track].oncoming)
                wrongWayDistance += distance;
            maxSpeed = Mathf.Max(maxSpeed, playerObj.currentSpeed);
        }

        if (gameTime <= 0f)
        {
            gameOver = true;
            isPaused = true;
            GameInterface.instance.Invoke("OpenReviveWindow", 1f);
        }
    }

    /// <summary>The lane at z, or -1 off the road.</summary>
    public int TrackAt(float z)
    {
        for (int i = 0; i < tracks.Length; i++)
        {
            if (z <= tracks[i].leftLine.transform.position.z && z >= tracks[i].rightLine.transform.position.z)
                return i;
        }
        return -1;
    }

    public void AddScore(int score)
    {
        this.score += score;
    }

    /// <summary>A scored pass; in a daily race it pays the stage's cash per pass (doubled when bought).</summary>
    public void OnOverTake()
    {
        if (Global.playModeType != Global.PlayModeType.daily_race)
            return;
        int money = Global.dailyReward;
        if (PlayerPrefs.GetInt("doubleMoney", 0) == 1 || PlayerPrefs.GetInt("doubleMoneyNoAds", 0) == 1)
            money *= 2;
        ShopManager.instance.CreditBalance(money, ShopManager.CurrencyType.soft);
    }

    public void FinishGame()
    {
        gameOver = true;
        isPaused = true;
        EngineSoundController.instance.StopEngine();
        GameInterface.instance.OpenResultWindow();
    }
}
