/*
 * Runs the player's car each frame: it turns steering, throttle and brake input into speed,
 * heading, body tilt and wheel spin, moves the car along its local z, and keeps it inside the road
 * edges. Tuning, reward and lives values are loaded once through GetValuesFromTSV into static
 * fields, which the near-miss and scoring code then reads. Car contact flows from OnCollisionEnter
 * to CollisionEnter, which picks either a light bump (CarCollision) or a life-costing crash
 * (CarCrash); leaving the road goes through BarrierCrash. Both paths stop the car and schedule
 * RestartCar three seconds later, which starts a blink period where the collider is a trigger and
 * car hits are ignored. The static LifeAmount property is shared game-wide and raises LifeEdit on
 * every assignment.
 */
using UnityEngine;
using System;

public class PlayerCarControl : PlayerCarControlEngine {

    /// <summary>
    /// Raised from CarCollision and BarrierCrash when contact stops the moving car.
    /// </summary>
    public static event System.Action CrashAction;
    /// <summary>
    /// Raised by the LifeAmount setter after each assignment, once the interface has been told
    /// about the change.
    /// </summary>
    public static event System.Action LifeEdit;

    /// <summary>
    /// Near-miss scoring parameters; these defaults stay in force until GetValuesFromTSV replaces
    /// them outside daily races.
    /// </summary>
    static int NearMissY = 150;
    static int NearMissU = 150;
    static int NearMissJ = 1;

    static int OverTakeO = 400;
    static int OverTakeP = 400;
    static int OverTakeA = 1;

    /// <summary>
    /// Length of the combo window in seconds: after each near miss overTakingTime is set to this,
    /// and when it runs out the combo count resets.
    /// </summary>
    static float ResetT = 5f;

    /// <summary>
    /// The rotTime and maxRot fields drive body tilt only when no Animator is set; RotateCar shows
    /// how each one scales degrees per second.
    /// </summary>
    public float rotTimeLR = 0.15f;

    public float rotTimeF = 0.25f;

    public float rotTimeB = 0.1f;

    /// <summary>
    /// Roll limit in degrees at speeds of 100 and above; RotateCar scales it down linearly at lower
    /// speeds.
    /// </summary>
    public float maxRotLR = 4f;

    public float maxCarRot = 6f;

    public bool onCollider = true;

    /// <summary>
    /// Pitch limit in degrees, used both for the dive under braking and the squat under
    /// acceleration.
    /// </summary>
    public float maxRotFB = 3f;

    public string carName;

    private GameObject lightsFront;

    [NonSerialized]
    public int overTakedCurrent;

    [NonSerialized]
    public int overTaked;

    public static float NearMissCash = 1.0f;

    public static float NearMissScore = 1.0f;

    public static float WrongWayCash = 1.0f;

    public static float WrongWayScore = 1.0f;

    public static float SpeedingCash = 1.0f;

    public static float SpeedingScore = 1.0f;

    /// <summary>
    /// Multiplier on the Animator "Turn" parameter, used unless one-wheel driving supplies its own.
    /// </summary>
    private static float _RotationMod = 1.0f;

    [NonSerialized]
    public bool autoAcceleration = true;

    /// <summary>
    /// Scales the 1.33 lateral gap within which a traffic car alongside is locked as the car being
    /// passed.
    /// </summary>
    private float overTakingDistance = 1f;

    [NonSerialized]
    public bool isThrottleOn;

    [NonSerialized]
    public bool isBrakesOn;

    [NonSerialized]
    public bool tiltSteering;

    [NonSerialized]
    public bool turnToZero;

    [NonSerialized]
    public bool hornLoop;

    public Renderer glassRenderer;

    public Renderer[] bodyRenderers;

    public Material nightGlassMaterial;

    [NonSerialized]
    public float maxCombo;

    [NonSerialized]
    public float overTakedOver130;

    [NonSerialized]
    public float overTakedOver170;

    [NonSerialized]
    public float overTakedOver205;

    [SerializeField]
    private WeatherController _weather;

    /// <summary>
    /// Set while a traffic car alongside is locked as overTakingCar; cleared once it has been
    /// passed or when it disappears.
    /// </summary>
    private bool overTaking;

    private CarIE overTakingCar;

    /// <summary>
    /// Seconds left in the combo window; zero or below means no window is running.
    /// </summary>
    private float overTakingTime;

    private GyroControl gyro;

    /// <summary>
    /// Countdown to the next police light toggle while hornLoop is on.
    /// </summary>
    private float policeSignalsTime;

    /// <summary>
    /// Latch so the sharp-turn sound plays once per hard turn instead of every frame.
    /// </summary>
    private bool sharpTurn;

    public static int carID;

	public float distanceBraking;

    /// <summary>
    /// GetDistance value when braking began, read back by StopBraking.
    /// </summary>
    private float startBraking;

    public static int Life_amount;

    public Animator _Animator;

    /// <summary>
    /// The magnitude of turnValue must exceed this to count as turning for the camera and the
    /// Animator.
    /// </summary>
    private float _MinTurn = .005f;

    /// <summary>
    /// Extra lateral allowance beyond the outer lane lines before a barrier crash, chosen by scene
    /// type.
    /// </summary>
    private static float _CurbSize;

    [Range(0.000f, 0.01f)]
    public float _MouseSensitivity = 0.002f;

    public static float deadZone = 0.05f;

    /// <summary>
    /// Trigger volume added in Start; together with OnTriggerStay it detects cars overlapping the
    /// player during blinking.
    /// </summary>
    private BoxCollider boxCollider;

    public Transform cameraHolder;

    /// <summary>
    /// leftBarrier and rightBarrier are passed as min and max to Mathf.Clamp on z when the boundary
    /// flag is off.
    /// </summary>
    public float leftBarrier;

    public float rightBarrier;

    /// <summary>
    /// Offset along x from the player to the car hit in CarCollision, kept so
    /// ResetSpeedAndPosAfterCrash can hold that spacing.
    /// </summary>
    private float dist;

    /// <summary>
    /// True while the player tracks removedCar after a bump; RestartCar clears it, as do a hit from
    /// a different car and the removed car being destroyed.
    /// </summary>
    private bool removingTrafficCarAfterCrash;

