/*
 * Builds a single-player race entirely in code and checks the game's driving, scoring, crash,
 * revive and HUD behaviour against it. Build resets Host and the static globals, then wires four
 * lanes, a HUD whose revive window is filled by reflection, a player car and a chase camera. Each
 * test then drives time through Host.Step or Host.Run and asserts on the shared fields gc, gi and
 * car. Settings changed after Build but before the first step, such as the selected car or stage,
 * apply when the race starts. Tests that loop call Build again, so the three fields always point
 * at the latest race.
 */
using System;
using System.Reflection;
using Fabric.SoundPack;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Replaced by every Build call; in looping tests, code after the loop acts on the last race
    /// built.
    /// </summary>
    GameController gc;
    GameInterface gi;
    PlayerCarControl car;

    /// <summary>
    /// Objects created inactive can receive components and field values before Unity runs their
    /// Awake and OnEnable, which happens only when the object is activated.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        // Uses Unity's object-to-bool test, so a null or destroyed parent leaves the object at the
        // scene root.
        if (parent) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// The object is active, so the new component's Awake runs inside AddComponent, before any
    /// fields are set.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    static InGameTSVManager Table => InGameTSVManager.instance;

    static int Lives => GarageController.CurrentCarInfo.totalLives;

    /// <summary>
    /// Rounded to an int because the expected "+N" texts and the score are whole numbers.
    /// </summary>
    static int PassScore => Mathf.RoundToInt(GarageController.CurrentCarInfo.nearMissBonus);

    /// <summary>
    /// The curve is linear from (0,0) to (1,1), so progress toward maxVel follows elapsed time
    /// directly.
    /// </summary>
    static Gear G(float min, float max, float time)
    {
        return new Gear { minVel = min, maxVel = max, timeToMax = time, curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)) };
    }

    /// <summary>
    /// The band is half a unit wide and spread over 1000, so speed barely moves during a test. For
    /// example, Steady(72) keeps the 20 units per second that the race-loop test asserts, which is
    /// 72 divided by 3.6.
    /// </summary>
    static Gear Steady(float speed)
    {
        return G(speed, speed + 0.5f, 1000);
    }

    // A race as the example builds it: lanes between z = 6 - 3i and 3 - 3i (0 and 1 oncoming),
    // the player in lane 2 at z -1.5, 100 s; the first Step starts it.
    void Build(params Gear[] gears)
    {
        // Clears the clock, input and other Host state left by the previous test.
        Host.Reset();
        new InGameTSVManager();
        // Resets the statics to a plain free-mode single race in stage 1 with car 0, so changes
        // made by earlier tests do not carry over.
        Global.isStoryMode = Global.isVipMode = Global.isMultiplayerMode = false;
        Global.playModeType = Global.PlayModeType.free_mode;
        Global.raceMode = Global.RaceTypeEnum.single;
        FirebaseRemoteConfig.boundary = false;
        TutorialController.tutorialOn = BayController.s_InBay = false;
        StageController.s_currentStageID = 1;
        GarageController.selectedCarIndex = 0;
        // Each singleton gets its own object named after its type.
        foreach (Type t in new[] { typeof(EngineSoundController), typeof(SoundManager), typeof(GyroControl), typeof(ModeManager), typeof(StageController), typeof(ShopManager) })
            Go(t.Name).AddComponent(t);
        Add<CurvedWorld_Controller>("World").gameObject.AddComponent<CurveWorldManager>();
        Add<Camera>("UI").gameObject.AddComponent<TouchInput>();

        gc = Add<GameController>("Game");
        // Lane centres work out to z 4.5, 1.5, -1.5 and -4.5, and the road runs from z 6 down to
        // -6. Lanes 2 and 3 carry traffic in the player's direction.
        gc.tracks = new Track[4];
        for (int i = 0; i < 4; i++)
        {
            gc.tracks[i] = new Track { leftLine = Go("Line"), rightLine = Go("Line"), oncoming = i < 2 };
            gc.tracks[i].leftLine.transform.position = new Vector3(0, 0, 6 - 3 * i);
            gc.tracks[i].rightLine.transform.position = new Vector3(0, 0, 3 - 3 * i);
        }

        gi = Go("HUD", null, false).AddComponent<GameInterface>();
        Transform h = gi.transform;
        gi.playerList = Add<PlayerList>("List", h);
        gi.playerList.box = Go("Box", h);
        EliminationListItem row = Add<EliminationListItem>("Row", h);
        // One TextMesh serves as both the position and the name text of the single list row.
        row.posText = row.nameText = Add<TextMesh>("Text", h);
        gi.playerList.items.Add(row);
        gi.nearMissObjectives = Add<NearMissObjectives>("NearMiss", h);
        gi.hornButton = Add<OneWheelDrivingButton>("Horn", h);
        gi.whiteScreen = Go("Flash", h, false).AddComponent<CrashFlash>();
        // The renderer gives CrashFlash a material whose alpha the interface test reads.
        gi.whiteScreen.gameObject.AddComponent<MeshRenderer>();
        gi.brokenGlass = Go("Glass", h, false);
        gi.pauseWindow = Go("Pause", h, false);
        gi.comboText = Add<TextMesh>("Combo", h);
        gi.counterText = Add<TextMesh>("Counter", h);
        gi.timeText = Add<TextMesh>("Time", h);
        gi.floatingText = Go("Float", h, false);
        FloatingText ft = gi.floatingText.AddComponent<FloatingText>();
        ft.textMesh = gi.floatingText.AddComponent<TextMesh>();
        ft.timeLife = 1f;
        gi.resultWindow = Go("Result", h, false).AddComponent<ResultWindow>();
        GameObject rw = Go("Revive", h, false);
        gi.reviveWindow = rw.AddComponent<ReviveWindow>();
        // Fills the private fields with components of each field's declared type. A renamed field
        // would give a null FieldInfo and throw here.
        foreach (string f in new[] { "_CounterText", "_HardPrice", "_VideoRevive", "_HardRevive", "_Skip" })
        {
            FieldInfo field = typeof(ReviveWindow).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance);
            Component c = Go(f, rw.transform).AddComponent(field.FieldType);
            field.SetValue(gi.reviveWindow, c);
            if (c is GameButton button)
            {
                button.target = rw;
                // The button calls the method named by the field without its underscore, so
                // "_HardRevive" calls "HardRevive"; "_Skip" is the exception and calls
                // "SkipRevive".
                button.methodName = f == "_Skip" ? "SkipRevive" : f.Substring(1);
            }
        }
        gi.gameObject.SetActive(true);

        GameObject p = Go("Player", null, false);
        p.transform.position = new Vector3(0, 0, -1.5f);
        // A yaw of 90 degrees points the car along +x, the direction in which the distance and
        // traffic tests measure travel.
        p.transform.rotation = Quaternion.Euler(0, 90, 0);
        car = p.AddComponent<PlayerCarControl>();
        car.carCollider = p.AddComponent<BoxCollider>();
        car.GetCollider().size = new Vector3(1.8f, 1.4f, 4.2f);
        // With no gears given, three chained gears cover 60 to 180, so the first shift comes at
        // 100.
        car.gears = gears.Length > 0 ? gears : new[] { G(60, 100, 3), G(100, 140, 4), G(140, 180, 5) };
        car.carBody = Go("Body", p.transform);
        Go("Mesh", car.carBody.transform);
        car.lightsBack = Go("BrakeLights", p.transform, false);
        car.singalRed = Go("Red", p.transform, false);
        car.signalBlue = Go("Blue", p.transform, false);
        car.explosive = Go("Explosion", null, false);
        car.wheelObjs = new Transform[0];
        gc.playerObj = car;
        // Activated only after every reference is set, since its start-up code may read them.
        p.SetActive(true);

        gc.carCamera = Add<Camera>("Camera").gameObject.AddComponent<CarCamera>();
        // The camera sits 7 units behind the car along x and 3 up, in the same lane.
        gc.carCamera.transform.position = new Vector3(-7, 3, -1.5f);
        gc.carCamera.transform.rotation = p.transform.rotation;
    }

    /// <summary>
    /// The tag and layer are set while the object is inactive, so TrafficCar reads them when it
    /// first enables. A yaw of 270 makes the car face -x.
    /// </summary>
    static TrafficCar Traffic(float x, float z, float speed = 50, bool backward = false)
    {
        GameObject go = Go("Car", null, false);
        go.tag = "TrafficCar";
        go.layer = LayerMask.NameToLayer("TrafficCar");
        go.transform.position = new Vector3(x, 0, z);
        go.transform.rotation = Quaternion.Euler(0, backward ? 270 : 90, 0);
        go.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.4f, 4.2f);
        go.AddComponent<MeshRenderer>();
        TrafficCar traffic = go.AddComponent<TrafficCar>();
        traffic.maxSpeed = speed;
        traffic.backward = backward;
        traffic.wheelObjs = new Transform[0];
        go.SetActive(true);
        return traffic;
    }

    TrafficCar Hit(bool backward = false)
    {
        // Placed 1 unit ahead in x within the same lane, the 4.2-long colliders already overlap,
        // so contact comes on the next step.
        return Traffic(car.transform.position.x + 1, car.transform.position.z, 50, backward);
    }

    void Tap(string button)
    {
        ((GameButton)typeof(ReviveWindow).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gi.reviveWindow)).OnTouchUp();
    }

    [Fact]
    public void Engine_RunsTheGearCurveShiftsUpAtMaxVelAndBrakesDown()
    {
        Build();
        int shifts = 0;
        car.ShiftAction += () => shifts++;
        float speed = 0, rpm = 0;
        // The loop stops on the first ShiftAction or after 500 steps. Values are read before each
        // step, so speed and rpm hold the last readings before the shift.
        for (int i = 0; i < 500 && shifts == 0; i++)
        {
            speed = car.currentSpeed;
            // Nothing is read on the first iteration because the race only starts with the first
            // Step.
            rpm = i > 0 ? Engine.Sounds["V8"].rpm : 0;
            Host.Step();
        }
        Assert.InRange(speed, 97f, 100f);
        Assert.InRange(rpm, 4700f, 5000f);
        Assert.Equal(1, shifts);
        Assert.Equal(100f, car.currentSpeed, 2);
        // Right after the shift to the 100–140 gear the engine reads 1000 rpm.
        Assert.Equal(1000f, Engine.Sounds["V8"].rpm, 1);

        car.isBrakesOn = true;
        Host.Run(0.5f);
        Assert.True(car.lightsBack.activeSelf);
        Assert.Equal("brake", SoundManager.instance.lastSound);
        Assert.True(car.currentSpeed < 99f);
        Host.Run(3f);
        // Braking ends at 60, the first gear's minVel, because the car has shifted back down.
        Assert.Equal(60f, car.currentSpeed, 2);
        car.isBrakesOn = false;
        Host.Step();
        Assert.False(car.lightsBack.activeSelf);
        Assert.True(car.distanceBraking > 10f);
        Host.Run(1f);
        Assert.True(car.currentSpeed > 70f);
    }

    [Fact]
    public void ChosenCar_GivesItsAccelerationAndLives()
    {
        Build();
        // Set after Build and before the first step, so the race starts with car 2. That car
        // reaches 76 after one second and has 4 lives.
        GarageController.selectedCarIndex = 2;
        Host.Run(1f);
        Assert.Equal(76f, car.currentSpeed, 1);
        Assert.Equal(4, PlayerCarControl.LifeAmount);
    }

    [Fact]
    public void Nitro_LiftsTheSupersTopSpeedUntilTheTankIsEmptyTheHatchHasNone()
    {
        foreach (int carId in new[] { 0, 2 })
        {
            Build(G(60, 100, 1));
            GarageController.selectedCarIndex = carId;
            GameButton nitro = Add<GameButton>("Nitro");
            nitro.target = car.gameObject;
            nitro.methodName = "StartNitro";
            Host.Run(2f);
            nitro.OnTouchUp();
            Host.Run(1f);
            // Both cars have a top speed of 100 in this gear; nitro lifts car 2 to 115 and leaves
            // car 0 at 100.
            Assert.Equal(carId == 2 ? 115f : 100f, car.currentSpeed, 1);
        }
        // Continues the race from the last loop pass, car 2, until its tank is empty.
        Host.Run(4f);
        Assert.Equal(0f, car.amountNitro());
        Assert.Equal(100f, car.currentSpeed, 1);
    }

    [Fact]
    public void StageTime_IsTheStagesTimeByTheChosenCarsModifierShownInWholeSeconds()
    {
        Build();
        StageController.s_currentStageID = 4;
        PlayerCarControl.carID = 2;
        CarsData.carsInfo[2].extraTime = 2;
        Host.Run(1f);
        // After one second the timer shows 102.5, and the text reads "103", so the display is not
        // cut down to 102.
        Assert.Equal(102.5f, gc.gameTime, 1);
        Assert.Equal("103", gi.timeText.text);
    }

    [Fact]
    public void RaceLoop_CountsTimeAndDistanceThenTimeOutOpensReviveWhoseCountdownEndsInSkip()
    {
        Build(Steady(72));
        // A step of zero length starts the race without moving the clock, so the one-second checks
        // below are exact.
        Host.Step(0);
        gc.gameTime = 2;
        // z 1.5 is the centre of lane 1, which is oncoming, so every unit driven also counts as
        // wrong-way distance.
        car.transform.position = new Vector3(0, 0, 1.5f);
        Host.Run(1f);
        Assert.Equal(1f, gc.raceTime, 1);
        Assert.Equal(1f, gc.gameTime, 1);
        Assert.Equal(20f, gc.distanceTravelled, 0);
        Assert.Equal(20f, gc.wrongWayDistance, 0);

        // Time runs out after 1.1 more seconds, but the revive window opens only about a second
        // later.
        Host.Run(1.1f);
        Assert.True(gc.gameOver && gc.isPaused);
        Assert.False(gi.reviveWindow.gameObject.activeSelf);
        Host.Run(1f);
        Assert.True(gi.reviveWindow.gameObject.activeSelf);
        Assert.False(gi.resultWindow.gameObject.activeSelf);

        // The revive countdown runs out and acts as Skip: the result window opens and lives and
        // game time are set to -1.
        Host.Run(6f);
        Assert.False(gi.reviveWindow.gameObject.activeSelf);
        Assert.True(gi.resultWindow.gameObject.activeSelf);
        Assert.Equal(-1, PlayerCarControl.LifeAmount);
        Assert.Equal(-1f, gc.gameTime);
        // Distance is stored divided by 1000, so 40 units, two seconds at 20 per second, are saved
        // as 0.04.
        Assert.Equal(40f, PlayerPrefs.GetFloat("distanceTravelled", 0) * 1000, 0);
    }

    [Fact]
    public void Revive_ByHardCurrencyAddsTimeAndRestartsAfterTheCountdown_ByVideoWhenOneIsReady()
    {
        Build(Steady(72));
        Host.Step();
        gc.gameTime = 0.5f;
        ShopManager.instance.CreditBalance(100, ShopManager.CurrencyType.hard);
        // Within these two seconds time runs out and the revive window opens.
        Host.Run(2f);
        Tap("_HardRevive");
        Assert.Equal(100 - Table.ReviveHardCost(1), ShopManager.instance.GetMoney(ShopManager.CurrencyType.hard));
        Assert.Equal(Table.StageReviveTime(1), gc.gameTime, 0);
        // The hard revive leaves one more than the car's full life count.
        Assert.Equal(Lives + 1, PlayerCarControl.LifeAmount);
        Assert.False(gi.reviveWindow.gameObject.activeSelf);
        Assert.True(gc.isPaused && gc.carResetting);
        // After the 3-second restart countdown the car drives again and blinks.
        Host.Run(3.1f);
        Assert.False(gc.gameOver || gc.isPaused || gc.carResetting);
        Assert.True(car.isMoving && car.CarBlink());

        // With a video ready, the video button revives at once, keeping timeScale at 1.
        Host.RewardedVideoCached = true;
        gc.gameTime = 0.1f;
        Host.Run(1.5f);
        Assert.True(gi.reviveWindow.gameObject.activeSelf);
        Tap("_VideoRevive");
        Assert.True(ResultWindow.s_IsAfterVideo);
        Assert.Equal(Table.StageReviveTime(1), gc.gameTime, 0);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gi.reviveWindow.gameObject.activeSelf);
    }

    [Fact]
    public void Steering_TiltInsideTheDeadZoneSteersNothingPastItClampsToTheRoadOrCrashesByTheRemoteFlag()
    {
        foreach (bool boundary in new[] { false, true })
        {
            Build(Steady(100));
            FirebaseRemoteConfig.boundary = boundary;
            // A tilt of 0.04 lies inside the dead zone, so the car stays at z -1.5.
            Host.Acceleration = new Vector3(0.04f, 0, 0);
            Host.Run(0.5f);
            Assert.Equal(-1.5f, car.transform.position.z);
            // Vector3.left steers toward +z, and the body rolls to a positive z angle.
            Host.Acceleration = Vector3.left;
            Host.Run(0.5f);
            Assert.True(car.carBody.transform.localEulerAngles.z > 0f);
            Host.Run(2.5f);
            if (boundary)
            {
                Assert.Equal(1, gc.crashesBarrier);
                Assert.Equal(Lives - 1, PlayerCarControl.LifeAmount);
                Assert.False(car.isMoving);
            }
            else
            {
                // Without the boundary flag the car stops at z 5.35, short of the road edge at 6,
                // without a crash.
                Assert.Equal(5.35f, car.transform.position.z, 2);
                Assert.Equal(0, gc.crashes);
                Assert.True(car.isMoving);
            }
        }
    }

    // A touch for a frame at the middle of the screen, where the UI camera sees (0, 0, 10).
    static void Touch(TouchPhase phase)
    {
        Host.Touch(new Vector2(960, 540), phase);
        Host.Step();
    }

    [Fact]
    public void Buttons_HoldingBrakeSlowsTheCarReleasingLeftEasesTheSteeringBack()
    {
        Build();
        // With tilt steering off, only the drive button steers.
        car.tiltSteering = false;
        DriveButton button = Add<DriveButton>("Brake");
        button.gameObject.AddComponent<BoxCollider>();
        // The button sits at (0, 0, 10), where the middle-screen touch lands.
        button.transform.position = new Vector3(0, 0, 10);
        button.brake = true;
        Host.Run(1f);
        float speed = car.currentSpeed;
        Touch(TouchPhase.Began);
        Host.Run(0.5f);
        Assert.True(car.currentSpeed < speed && car.lightsBack.activeSelf);
        Touch(TouchPhase.Ended);
        // The same button object is reused, so the touch at its position now steers.
        button.turn = -1; // now the steer-left button
        Touch(TouchPhase.Began);
        Host.Run(0.5f);
        Assert.Equal(-1f, car.turnValue);
        // A turn of -1 moves the car toward +z, out of -1.5, and releasing the brake turned the
        // brakes off.
        Assert.True(car.transform.position.z > -1f && !car.isBrakesOn);
        Touch(TouchPhase.Ended);
        // Within 0.4 s of release, turnValue eases back to exactly 0.
        Host.Run(0.4f);
        Assert.Equal(0f, car.turnValue);
    }

    [Fact]
    public void NearMiss_ScoresThePassOrPaysCashInADailyRace()
    {
        foreach (bool daily in new[] { false, true })
        {
            Build(Steady(120));
            Global.playModeType = daily ? Global.PlayModeType.daily_race : Global.PlayModeType.free_mode;
            // The traffic car is 20 units ahead in lane 3, the neighbouring same-direction lane,
            // and is slower, so the player passes it closely.
            Traffic(20, -4.5f);
            Host.Run(1.5f);
            Assert.Equal(1, car.overTaked);
            Assert.Equal(1, ModeManager.Instance.objectivesController.nearMissCount);
            Assert.Equal("overtake", SoundManager.instance.lastSound);
            FloatingText text = gi.GetComponentInChildren<FloatingText>();
            int cash = Table.CashNearMiss(1);
            Assert.Equal("+" + (daily ? cash : PassScore), text.textMesh.text);
            // In a daily race the pass pays Table.CashNearMiss(1) in soft currency instead of
            // score, and the floating text shows that cash.
            Assert.Equal(daily ? 0 : PassScore, gc.score);
            Assert.Equal(daily ? cash : 0, ShopManager.instance.GetMoney(ShopManager.CurrencyType.soft));
        }
    }

    [Fact]
    public void NearMiss_OnOneWheelIsBankedUntilTheWheelieEnds()
    {
        Build(Steady(120));
        Host.Step();
        // Touching the horn button starts one-wheel driving, so the pass below is banked rather
        // than scored.
        gi.hornButton.OnTouchDown(Vector2.zero);
        Traffic(20, -4.5f);
        Host.Run(1.5f);
        Assert.Equal(PassScore, OneWheelDrivingButton.s_NearMissScore);
        Assert.Null(gi.GetComponentInChildren<FloatingText>());
        // Over 1.5 s at 120 the car covers about 50 units, more than the 45 checked.
        Assert.True(OneWheelDrivingButton.s_DistanceTravelled > 45f);
        gi.hornButton.OnTouchUp();
        Assert.False(OneWheelDrivingButton.IsOnOneWheel);
        // Releasing pays out the banked score, and the floating text appears only now.
        Assert.Equal("+" + PassScore, gi.GetComponentInChildren<FloatingText>().textMesh.text);
        Assert.Equal(PassScore, gc.score);
    }

    [Fact]
    public void ComboWindow_CountsPassesInARowAndResetsWhenItLapses()
    {
        Build(Steady(120));
        Traffic(20, -4.5f);
        // The second car is oncoming in lane 1, 80 ahead, so both are passed within two seconds.
        Traffic(80, 1.5f, 50, true);
        Host.Run(2f);
        Assert.Equal(2, car.overTakedCurrent);
        Host.Run(4f);
        Assert.Equal("x2", gi.comboText.text);
        Host.Run(1f);
        // About seven seconds after the passes the combo lapses: the counter and text clear, but
        // maxCombo keeps 2.
        Assert.Equal(0, car.overTakedCurrent);
        Assert.Equal("", gi.comboText.text);
        Assert.Equal(2f, car.maxCombo);
    }

    [Fact]
    public void Collision_LightOrCrashBySpeedBandThrottleAndTurn()
    {
        // Each case sets speed, fixed throttle, tilt steering and whether the hit car is oncoming.
        // The last flag says whether the contact costs a life. At 70, for example, full throttle
        // going straight is light, but adding a 0.5 turn makes it a crash.
        var cases = new (float speed, bool throttle, float turn, bool oncoming, bool crash)[]
        {
            (50f, true, 1f, false, false), (50f, false, 0f, true, true), (70f, false, 1f, false, false),
            (70f, true, 0f, false, false), (70f, true, 0.5f, false, true), (90f, false, 0f, false, true)
        };
        foreach (var c in cases)
        {
            Build(Steady(c.speed));
            // With auto acceleration off, isThrottleOn stays as each case sets it.
            car.autoAcceleration = false;
            car.isThrottleOn = c.throttle;
            Host.Acceleration = new Vector3(c.turn, 0, 0);
            Host.Step();
            Hit(c.oncoming);
            Host.Step();
            Assert.Equal(1, gc.crashesTrafficCar);
            // Both light contacts and crashes stop the car and count one traffic hit; only the
            // crash flag changes lives.
            Assert.False(car.isMoving);
            Assert.Equal(c.crash ? Lives - 1 : Lives, PlayerCarControl.LifeAmount);
        }
    }

    [Fact]
    public void Crash_CostsALifeThenTheCarRespawnsAtTheCameraBlinkingThroughTraffic()
    {
        Build(Steady(90));
        Host.Step();
        TrafficCar hit = Hit();
        Host.Step();
        Assert.Equal(Lives - 1, PlayerCarControl.LifeAmount);
        // Unity's null check: the traffic car that was hit has been destroyed.
        Assert.False(hit);
        float x = car.transform.position.x;
        // The car stays frozen for about 2.9 s while the camera keeps moving on, more than 60
        // units ahead.
        Host.Run(2.9f);
        Assert.Equal(x, car.transform.position.x);
        float cameraX = gc.carCamera.transform.position.x;
        Assert.True(cameraX > x + 60f);
        Host.Run(0.1f);
        // The car respawns within 3 units ahead of the camera, at z 0 on the line between lanes 1
        // and 2.
        Assert.InRange(car.transform.position.x, cameraX, cameraX + 3f);
        Assert.Equal(0f, car.transform.position.z);
        Assert.True(car.isMoving && car.CarBlink() && car.carCollider.isTrigger);

        // While blinking, the collider is a trigger, so this overlap passes through and the crash
        // count stays at 1.
        Hit();
        Host.Run(1f);
        Assert.Equal(1, gc.crashes);
        Host.Run(4f);
        Assert.False(car.CarBlink() || car.carCollider.isTrigger);
    }

    [Fact]
    public void Crash_OnTheLastLifeEndsTheRunAndOpensTheReviveWindow()
    {
        Build(Steady(90));
        Host.Step();
        // Set after the first step so the race start does not refill the lives.
        PlayerCarControl.LifeAmount = 1;
        TrafficCar hit = Hit();
        Host.Step();
        Assert.Equal(0, PlayerCarControl.LifeAmount);
        Assert.True(gc.gameOver && gc.isPaused && gi.brokenGlass.activeSelf);
        Assert.Equal(0f, car.currentSpeed);
        // The car that was hit turns black and, within 0.3 s, is lifted above the road.
        Assert.Equal(Color.black, hit.GetComponent<Renderer>().material.color);
        Assert.NotNull(gc.carCamera.GetComponent<Shake>());
        Host.Run(0.3f);
        Assert.True(hit.transform.position.y > 0f);
        Assert.False(gi.reviveWindow.gameObject.activeSelf);
        // The revive window opens about 1.1 s after the crash, and the player's collider is
        // already off.
        Host.Run(0.8f);
        Assert.True(gi.reviveWindow.gameObject.activeSelf);
        Assert.False(car.carCollider.enabled);
    }

    [Fact]
    public void Horn_PoliceLightsMakeTheCarAheadMoveToAFreeLaneOfItsDirection()
    {
        Build(Steady(60));
        // The car ahead shares the player's lane, and the second car fills lane 3, the only other
        // lane in that direction.
        TrafficCar ahead = Traffic(15, -1.5f);
        TrafficCar beside = Traffic(15, -4.5f);
        car.ShowPoliceSignals();
        Host.Run(0.5f);
        // With lane 3 taken, the car ahead holds its lane while the red and blue lights alternate.
        Assert.Equal(-1.5f, ahead.transform.position.z);
        Assert.True(car.singalRed.activeSelf != car.signalBlue.activeSelf);

        // Freeing lane 3 lets the car ahead pull over into it within 1.2 s, without a crash.
        UnityEngine.Object.Destroy(beside.gameObject);
        Host.Run(1.2f);
        Assert.Equal(-4.5f, ahead.transform.position.z);
        Assert.Equal(0, gc.crashes);
    }

    [Fact]
    public void Traffic_DrivesOnItsWayInsideTheRoad()
    {
        Build();
        // z -6.5 is outside the road edge at -6; after one second the car is at -5.1, back inside
        // the road.
        TrafficCar forward = Traffic(100, -6.5f, 36);
        TrafficCar oncoming = Traffic(200, 4.5f, 36, true);
        Host.Run(1f);
        // Each car moves 10 units in its own direction in one second: forward to 110, oncoming
        // back to 190.
        Assert.Equal(110f, forward.transform.position.x, 1);
        Assert.Equal(-5.1f, forward.transform.position.z, 2);
        Assert.Equal(190f, oncoming.transform.position.x, 1);
    }

    [Fact]
    public void CarRotation_TurnsTheAiCarTowardItsLaneAndBack()
    {
        Host.Reset();
        // Every curve is a constant 1, so the turn and tilt reach their full settings at once.
        AnimationCurve one = new AnimationCurve(new Keyframe(0, 1));
        GameObject go = Go("Ai", null, false);
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        CarControl ai = go.AddComponent<CarControl>();
        ai.maxSpeed = ai.speed = 100;
        // The target is 3 units to the side in z, so the car must turn out of its 90-degree
        // heading.
        ai.targetPos = new Vector3(0, 0, -3);
        CarRotation rotation = go.AddComponent<CarRotation>();
        rotation.ai = ai;
        rotation.body = Go("Body", go.transform);
        rotation.settings = new CarAISettings
        {
            minShift = 0.001f, axisRotation = 1.5f, axisRotationBack = -1.5f, curveTurning = one, curveTurningSpeed = one,
            curveTiltingSide = one, curveTiltingForward = one, maxAngleTurning = 10, speedTurning = 50, speedTurningBack = 50,
            maxAngleTiltingSide = 5, trackOffsetTiltingSide = 0.1f, speedTiltingSide = 10, speedTiltingSideBack = 10
        };
        go.SetActive(true);
        Host.Run(0.5f);
        // While changing lanes the car turns by no more than the 10-degree maxAngleTurning and
        // rolls its body.
        Assert.InRange(go.transform.localEulerAngles.y, 95f, 100.1f);
        Assert.True(rotation.body.transform.localEulerAngles.z > 0f);
        Host.Run(2f);
        Assert.Equal(-3f, go.transform.position.z, 1);
        // Once it reaches z -3 it turns back to a 90-degree heading.
        Assert.Equal(90f, go.transform.localEulerAngles.y, 1);
        Assert.True(go.transform.position.x > 60f);
    }

    [Fact]
    public void CurveWorld_BendsTheWorldDuringTheRace()
    {
        Build(Steady(100));
        // A fixed seed gives the same bends on every run.
        UnityEngine.Random.InitState(3);
        Host.Step();
        CurvedWorld_Controller world = CurveWorldManager.Instance.GetComponent<CurvedWorld_Controller>();
        Assert.True(world.enabled);
        Assert.Equal(gc.carCamera.transform, world.pivotPoint);
        // No bend at the start; one appears within 15 s of driving.
        Assert.Equal(Vector3.zero, world.GetBend());
        Host.Run(15f);
        Assert.NotEqual(Vector3.zero, world.GetBend());
    }

    [Fact]
    public void Interface_FloatingTextFlashCountdownAndAPauseThatAButtonResumes()
    {
        Build();
        Host.Step();
        gi.ShowFloatingText(new Vector3(0.3f, 0.6f, 5), 150, false);
        FloatingText text = gi.GetComponentInChildren<FloatingText>();
        Assert.Equal("+150", text.textMesh.text);
        // The floating text keeps the given x and y and sets local z to 0.
        Assert.Equal(new Vector3(0.3f, 0.6f, 0), text.transform.localPosition);
        gi.whiteScreen.Show(0.5f, 0.1f);
        bool counted = false;
        gi.StartCounting(() => counted = true);
        Assert.Equal("3", gi.counterText.text);
        Host.Run(0.46f);
        // Part way through the 0.5 s flash, alpha lies between full and faded; 0.1 s later the
        // flash is hidden.
        Assert.InRange(gi.whiteScreen.GetComponent<Renderer>().material.color.a, 0.1f, 0.9f);
        Host.Run(0.1f);
        Assert.False(gi.whiteScreen.gameObject.activeSelf);
        Host.Run(0.6f);
        // The text's one-second life has passed, so it is destroyed.
        Assert.False(text);
        Host.Run(2f);
        // The countdown started at "3" and calls back once about three seconds have passed.
        Assert.True(counted);

        // Pausing sets timeScale to 0, and the button's Resume call sets it back to 1.
        Host.Pause(true);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gi.pauseWindow.activeSelf);
        GameButton resume = Add<GameButton>("Resume", gi.pauseWindow.transform);
        resume.target = gi.gameObject;
        resume.methodName = "Resume";
        resume.OnTouchUp();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gi.pauseWindow.activeSelf);
    }
}
