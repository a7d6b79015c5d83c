using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Binding flags for private instance fields. Type.GetField with them does not return private
    /// fields declared on a base class, so Get and Set only reach fields declared on the object's
    /// own runtime type. An unknown name makes GetField return null and the call then throws
    /// NullReferenceException.
    /// </summary>
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// Replaced by every Race call, so after a second Race in one test these refer to the second
    /// race's objects.
    /// </summary>
    InGameTSVManager data;
    GameController gc;
    GameInterface gi;
    ReviveWindow rw;

    /// <summary>
    /// Passing false builds the object inactive, so the caller can wire a component's fields before
    /// activating it with SetActive(true).
    /// </summary>
    static GameObject Go(bool active = true)
    {
        GameObject go = new GameObject("x");
        go.SetActive(active);
        return go;
    }

    static T Add<T>(bool active = true) where T : Component
    {
        return Go(active).AddComponent<T>();
    }

    static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Private).GetValue(o); }
    static void Set(object o, string field, object value) { o.GetType().GetField(field, Private).SetValue(o, value); }
    /// <summary>
    /// A sprite with no texture; the tests only compare such sprites by reference.
    /// </summary>
    static Sprite Sp() { return Sprite.Create(null, new Rect(), new Vector2(), 1f); }
    static LocalizedLabel Label() { return Add<TextMesh>().gameObject.AddComponent<LocalizedLabel>(); }
    static LocalizedLabelCanvas Canvas() { return Add<Text>().gameObject.AddComponent<LocalizedLabelCanvas>(); }
    static decimal Money(ShopManager.CurrencyType type = ShopManager.CurrencyType.soft) { return ShopManager.instance.GetMoney(type); }
    const ShopManager.CurrencyType Hard = ShopManager.CurrencyType.hard;
    /// <summary>
    /// The log file for today's local date under persistentDataPath. RaceLogFileAndLines deletes it
    /// first so that its line count covers only that test.
    /// </summary>
    static string LogPath() { return Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd") + ".txt"); }

    /// <summary>A race of a stage as the race scene holds it, not yet started.</summary>
    void Race(int stage, bool story = true)
    {
        Host.Reset();
        // The static mode flags are assigned before any component is added below, so every script
        // created here sees story or free mode, no multiplayer or VIP mode, zero races played and
        // no debug objective type.
        Global.isStoryMode = story;
        Global.playModeType = Global.PlayModeType.free_mode;
        Global.isMultiplayerMode = Global.isVipMode = false;
        Global.RacesPlayed = 0;
        KIllSwitch.dailyUpdate = true;
        ObjectivesController.debugType = -1;
        StageController.s_currentStageID = stage;
        // Kept in a field so that FreeCaseAlertUntilTaken can take the free case through it.
        data = new InGameTSVManager();
        Add<EngineSoundController>();
        Add<ShopManager>();
        Add<ModeManager>();
        Add<StageController>();
        gc = Add<GameController>();
        gc.tracks = new Track[0];
        // The car stays inactive unless a test activates it, as CarValuesAndLivesFromTheTables
        // does after giving it gears, a body and tracks.
        gc.playerObj = Add<PlayerCarControl>(false);
        gc.playerObj.carCollider = gc.playerObj.gameObject.AddComponent<BoxCollider>();
        gc.carCamera = Add<CarCamera>();
        // The interface stays inactive until every window it refers to has been wired, and is
        // activated as the last step.
        gi = Add<GameInterface>(false);
        gi.brokenGlass = Go();
        gi.counterText = Add<TextMesh>();
        gi.timeText = Add<TextMesh>();
        ResultWindow r = gi.resultWindow = Add<ResultWindow>(false);
        r.totalMoneyText = Add<TextMesh>();
        r.stageRewardText = Add<TextMesh>();
        r.missionSummary = Add<MissionSummary>(false);
        r.missionSummary.icon = Add<SpriteRenderer>();
        r.missionSummary.title = Label();
        r.missionSummary.description = Label();
        r.missionRows = new[] { Row(), Row() };
        r.missionIcons = new Sprite[3];
        rw = gi.reviveWindow = Add<ReviveWindow>(false);
        // Each listed private field of ReviveWindow gets a fresh object carrying a component of
        // the field's declared type, so every one of these fields must have a Component type.
        foreach (string f in new[] { "_CounterText", "_HardPrice", "_VideoRevive", "_HardRevive", "_Skip" })
        {
            FieldInfo field = typeof(ReviveWindow).GetField(f, Private);
            field.SetValue(rw, Go().AddComponent(field.FieldType));
        }
        // Activating and then deactivating the window lets its activation messages run once while
        // it is left hidden, before Init is called.
        rw.gameObject.SetActive(true);
        rw.gameObject.SetActive(false);
        rw.Init();
        gi.gameObject.SetActive(true);
    }

    /// <summary>
    /// A mission row whose _Name, _Progress and _Sprite fields hold components of their declared
    /// types, and whose _Tick is a bare GameObject that the tests read through activeSelf.
    /// </summary>
    static MissionUI Row()
    {
        MissionUI m = Add<MissionUI>();
        foreach (string f in new[] { "_Name", "_Progress", "_Sprite" })
            Set(m, f, Go().AddComponent(typeof(MissionUI).GetField(f, Private).FieldType));
        Set(m, "_Tick", Go());
        return m;
    }

    /// <summary>
    /// The summary starts inactive, and tests run it by activating it. Both star fields share one
    /// StarsController that has three icons.
    /// </summary>
    StageSummary Summary(StarsController stars)
    {
        StageSummary s = Add<StageSummary>(false);
        s.message = Add<TextMesh>();
        s.totalMoney = Add<TextMesh>();
        s.resultWindow = gi.resultWindow;
        stars.starIcons = new[] { Go(), Go(), Go() };
        Set(s, "_Stars", stars);
        Set(s, "_Stars2", stars);
        Set(s, "doubleVideoText", Add<TextMesh>());
        return s;
    }

    [Fact]
    public void StageSummaryPaysTheStageResult()
    {
        Race(1);
        // The test starts with no stars on stage 1, a VIP point total of 100 and the doubleMoney
        // flag set.
        PlayerPrefs.SetInt("stars1", 0);
        PlayerPrefs.SetInt("vipPoints", 100);
        PlayerPrefs.SetInt("doubleMoney", 1);
        gc.StageWon = true;
        gc.playerObj.overTaked = 15;
        // The player's overtake count and the stage's overtake counter both reach 15, which the
        // first mission row shows as 15/15 with its tick on.
        for (int i = 0; i < 15; i++)
            StageController.Current.OnOverTake();
        // A distance of 60 leaves the second mission at 60/100 with its tick off.
        OneWheelDrivingButton.s_DistanceTravelled = 60;
        StarsController stars = Add<StarsController>();
        StageSummary s = Summary(stars);
        s.gameObject.SetActive(true);
        ResultWindow r = gi.resultWindow;
        gi.OpenResultWindow();
        MissionUI row = r.missionRows[0];
        Assert.Equal("10 Overtake 15/15", r.missionSummary.description.text + " " + Get<TextMesh>(row, "_Name").text + " " + Get<TextMesh>(row, "_Progress").text);
        Assert.True(Get<GameObject>(row, "_Tick").activeSelf);
        Assert.False(Get<GameObject>(r.missionRows[1], "_Tick").activeSelf);
        Assert.Equal("60/100", Get<TextMesh>(r.missionRows[1], "_Progress").text);
        Assert.Equal("Double cash 3,500<quad material=1 size=65/>", Get<TextMesh>(s, "doubleVideoText").text);

        // 3 stars x 150, overtake mission 250, doubled, VIP level 1 x 1.25.
        Assert.Equal("+ 450", gi.resultWindow.stageRewardText.text);
        // After the stage payout the soft balance reads 1750. The same stage also records three
        // stars on stage 1, story progress 1 and 48 experience points.
        Assert.Equal(1750m, Money());
        Assert.Equal(3, stars.GetStars(1));
        Assert.Equal(0, stars.GetStars(2));
        Assert.Equal(1, PlayerPrefs.GetInt("storyProgress", 0));
        Assert.Equal(12 * 4, PlayerPrefs.GetInt("playerExp", 0));

        r.stageSummary = s;
        r.doubleCashButton = Go();
        r.DoubleCash();
        // This DoubleCash call runs before RewardedVideoCached is set and must leave the balance
        // at 1750.
        Assert.Equal(1750m, Money());
        Host.RewardedVideoCached = true;
        // With a video cached, this call doubles 1750 to 3500, hides the button and updates both
        // total labels.
        r.DoubleCash();
        Assert.False(r.doubleCashButton.activeSelf);
        Assert.Equal(3500m, Money());
        Assert.Equal("3500", s.totalMoney.text);
        Assert.Equal("3500", gi.resultWindow.totalMoneyText.text);
    }

    [Fact]
    public void StarsByTimeLeftPayFullOnlyForANewBest()
    {
        Race(1);
        ModeManager.Instance.objectivesController.type = (int)ObjectivesController.ObjType.EliminateOpponent;
        PlayerPrefs.SetInt("stars1", 0);
        StarsController stars = Add<StarsController>();
        StageSummary s = Summary(stars);
        // Each call sets the result and the remaining time, then activates and deactivates the
        // summary once, so every call evaluates one finished race. It returns the reward label
        // text.
        Func<bool, float, string> run = (won, timeLeft) =>
        {
            gc.StageWon = won;
            gc.gameTime = timeLeft;
            s.gameObject.SetActive(true);
            s.gameObject.SetActive(false);
            return gi.resultWindow.stageRewardText.text;
        };

        // A first win with 20 seconds left pays 300 and leaves the third star icon off.
        Assert.Equal("+ 300", run(true, 20));
        Assert.False(stars.starIcons[2].activeSelf);
        // Repeating the same time is no new best, so the reward drops from 300 to 80.
        Assert.Equal("+ 80", run(true, 20));
        Assert.Equal("+ 450", run(true, 30));
        Assert.Equal("+ 120", run(true, 40));
        // A loss pays nothing. The three stars and the story progress of 1 earned by the earlier
        // wins stay as they were.
        Assert.Equal("+ 0", run(false, 40));
        Assert.Equal(3, stars.GetStars(1));
        Assert.Equal(1, PlayerPrefs.GetInt("storyProgress", 0));
    }

    [Fact]
    public void ObjectiveEndsTheStage()
    {
        Race(1);
        ObjectivesController o = ModeManager.Instance.objectivesController;
        Host.Step();
        // Running out of time on the second step counts one revive timeout and does not win the
        // stage.
        gc.gameTime = 0;
        Host.Step();
        Assert.Equal(1, ReviveWindow.countReviveTimeOut);
        Assert.False(gc.StageWon);

        // Time is restored and the game unpaused, so that reaching the near-miss goal of 10 on the
        // next step finishes the objective as a win and opens the result window.
        gc.gameTime = 10;
        gc.gameOver = gc.isPaused = false;
        o.nearMissCount = 10;
        Host.Step();
        Assert.True(o.finish);
        Assert.True(gc.StageWon);
        Assert.True(gi.resultWindow.gameObject.activeSelf);

        Race(2);
        // On stage 2, a crash plus one recorded crash ends the objective without a win and adds
        // one to crashesTotal.
        ModeManager.Instance.objectivesController.CrashAction();
        gc.crashes++;
        Host.Step();
        Assert.True(ModeManager.Instance.objectivesController.finish);
        Assert.False(gc.StageWon);
        Assert.True(gi.resultWindow.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("crashesTotal", 0));
    }

    [Fact]
    public void ObjectiveTypeFromTableOrDebugType()
    {
        Race(1);
        TimeGameplay t = Add<TimeGameplay>(false);
        t.title = Label();
        t.icon = Add<SpriteRenderer>();
        t.eliminationIcon = Sp();
        t.gameObject.SetActive(true);
        // Without a debug type, stage 1 takes objective type 0 from the table, and the title uses
        // the "time" id.
        Assert.Equal(0, ModeManager.Instance.objectivesController.type);
        Assert.Equal("time", t.title.localizationId);

        ObjectivesController.debugType = (int)ObjectivesController.ObjType.EliminateOpponent;
        // A debug type overrides the table for a ModeManager added afterwards. Re-enabling the
        // gameplay panel then switches its title to "elimination" and its icon to the elimination
        // sprite.
        Assert.Equal(1, Add<ModeManager>().objectivesController.type);
        t.gameObject.SetActive(false);
        t.gameObject.SetActive(true);
        Assert.Equal("elimination", t.title.localizationId);
        Assert.Same(t.eliminationIcon, t.icon.sprite);
    }

    [Fact]
    public void CarValuesAndLivesFromTheTables()
    {
        Race(1);
        LifesObjectives lives = Add<LifesObjectives>(false);
        lives.text = Add<TextMesh>();
        lives.box = Go(false);
        // Car 1 is selected before the values are read, giving three lives and a near-miss score
        // of 120.
        PlayerCarControl.carID = GarageController.selectedCarIndex = 1;
        PlayerCarControl.GetValuesFromTSV();
        lives.gameObject.SetActive(true);
        Assert.Equal("3", lives.text.text);
        Assert.Equal(120f, PlayerCarControl.NearMissScore);
        // Lowering LifeAmount updates the label to 2 without re-enabling it.
        PlayerCarControl.LifeAmount--;
        Assert.Equal("2", lives.text.text);

        Global.playModeType = Global.PlayModeType.daily_race;
        PlayerCarControl.GetValuesFromTSV();
        Assert.Equal(25, Global.dailyReward);

        // Stage 3 with the car activated while paused; one step is enough for the car to take its
        // lives, acceleration, nitro, steering and front lights from the tables.
        Race(3);
        PlayerCarControl car = gc.playerObj;
        car.gears = new[] { new Gear() };
        car.carBody = Go();
        gc.tracks = new[] { new Track { leftLine = Go(), rightLine = Go() } };
        gi.playerList = Add<PlayerList>(false);
        gi.playerList.box = Go();
        gi.playerList.items.Add(Add<EliminationListItem>());
        gc.isPaused = true;
        car.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal(1, PlayerCarControl.LifeAmount);
        Assert.Equal(1.1f, Get<float>(car, "acc_mod"));
        Assert.Equal(3.5f, Get<float>(car, "nitroMaxTime"));
        Assert.Equal(1.05f, Get<float>(car, "steering"));
        Assert.True(Get<GameObject>(car, "lightsFront").activeSelf);
    }

    [Fact]
    public void NearMissLabelCountsToTheGoal()
    {
        Race(1);
        NearMissObjectives n = Add<NearMissObjectives>(false);
        n.title = Label();
        n.title.localizationId = "gameplay_nearMisses";
        n.gameObject.SetActive(true);
        // The label's parameters are the current count and the goal, starting at 0 of 10.
        Assert.Equal(new[] { "0", "10" }, n.title.localizationParams);
        // A count of 12 above the goal of 10 is shown as 10 after the update.
        ModeManager.Instance.objectivesController.nearMissCount = 12;
        n.UpdateObjectives();
        Assert.Equal(new[] { "10", "10" }, n.title.localizationParams);
    }

    [Fact]
    public void MissionPanelsShowTheGoal()
    {
        Race(1);
        MissionLoader l = Add<MissionLoader>(false);
        l.icon = Add<Image>();
        l.title = Canvas();
        l.description = Canvas();
        l.nearMissy = l.time = Sp();
        MissionSummary s = gi.resultWindow.missionSummary;
        l.InitObjective();
        s.InitObjective();
        Assert.Equal("10", l.description.text);
        Assert.Equal("10", s.description.text);

        // Debug objective type 4 with 2 extra seconds on the selected car changes both panels to a
        // time in seconds.
        ObjectivesController.debugType = 4;
        GarageController.selectedCarIndex = 1;
        CarsData.carsInfo[1].extraTime = 2;
        l.InitObjective();
        s.InitObjective();
        Assert.Equal("66 " + UnitsMeasurement.seconds, l.description.text);
        Assert.Equal("66 " + UnitsMeasurement.seconds, s.description.text);
    }

    [Fact]
    public void MissionRowShowsProgress()
    {
        Host.Reset();
        MissionUI m = Row();
        // Progress 3 against a goal of 5 shows 3/5 with the tick hidden.
        m.Set("Overtakes", 5, 3, null);
        Assert.Equal("3/5", Get<TextMesh>(m, "_Progress").text);
        Assert.False(Get<GameObject>(m, "_Tick").activeSelf);
    }

    [Fact]
    public void StoreModeBarShowsTheBonusObjective()
    {
        Race(1);
        StoreModeBar bar = Add<StoreModeBar>(false);
        bar.description = Canvas();
        bar.gameObject.SetActive(true);
        // Stage 1's bonus objective uses id 2 with the parameter 25.
        Assert.Equal("bonus_objective_2", bar.description.localizationId);
        Assert.Equal(new[] { "25" }, bar.description.localizationParams);

        // Selecting stage 2 on a stage menu updates the bar that is already enabled, to id 0 with
        // the parameter 20.
        Add<StageMenu>().SelectStage(2);
        Assert.Equal("bonus_objective_0", bar.description.localizationId);
        Assert.Equal(new[] { "20" }, bar.description.localizationParams);
    }

    [Fact]
    public void RaceLogFileAndLines()
    {
        Host.Reset();
        Global.playModeType = Global.PlayModeType.free_mode;
        File.Delete(LogPath());
        Logger log = Add<Logger>();
        log.StartRace();
        log.Log("first\n");
        // Changing the play mode between two Log calls makes the file hold a second race header
        // before the second line, giving four lines: header, "first", header and "second".
        Global.playModeType = Global.PlayModeType.daily_race;
        log.Log("second\n");
        string[] lines = File.ReadAllLines(LogPath());
        Assert.Equal(4, lines.Length);
        Assert.Matches(@"^Race ID 1 \[free_mode\] \[\d\d:\d\d:\d\d\]$", lines[0]);
        Assert.Equal("first", lines[1]);
        Assert.StartsWith("Race ID 2 [daily_race]", lines[2]);
    }

    [Fact]
    public void ResultWindowRecordsTheRaceMenuShowsProgress()
    {
        // A race outside story mode.
        Race(1, false);
        Add<Logger>();
        ModeController menu = Add<ModeController>(false);
        menu.storyProgress = Add<TextMesh>();
        BoxCollider button = Add<BoxCollider>();
        // The button's collider sits on a child object, under a separate parent.
        button.transform.SetParent(Go().transform);
        Set(menu, "_Buttons", new Collider[] { button });
        Set(menu, "_Hand", Go(false));
        PlayerPrefs.SetInt("storyProgress", 2);
        menu.gameObject.SetActive(true);
        // After one step with story progress 2, the menu shows 2/5, shows the hand and disables
        // the button's collider.
        Host.Step();
        Assert.Equal("2/5", menu.storyProgress.text);
        Assert.True(Get<GameObject>(menu, "_Hand").activeSelf);
        Assert.False(button.enabled);

        gc.distanceTravelled = 2500;
        gc.crashes = 2;
        gc.maxSpeed = 180;
        gc.score = 900;
        gc.playerObj.overTaked = 7;
        gc.FinishGame();
        Assert.Equal(1, PlayerPrefs.GetInt("racesPlayed"));
        // The distance of 2500 is stored divided by 1000, as 2.5.
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("distanceTravelled", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("crashesTotal", 0));
        Assert.Equal(180f, PlayerPrefs.GetFloat("maxSpeed", 0));
        Assert.Equal(7, PlayerPrefs.GetInt("nearMisses", 0));
        Assert.Equal(900, PlayerPrefs.GetInt("scoreOneWay", 0));
        // The race log ends with a summary line built from the same values.
        Assert.EndsWith("distance 2500 m, crashes 2, near misses 7, score 900, won False", File.ReadAllText(LogPath()).TrimEnd());
    }

    [Fact]
    public void CurvedWorldTakesTheModesCurveSet()
    {
        Race(1);
        CurveWorldManager c = Go().AddComponent<CurvedWorld_Controller>().gameObject.AddComponent<CurveWorldManager>();
        c.StartCurving();
        // The curve speed factor is 0.5 outside VIP mode. VIP mode with turns level 2 gives 0.4
        // and a left angle limit of -3.
        Assert.Equal(0.5f, Get<float>(c, "_CurveSpeedFactor"));
        Global.isVipMode = true;
        VipModeWindows.turnnsAmountLvl = 2;
        c.StartCurving();
        Assert.Equal(0.4f, Get<float>(c, "_CurveSpeedFactor"));
        Assert.Equal(-3f, Get<float>(c, "max_left_angle"));
    }

    [Fact]
    public void FreeCaseAlertUntilTaken()
    {
        Race(1);
        ShopAlertIcon alert = Add<ShopAlertIcon>(false);
        alert.icon = Go();
        alert.caseBox = true;
        alert.gameObject.SetActive(true);
        Assert.True(alert.icon.activeSelf);
        // Taking the free case hides the alert icon without re-enabling the alert.
        data.GetFreeCase().TakeForFree();
        Assert.False(alert.icon.activeSelf);
    }

    [Fact]
    public void HardRevivePriceRisesToTheLimit()
    {
        Race(1);
        ShopManager.instance.CreditBalance(100, Hard);
        // With 100 hard currency and no time left, the first revive costs 10 and sets the time to
        // 15.
        gc.gameTime = 0;
        rw.Show(5f);
        Assert.Equal("10", Get<TextMesh>(rw, "_HardPrice").text);
        rw.HardRevive();
        Assert.Equal(90m, Money(Hard));
        Assert.Equal(15f, gc.gameTime);
        // The second revive costs 15, taking the balance from 90 to 75. After it, no further
        // revive is allowed, so the next Show opens the result window instead.
        rw.Show(5f);
        Assert.Equal("15", Get<TextMesh>(rw, "_HardPrice").text);
        rw.HardRevive();
        Assert.Equal(75m, Money(Hard));
        Assert.False(ReviveWindow.CanRevive);
        rw.Show(5f);
        Assert.True(gi.resultWindow.gameObject.activeSelf);
    }

    [Fact]
    public void ReviveLimitsFollowTheMode()
    {
        Race(1);
        Host.RewardedVideoCached = true;
        Assert.True(ReviveWindow.CanRevive);
        // A cached video allows a revive until the mode is time attack with two revive timeouts
        // already counted.
        ModeManager.Instance.objectivesController.type = (int)ObjectivesController.ObjType.TimeAttack;
        ReviveWindow.countReviveTimeOut = 2;
        Assert.False(ReviveWindow.CanRevive);

        Global.isStoryMode = false;
        // In multiplayer the video revive button is hidden and the hard revive button shown.
        Global.isMultiplayerMode = true;
        rw.Show(5f);
        Assert.False(Get<GameButton>(rw, "_VideoRevive").gameObject.activeSelf);
        Assert.True(Get<GameButton>(rw, "_HardRevive").gameObject.activeSelf);
        rw.Hide();

        Global.isMultiplayerMode = false;
        // In a daily race, one hard revive uses up the revives, and the next Show opens the result
        // window.
        Global.playModeType = Global.PlayModeType.daily_race;
        ShopManager.instance.CreditBalance(100, Hard);
        rw.Show(5f);
        rw.HardRevive();
        Assert.False(ReviveWindow.CanRevive);
        rw.Show(5f);
        Assert.True(gi.resultWindow.gameObject.activeSelf);
    }
}