    private CarIE removedCar;

    /// <summary>
    /// Counts clear blink ticks; blinking ends at 10.
    /// </summary>
    private int blinkCount;

    void LateUpdate()
    {

    }

    void OnEnable()
    {
        // Paired with OnDisable so the handler does not stay attached to ShiftAction after the
        // object is disabled or destroyed.
        ShiftAction += ShiftAnimation;
    }

    void OnDisable()
    {
        ShiftAction -= ShiftAnimation;
    }

    protected void UpdateRPM(){
        // The base call computes currRMP; the result is then pushed to the engine sound every
        // frame.
        base.UpdateRPM();
        if (gearTime<= 0f)
            EngineSoundController.instance.SetRPM(currRMP);
        else{
            EngineSoundController.instance.SetRPM(currRMP);
        }
    }

    void ShiftAnimation(){
        // Cars without an Animator skip the shift animation; RotateCar falls back to manual tilt
        // for them.
        if(_Animator != null)
            _Animator.SetTrigger("Shift");
    }

    public void Horn()
    {
        RaycastHit hit;
        Vector3 pos = carCollider.bounds.center;
        Ray ray = new Ray(pos, Vector3.right);
        // Looks 26.6 units ahead along x, on every layer but the player's, and asks a traffic car
        // found there to change lanes.
        if (Physics.Raycast(ray, out hit, 26.6f, ~(1 << gameObject.layer)))
        {
            // Only TrafficCar objects respond; anything else the ray hits is ignored.
            if (hit.collider.gameObject.GetComponent<TrafficCar>())
            {
                hit.collider.gameObject.GetComponent<TrafficCar>().TryChangeTrack();
            }
        }
    }

    // Use this for initialization
    void Start () {
        EngineSoundController.instance.StartEngine(1000);
        lightsFront = Instantiate(Resources.Load<GameObject>("flareNew"));
        // The prefab's local position and rotation are saved before SetParent and put back
        // afterwards, so the prefab offsets end up relative to the car body.
        Vector3 oldPos = lightsFront.transform.localPosition;
        Quaternion oldRot = lightsFront.transform.localRotation;
        lightsFront.transform.SetParent(carBody.transform);
        lightsFront.GetComponent<XPosChanger>().xTarget = carCollider.transform.parent;
        lightsFront.transform.localPosition = oldPos;
        lightsFront.transform.localRotation = oldRot;
        // Front lights stay off unless the scene is the night city or the stage's time-of-day
        // value is 2.
        lightsFront.SetActive(false);

        if (Global.sceneType == Global.SceneType.night_city||InGameTSVManager.instance.GetTimeOfDay(StageController.s_currentStageID)==2)
        {
            lightsFront.SetActive(true);
        }

        // Static tuning and lives are loaded before the per-car upgrade values below.
        GetValuesFromTSV();

        // Each upgrade value is looked up by the static carID, and several of them pass in the
        // car's base stat from CarsData.carsInfo.
        acc_mod = InGameTSVManager.instance.GetAccelerationUpgrade(carID, CarsData.carsInfo[carID].acceleration);
        braking_mod = InGameTSVManager.instance.GetBrakingUpgrade(carID, CarsData.carsInfo[carID].brake);
        // Nitro is available only if the upgrade table allows it and the car's base nitro stat is
        // positive.
        nitroAvailable = InGameTSVManager.instance.NitronAvaible(carID) && CarsData.carsInfo[carID].nitro > 0;
        nitro_mod = InGameTSVManager.instance.GetNitroUpgrade(carID);
        nitro_vmax_mod = InGameTSVManager.instance.GetNitroVmax(carID);
        // The tank starts full, with nitroTime equal to nitroMaxTime.
        nitroMaxTime = nitroTime = InGameTSVManager.instance.GetNitroTime(carID, CarsData.carsInfo[carID].nitro);
        nitro_reg = InGameTSVManager.instance.GetNitroReg(carID);
        steering = InGameTSVManager.instance.GetCarSteering(carID, CarsData.carsInfo[carID].steer);

        // A second collider, added as a trigger and sized around the car body, alongside
        // carCollider.
        boxCollider = gameObject.AddComponent<BoxCollider>();
        boxCollider.isTrigger = true;
        boxCollider.size = new Vector3(1.92f, 2.45f, 2.05f);
        boxCollider.center = new Vector3(0, 0.9f, 0.37f);

        // Road edges come from the outermost lane lines: the first track's left line minus 0.65
        // and the last track's right line plus 0.56 give the z range that Update clamps into when
        // the boundary flag is off.
        rightBarrier = GameController.instance.tracks[0].leftLine.transform.position.z - 0.65f;
        leftBarrier = GameController.instance.tracks[GameController.instance.tracks.Length - 1].rightLine.transform.position.z + 0.56f;



        // Registers this car in the on-screen player list and with ModeManager.
        InitUI();
    }

    public static void GetValuesFromTSV(){
        // Daily races only fetch the per-stage reward; every other static here, LifeAmount
        // included, keeps its current value.
        if (Global.playModeType == Global.PlayModeType.daily_race)
        {
            Global.dailyReward = InGameTSVManager.instance.CashNearMiss(StageController.s_currentStageID);
        }
        else
        {
            NearMissY = InGameTSVManager.instance.NearMissY;
            NearMissU = InGameTSVManager.instance.NearMissU;
            NearMissJ = InGameTSVManager.instance.NearMissJ;

            OverTakeO = InGameTSVManager.instance.OverTakeO;
            OverTakeP = InGameTSVManager.instance.OverTakeP;
            OverTakeA = InGameTSVManager.instance.OverTakeA;

            ResetT = InGameTSVManager.instance.ResetT;

            // One life if the objectives require it, otherwise the car's totalLives; the
            // assignment goes through the setter, so UpdateLifes and LifeEdit fire.
            LifeAmount = ModeManager.Instance.objectivesController.IsOneLifeAmount() ? 1 : GarageController.CurrentCarInfo.totalLives;

            // Because && binds tighter, this reads as (first story stage) or (revive flag off),
            // and either case gives 999 lives.
            if (StageController.s_currentStageID == 0 && Global.isStoryMode || !FirebaseRemoteConfig.revive_global)
            {
                LifeAmount = 999;
            }

            NearMissCash = InGameTSVManager.instance.GetCarNearMissCash(carID);
            NearMissScore = GarageController.CurrentCarInfo.nearMissBonus;

            WrongWayCash = InGameTSVManager.instance.GetCarWrongWayCash(carID);
            WrongWayScore = GarageController.CurrentCarInfo.wrongWayBonus;

            SpeedingCash = InGameTSVManager.instance.GetCarSpeedingCash(carID);
            SpeedingScore = GarageController.CurrentCarInfo.speedingBonus;

            _RotationMod = InGameTSVManager.instance.RotationMod(carID);
            // Curb size is keyed by the integer value of the scene type.
            _CurbSize = InGameTSVManager.instance.Curb((int)Global.sceneType);
        }
    }

