/*
 * Builds the menu scene and the gameplay scene as GameObject trees and registers them with the
 * engine by build index; indices 1 and 2 share one builder. Small helpers make named objects,
 * labels, buttons with a "Text" child, sliders, collider boxes and hidden panels. Each builder
 * first creates objects and components and sets their fields, non-public ones by reflection. It
 * then adds the button and slider listeners last, once every target exists. CountdownAnimation
 * calls Counter once a second while its object is enabled.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as Unity's scene files would hold them: the names, tags,
/// child order and inspector values that the scripts look up, and the inspector's button wiring.
/// No art: sprites are blank.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each index is mapped to the method that builds that scene when it is loaded.
        Engine.RegisterScene(0, Menu);
        // StoreControl and ModeSystem load build index 1, MainBehaviours index 2: both are gameplay.
        Engine.RegisterScene(1, Gameplay);
        // Indices 1 and 2 produce identical scenes.
        Engine.RegisterScene(2, Gameplay);
    }

    // ---- helpers ----

    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = null)
    {
        // The parent is set before the tag and the active state. When active is false the object
        // is hidden before the caller adds components, so those components' Awake and OnEnable
        // wait until something activates it.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject At(GameObject go, float x, float z)
    {
        // Places the object on the ground plane at world x and z, and returns it so calls can be
        // nested.
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    /// <summary>Sets a field the way Unity's loader does, private [SerializeField] ones included.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Adds a Text to a new child object of the given name.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button is an Image with a blank sprite and a child named "Text" labelled with the button's
    /// own name. Host.Describe folds that child into the button's line, and callers rename the
    /// label through Find("Text").
    /// </summary>
    static Button Button(string name, Transform parent, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Image>().sprite = new Sprite { name = "Blank" };
        Label("Text", go.transform, name);
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// The closure keeps the panel, so several Opens on one button stack up and run in the order
    /// they were added.
    /// </summary>
    static void Opens(Button button, GameObject panel, bool show) => button.onClick.AddListener(() => panel.SetActive(show));

    static Slider Slider(string name, Transform parent, float min, float max, float value, bool active = true)
    {
        // The range is set before the value: Height's 3.2 set first would be clamped to 1 by a new
        // slider's default 0-to-1 range.
        Slider slider = Make(name, parent, active).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    /// <summary>
    /// Boxes are triggers unless trigger is false; the wall, barrier and car body pass false to
    /// stay solid.
    /// </summary>
    static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = true)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The panel starts hidden, with a Title label and one button for each name, in the given
    /// order.
    /// </summary>
    static GameObject Panel(string name, Transform parent, params string[] buttons)
    {
        GameObject panel = Make(name, parent, false);
        Label("Title", panel.transform, name);
        foreach (string button in buttons) Button(button, panel.transform);
        return panel;
    }

    /// <summary>
    /// The loading panel holds Loading, then Bar, then Fill, with the fill at 0, which Host shows
    /// as "[0%]". It also holds Title and Percent labels, and it starts hidden.
    /// </summary>
    static GameObject LoadingPanel(Transform parent)
    {
        GameObject loading = Make("Loading", parent, false);
        Make("Fill", Make("Bar", loading.transform).transform).AddComponent<Image>().fillAmount = 0;
        Label("Title", loading.transform, "Loading");
        Label("Percent", loading.transform, "0%");
        return loading;
    }

    /// <summary>
    /// Transform.Find with a plain name searches direct children only; a missing name yields null
    /// here, and the GetComponent call then throws.
    /// </summary>
    static Button Click(GameObject panel, string name) => panel.transform.Find(name).GetComponent<Button>();

    // ---- scene 0: the menu ----

    public static void Menu()
    {
        // Both camera names are what Host.World looks for when no MainCamera is tagged.
        Make("StaticCamera");
        Make("DynamicCamera");

        // The UI tag makes this canvas the root for Host's click, slide and toggle commands and
        // for Show.
        Transform canvas = Make("Canvas", null, true, "UI").transform;
        GameObject main = Make("MainMenu", canvas);
        foreach (string name in new[] { "Play", "Exit", "More", "Rate", "Sound", "Store" }) Button(name, main.transform);
        // Only the label changes, to "Sound On"; the object keeps the name Sound, which is what
        // "click Sound" uses.
        main.transform.Find("Sound").Find("Text").GetComponent<Text>().text = "Sound On";

        GameObject cars = Make("CarSelection", canvas, false);
        Button("Next", cars.transform);
        Button("Previous", cars.transform);
        Button("Select", cars.transform).transform.Find("Text").GetComponent<Text>().text = "Select";
        Label("Info", cars.transform, "");

        GameObject modes = Panel("ModeSelection", canvas, "Easy", "Medium", "Career", "Back");

        GameObject levels = Make("LevelSelection", canvas, false);
        Label("Title", levels.transform, "Select Level");
        Transform grid = Make("Grid", levels.transform).transform;
        // Ten level buttons are made and only button 1 starts active.
        for (int i = 1; i <= 10; i++) Button(i.ToString(), grid, i == 1);
        Button("Back", levels.transform);

        GameObject controls = Make("ControlSelection", canvas, false);
        foreach (string name in new[] { "Steering", "Button", "Tilt", "Back" }) Button(name, controls.transform);

        GameObject exit = Panel("ExitMenu", canvas, "Yes", "No");
        GameObject store = Panel("Store", canvas, "UnlockAllLevels", "Santa", "Close");
        GameObject rate = Panel("RateUs", canvas, "RateNow", "Later");
        LoadingPanel(canvas);
        GameObject offline = Panel("NoInternet", canvas, "OK");
        GameObject fakeLoading = Panel("FakeLoading", canvas);

        Transform selection = Make("SelectionObjects").transform;
        foreach (string car in new[] { "Hatchback", "Sedan", "Coupe", "Pickup", "SUV", "Sports", "Limousine" })
            Make(car, selection, false);

        GameObject manager = Make("GameManager");
        manager.AddComponent<UI_Manager>();
        DataLoader data = manager.AddComponent<DataLoader>();
        data.SoundOn = new Sprite { name = "SoundOn" };
        data.SoundOff = new Sprite { name = "SoundOff" };
        Settings settings = manager.AddComponent<Settings>();
        // The chained assignment sets all four flags to true.
        settings.UseCarSelection = settings.UseModeSelection = settings.LockLevels = settings.UseTime = true;
        settings.SingleSpriteMode = settings.SingleFontMode = true;
        settings.TotalLevels = 6;
        settings.SingleSprite = new Sprite { name = "SingleSprite" };
        settings.SingleFont = new Font { name = "SingleFont" };
        ModeSystem mode = manager.AddComponent<ModeSystem>();
        mode.Medium = modes.transform.Find("Medium").gameObject;
        mode.Career = modes.transform.Find("Career").gameObject;
        // Medium and Career start locked; ModeSystem holds their objects to change that.
        mode.Medium.GetComponent<Button>().interactable = mode.Career.GetComponent<Button>().interactable = false;
        mode.FakeLoadingPanel = fakeLoading;
        mode.UseLoading = true;
        mode.Time = 1.5f;
        DataTracker tracker = manager.AddComponent<DataTracker>();

        GameObject ads = Make("AdsManager");
        ads.AddComponent<AdsController>();
        Ad_Ids ids = ads.AddComponent<Ad_Ids>();
        ids.AppId = "admob-app-id";
        ids.AdmobBannerId = "admob-banner-id";
        ids.AdmobInterstitialId = "admob-interstitial-id";
        ids.AdmobRewardedVideoID = "admob-rewarded-id";
        ids.unityid = "unity-game-id";
        ids.heyzappid = "heyzap-publisher-id";
        ids.ShowDebugs = true;
        ads.AddComponent<InitializeAds>();

        Make("EventSystem").AddComponent<EventSystem>();

        // The inspector's wiring.
        Click(main, "Play").onClick.AddListener(mode.CheckStatus);
        Opens(Click(main, "Exit"), exit, true);
        Opens(Click(main, "Store"), store, true);
        Opens(Click(exit, "No"), exit, false);
        Click(store, "UnlockAllLevels").onClick.AddListener(mode.unlockAllLevels);
        Click(store, "Santa").onClick.AddListener(mode.Santa);
        Opens(Click(store, "Close"), store, false);
        Opens(Click(rate, "Later"), rate, false);
        // Later has two listeners, run in order: first it hides RateUs, then it shows MainMenu.
        Opens(Click(rate, "Later"), main, true);
        Opens(Click(offline, "OK"), offline, false);
        // The mode buttons open level selection before its buttons are locked.
        foreach (string name in new[] { "Easy", "Medium", "Career" }) Opens(Click(modes, name), levels, true);
        // Each mode button then runs its locker after opening LevelSelection, and the loading
        // listener added below runs after that.
        Click(modes, "Easy").onClick.AddListener(mode.EasyLocker);
        Click(modes, "Medium").onClick.AddListener(mode.MediumLocker);
        Click(modes, "Career").onClick.AddListener(mode.CareerLocker);
        foreach (string name in new[] { "Easy", "Medium", "Career" })
            Click(modes, name).onClick.AddListener(() => mode.ActivateLoading(mode.Time));
        for (int i = 0; i < grid.childCount; i++)
        {
            // The name is declared inside the loop, so each button's lambda keeps its own label,
            // "1" to "10", and not the last one.
            string name = grid.GetChild(i).name;
            // SaveSelectedLevel runs before DataTracker.SelectLevel on every level button.
            grid.GetChild(i).GetComponent<Button>().onClick.AddListener(mode.SaveSelectedLevel);
            grid.GetChild(i).GetComponent<Button>().onClick.AddListener(() => tracker.SelectLevel(name));
        }
    }

    // ---- scenes 1 and 2: gameplay ----

    // Checkpoints per level as GamePlay counts them; a level won by parking has a "Finish" spot.
    static readonly int[][] CheckPoints = { new[] { 6, 5, 4, 0, 0, 0 }, new[] { 3, 7, 18, 0, 0, 0 }, new[] { 8, 11, 13, 12, 16, 0, 0, 0, 0, 0 } };
    /// <summary>
    /// The three tables are indexed [mode][level], with mode 0 Easy, 1 Medium and 2 Career, as in
    /// Gameplay's modes array; every row of one mode has the same length (6, 6, 10), because
    /// Gameplay loops over CheckPoints[m].Length and indexes the other two. Example: Medium level 3
    /// has 18 checkpoints and a Finish at z = 950, but no speed zone.
    /// </summary>
    static readonly bool[][] Parking = { new[] { true, true, true, true, true, true }, new[] { false, true, true, true, true, true },
        new[] { false, false, false, false, false, true, true, true, true, true } };
    static readonly bool[][] SpeedLimits = { new[] { false, false, false, true, true, true }, new[] { false, false, false, true, true, true },
        new[] { false, false, false, false, false, true, true, true, true, true } };

    public static void Gameplay()
    {
        // Static world first: walls that the follow camera keeps in front of, an obstacle, cones.
        Box(At(Make("Wall", null, true, "Clip"), -10, 0), 2, 6, 200, false);
        // The barrier is solid, tagged Enemy and placed well down the road at (10, 300).
        Box(At(Make("Barrier", null, true, "Enemy"), 10, 300), 4, 3, 4, false);
        // The cone sits under a Cones parent, which Host.World checks to report "Cones shown" or
        // "Cones gone".
        Box(At(Make("Cone", Make("Cones").transform), -20, 30), 1, 1, 1).gameObject.AddComponent<Disable_OnHit>();
        Make("Ground").AddComponent<SetLayer>();
        Make("Sky").AddComponent<Skybox>().Sky = new Material { name = "Sky" };
        Make("SpawnGizmo").AddComponent<Draw_Gizmos>();

        Transform ui = Make("Canvas", null, true, "UI").transform;
        Transform hud = Make("HUD").transform;
        // The one hidden parking meter, ranging from 0 to 2, is shared by every Finish spot's
        // PreciseParking.
        Slider parkingMeter = Slider("ParkingMeter", hud, 0, 2, 0, false);

        string[] modes = { "Easy", "Medium", "Career" };
        for (int m = 0; m < 3; m++)
        {
            // Roots are named LevelsEasyMode, LevelsMediumMode and LevelsCareerMode, and each
            // holds hidden Level1, Level2 and so on.
            Transform root = Make("Levels" + modes[m] + "Mode").transform;
            for (int l = 0; l < CheckPoints[m].Length; l++)
            {
                Transform level = Make("Level" + (l + 1), root, false).transform;
                for (int c = 1; c <= CheckPoints[m][l]; c++)
                {
                    // Checkpoint c sits at z = 50c on the x = 0 line, so CheckPoint3 is at z =
                    // 150; each one has hidden Empty and Fill children.
                    GameObject point = At(Make("CheckPoint" + c, level), 0, 50 * c);
                    Box(point, 8, 4, 4);
                    Make("Empty", point.transform, false);
                    Make("Fill", point.transform, false);
                }
                if (Parking[m][l])
                {
                    // The Finish spot is one step past the last checkpoint: Easy level 4 has no
                    // checkpoints, so its Finish is at z = 50.
                    GameObject finish = At(Make("Finish", level), 0, 50 * (CheckPoints[m][l] + 1));
                    Box(finish, 4, 3, 6);
                    finish.AddComponent<PreciseParking>().Parking = parkingMeter;
                }
                // Levels with a speed limit get a trigger zone 10 wide and 40 long at (20, 50).
                if (SpeedLimits[m][l]) Box(At(Make("SpeedZone", level), 20, 50), 10, 4, 40).gameObject.AddComponent<SpeedChecker>();
            }
        }

        // Hidden when built, this root is handed to GamePlay.Trafficlights; it holds three named
        // trigger boxes that each carry a SignalChecker.
        GameObject lights = Make("TrafficLights", null, false);
        foreach ((string name, float x, float z) in new[] { ("SignalOn", -30f, 40f), ("Face", -50f, 20f), ("Signal", -50f, 40f) })
            Box(At(Make(name, lights.transform), x, z), 6, 4, 4).gameObject.AddComponent<SignalChecker>();

        // An AI car on a short loop, with its sensor ahead of it.
        GameObject ai = At(Make("AICar"), 200, 0);
        // Layer 10 and a kinematic body keep the AI car off the physics forces; it follows a
        // square of 40-unit sides that starts where it stands.
        ai.layer = 10;
        ai.AddComponent<Rigidbody>().isKinematic = true;
        ai.AddComponent<AI>();
        ai.AddComponent<SWS.splineMove>().waypoints = new[] { new Vector3(200, 0, 0), new Vector3(200, 0, 40), new Vector3(240, 0, 40), new Vector3(240, 0, 0) };
        WheelRotation wheels = ai.AddComponent<WheelRotation>();
        wheels.Speed = 3;
        wheels.Wheels = new Transform[4];
        for (int i = 0; i < 4; i++) wheels.Wheels[i] = Make("Wheel" + (i + 1), ai.transform).transform;
        GameObject sensor = Make("Sensor", ai.transform);
        // The sensor is a trigger box 4 units ahead along the car's own forward axis, and it moves
        // with the car.
        sensor.transform.localPosition = new Vector3(0, 0, 4);
        Box(sensor, 3, 2, 4);
        sensor.AddComponent<Sensor>();

        // The police car, standing at its first point, and the points it can show.
        Transform points = Make("PolicePoints").transform;
        // The police car stands on Point1's position; all three points start hidden, so Host.World
        // lists no police points until one is shown.
        PoliceCar police = At(Make("PoliceCar"), 0, 80).AddComponent<PoliceCar>();
        police.objects = new[] { At(Make("Point1", points, false), 0, 80).transform, At(Make("Point2", points, false), -150, 0).transform, At(Make("Point3", points, false), 150, 300).transform };

        GameObject arrow = Make("Arrow");
        arrow.AddComponent<SpriteRenderer>();
        arrow.AddComponent<ArrowHighlight>();
        // Host.World reports a child arrow only when its color equals Color.yellow, the same color
        // given to CameraManager._Active below.
        for (int i = 1; i <= 3; i++) Make("Arrow" + i, arrow.transform).AddComponent<SpriteRenderer>();

        GameObject cameraManager = Make("CameraManager");
        CameraManager manager = cameraManager.AddComponent<CameraManager>();
        manager._Centre = Make("Centre", cameraManager.transform);
        manager._Active = Color.yellow;
        manager._Disable = Color.white;

        // The player's car, and where its safe points go.
        GameObject safePoints = Make("SafePoints");
        // SafePoint is a hidden object handed to SafePoints together with the SafePoints parent
        // object.
        GameObject safePoint = Make("SafePoint", null, false);
        GameObject mapIcon = Make("MapIcon");
        mapIcon.transform.position = new Vector3(0, 50, 0);
        Transform selection = Make("SelectionObjects").transform;
        // The Player tag is how Host's move, speed and show commands find this car.
        GameObject car = Make("PlayerCar", selection, true, "Player");
        car.AddComponent<Rigidbody>();
        RCC_CarControllerV3 controller = car.AddComponent<RCC_CarControllerV3>();
        controller.chassis = Make("Chassis", car.transform);
        // The icon sits under the chassis, hidden and with all its components disabled;
        // Host.World's GameObject.Find reports it only once it is active.
        GameObject icon = Make("PoliceIcon", controller.chassis.transform, false);
        icon.AddComponent<SpriteRenderer>().enabled = false;
        icon.AddComponent<Animator>().enabled = false;
        icon.AddComponent<AudioSource>().enabled = false;
        Busted busted = icon.AddComponent<Busted>();
        busted.enabled = false;
        busted.MapIcon = mapIcon;
        busted.LerpSpeed = 1;
        // The car's solid body is a separate child box, sized about 2 by 1.5 by 4.5.
        Box(Make("Colliders", car.transform), 2, 1.5f, 4.5f, false);
        SafePoints safe = car.AddComponent<SafePoints>();
        safe.Parent = safePoints;
        safe.SafePoint = safePoint;
        car.AddComponent<RCC_DriverController>();
        GameObject brakeLight = Make("BrakeLight", car.transform);
        brakeLight.AddComponent<Renderer>().sharedMaterial = new Material { name = "BrakeLight" };
        BrakeLight lightColors = brakeLight.AddComponent<BrakeLight>();
        lightColors.On = Color.red;
        lightColors.Off = new Color(0.3f, 0, 0);

        // Host treats this GameController-tagged root as the sign that the car can be driven, and
        // it finds Gas and Brake here by name for "press" and "release".
        Transform controls = Make("Controls", null, true, "GameController").transform;
        Make("Gas", controls).AddComponent<RCC_UIController>();
        GameObject brake = Make("Brake", controls);
        brake.AddComponent<RCC_UIController>();
        brake.AddComponent<BrakeLightControl>();

        // The UI canvas: 0 Pause, 1 Fail, 2 Complete, 3 HUD, 4 Loading, then Continue.
        GameObject pause = Panel("Pause", ui, "Resume", "Restart", "MainMenu", "Steering", "Button", "Tilt");
        GameObject fail = Panel("Fail", ui, "Restart", "MainMenu");
        fail.AddComponent<LevelFailAd>();
        GameObject complete = Panel("Complete", ui, "Next", "Restart", "MainMenu");
        complete.AddComponent<LevelCompleteAd>();
        // HUD was made earlier without a parent so the parking meter could hang on it; parenting
        // it here, after Complete, makes it the canvas's fourth child.
        hud.SetParent(ui);
        LoadingPanel(ui);
        GameObject resume = Panel("Continue", ui, "WatchAd", "Close");
        Text counter = Label("Counter", resume.transform, "5");
        counter.gameObject.AddComponent<Counter>();
        counter.gameObject.AddComponent<CountdownAnimation>();
        // Close starts locked.
        Click(resume, "Close").interactable = false;

        Button pauseButton = Button("PauseButton", hud);
        Text timer = Label("Timer", hud, "00:00");
        Text speedLimit = Label("SpeedLimit", Make("SpeedLimitPanel", hud).transform, "");
        Make("CheckPointsPanel", hud);
        // The CheckPoints label carries the "Text" tag.
        Label("CheckPoints", hud.Find("CheckPointsPanel"), "").tag = "Text";
        Button start = Button("Start", hud);
        GameObject mission = Panel("MissionDialog", hud, "OK");
        Text message = Label("Message", mission.transform, "");
        // The danger meter ranges from 0 to 3 and starts hidden.
        Slider danger = Slider("DangerMeter", hud, 0, 3, 0, false);
        GameObject speedDialog = Make("SpeedDialog", hud, false);
        GameObject bustedPanel = Make("BustedPanel", hud, false);
        GameObject redLight = Make("RedLightDialog", hud, false);
        // Height and Distance are shared by CameraSmoothFollow and CamHelper, which get the same
        // sliders and toggle below.
        Slider height = Slider("Height", hud, 1, 10, 3.2f);
        Slider distance = Slider("Distance", hud, 2, 12, 5);
        Toggle view = Make("FrontView", hud).AddComponent<Toggle>();
        Button cameraSwitch = Button("CameraSwitch", hud);
        GameObject gears = Make("Gears", hud);
        ManualCameraSwitch gearSwitch = gears.AddComponent<ManualCameraSwitch>();
        // The scrollbar is added to the same Gears object that holds the switch.
        gearSwitch.bar = gears.AddComponent<Scrollbar>();
        gearSwitch.GearD = Make("GearD", gears.transform);
        gearSwitch.GearR = Make("GearR", gears.transform);
        GameObject gif = Make("Gif", hud);
        GifPlayer player = gif.AddComponent<GifPlayer>();
        player._TargetScreen = gif.AddComponent<Image>();
        player.TargetImages = new[] { new Sprite { name = "Frame1" }, new Sprite { name = "Frame2" }, new Sprite { name = "Frame3" } };

        GameObject cam = Make("MainCamera", null, true, "MainCamera");
        cam.transform.position = new Vector3(0, 3, -6);
        RCC_Camera rccCamera = cam.AddComponent<RCC_Camera>();
        cam.AddComponent<RCC_CameraOrbit>().enabled = false;
        CameraSmoothFollow follow = cam.AddComponent<CameraSmoothFollow>();
        follow._Height = height;
        follow._Distance = distance;
        follow._ShowToggle = view;
        CamHelper helper = cam.AddComponent<CamHelper>();
        helper.cam = rccCamera;
        helper._Height = height;
        helper._Distance = distance;
        helper._ShowToggle = view;

        GameObject game = Make("GamePlay");
        GamePlay gamePlay = game.AddComponent<GamePlay>();
        gamePlay.EasyModeTimes = new[] { 90, 90, 100, 100, 120, 120 };
        gamePlay.MediumModeTimes = new[] { 120, 150, 240, 120, 120, 150 };
        gamePlay.CareerModeTimes = new[] { 150, 180, 200, 200, 240, 150, 150, 180, 180, 200 };
        gamePlay.TimeDisplay = timer;
        gamePlay.Speed_Limit = speedLimit;
        gamePlay.Trafficlights = lights;
        gamePlay.Duration = 0.5f;
        // These fields are set by reflection, so each string must match a GamePlay field name
        // exactly, spelling included.
        Set(gamePlay, "Startbutton", start.gameObject);
        Set(gamePlay, "MissionDialoge", mission);
        Set(gamePlay, "MissionMessage", message);
        Set(gamePlay, "DangerIndicatior", danger.gameObject);
        Set(gamePlay, "SpeedExceedDialog", speedDialog);
        Set(gamePlay, "BustedPanel", bustedPanel);
        Set(gamePlay, "TrafficLightBrake", redLight);
        // This object's Settings only turns on UseTime and sets TotalLevels to 6.
        Settings settings = game.AddComponent<Settings>();
        settings.UseTime = true;
        settings.TotalLevels = 6;

        Make("EventSystem").AddComponent<EventSystem>();

        // The inspector's wiring.
        Opens(pauseButton, pause, true);
        // The pause button first shows the Pause panel, then calls GamePlay.Pause.
        pauseButton.onClick.AddListener(gamePlay.Pause);
        Opens(Click(pause, "Resume"), pause, false);
        Click(pause, "Steering").onClick.AddListener(gamePlay.Steering);
        Click(pause, "Button").onClick.AddListener(gamePlay.Button);
        Click(pause, "Tilt").onClick.AddListener(gamePlay.Tilt);
        // GamePlay.Start already starts the countdown, so these only close their dialogs.
        Opens(start, start.gameObject, false);
        Opens(Click(mission, "OK"), mission, false);
        Click(resume, "WatchAd").onClick.AddListener(gamePlay.ResumeAd);
        // EndGame runs before the Continue panel is hidden, since listeners run in the order they
        // were added.
        Click(resume, "Close").onClick.AddListener(gamePlay.EndGame);
        Opens(Click(resume, "Close"), resume, false);
        foreach (Slider slider in new[] { height, distance })
        {
            // Each slider gets a PointerDown entry that calls SetSliderValue; Host's slide command
            // fires exactly these entries before it sets the value.
            EventTrigger touch = slider.gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            down.callback.AddListener(_ => follow.SetSliderValue());
            touch.triggers.Add(down);
            // A value change calls CameraSmoothFollow first and then CamHelper.
            slider.onValueChanged.AddListener(_ => follow.ChangeValue());
            slider.onValueChanged.AddListener(_ => helper.ChangeValue());
        }
        // FrontView toggles the follow camera's state, and CameraSwitch toggles CamHelper's state.
        view.onValueChanged.AddListener(_ => follow.ToogleState());
        cameraSwitch.onClick.AddListener(helper.ToogleState);
    }
}

/// <summary>
/// Stands in for the Continue panel's countdown animation: it starts from its first frame each
/// time the panel shows, and its event calls Counter.CounterFunction once a second. That is all
/// it does: an animation sets no text's string, so the number, the label and Close stay as the
/// scene and Counter leave them.
/// </summary>
public class CountdownAnimation : MonoBehaviour
{
    void OnEnable()
    {
        // Unity stops an object's coroutines when it is deactivated, so each time the panel is
        // shown a fresh loop starts.
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        while (true)
        {
            // The wait comes before the call, so the first CounterFunction runs one second after
            // enabling, and again every second after that.
            yield return new WaitForSeconds(1);
            GetComponent<Counter>().CounterFunction();
        }
    }
}
