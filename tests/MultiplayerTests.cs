/*
 * Tests the multiplayer flow: the opponent search panel, its states, the ghost replay on the
 * distance bar, the post-race summary, the reward timer and the store-mode switch. Begin resets
 * the host, optionally signs in through GPSManager, and sets a fixed baseline of static flags.
 * Every test mutates these flags, so each must start with Begin. Make builds each component with
 * all its object fields filled before Awake, and Race installs a static GameController. Host.Step
 * advances frames so that coroutines and Update-driven searches and replays run before the
 * assertions.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MultiplayerTests
{
    /// <summary>
    /// DeclaredOnly limits a lookup to one exact type. Make walks base types itself, while Get
    /// finds only fields declared on the object's own runtime type.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    static GPSManager Begin(bool signedIn = true)
    {
        Host.Reset();
        new InGameTSVManager();
        Host.SignedIn = signedIn;
        GPSManager gps = new GameObject("gps").AddComponent<GPSManager>();
        // LogIn(true) runs with Host.SignedIn already set, so the GPS manager starts in the
        // requested sign-in state.
        gps.LogIn(true);
        Global.isStoryMode = true;
        TutorialController.tutorialOn = false;
        KIllSwitch.multiplayer = true;
        KIllSwitch.dailyUpdate = true;
        Global.playModeType = Global.PlayModeType.free_mode;
        StageController.s_currentStageID = 0;
        GarageController.selectedCarIndex = 0;
        // Clearing the opponent makes each panel start a new search.
        Multiplayer.online = null;
        return gps;
    }

    // A component with its object fields filled before Awake, as the inspector does.
    static T Make<T>(Action<T> before = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        // Stops at MonoBehaviour, so fields from the component's own classes are filled but not
        // Unity's.
        for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                Type ft = f.FieldType;
                if (ft == typeof(GameObject))
                    f.SetValue(c, new GameObject(f.Name));
                else if (ft == typeof(GameObject[]))
                    f.SetValue(c, new[] { new GameObject(f.Name) });
                else if (ft == typeof(Transform))
                    f.SetValue(c, new GameObject(f.Name).transform);
                else if (typeof(Component).IsAssignableFrom(ft))
                    f.SetValue(c, typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(ft).Invoke(new GameObject(f.Name), null));
            }
        // Runs after the automatic fill and before activation, so the callback can replace fields
        // or add renderers that Awake will see.
        before?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    static F Get<F>(object o, string name)
    {
        return (F)o.GetType().GetField(name, Fields).GetValue(o);
    }

    static GameController Race()
    {
        var go = new GameObject("race");
        go.SetActive(false);
        GameController.instance = go.AddComponent<GameController>();
        GameController.instance.playerObj = go.AddComponent<PlayerCarControl>();
        return GameController.instance;
    }

    static MultiplayerUser User(string name, float time, int end, params int[] crash)
    {
        // Every generated opponent has power 150 and car 1. The params array lists its crash
        // times.
        return new MultiplayerUser(name) { power = 150, carID = 1, raceTime = time, endRace = end, crash = crash };
    }

    [Fact]
    public void PanelSearchesTheServerAndShowsTheOpponent()
    {
        Begin();
        MultiplayerStage panel = Make<MultiplayerStage>();
        // The refresh indicator shows while the search runs; one frame later it is replaced by the
        // opponent view and the search is marked as ended.
        Assert.True(panel.Refresh.activeSelf);

        Host.Step();

        Assert.True(panel.OnlinePlayer.activeSelf && !panel.Refresh.activeSelf && Multiplayer.endSearch);
        Assert.Equal("Ada", panel.NameOnlinePlayer.text);
        Assert.Equal(Multiplayer.local.position + " " + LocalizationManager.GetText("position_mult_new"), panel.PositionLocalPlayer.text);
        Assert.EndsWith(" 100", panel.PowerOnlinePlayer.text);

        foreach (var (local, up) in new[] { (12, true), (3, false) })
        {
            // The comparison shows the distance between positions: 12 against 5 gives "7" with the
            // up arrow, and 3 against 5 gives "2" with the down arrow.
            panel.ShowPlayer(new MultiplayerUser("me") { position = local, power = 1 }, new MultiplayerUser("Nina") { position = 5, power = 2 });
            Assert.Equal(Math.Abs(local - 5).ToString(), panel.ComparisonText.text);
            Assert.Equal(up, panel.ComparisonUp.activeSelf);
            Assert.Equal(!up, panel.ComparisonDown.activeSelf);
        }
        // With no position on the local user neither arrow shows; with none on the opponent the
        // text is empty.
        panel.ShowPlayer(new MultiplayerUser("me"), new MultiplayerUser("Nina") { position = 5 });
        Assert.False(panel.ComparisonUp.activeSelf || panel.ComparisonDown.activeSelf);
        panel.ShowPlayer(new MultiplayerUser("me") { position = 4 }, new MultiplayerUser("Nina"));
        Assert.Equal("", panel.ComparisonText.text);

        StageMenu stages = new GameObject("menu").AddComponent<StageMenu>();
        // Stage 2 shows the lock and drops the opponent. Going back to stage 0 finds one again
        // after a frame.
        stages.SelectStage(2);
        Assert.True(panel.Lock.activeSelf && Multiplayer.online == null);
        stages.SelectStage(0);
        Host.Step();
        Assert.True(panel.OnlinePlayer.activeSelf);
    }

    [Fact]
    public void PanelStateFollowsInternetSignInLockAndMode()
    {
        // Each state gets a fresh Begin. Offline cuts the network, NoLogin stays signed out, Lock
        // picks stage 2, and Hidden leaves story mode.
        foreach (string state in new[] { "Offline", "NoLogin", "Lock", "Hidden" })
        {
            Begin(state != "NoLogin");
            Multiplayer.online = User("Tom", 9, 0);
            if (state == "Offline")
                Host.Internet = NetworkReachability.NotReachable;
            StageController.s_currentStageID = state == "Lock" ? 2 : 0;
            Global.isStoryMode = state != "Hidden";

            MultiplayerStage panel = Make<MultiplayerStage>();
            Host.Step();
            Race().GameStarted = true;
            StageDistanceMultiplayer bar = Make<StageDistanceMultiplayer>();
            new GameObject("stage").AddComponent<StageController>();
            Host.Step();

            // Exactly the object named like the state is active, and for Hidden, which is not in
            // this list, none of them is.
            foreach (string shown in new[] { "Offline", "NoLogin", "Lock", "Refresh", "OnlinePlayer" })
                Assert.Equal(shown == state, typeof(MultiplayerStage).GetField(shown).GetValue(panel) is GameObject g && g.activeSelf);
            Assert.Equal(state != "Hidden", panel.LocalPlayer.activeSelf);
            Assert.Null(Multiplayer.online);
            // In all four states the opponent is cleared and the race distance bar stays hidden.
            Assert.False(Get<GameObject>(bar, "bar").activeSelf);
        }
    }

    [Fact]
    public void LoginSignsInThenSearchesAgain()
    {
        Begin(false);
        MultiplayerStage panel = Make<MultiplayerStage>();
        Assert.True(panel.NoLogin.activeSelf);

        Host.SignedIn = true;
        // Signing in through the button restarts the search at once, and the next frame shows the
        // opponent.
        panel.LoginButton();
        Assert.True(panel.Refresh.activeSelf);
        Host.Step();

        Assert.True(panel.OnlinePlayer.activeSelf);
    }

    [Fact]
    public void GhostReplaysTheRecordedRunWithCrashPausesAndDropOut()
    {
        Begin();
        KIllSwitch.dailyUpdate = false;
        GameController race = Race();
        Multiplayer.local = new MultiplayerUser("me");
        // An opponent with race time 10.9, endRace 5 and one crash at time 1.
        Multiplayer.online = User("Tom", 10.9f, 5, 1);
        StageDistanceMultiplayerLine line = Make<StageDistanceMultiplayerLine>(l => l.maxDistance = 100);
        StageDistanceMultiplayer bar = Make<StageDistanceMultiplayer>(b =>
        {
            b.barLength = b.local.barLength = 452.5999f;
            b.local.avatar = Get<Transform>(b, "moto1").gameObject.AddComponent<SpriteRenderer>();
            Transform moto2 = Get<Transform>(b, "moto2");
            moto2.parent = b.avatar.transform;
            moto2.gameObject.AddComponent<SpriteRenderer>();
        });
        new GameObject("stage").AddComponent<StageController>();
        ObjectivesController goal = new GameObject("mode").AddComponent<ModeManager>().objectivesController;
        race.GameStarted = true;
        Transform player = race.playerObj.transform;
        // Each step moves the player 0.5 units along x and advances one frame; the loop counts
        // 0.02 per step.
        Action<float> drive = s => { for (float t = 0; t < s; t += 0.02f) { player.position += new Vector3(0.5f, 0, 0); Host.Step(); } };

        drive(1.1f);
        // The per-frame share of the ghost's progress is expected to equal fixedDeltaTime divided
        // by (10 − 3.26).
        Assert.Equal(Time.fixedDeltaTime / (10 - 3.26f), bar.percentageOneframe, 5);
        // At the crash time the ghost stops and the line shows its crash marker.
        Assert.True(Multiplayer.online.stop && line.crash.activeSelf);
        float before = bar.percentage;
        // Progress stays frozen for the next three seconds and moves again within the second after
        // that, with the progress marker turned red.
        drive(3f);
        Assert.Equal(before, bar.percentage);
        drive(1f);
        Assert.False(Multiplayer.online.stop);
        Assert.True(bar.percentage > before);
        Assert.Equal(Color.red, Get<SpriteRenderer>(bar, "ProgressColor").color);

        // After a further 4.5 seconds the ghost is out: the death markers show, it stops, and its
        // pin is no longer at the left edge.
        drive(4.5f);
        Assert.True(line.death.activeSelf && Get<GameObject>(bar, "DeathLine").activeSelf && Multiplayer.online.stop);
        Assert.NotEqual(Multiplayer.PinSettings.leftEdge, line.pin.transform.localPosition.z);

        // With nearMissCount at 4, the next second of running places moto1 at 0.8 of the bar
        // length and turns the progress marker green.
        goal.nearMissCount = 4;
        Host.Run(1f);
        Assert.Equal(0.8f * 452.5999f, Get<Transform>(bar, "moto1").position.x, 1);
        Assert.Equal(Color.green, Get<SpriteRenderer>(bar, "ProgressColor").color);
        // The ghost line sits Multiplayer.Distance behind the player and its label shows that
        // distance rounded to whole meters.
        Assert.Equal(player.position.x - Multiplayer.Distance, line.transform.position.x, 1);
        Assert.Equal(Multiplayer.Distance.ToString("0") + "m", line.distance.text);

        MultiplayerUser noCrashes = User("Kim", 10, 0);
        // An opponent with a null crash list must report no crash at any time.
        noCrashes.crash = null;
        bar.SimulateRace(noCrashes);
        Assert.False(bar.CrashTime(1));
    }

    [Fact]
    public void SummaryBoardsWinnerByFinishThenTime()
    {
        Begin();
        GameController race = Race();
        // The result window keeps its multiplayer summary hidden.
        Assert.False(Make<ResultWindow>().multiplayerSummary.activeSelf);
        new GameObject("cars").AddComponent<CarsData>();
        Sprite lose = Sprite.Create(null, new Rect(), new Vector2(0, 0), 1);
        MultiplayerStageSummary board = null;
        // Each case fixes whether the race was won, the local time, the opponent's endRace and
        // whether the local player should be listed first. For example, a local 60 beats the
        // opponent's 63.9, a local 70 loses to it, and an opponent with endRace 34 ranks below a
        // local finish.
        foreach (var (won, time, end, localFirst) in new[] { (true, 60f, 0, true), (true, 70f, 0, false), (true, 70f, 34, true), (false, 70f, 34, true) })
        {
            Multiplayer.local = new MultiplayerUser("me") { power = 100 };
            Multiplayer.online = User("Marek", 63.9f, end);
            race.StageWon = won;
            race.raceTime = time;
            if (board == null)
                board = Make<MultiplayerStageSummary>(s => { s.Logo1.AddComponent<SpriteRenderer>(); s.Logo2.AddComponent<SpriteRenderer>(); s.Blenda1.AddComponent<MeshRenderer>(); s.loseSprite = lose; });
            else
            {
                // The board is reused, and toggling it off and on makes its enable logic recompute
                // it for the new case.
                board.gameObject.SetActive(false);
                board.gameObject.SetActive(true);
            }

            Assert.Equal(localFirst ? "Marek" : Multiplayer.local.getName(), board.name2.text);
            // A time reads "--.--" for a lost race or an opponent with nonzero endRace; otherwise
            // it is formatted with two decimals, as in "63.90".
            Assert.Equal(won ? time.ToString("0.00") : "--.--", (localFirst ? board.time1 : board.time2).text);
            Assert.Equal(end == 0 ? "63.90" : "--.--", (localFirst ? board.time2 : board.time1).text);
            // Both logos show the lose sprite exactly when the local race was lost.
            Assert.Equal(!won, board.Logo1.GetComponent<SpriteRenderer>().sprite == lose && board.Logo2.GetComponent<SpriteRenderer>().sprite == lose);
        }
    }

    [Fact]
    public void TimerCountsDownToTheTierRewardReset()
    {
        Begin();
        StageController.s_currentStageID = 2;
        bool ended = false;
        // The static end callback is replaced here and set back to null at the end, so later tests
        // do not inherit it.
        MultiplayerTimer.endTime = () => ended = true;
        MultiplayerTimer timer = Make<MultiplayerTimer>(t => t.timerText.gameObject.AddComponent<Text>());
        timer.timerText.localizationId = "multiplayer_timer";
        Host.Step();
        Assert.True(timer.timerText.gameObject.activeSelf);
        // On stage 2 the timer text counts down from just under 48 hours.
        Assert.StartsWith("Rewards reset in 47:59:", timer.timerText.text);
        Assert.False(ended);

        // Moving the end more than 48 hours into the past makes the next frame hide the text and
        // invoke the end callback; the frame after that shows the text again.
        timer.end = DateTime.Now.AddHours(-48).AddSeconds(-1);
        Host.Step();
        Assert.False(timer.timerText.gameObject.activeSelf);
        Assert.True(ended);
        Host.Step();
        Assert.True(timer.timerText.gameObject.activeSelf);
        MultiplayerTimer.endTime = null;
    }

    [Fact]
    public void StoreModeIsOnOnlyWithInternetAndSignIn()
    {
        // Starts signed out, so store mode first reads "off".
        GPSManager gps = Begin(false);
        MultiplayerStoreModeUI ui = Make<MultiplayerStoreModeUI>();
        TextMesh text = Get<TextMesh>(ui, "text");
        Assert.Equal(LocalizationManager.GetText("off_new"), text.text);

        Host.SignedIn = true;
        // Logging in after signing in switches the label to "on".
        gps.LogIn(false);
        Assert.Equal(LocalizationManager.GetText("on_new"), text.text);

        Host.Internet = NetworkReachability.NotReachable;
        // With the network unreachable, touching the control turns the label back to "off".
        ui.OnTouchUp();
        Assert.Equal(LocalizationManager.GetText("off_new"), text.text);
        ui.gameObject.SetActive(false);
    }
}