    public override string GetName()
    {
        return "You";
    }

    void AddNitroTime(){
        // Example: nitroTime 4.5, nitro_reg 1 and nitroMaxTime 5 give 5, not 5.5.
        nitroTime = Mathf.Clamp(nitroTime + nitro_reg, 0, nitroMaxTime);
    }

    void StartBraking()
    {
        base.StartBraking();
        // Brake lights go on for the duration of braking, and the distance mark is taken for
        // StopBraking.
        lightsBack.SetActive(true);
        SoundManager.instance.PlayBrakeSound();
        startBraking = GetDistance();
    }

    void StopBraking()
    {
        base.StopBraking();
        lightsBack.SetActive(false);
        // Adds the distance covered since StartBraking to the running total; braking from 1200 to
        // 1250 adds 50.
        distanceBraking += (GetDistance() - startBraking);
    }

    public float amountNitro()
    {
        // Remaining nitro as a fraction of nitroMaxTime, which is 1 when the tank is full.
        return nitroTime / nitroMaxTime;
    }

    /// <summary>
    /// Near misses are detected in two phases: first a traffic car alongside is locked, then a near
    /// miss counts once the player's rear clears that car's front along x. The road runs along x
    /// and lanes sit along z.
    /// </summary>
    void CheckCloseOverTake()
    {
        // Below speed 100 no near miss counts; the lock, the window and the combo are cleared here
        // without touching maxCombo.
        if (currentSpeed < 100f)
        {
            overTaking = false;
            overTakingTime = 0f;
            overTakedCurrent = 0;
            return;
        }

        // Combo window countdown; when it drops below zero the best combo is recorded and the
        // count is shown as 0.
        if (overTakingTime > 0f)
        {
            overTakingTime -= Time.deltaTime;
            if (overTakingTime < 0f)
            {
                if (overTakedCurrent > maxCombo)
                    maxCombo = overTakedCurrent;
                overTakedCurrent = 0;
                GameInterface.instance.SetComboCount(overTakedCurrent);
            }
        }

        // Search phase: the player's front x must lie inside a tagged traffic car's x range, and
        // the lateral gap must be under 1.33 times overTakingDistance. The loop does not break, so
        // if several cars qualify the last one found wins.
        if (!overTaking)
        {
            GameObject[] trafficCars = GameObject.FindGameObjectsWithTag("TrafficCar");
            for (int i = 0; i < trafficCars.Length; i++)
            {
                TrafficCar trafficCar = trafficCars[i].GetComponent<TrafficCar>();
                if (trafficCar != null && carCollider.bounds.max.x > trafficCar.carCollider.bounds.min.x
                    && carCollider.bounds.max.x < trafficCar.carCollider.bounds.max.x)
                {
                    // The gap is measured on both sides and the smaller one kept. Example: player
                    // z 2..4 and traffic z 4.8..6.8 give dist1 4.8 and dist2 0.8, so 0.8 < 1.33
                    // and the car is locked.
                    float dist1 = Mathf.Abs(carCollider.bounds.min.z - trafficCar.carCollider.bounds.max.z);
                    float dist2 = Mathf.Abs(carCollider.bounds.max.z - trafficCar.carCollider.bounds.min.z);
                    float dist = dist1 < dist2 ? dist1 : dist2;
                    if (dist < 1.33f * overTakingDistance)
                    {
                        overTakingCar = trafficCar;
                        overTaking = true;
                    }
                }
            }
        }
        else
        {
            if (overTakingCar != null && overTakingCar.GetCollider() != null)
            {
                // Passed once the player's rear x is ahead of the locked car's front x.
                if (carCollider.bounds.min.x > overTakingCar.GetCollider().bounds.max.x)
                {
                    overTakedCurrent ++;
                    // The combo count is only shown from the second near miss in a window onward.
                    if (overTakedCurrent > 1)
                    {
                        GameInterface.instance.SetComboCount(overTakedCurrent);
                    }
                    if (OneWheelDrivingButton.IsOnOneWheel)
                    {
                        OneWheelDrivingButton.s_NearMisses += 1;
                    }
                    // Near misses refill nitro only while nitro is not running.
                    if (!nitroRunning)
                        AddNitroTime();
                    ModeManager.Instance.objectivesController.nearMissCount += 1;
                    GameInterface.instance.nearMissObjectives.UpdateObjectives();
                    overTaked++;

                    if (Global.isStoryMode)
                    {
                        StageController.Current.OnOverTake();
                    }

                    GameController.instance.OnOverTake();

                    // Example: at speed 180 the 170 and 130 counters each gain 1, and the 205
                    // counter is unchanged.
                    if (currentSpeed >= 205f)
                    {
                        overTakedOver205 += 1f;
                        overTakedOver170 += 1f;
                        overTakedOver130 += 1f;
                    }
                    else if (currentSpeed >= 170f)
                    {
                        overTakedOver170 += 1f;
                        overTakedOver130 += 1f;
                    }
                    else if (currentSpeed >= 130f)
                    {
                        overTakedOver130 += 1f;
                    }
                    SoundManager.instance.PlayOvertakeSound();


                    // Outside daily races the near miss adds score; while on one wheel it also
                    // goes into the one-wheel tally in place of the floating text.
                    if (Global.playModeType != Global.PlayModeType.daily_race)
                    {
                        int addScore = 0;
                        if (overTakingCar.GetBackward())
                            addScore = OverTakeO + OverTakeP * (overTakedCurrent - OverTakeA);
                        else
                            addScore = NearMissY + NearMissU * (overTakedCurrent - NearMissJ);
                        addScore = Mathf.RoundToInt(NearMissScore);
                        if (OneWheelDrivingButton.IsOnOneWheel)
                        {
                            OneWheelDrivingButton.s_NearMissScore += addScore;
                        }
                        else
                        {
                            GameInterface.instance.ShowFloatingText(GameController.instance.carCamera.GetComponent<Camera>().WorldToViewportPoint(transform.position), addScore, true);
                        }
                        GameController.instance.AddScore(addScore);
                    }
                    else
                    {
                        // Daily races show the stage's cash reward as floating text, doubled when
                        // either double-money preference is 1; no score is added on this path.
                        var dailyMoney = Global.dailyReward;

                        if ((PlayerPrefs.GetInt("doubleMoney", 0) == 1) || (PlayerPrefs.GetInt("doubleMoneyNoAds", 0) == 1))
                        {
                            dailyMoney *= 2;
                        }

                        GameInterface.instance.ShowFloatingText(GameController.instance.carCamera.GetComponent<Camera>().WorldToViewportPoint(transform.position), dailyMoney, false);
                    }
                    // Unlocks the car and opens a fresh combo window of ResetT seconds.
                    overTaking = false;
                    overTakingTime = ResetT;
                }
            }
            else if(overTakingCar == null)
            {
                // The locked car was destroyed, so the search phase resumes next frame.
                overTaking = false;
            }
        }
    }

