/*
 * Drives the menu-side components (menu controller, options, mode and scene buttons, popups,
 * raters, garage car, profile, player list) by building them on new GameObjects. Each fact wires
 * the public fields, and reaches private ones through reflection, before the component is
 * activated. It then acts through activation, SendMessage, simulated taps and key presses, and
 * direct calls, and asserts on what ends up visible, on saved preferences and on static state.
 * Every fact starts with Host.Reset. Host.Step or Host.Run is called between an action and its
 * check whenever the result depends on later frames or elapsed time.
 */
using System;
using System.Reflection;
using MIVEFEN.Rater.Standard;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Adds the component to an active object, so Unity runs its Awake and OnEnable at once, before
    /// the caller can set any fields.
    /// </summary>
    static T Make<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Adds the component to an inactive object, so Awake and OnEnable wait until the caller has
    /// filled the fields and calls SetActive(true).
    /// </summary>
    static T Inactive<T>() where T : Component => Obj(false).AddComponent<T>();

    static TextMesh Text() => Make<TextMesh>();

    static GameObject Obj(bool active)
    {
        var go = new GameObject("o");
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Searches the runtime type first and then each base type in turn, so private fields declared
    /// on a base class are also found. The loop has no other exit: a name that no type declares
    /// ends in a NullReferenceException once BaseType returns null past object.
    /// </summary>
    static FieldInfo Field(object o, string name)
    {
        for (Type t = o.GetType(); ; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
                return f;
        }
    }

    static void Set(object o, string name, object value) => Field(o, name).SetValue(o, value);

    static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);

    /// <summary>
    /// Builds a menu whose panels can be told apart by activeSelf. modeSelect and stageSelect are
    /// one shared object that starts active, and the other panels start inactive. The popup stays
    /// inactive, and its text has a MeshRenderer so its materials can be inspected.
    /// </summary>
    static MenuController Menu()
    {
        var menu = Make<MenuController>();
        var popup = Inactive<OneButtonPopupController>();
        popup.text = Text();
        popup.text.gameObject.AddComponent<MeshRenderer>();
        popup.button = Text();
        menu.popupOneButton = popup;
        // Because both fields hold the same object, an assertion that modeSelect is hidden also
        // checks stageSelect.
        menu.modeSelect = menu.stageSelect = Obj(true);
        menu.freeRide = Obj(false);
        menu.sceneSelect = Obj(false);
        menu.garage = Obj(false);
        menu.language = Obj(false);
        menu.softMoney = Text();
        menu.hardMoney = Text();
        return menu;
    }

    /// <summary>
    /// Builds the options panel inactive so that its OnEnable runs only when the caller activates
    /// it, after every field below is set.
    /// </summary>
    static OptionsController Options()
    {
        var options = Inactive<OptionsController>();
        options.textSteering = Text();
        options.textAcceleration = Text();
        options.lang = Text();
        // Nests the language label two levels deep under active parents.
        options.lang.transform.SetParent(Obj(true).transform);
        options.lang.transform.parent.SetParent(Obj(true).transform);
        options.colliderLock = Obj(false);
        // signInBtn and blendaFake are set through reflection because only their names are
        // referenced, not public members.
        Set(options, "signInBtn", Obj(true));
        Set(options, "blendaFake", Obj(true));
        return options;
    }

    [Fact]
    public void OptionsCyclesSavedOnClose()
    {
        Host.Reset();
        Menu();
        Make<GPSManager>();
        var options = Options();
        options.gameObject.SetActive(true);
        // Records the labels shown on enable, before any toggle, so the expected string begins
        // with the starting state.
        string seen = options.textSteering.text + options.textAcceleration.text;
        for (int i = 0; i < 4; i++)
        {
            options.gameObject.SendMessage("ToggleSteering");
            options.gameObject.SendMessage("ToggleAcceleration");
            seen += " " + options.textSteering.text + options.textAcceleration.text;
        }
        // Steering runs through a cycle of three labels (Tilt, Buttons, Swipe, then Tilt again),
        // while acceleration alternates between Auto and Manual. After four toggles the panel
        // shows Buttons and Auto.
        Assert.Equal("TiltAuto ButtonsManual SwipeAuto TiltManual ButtonsAuto", seen);
        // Toggling alone writes nothing to PlayerPrefs; the values are expected to appear only
        // once the panel is disabled, as steering 1 and acceleration 0.
        Assert.False(PlayerPrefs.HasKey("steering"));
        options.gameObject.SetActive(false);
        Assert.Equal(1, PlayerPrefs.GetInt("steering", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("acceleration", -1));

        options.gameObject.SetActive(true);
        // A value written while the panel is open, with no toggle in that session, is expected to
        // survive the next close unchanged.
        PlayerPrefs.SetInt("steering", 2);
        options.gameObject.SetActive(false);
        Assert.Equal(2, PlayerPrefs.GetInt("steering", -1));
    }

    [Fact]
    public void OptionsLanguageSignInLeaderboards()
    {
        Host.Reset();
        var menu = Menu();
        Make<GPSManager>();
        var board = Make<LeaderboardUI>();
        board.reconnect = Obj(false);
        var options = Options();
        var signIn = Get<GameObject>(options, "signInBtn");
        options.gameObject.SetActive(true);
        Assert.Equal("English", options.lang.text);
        // Each Host.Run(0.2f) gives timed transitions time to finish before the next step or
        // check.
        Host.Run(0.2f);
        options.ToggleLanguage();
        Host.Run(0.2f);
        Assert.True(options.colliderLock.activeSelf);
        menu.Back();
        Host.Run(0.2f);
        Assert.False(menu.language.activeSelf || options.colliderLock.activeSelf);

        Assert.True(signIn.activeSelf);
        // While Host is not signed in, LogToLeaderBoards is expected to show the leaderboard's
        // reconnect object.
        options.gameObject.SendMessage("LogToLeaderBoards");
        Assert.True(board.reconnect.activeSelf);
        Host.SignedIn = true;
        options.gameObject.SendMessage("LogToLeaderBoards");
        // Once signed in, one frame is enough for the sign-in button and the reconnect object to
        // hide and for the multiplayer leaderboard id to be selected.
        Host.Step();
        Assert.False(signIn.activeSelf || board.reconnect.activeSelf);
        Assert.Equal(GPGSIds.multiplayer, board.leaderboardId);
    }

    // A tap at the middle of the 1920 x 1080 screen, seen by a camera at the origin.
    static void Tap()
    {
        // Began and Ended are stepped in separate frames, so the touch input sees a press and then
        // a release.
        Host.Touch(new Vector2(960, 540), TouchPhase.Began);
        Host.Step();
        Host.Touch(new Vector2(960, 540), TouchPhase.Ended);
        Host.Step();
    }

    [Fact]
    public void ModeButtonsTappedAndStoryEntry()
    {
        Host.Reset();
        var menu = Menu();
        Make<Camera>().gameObject.AddComponent<TouchInput>();
        var button = Make<ModeButton>();
        var box = button.gameObject.AddComponent<BoxCollider>();
        // Placed at z = 10, straight ahead of the camera at the origin, so the ray from the center
        // tap reaches the box.
        button.transform.position = new Vector3(0, 0, 10);
        button.menuController = menu;
        button.playModeType = Global.PlayModeType.free_mode;
        // With its collider disabled, the button cannot be hit, so the first tap must leave the
        // free-ride panel closed.
        box.enabled = false;
        Tap();
        Assert.False(menu.freeRide.activeSelf);
        box.enabled = true;
        Tap();
        Assert.Equal(Global.PlayModeType.free_mode, Global.playModeType);
        Assert.True(menu.freeRide.activeSelf && !menu.modeSelect.activeSelf);

        // Escape is expected to undo the mode choice and return to mode select.
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(menu.modeSelect.activeSelf && !menu.freeRide.activeSelf);

        button.playModeType = Global.PlayModeType.daily_race;
        var shield = Make<BoxCollider>();
        // A collider at z = 5 sits between the camera and the button, so the tap hits it instead;
        // deactivating it lets the next tap through.
        shield.transform.position = new Vector3(0, 0, 5);
        Tap();
        Assert.False(menu.sceneSelect.activeSelf);
        shield.gameObject.SetActive(false);
        Tap();
        Assert.True(menu.sceneSelect.activeSelf);

        new InGameTSVManager();
        var panel = Inactive<MultiplayerStage>();
        // Fills every public GameObject field of the stage panel with an inactive object, so that
        // OpenStageSelect has something to show.
        foreach (FieldInfo f in typeof(MultiplayerStage).GetFields())
            if (f.FieldType == typeof(GameObject))
                f.SetValue(panel, Obj(false));
        panel.PositionLocalPlayer = Make<Text>();
        menu.stageSelect = panel.gameObject;
        menu.OpenStageSelect();
        Assert.True(panel.LocalPlayer.activeSelf);
        StageController.s_currentStageID = 1;
        Make<ModeManager>();
        Make<GameInterface>();
        // The value 9 only marks the starting state; GetValuesFromTSV is expected to overwrite it
        // with the current car's totalLives.
        PlayerCarControl.LifeAmount = 9;
        PlayerCarControl.GetValuesFromTSV();
        Assert.Equal(GarageController.CurrentCarInfo.totalLives, PlayerCarControl.LifeAmount);
        button.OnTouchUp();
        Assert.False(Global.isStoryMode);
    }

    /// <summary>
    /// Builds a scene button whose lock marker starts active, so a hidden marker shows the
    /// controller judged the scene unlocked.
    /// </summary>
    static SceneButton Scene(SceneSelectController select, int type, int price)
    {
        var button = Make<SceneButton>();
        button.sceneController = select;
        button.sceneType = (Global.SceneType)type;
        button.price = price;
        button.priceText = Text();
        button.lockedObject = new[] { Obj(true) };
        return button;
    }

    [Fact]
    public void LockedSceneBuysOpenSceneSelects()
    {
        Host.Reset();
        var menu = Menu();
        var shop = Make<ShopManager>();
        var soft = ShopManager.CurrencyType.soft;
        var popups = Make<PopupsController>();
        var buy = Inactive<BuyPopup>();
        var more = Inactive<BuyCurrencyPopup>();
        buy.text = buy.amount = Text();
        more.amount = Text();
        Set(buy, "_Currencies", new[] { Obj(false), Obj(false) });
        Set(more, "_Currencies", new GameObject[0]);
        Set(popups, "buyPopup", buy);
        Set(popups, "buyCurrencyPopup", more);
        var select = Inactive<SceneSelectController>();
        var open = Scene(select, 0, 0);
        var locked = Scene(select, 1, 500);
        select.buttons = new[] { open, locked };
        select.sceneNames = new[] { "MapA", "MapB" };
        select.gameObject.SetActive(true);
        // On enable, the free scene (price 0) hides its lock and the 500-priced scene keeps its
        // lock and shows its price.
        Assert.True(locked.lockedObject[0].activeSelf && !open.lockedObject[0].activeSelf);
        Assert.Equal("500", locked.priceText.text);

        // With 200 soft against a price of 500, the tap opens the buy-currency popup showing the
        // shortfall, 500 − 200 = 300.
        shop.CreditBalance(200, soft);
        locked.OnTouchUp();
        Assert.True(more.gameObject.activeSelf);
        Assert.Equal("300", more.amount.text);

        // Crediting 400 more makes 600, which is enough. The tap now opens the buy popup with the
        // first currency icon (soft), and Buy leaves 600 − 500 = 100 and unlocks the scene.
        shop.CreditBalance(400, soft);
        locked.OnTouchUp();
        Assert.True(buy.gameObject.activeSelf && Get<GameObject[]>(buy, "_Currencies")[0].activeSelf);
        buy.Buy();
        Assert.Equal(100m, shop.GetMoney(soft));
        Assert.Equal("100", menu.softMoney.text);
        Assert.False(locked.lockedObject[0].activeSelf);

        // Tapping an unlocked scene stores its type and loads the name at the same index in
        // sceneNames, index 1 giving "MapB".
        locked.OnTouchUp();
        Assert.Equal((Global.SceneType)1, Global.sceneType);
        Assert.Equal("MapB", SceneManager.GetActiveScene().name);

        var garage = Make<GarageButton>();
        garage.priceText = Text();
        garage.price = 250;
        // The garage button's price text is expected to be filled within one frame of creation.
        Host.Step();
        Assert.Equal("250", garage.priceText.text);
    }

    [Fact]
    public void GearLockBackRaceUpgrade()
    {
        Host.Reset();
        var menu = Menu();
        var stages = Make<StageMenu>();
        stages.raceScene = "Race";
        stages.missionLoader = Inactive<MissionLoader>();
        // VIP mode and player amount level 1 are set before the popup is created.
        Global.isVipMode = true;
        VipModeWindows.playerAmountLvl = 1;
        var popup = Make<GearLockPopup>();
        popup.stageMenu = stages;
        popup.BackToMenu();
        Assert.False(popup.gameObject.activeSelf);

        popup.gameObject.SetActive(true);
        // Upgrade is expected to open the garage and hide stage select (and mode select, which is
        // the same object here).
        popup.Upgrade();
        Assert.True(menu.garage.activeSelf && !menu.stageSelect.activeSelf);

        // After SelectStage(1), RaceAnyway must not load the race scene; after SelectStage(0) it
        // loads it, turns story mode on and hides the popup.
        stages.SelectStage(1);
        popup.gameObject.SetActive(true);
        popup.RaceAnyway();
        Assert.NotEqual("Race", SceneManager.GetActiveScene().name);
        stages.SelectStage(0);
        popup.gameObject.SetActive(true);
        popup.RaceAnyway();
        Assert.True(Global.isStoryMode && !popup.gameObject.activeSelf);
        Assert.Equal("Race", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GarageWheelsAndDecals()
    {
        Host.Reset();
        var car = Make<GarageCar>();
        // Four placeholder wheels, each with its own local position and layer 5, whose
        // replacements must keep the same parent, position and layer.
        car.tears = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var wheel = new GameObject("w");
            wheel.AddComponent<MeshRenderer>();
            wheel.transform.SetParent(car.transform);
            wheel.transform.localPosition = new Vector3(i, 0.5f, 1f);
            wheel.layer = 5;
            car.tears[i] = wheel;
        }
        var old = (GameObject[])car.tears.Clone();
        // ChangeTear(1) is expected, one frame later, to destroy each old wheel and put in wheels
        // named "Wheel_2_" plus the side L, R, BL or BR, in that slot order.
        car.ChangeTear(1);
        Host.Step();
        string[] sides = { "L", "R", "BL", "BR" };
        for (int i = 0; i < 4; i++)
        {
            GameObject wheel = car.tears[i];
            // old[i] == null uses Unity's overloaded equality, which is true for destroyed objects
            // even though the reference is still held.
            Assert.True(old[i] == null && wheel.activeInHierarchy);
            Assert.StartsWith("Wheel_2_" + sides[i], wheel.name);
            Assert.Same(car.transform, wheel.transform.parent);
            Assert.Equal(new Vector3(i, 0.5f, 1f), wheel.transform.localPosition);
            Assert.Equal(5, wheel.layer);
        }

        var texture = new Texture2D(4, 4);
        var material = new Material();
        // ApplyDecal is expected to place the decal texture in the material's "_Decal" slot.
        new Decal { DecalTexture = texture }.ApplyDecal(material);
        Assert.Same(texture, material.textures["_Decal"]);
    }

    [Fact]
    public void RaterWindowAnswersAndThanks()
    {
        Host.Reset();
        var menu = Menu();
        var rater = StandardRater.Instance;
        var window = Make<RaterWindow>();
        Global.showRater = true;
        // Answer 0 is recorded as Later, and the window closes and clears Global.showRater.
        window.RateAction(0);
        Assert.Equal(StandardRater.Answer.Later, rater.LastAnswer);
        Assert.False(window.gameObject.activeSelf || Global.showRater);

        window.gameObject.SetActive(true);
        window.gameObject.SendMessage("RateLow");
        Assert.Equal(StandardRater.Answer.Low, rater.LastAnswer);
        // The thank-you text appears in the shared one-button popup only after a delay, so 0.6
        // seconds are run before it is checked.
        Host.Run(0.6f);
        Assert.Equal("Thank you for your feedback!", menu.popupOneButton.text.text);
        menu.OneButtonPopupClick();
        Assert.False(menu.popupOneButton.gameObject.activeSelf);
    }

    /// <summary>
    /// main starts hidden and feedback and thanks start shown, so the assertions can see that
    /// enabling the window swaps them.
    /// </summary>
    static NewRaterWindow NewRater()
    {
        var window = Inactive<NewRaterWindow>();
        window.main = Obj(false);
        window.feedback = Obj(true);
        window.thanks = Obj(true);
        window.message = Make<Text>();
        window.hardText = new[] { Text() };
        window.softText = new[] { Text() };
        window.gameObject.SetActive(true);
        return window;
    }

    [Fact]
    public void NewRaterRewardOnceAndFeedback()
    {
        Host.Reset();
        Menu();
        var shop = Make<ShopManager>();
        var rater = StandardRater.Instance;
        var window = NewRater();
        Assert.True(window.main.activeSelf && !window.thanks.activeSelf);
        // The offered reward is shown as 500 soft and 5 hard.
        Assert.Equal("500 5", window.softText[0].text + " " + window.hardText[0].text);
        window.RateLater();
        Assert.Equal(StandardRater.Answer.Later, rater.LastAnswer);

        window.gameObject.SetActive(true);
        // RateHigh opens the store URL and shows the thanks view. The RateLater that closes the
        // window afterwards must not replace the High answer, and the reward of 500 soft and 5
        // hard is credited.
        window.gameObject.SendMessage("RateHigh");
        Assert.True(window.thanks.activeSelf);
        Assert.Equal(rater.StoreUrl, Host.LastOpenedUrl);
        window.RateLater();
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(StandardRater.Answer.High, rater.LastAnswer);
        Assert.Equal(500m, shop.GetMoney(ShopManager.CurrencyType.soft));
        Assert.Equal(5m, shop.GetMoney(ShopManager.CurrencyType.hard));

        window.gameObject.SetActive(true);
        window.FeedbackClick();
        Assert.True(window.feedback.activeSelf && !window.main.activeSelf);
        window.message.text = "Great";
        // Send is called twice in a row; the last mail sent must carry the rater feedback address
        // and the typed message.
        window.Send();
        window.Send();
        Assert.Equal(rater.RaterFeedbackMail + "Great", SharePlugin.LastEmail + SharePlugin.LastBody);
        // After 1.1 seconds the thanks view is shown and soft money has gone from 500 to 1000.
        Host.Run(1.1f);
        Assert.True(window.thanks.activeSelf);
        Assert.Equal(1000m, shop.GetMoney(ShopManager.CurrencyType.soft));
    }

    [Fact]
    public void EffectsSliderSwitchesTheMirror()
    {
        Host.Reset();
        var mirror = Inactive<MirrorRT>();
        mirror.gameObject.AddComponent<FlareLayer>();
        mirror.mirrorCam = Make<Camera>();
        mirror.mirrorMat = new Material();
        // Enabling the mirror creates its render texture. Disabling and enabling again must keep
        // that same texture on the mirror material rather than replace it.
        mirror.gameObject.SetActive(true);
        RenderTexture rt = mirror.rt;
        mirror.gameObject.SetActive(false);
        mirror.gameObject.SetActive(true);
        Assert.Same(rt, mirror.mirrorMat.mainTexture);
        var slider = Inactive<GameSliderFX>();
        slider.sliderBar = Make<MeshRenderer>().gameObject;
        slider.sliderButton = Obj(true);
        slider.gameObject.SetActive(true);
        // Releasing the effects slider once is expected to turn the mirror camera off.
        slider.OnTouchUp();
        Assert.False(mirror.mirrorCam.enabled);
    }

    [Fact]
    public void ProfileStatsAndBackAction()
    {
        Host.Reset();
        var menu = Menu();
        PlayerPrefs.SetInt("scoreOneWay", 1200);
        PlayerPrefs.SetFloat("distanceTravelled", 12.345f);
        PlayerPrefs.SetFloat("maxSpeed", 201.06f);
        // The profile and the result window read race data through the static GameController
        // instance, so it is filled in first with no tracks and a named player car.
        var game = GameController.instance = Inactive<GameController>();
        game.tracks = new Track[0];
        game.playerObj = Inactive<PlayerCarControl>();
        game.playerObj.carName = "Bolt";
        Global.isStoryMode = Global.isVipMode = false;
        Inactive<ResultWindow>().gameObject.SetActive(true);
        var profile = Make<PlayerProfile>();
        string[] fields = { "_Nickname", "_OneWayScore", "_TwoWayScore", "_TimeScore", "_TotalDistance", "_HighestSpeed", "_HighestNearMiss", "_FavouriteCar", "_TotalCrashes" };
        foreach (string f in fields)
            Set(profile, f, Text());
        Set(profile, "_Avatar", Make<SpriteRenderer>());
        profile.ShowProfile();
        Host.Step();
        var shown = Array.ConvertAll(fields, f => Get<TextMesh>(profile, f).text);
        // Preference values are rounded to one decimal: 12.345 gives "12.3 km" and 201.06 gives
        // "201.1 km/h". Without sign-in the nickname reads "Player".
        Assert.Equal(new[] { "Player", "1200", "0", "0", "12.3 km", "201.1 km/h", "0", "Bolt", "0" }, shown);
        Assert.Null(Get<SpriteRenderer>(profile, "_Avatar").sprite);
        Host.SignedIn = true;
        // The avatar sprite is expected only after an authenticated sign-in and one more frame.
        Social.localUser.Authenticate(ok => { });
        Host.Step();
        Assert.NotNull(Get<SpriteRenderer>(profile, "_Avatar").sprite);

        // Two Back calls hide the profile and leave no back action behind.
        menu.Back();
        menu.Back();
        Assert.False(profile.gameObject.activeSelf);
        Assert.Null(menu.backAction);
    }

    [Fact]
    public void PopupEscapeCloses()
    {
        Host.Reset();
        var popup = Inactive<Popup>();
        Set(popup, "_Message", Text());
        Set(popup, "_ButtonText", Text());
        bool closed = false;
        // The close callback must run when Escape closes the popup.
        popup.Show("Hi", "Go", null, () => closed = true);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Go", Get<TextMesh>(popup, "_ButtonText").text);
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(closed && !popup.gameObject.activeSelf);
    }

    [Fact]
    public void OneButtonPopupBackAction()
    {
        Host.Reset();
        var menu = Menu();
        var popup = menu.popupOneButton;
        popup.quadHard = new Material();
        Action before = () => { };
        menu.backAction = before;
        // Two popups are shown in a row. Escape must run the second one's button action, and
        // backAction must return to the one that was set before either popup opened.
        menu.ShowOneButtonPopup("First", "OK", menu.CloseOneButtonPopup);
        bool pressed = false;
        menu.ShowOneButtonPopup("Costs 5<quad material=1 size=50/>", "BUY", () =>
        {
            pressed = true;
            menu.CloseOneButtonPopup();
        });
        // For text with a quad tag, a second material, the hard-currency icon, is expected after
        // the text's own material.
        popup.AddHardIconMaterial();
        Material[] materials = popup.text.GetComponent<MeshRenderer>().materials;
        Assert.Equal(2, materials.Length);
        Assert.Same(popup.quadHard, materials[1]);

        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(pressed && !popup.gameObject.activeSelf);
        Assert.Same(before, menu.backAction);
    }

    [Fact]
    public void RewardGrafMapLoadsOnce()
    {
        Host.Reset();
        var map = PlayerLevelRewardGrafMap.CreatePlayerLevelRewardGrafMap();
        // The factory returns the same map on a second call instead of loading a new one.
        Assert.Same(map, PlayerLevelRewardGrafMap.CreatePlayerLevelRewardGrafMap());
        // Looking up "Soft" finds the entry named "soft", while an unknown key gives null.
        Assert.Equal("soft", map.GetGraf("Soft").name);
        Assert.Null(map.GetGraf("gem"));
    }

    [Fact]
    public void ScalerAndMusicCheck()
    {
        Host.Reset();
        var scaler = Make<HorizontalUIScaler>();
        // Compared to 4 decimal places, since the scale is a float product.
        Assert.Equal(Device.UIRange * 0.75f, scaler.transform.localScale.x, 4);
        Assert.False(PlayerMusic.IsMusicActive());
    }

    [Fact]
    public void PlayerListSortsAndEliminates()
    {
        Host.Reset();
        var list = Inactive<PlayerList>();
        list.box = Obj(false);
        for (int i = 0; i < 3; i++)
        {
            var row = Make<EliminationListItem>();
            row.posText = Text();
            row.nameText = Text();
            row.eliminated = Obj(false);
            list.items.Add(row);
        }
        list.gameObject.SetActive(true);
        // Cars are added out of order at x = 10, 30 and 20; after a frame the rows are sorted with
        // the largest x first, numbered 1 to 3.
        foreach (int x in new[] { 10, 30, 20 })
        {
            var car = Make<TrafficCar>();
            car.isMoving = false;
            car.name = "car" + x;
            car.transform.position = new Vector3(x, 0f, 0f);
            list.AddCarToList(car);
        }
        Host.Step();
        Assert.Equal("1car30 2car20 3car10", string.Join(" ", list.items.ConvertAll(r => r.posText.text + r.nameText.text)));
        // Removing the last car marks the third row as eliminated.
        list.RemoveLastCat();
        Assert.True(list.items[2].eliminated.activeSelf);
    }
}