    void Awake()
    {
        // The layer is set here so the Horn raycast mask excludes the player's own colliders.
        gameObject.layer = LayerMask.NameToLayer("PlayerCar");
        // Speed starts at first gear's minimum, and the top speed is the last gear's maximum.
        currentSpeed = gears[0].minVel;
        // A preference of 0, also the default, means auto acceleration and tilt steering are on.
        autoAcceleration = PlayerPrefs.GetInt("acceleration", 0) == 0;
        tiltSteering = PlayerPrefs.GetInt("steering", 0) == 0;
        maxSpeed = gears[gears.Length - 1].maxVel;

        gyro = GyroControl.Instance;
    }

    public void RefreshSteering()
    {
        // Repeats the reads from Awake so a settings change takes effect mid-run.
        autoAcceleration = PlayerPrefs.GetInt("acceleration", 0) == 0;
        tiltSteering = PlayerPrefs.GetInt("steering", 0) == 0;
        gyro = GyroControl.Instance;
    }

    public override void InitUI()
    {
        GameInterface.instance.playerList.AddCarToList(this);
        ModeManager.Instance.AddCarToList(this);
    }

    /// <summary>
    /// A non-fatal stop after contact: the car halts, keeps its distance behind the car it hit, and
    /// RestartCar resumes it three seconds later.
    /// </summary>
    void CarCollision(CarIE trafficCar)
    {
        if (trafficCar == null){
            return;
        }
        // Drops the lock so the car that was hit cannot later count as a near miss.
        if (overTakingCar == trafficCar){
            overTakingCar = null;
        }
        // Already stopped: no second stop, event or restart is scheduled.
        if (!isMoving){
            return;
        }
        isMoving = false;
        removingTrafficCarAfterCrash = true;
        if (CrashAction != null)
            CrashAction();
        StopNitro();
        // Example: traffic at x 120 and player at x 115 give dist 5, so ResetSpeedAndPosAfterCrash
        // places the player at the traffic car's x minus 5.
        dist = trafficCar.GetGameObject().transform.position.x - transform.position.x;
        removedCar = trafficCar;
        Invoke("RestartCar", 3f);
        trafficCar.RemoveCar(true);
        EngineSoundController.instance.StopEngine();
    }

    public static int LifeAmount{
        get {return Life_amount;}
        set
        {
            // Compared before overwriting: going from 3 to 2 passes true to UpdateLifes, and going
            // from 2 to 999 passes false.
            bool lesser = Life_amount > value;
            Life_amount = value;
            GameInterface.instance.UpdateLifes(lesser);
            if (LifeEdit != null)
            {
                LifeEdit();
            }
        }
    }

    void CarCrash(CarIE trafficCar)
    {
        // Hits while already stopped cost no further lives.
        if (!isMoving){
            return;
        }
        ((OneWheelDrivingButton)GameInterface.instance.hornButton).Deactivate();
        // Daily races never lose lives, so they always take the first branch below.
        if (Global.playModeType != Global.PlayModeType.daily_race)
            LifeAmount--;

        if (LifeAmount > 0 || Global.playModeType == Global.PlayModeType.daily_race)
        {
            // Crash direction follows the sign of turnValue. After that comes the same stop and
            // restart as a bump, but story mode reports OnCrash(false) here, where bumps report
            // true.
            GameController.instance.carCamera.Crash(turnValue > 0f ? CarCamera.CrashDirection.Crash_Left : CarCamera.CrashDirection.Crash_Right);
            CarCollision(trafficCar);
            if (Global.isStoryMode)
            {
                StageController.Current.OnCrash(false);
            }
        }
        else
        {
            // Out of lives: the lock is dropped, the game ends, and both cars get explosions
            // before the revive window opens.
            if (overTakingCar == trafficCar)
            {
                overTakingCar = null;
            }
            GameController.instance.gameOver = true;
            SoundManager.instance.StopHornSound();
            PlayerPrefs.SetInt("deadCount", PlayerPrefs.GetInt("deadCount", 0) + 1);
            // Each explosion sits at three quarters of the collider height and is moved back along
            // x by 40% of the collider's x size; the traffic car's explosion is parented to its
            // collider so it moves with it.
            GameObject tempExplosive = Instantiate(explosive);
            Vector3 tempPos = gameObject.transform.position;
            tempPos.y = carCollider.bounds.max.y * 0.75f;
            tempPos.x -= carCollider.bounds.size.x * 0.4f;
            tempExplosive.transform.position = tempPos;

            tempExplosive = Instantiate(explosive);
            tempPos = trafficCar.GetGameObject().transform.position;
            tempPos.y = trafficCar.GetCollider().bounds.max.y * 0.75f;
            tempPos.x -= trafficCar.GetCollider().bounds.size.x * 0.4f;
            tempExplosive.transform.position = tempPos;
            tempExplosive.transform.parent = trafficCar.GetCollider().transform;

            trafficCar.BlackOut();
            trafficCar.Jump(3f);


            GameController.instance.carCamera.Crash(turnValue > 0f ? CarCamera.CrashDirection.Crash_Left : CarCamera.CrashDirection.Crash_Right);
            Shake tempCameraShake = GameController.instance.carCamera.gameObject.AddComponent<Shake>();
            tempCameraShake.StartShake(0.013f, 0, 0);

            // The camera is set to speed 30, the game is flagged paused, and the revive window
            // opens after 1 second via Invoke; speed and steering are zeroed.
            GameController.instance.carCamera.speed = 30f;
            GameController.instance.isPaused = true;
            GameInterface.instance.Invoke("OpenReviveWindow", 1f);

            turnValue = 0f;
            currentSpeed = 0f;
        }
    }

    void BarrierCrash(CarCamera.CrashDirection direction)
    {
        // Crash counters and the objective are updated before the isMoving check, so they increase
        // even when the car is already stopped.
        GameController.instance.crashes++;
        GameController.instance.crashesBarrier++;
        ModeManager.Instance.objectivesController.CrashAction();
        if (!isMoving){
            return;
        }

        // During the tutorial no life is lost and the car keeps driving.
        if (TutorialController.tutorialOn)
        {
            return;
        }
        if (CrashAction != null)
            CrashAction();
        GameInterface.instance.whiteScreen.Show(0.5f, 0.1f);
        ((OneWheelDrivingButton)GameInterface.instance.hornButton).Deactivate();
        if (Global.playModeType != Global.PlayModeType.daily_race)
            LifeAmount--;

        if (LifeAmount > 0 || Global.playModeType == Global.PlayModeType.daily_race)
        {
            // carResetting makes Update return at the top until RestartCar clears it; the camera
            // is handed the current speed.
            GameController.instance.carResetting = true;
            Invoke("RestartCar", 3f);
            GameController.instance.carCamera.speed = currentSpeed;
            isMoving = false;
            GameController.instance.carCamera.Crash(direction);
        }
        else
        {
            // Out of lives: same ending as CarCrash but without explosions.
            GameController.instance.gameOver = true;
            SoundManager.instance.StopHornSound();
            PlayerPrefs.SetInt("deadCount", PlayerPrefs.GetInt("deadCount", 0) + 1);

            GameController.instance.carCamera.Crash(direction);
            GameController.instance.isPaused = true;
            GameInterface.instance.Invoke("OpenReviveWindow", 1f);

            turnValue = 0f;
            currentSpeed = 0f;
        }
    }

    void ResetTime()
    {
        Time.timeScale = 1f;
    }

    public override BoxCollider GetCollider()
    {
        // The "as" cast gives null if carCollider is not a BoxCollider.
        return carCollider as BoxCollider;
    }

    void OnCollisionEnter(Collision incomingCollision)
    {
        CarIE car = incomingCollision.gameObject.GetComponent<CarIE>();
        // Blinking cars are skipped, so a car still in its post-restart blink does not trigger a
        // crash.
        if (car != null && !car.CarBlink())
        {
            CollisionEnter(car);
        }
    }

    void OnTriggerEnter(Collider incomingCollision)
    {
    }

    /// <summary>
    /// Classifies a car contact as a bump (CarCollision) or a crash (CarCrash) from the other car's
    /// direction, one-wheel state, speed, throttle and steering.
    /// </summary>
    void CollisionEnter(CarIE incomingCollision)
    {
        // With onCollider off, all car contact handling is disabled.
        if (!onCollider)
        {
            return;
        }
        // In multiplayer, bumping an AI racer is not a crash at all.
        if (Global.raceMode == Global.RaceTypeEnum.multiplayer && incomingCollision.GetType() == typeof(AICarControl)) return;
        // Counters apply to every contact not ignored above; the typeof checks match exact types
        // only, so subclasses fall into neither per-type counter.
        ModeManager.Instance.objectivesController.CrashAction();
        GameController.instance.crashes++;
        if (incomingCollision.GetType() == typeof(AICarControl))
            GameController.instance.crashesAICar++;
        else if (incomingCollision.GetType() == typeof(TrafficCar))
            GameController.instance.crashesTrafficCar++;
        GameInterface.instance.whiteScreen.Show(0.5f, 0.1f);
        if (incomingCollision == null)
            return;
        // A hit from a different car ends the tracking of removedCar.
        if (incomingCollision != removedCar)
            removingTrafficCarAfterCrash = false;
        
        // An oncoming (backward) car or one-wheel driving always means a crash, whatever the
        // speed.
        if (incomingCollision.GetBackward() || OneWheelDrivingButton.IsOnOneWheel)
        {
            CarCrash(incomingCollision);
        }
        else if (currentSpeed < 60f)
        {
            // Below speed 60 the contact is only a bump.
            CarCollision(incomingCollision);
            if (Global.isStoryMode)
            {
                StageController.Current.OnCrash(true);
            }
        }
        else if (currentSpeed < 80f)
        {
            // Between 60 and 80: coasting, or braking with auto acceleration, gives a bump; under
            // throttle, steering beyond ±0.25 crashes. At speed 70 with throttle on, turn 0.3
            // calls CarCrash and turn 0.2 calls CarCollision.
            if (!isThrottleOn || (autoAcceleration && isBrakesOn))
            {
                CarCollision(incomingCollision);
                if (Global.isStoryMode)
                {
                    StageController.Current.OnCrash(true);
                }
            }
            else
            {
                if (turnValue < -0.25f || turnValue > 0.25f)
                {
                    CarCrash(incomingCollision);
                }
                else
                {
                    CarCollision(incomingCollision);
                    if (Global.isStoryMode)
                    {
                        StageController.Current.OnCrash(true);
                    }
                }
            }
        }
        else
        {
            // At 80 and above every contact reaching this point is a crash.
            CarCrash(incomingCollision);
        }
    }

    void SharpTurn()
    {
        sharpTurn = true;
        SoundManager.instance.PlaySharpTurnSound();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs, not even input handling, while the game is over, resetting or paused.
        if (GameController.instance.gameOver || GameController.instance.carResetting || GameController.instance.isPaused)
        {
            return;
        }

        if(tiltSteering)
        {
            // Tilt steering overwrites turnValue every frame. Otherwise turnToZero eases it to 0
            // at 3 per second, so 0.6 reaches 0 in 0.2 s and the flag then clears.
            SetTurnValue(gyro.currentInput);
        }
        else if (turnToZero)
        {
            if (turnValue > 0f)
            {
                turnValue -= Time.deltaTime * 3f;

                if (turnValue <= 0f)
                {
                    turnValue = 0f;
                    turnToZero = false;
                }
            }
            else
            {
                turnValue += Time.deltaTime * 3f;

                if (turnValue >= 0f)
                {
                    turnValue = 0f;
                    turnToZero = false;
                }
            }
        }

        // Edge-triggered, so the brake sound and distance mark happen once per press rather than
        // every frame.
        if (!braking && isBrakesOn)
        {
            StartBraking();
        }
        else if (braking && !isBrakesOn)
        {
            StopBraking();
        }

        if (!braking)
        {
            // Acceleration starts while throttle is held, or with auto acceleration outside the
            // tutorial. With auto acceleration, pressing the brake stops it, and active braking
            // always stops it.
            if (!accelerating && (isThrottleOn || (autoAcceleration && !TutorialController.tutorialOn)))
            {
                StartAcceleration();
            }
            else if (accelerating && ((!autoAcceleration && !isThrottleOn) || (autoAcceleration && isBrakesOn)))
            {
                StopAcceleration();
            }
        }
        else if (accelerating)
        {
            StopAcceleration();
        }


        // Input state above is updated even while stopped; everything below runs only while
        // moving.
        if (!isMoving)
        {
            return;
        }

        if (hornLoop)
        {
            // While hornLoop is on, the police lights toggle every 0.25 s and the horn raycast
            // runs every frame.
            if (policeSignalsTime <= 0f)
            {
                TogglePoliceSignals();
                policeSignalsTime += 0.25f;
            }
            else
            {
                policeSignalsTime -= Time.deltaTime;
            }
            Horn();
        }

        CheckCloseOverTake();

        SpeedCalculation();
        // The camera receives the acceleration value with a 0.05 dead zone around zero.
        GameController.instance.carCamera.Accelerate(Mathf.Abs(_AccelerationValue) < 0.05f ? 0f : _AccelerationValue);

        SetAccelerationAnim();

        ResetSpeedAndPosAfterCrash();
        
        SetSharpTurn();

        // Forward motion along the car's local z, using Global.GetUnitySpeed to turn currentSpeed
        // into distance per second.
        gameObject.transform.Translate(new Vector3(0f, 0f, Global.GetUnitySpeed(currentSpeed) * Time.deltaTime));

        // blockTurning forces the car straight before the heading is applied.
        if(GameController.instance.blockTurning)
        {
            turnValue = 0f;
        }

        if (!IsInvoking("RestartCar")){
			// Heading yaw is 90 (or 270 when backward) plus turnValue × turnSpeed; it is left
			// alone while a RestartCar call is pending.
			gameObject.transform.rotation = Quaternion.Euler(gameObject.transform.rotation.x, turnValue * turnSpeed + (backward ? 270 : 90), gameObject.transform.rotation.z);
        }

        // Two boundary modes: with the flag off, z is clamped to the barriers and RotateCar sets
        // blockZ; with it on, crossing the curb line calls BarrierCrash.
        if (!FirebaseRemoteConfig.boundary)
        {
            Vector3 tempPos = gameObject.transform.position;
            tempPos.z = Mathf.Clamp(gameObject.transform.position.z, leftBarrier, rightBarrier);
            gameObject.transform.position = tempPos;
        }

        CheckBarrierCrashAndAnim();

        RotateWheels();

        UpdateRPM();

        RotateCar();
    }

    /// <summary>
    /// Any nonzero steering counts as changing direction.
    /// </summary>
    public override bool ChangeDirection()
    {
        return turnValue != 0;
    }

    public override float GetDistance()
    {
        // The player's distance is the game-wide distance travelled.
        return GameController.instance.distanceTravelled;
    }

    public override bool IsLocalPlayer()
    {
        return true;
    }

    void SetAccelerationAnim(){
        if (_Animator != null)
        {
            // A 0.05 dead zone keeps small values from driving the animation; deceleration past
            // -0.05 also deactivates the one-wheel button.
            bool accelerate = Mathf.Abs(_AccelerationValue) > 0.05f;
            _Animator.SetFloat("Accelerate", (accelerate ? _AccelerationValue : 0f));
            if (_AccelerationValue < -0.05f)
            {
                ((OneWheelDrivingButton)GameInterface.instance.hornButton).Deactivate();
            }
        }

    }

    /// <summary>
    /// While tracking, speed matches the removed car and x stays dist behind it, with y and z
    /// unchanged; once that car is destroyed, tracking ends.
    /// </summary>
    void ResetSpeedAndPosAfterCrash(){
        if (removingTrafficCarAfterCrash)
        {
            if (removedCar != null)
            {
                currentSpeed = removedCar.GetCurrentSpeed();
                transform.position = new Vector3(removedCar.GetGameObject().transform.position.x - dist, transform.position.y, transform.position.z);
            }
            else
            {
                removingTrafficCarAfterCrash = false;
            }
        }
    }

    /// <summary>
    /// Hysteresis above speed 100: the sound fires once when |turnValue| exceeds 0.8 and re-arms at
    /// 0.2 or below; at 100 or less the latch resets.
    /// </summary>
    void SetSharpTurn(){
        if (currentSpeed > 100)
        {
            if (!sharpTurn)
            {
                if (Mathf.Abs(turnValue) > 0.8f)
                {
                    SharpTurn();
                }
            }
            else
            {
                if (Mathf.Abs(turnValue) <= 0.2f)
                {
                    sharpTurn = false;
                }
            }
        }
        else
        {
            sharpTurn = false;
        }
    }

    void CheckBarrierCrashAndAnim(){
        if (!FirebaseRemoteConfig.boundary)
            return;
        // Adds 10% of the collider's x size to the car's z. With size 4, a barrier crash happens
        // when z + 0.4 reaches the first track's left line plus _CurbSize, and mirrored on the
        // right; this is skipped while in a bay.
        float proc = 0.1f;

        if (gameObject.transform.position.z + carCollider.bounds.size.x * proc >= GameController.instance.tracks[0].leftLine.transform.position.z + _CurbSize)
        {
            if (!BayController.s_InBay)
                BarrierCrash(CarCamera.CrashDirection.Crash_Left);
        }
        else if (gameObject.transform.position.z - carCollider.bounds.size.x * proc <= GameController.instance.tracks[GameController.instance.tracks.Length - 1].rightLine.transform.position.z - _CurbSize)
        {
            if (!BayController.s_InBay)
                BarrierCrash(CarCamera.CrashDirection.Crash_Right);
        }
    }

    void RotateWheels()
    {
        foreach (Transform wheel in wheelObjs)
        {
            
            if (wheel == null)
            {
                continue;
            }
            // wheelRotate picks the spin axis, x or z; null entries in wheelObjs are skipped.
            if (!wheelRotate)
            {
                wheel.Rotate(wheelSpeed * Time.deltaTime, 0f, 0f);
            }
            else
            {
                wheel.Rotate(0f, 0f, wheelSpeed  * Time.deltaTime);
            }
        }
    }

    public void ShowPoliceSignals()
    {
        // The lights start with red on, and the first toggle comes 0.25 s later.
        hornLoop = true;
        singalRed.SetActive(true);
        policeSignalsTime = 0.25f;
    }

    public void HidePoliceSignals()
    {
        hornLoop = false;
        singalRed.SetActive(false);
        signalBlue.SetActive(false);
    }

    void TogglePoliceSignals()
    {
        // Both are inverted together, so red on and blue off alternate.
        singalRed.SetActive(!singalRed.activeSelf);
        signalBlue.SetActive(!signalBlue.activeSelf);
    }

    void RotateCar()
    {
        bool isTurn = Mathf.Abs(turnValue) > _MinTurn;

        if (!FirebaseRemoteConfig.boundary)
        {
            // Within 0.1 of a barrier, blockZ is set toward that side, otherwise it is zero; this
            // only happens in clamp mode.
            bool checkRight = Mathf.Abs(gameObject.transform.position.z - rightBarrier) < 0.1f;
            bool checkLeft = Mathf.Abs(gameObject.transform.position.z - leftBarrier) < 0.1f;
            if (checkRight)
            {
                blockZ = Vector2.right;
            }
            else if (checkLeft)
            {
                blockZ = Vector2.left;
            }
            else
            {
                blockZ = Vector2.zero;
            }
        }

        GameController.instance.carCamera.Turn(isTurn ? turnValue : 0f);

        if(_Animator != null){
            // Animator path: the turn layer has weight only while turning, and the Turn value is
            // scaled by the one-wheel or per-car modifier.
            _Animator.SetLayerWeight(1, (isTurn ? 1f : 0f));
            if (isTurn)
                _Animator.SetFloat("Turn", turnValue * (OneWheelDrivingButton.IsOnOneWheel ? OneWheelDrivingButton.s_TurnMod : _RotationMod));
        }
        else{
            if (isBrakesOn)
            {
                Vector3 bodyAngles = carBody.transform.localEulerAngles;

                // Euler angles come back in 0..360, so 350 becomes -10 for the comparisons around
                // zero.
                if (bodyAngles.x > 180)
                    bodyAngles.x -= 360;

                // Brake dive rate is maxRotFB / rotTimeB per second; with the defaults, 3 / 0.1 =
                // 30 deg/s, reaching 3 degrees in 0.1 s.
                bodyAngles.x += Time.deltaTime * maxRotFB / rotTimeB;

                if (bodyAngles.x > maxRotFB)
                    bodyAngles.x = maxRotFB;

                carBody.transform.localEulerAngles = bodyAngles;
            }
            else
            {
                // The squat only applies when not mid-shift (gearTime ≤ 0), at maxRotFB × rotTimeF
                // per second, which is 0.75 deg/s with the defaults.
                if ((isThrottleOn || autoAcceleration) && gearTime<=0f)
                {
                    Vector3 bodyAngles = carBody.transform.localEulerAngles;

                    if (bodyAngles.x > 180)
                        bodyAngles.x -= 360;

                    bodyAngles.x -= Time.deltaTime * maxRotFB * rotTimeF;

                    if (bodyAngles.x < -maxRotFB)
                        bodyAngles.x = -maxRotFB;

                    carBody.transform.localEulerAngles = bodyAngles;
                }
                else
                {
                    Vector3 bodyAngles = carBody.transform.localEulerAngles;

                    if (bodyAngles.x > 180)
                        bodyAngles.x -= 360;

                    // With neither braking nor accelerating, pitch returns to 0 at 70% of the
                    // matching rate, clamped so it does not overshoot.
                    if (bodyAngles.x < 0)
                    {
                        bodyAngles.x += Time.deltaTime * maxRotFB * rotTimeF * 0.7f;

                        if (bodyAngles.x > 0)
                            bodyAngles.x = 0;
                    }
                    else if (bodyAngles.x > 0)
                    {
                        bodyAngles.x -= Time.deltaTime * maxRotFB * rotTimeB * 0.7f;

                        if (bodyAngles.x < 0)
                            bodyAngles.x = 0;
                    }

                    carBody.transform.localEulerAngles = bodyAngles;
                }
            }
            if (Mathf.Abs(turnValue) > 0.1f)
            {
                // The roll limit scales with speed up to 100; at speed 50 it is maxRotLR × 0.5,
                // which is 2 degrees with the defaults.
                float currModSpeed = currentSpeed / 100f;
                if (currModSpeed > 1f) currModSpeed = 1f;

                Vector3 bodyAngles = carBody.transform.localEulerAngles;

                if (bodyAngles.z > 180)
                    bodyAngles.z -= 360;


                if (turnValue > 0)
                {
                    // Roll runs opposite to the steering sign: a positive turnValue drives z
                    // negative, and the negative branch below drives it positive.
                    bodyAngles.z -= Time.deltaTime * turnValue * maxRotLR * rotTimeLR;

                    if (bodyAngles.z < -maxRotLR * currModSpeed)
                        bodyAngles.z = -maxRotLR * currModSpeed;
                }
                else if (turnValue < 0)
                {
                    bodyAngles.z -= Time.deltaTime * turnValue * maxRotLR * rotTimeLR;

                    if (bodyAngles.z > maxRotLR * currModSpeed)
                        bodyAngles.z = maxRotLR * currModSpeed;
                }

                carBody.transform.localEulerAngles = bodyAngles;
            }
            else
            {
                Vector3 carAngles = transform.localEulerAngles;

                Vector3 bodyAngles = carBody.transform.localEulerAngles;

                if (bodyAngles.z > 180)
                    bodyAngles.z -= 360;

                // When steering is near straight, roll eases back to 0 at 70% of the turn rate.
                if (bodyAngles.z < 0)
                {
                    bodyAngles.z += Time.deltaTime * maxRotLR * rotTimeLR * 0.7f;

                    if (bodyAngles.z > 0)
                        bodyAngles.z = 0;
                }
                else if (bodyAngles.z > 0)
                {
                    bodyAngles.z -= Time.deltaTime * maxRotLR * rotTimeLR * 0.7f;

                    if (bodyAngles.z < 0)
                        bodyAngles.z = 0;
                }

                // carAngles is adjusted here but never written back to a transform.
                if (carAngles.y < 90)
                {
                    carAngles.y += Time.deltaTime * maxCarRot * rotTimeLR * 0.7f;

                    if (carAngles.y > 90)
                        carAngles.y = 90;
                }
                else if (carAngles.y > 90)
                {
                    carAngles.y -= Time.deltaTime * maxCarRot * rotTimeLR * 0.7f;

                    if (carAngles.y < 90)
                        carAngles.y = 90;
                }


                carBody.transform.localEulerAngles = bodyAngles;
            }
        }
    }

    void RestartCar()
    {
        GameController.instance.isPaused = false;
        // Resumes after a crash at the camera's x with y and z at 0, in first gear at minimum
        // speed, then starts the blink period and restarts the camera, collider, engine and horn.
        gameObject.transform.position = new Vector3(GameController.instance.carCamera.transform.position.x, 0, 0);
        currentSpeed = gears[0].minVel;
        gearIndex = 0;
        currentAccelerationTime = 0f;
        blinkCount = 0;
        StartBlinking();
		GameController.instance.carCamera.StopAnimation();
		GameController.instance.carCamera.StartCamera();
        removingTrafficCarAfterCrash = false;
        isMoving = true;
		GameController.instance.playerObj.carCollider.enabled = true;
        GameController.instance.carResetting = false;
        EngineSoundController.instance.StartEngine(1000);
        SoundManager.instance.PlayHornSound();
        BayController.s_InBay = false;
    }

    void StartCar()
    {
        gameObject.SetActive(true);
    }

    public void StartBlinking()
    {
        show = true;
        // Resetting blinkCount and calling Blink directly starts a fresh blink cycle right away.
        blinkCount = 0;
        Blink();
    }

    public void OnTriggerStay(Collider other)
    {
        
        // Any layer whose name contains "car" in any case counts, PlayerCar included. Outside
        // multiplayer, lastCollisionTime is pushed two frames ahead so Blink keeps resetting its
        // count while a car overlaps; in multiplayer it is 0, so the count always advances.
        if (LayerMask.LayerToName(other.gameObject.layer).ToLower().Contains("car"))
        {
            if (Global.isMultiplayerMode)
                lastCollisionTime = 0f;
            else
                lastCollisionTime = Time.realtimeSinceStartup + Time.deltaTime * 2;
        }
    }

    private bool show = true;

    private bool isBlink;

    public float lastCollisionTime;

    public override bool CarBlink()
    {
        return isBlink;
    }

    /// <summary>
    /// Re-invokes itself every 0.2 s, toggling the body's children and keeping the collider a
    /// trigger so cars pass through. Blinking ends only after 10 ticks with no overlap, which takes
    /// at least 2 s; any tick before lastCollisionTime resets the count to 0. At the end the
    /// collider is solid, all children show, and the back lights are off.
    /// </summary>
    void Blink()
    {
        show = !show;
        if (blinkCount < 10)
        {
            
            isBlink = true;
            if (Time.realtimeSinceStartup > lastCollisionTime)
            {
                blinkCount++;
            }
            else{
                blinkCount = 0;
            }
            for (int i = 0; i < carBody.transform.childCount; i++)
            {
                carBody.transform.GetChild(i).gameObject.SetActive(show);
            }
            carCollider.isTrigger = true;
            Invoke("Blink", 0.2f);
        }
        else
        {
            isBlink = false;
            carCollider.isTrigger = false;
            for (int i = 0; i < carBody.transform.childCount; i++)
            {
                carBody.transform.GetChild(i).gameObject.SetActive(true);
            }
            if (lightsBack)
            {
                lightsBack.SetActive(false);
            }
        }
    }

    public void ChangeDecal(int decalIndex, int decalColorIndex)
    {
        // Decal texture and color come from CarsData for carID and are applied to the first body
        // renderer's material only.
        bodyRenderers[0].material.SetTexture("_Decal", CarsData.instance.cars[carID].decals[decalIndex].DecalTexture);
        bodyRenderers[0].material.SetColor("_DecalColor", CarsData.instance.cars[carID].decalsColors[decalColorIndex]);
    }

    public void PlayAnimation(bool isPlaying)
    {
        // A speed of 0 freezes the Animator in place, and 1 resumes normal playback.
        _Animator.speed = (isPlaying)? 1.0f : 0.0f;
    }

    void OnApplicationPause(bool paused)
    {
        // Going to the background opens the game's pause; resuming does nothing here.
        if (paused)
        {
            GameInterface.instance.Pause();
        }
    }
}
