/*
 * Runs the game from text: Start resets the engine with a prefs path, registers the scenes and
 * loads the menu, scene 0. Run splits each typed line into words and acts on the first one. UI
 * commands look up a named component under the object tagged "UI" or "GameController". Car
 * commands set the Rigidbody of the object tagged "Player". Show writes a text snapshot by walking
 * those same tagged trees with Describe and then appending World. Run and Show find nothing until
 * a scene has been loaded, so Start comes first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity and the player's touches play on a phone: it starts the game and
/// turns typed commands into touches, driving and waiting.
/// </summary>
public static class Host
{
    /// <summary>Starts the game with the prefs kept in prefsFile: scene 0 is loaded and woken.</summary>
    public static void Start(string prefsFile)
    {
        Engine.Reset(prefsFile);
        Scenes.Register();
        // Scenes.Register has already mapped index 0 to Scenes.Menu, so this loads the menu.
        Engine.LoadScene(0);
    }

    /// <summary>
    /// The text must be a number written with a dot, whatever the machine's locale is; "1.5" means
    /// one and a half, and an empty or non-numeric text makes float.Parse throw FormatException.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Runs one typed command; returns what it has to say (the screen for "show").</summary>
    public static string Run(string line)
    {
        // RemoveEmptyEntries drops the gaps left by repeated spaces, so "  slide  Height 4 " gives
        // ["slide", "Height", "4"]; a blank line gives no words and returns "".
        string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return "";
        // A missing second word becomes "", so a lookup by name fails and reports "no ... "
        // instead of indexing past the array; commands that need a third word check word.Length
        // themselves.
        string arg = word.Length > 1 ? word[1] : "";
        switch (word[0])
        {
            case "wait":
                Engine.Wait(Number(arg));
                return "";
            case "show":
                return Show();
            case "quit":
                Engine.QuitRequested = true;
                return "";
            case "click":
                Button button = Find<Button>("UI", arg);
                if (button == null) return "no button " + arg;
                // The button is selected before the lock check, so even a locked button becomes
                // the current selection; a locked one then returns without invoking and without a
                // frame.
                EventSystem.current.currentSelectedGameObject = button.gameObject;
                if (!button.interactable) return arg + " is locked";
                button.onClick.Invoke();
                break;
            case "press":
            case "release":
                RCC_UIController pedal = Find<RCC_UIController>("GameController", arg);
                if (pedal == null) return "no control " + arg;
                // The same word decides the state: "press" holds the control and "release" lets
                // go.
                pedal.pressing = word[0] == "press";
                break;
            case "slide":
                Slider slider = Find<Slider>("UI", arg);
                // A slider that exists but has no value word still gets the "no slider" answer.
                if (slider == null || word.Length < 3) return "no slider " + arg;
                // The PointerDown entries of the slider's active EventTriggers fire before the
                // value changes, as a touch would; in the gameplay scene these call
                // CameraSmoothFollow.SetSliderValue before the onValueChanged listeners run.
                foreach (EventTrigger trigger in slider.GetComponentsInChildren<EventTrigger>(false))
                    foreach (EventTrigger.Entry entry in trigger.triggers)
                        if (entry.eventID == EventTriggerType.PointerDown) entry.callback.Invoke(new BaseEventData());
                slider.value = Number(word[2]);
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>("UI", arg);
                if (toggle == null) return "no toggle " + arg;
                // Flipping isOn makes Unity's Toggle raise onValueChanged, which is how the
                // gameplay's FrontView toggle reaches its listener.
                toggle.isOn = !toggle.isOn;
                break;
            case "move":
            case "speed":
                GameObject car = GameObject.FindGameObjectWithTag("Player");
                // The car must be tagged Player and the control root tagged GameController must
                // exist; both exist together only in the gameplay scene.
                if (car == null || GameObject.FindGameObjectWithTag("GameController") == null) return "the car can't be driven now";
                Rigidbody body = car.GetComponent<Rigidbody>();
                // The current speed is kept in km/h, so that "move" keeps the car's speed: 10 m/s
                // gives 36 km/h.
                float kmh = body.velocity.magnitude * 3.6f;
                if (word[0] == "move")
                {
                    if (word.Length < 3) return "move X Z [HEADING]";
                    // The car is placed at ground height. HEADING is in degrees about Y, so 0
                    // faces +Z and 90 faces +X, the same heading Show reports.
                    car.transform.position = new Vector3(Number(word[1]), 0, Number(word[2]));
                    if (word.Length > 3) car.transform.rotation = Quaternion.Euler(0, Number(word[3]), 0);
                }
                else kmh = Number(arg);
                // The old direction of motion is discarded and the whole speed is put along the
                // car's facing: "speed 36" gives 10 m/s forward, and a negative value sends the
                // car backwards.
                body.velocity = car.transform.forward * (kmh / 3.6f);
                break;
            case "fail":
                GamePlay.instance.GameFail();
                break;
            case "offline":
            case "online":
                // Only these two states are used: online is reported as LAN reachability and
                // offline as not reachable.
                Application.internetReachability = word[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            default:
                // An unknown first word returns this help and does not run a frame.
                return "commands: click NAME, press NAME, release NAME, slide NAME VALUE, toggle NAME, move X Z [HEADING], speed KMH, fail, offline, online, wait SECONDS, show, quit";
        }
        // Only the commands that break out of the switch reach this frame. Answers, errors,
        // "wait", "show" and "quit" return earlier.
        Engine.Frame();
        return "";
    }

    /// <summary>
    /// Searches the tagged root and its active descendants and returns the first one whose object
    /// name matches. Names repeat across panels, such as Restart in Pause, Fail and Complete, so
    /// skipping inactive panels picks the one on screen. It returns null when the tag or the name
    /// is not found.
    /// </summary>
    static T Find<T>(string tag, string name) where T : Component
    {
        GameObject root = GameObject.FindGameObjectWithTag(tag);
        if (root == null) return null;
        foreach (T found in root.GetComponentsInChildren<T>(false))
            if (found.name == name) return found;
        return null;
    }

    /// <summary>The screen: every active panel with its buttons, texts and sliders, the car and its world.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        // The header shows the scene index and Time.time to one decimal, such as "== scene 2, 3.5
        // s ==".
        screen.AppendLine("== scene " + Engine.ActiveScene + ", " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s ==");
        // The "is" pattern also filters out null, so a scene without a UI canvas or controls just
        // omits that tree.
        if (GameObject.FindGameObjectWithTag("UI") is GameObject canvas) Describe(canvas.transform, 0, screen);
        if (GameObject.FindGameObjectWithTag("GameController") is GameObject controls) Describe(controls.transform, 0, screen);
        if (GameObject.FindGameObjectWithTag("Player") is GameObject car)
        {
            Vector3 forward = car.transform.forward;
            // Heading is atan2(x, z) in degrees, rounded, in the range -180 to 180: a forward of
            // (1, 0, 0) gives 90, which is the value "move X Z 90" sets.
            double heading = Math.Round(Math.Atan2(forward.x, forward.z) * 180 / Math.PI);
            screen.AppendLine("Car at " + car.transform.position + " heading " + heading + ", " +
                Math.Round(car.GetComponent<Rigidbody>().velocity.magnitude * 3.6f) + " km/h");
        }
        World(screen);
        return screen.ToString();
    }

    /// <summary>
    /// Gives up to two decimals without trailing zeros: 0.5 gives "0.5", 1 gives "1" and 0.456
    /// gives "0.46".
    /// </summary>
    static string Format(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>What the player sees of the world: traffic, camera, lights, police and scenery.</summary>
    static void World(StringBuilder screen)
    {
        foreach (AI ai in Object.FindObjectsOfType<AI>()) screen.AppendLine(ai.gameObject.name + " at " + ai.transform.position);
        // The gameplay scene's MainCamera is preferred. The menu has no tagged camera, so its
        // DynamicCamera, or else its StaticCamera, is named instead.
        if (GameObject.FindGameObjectWithTag("MainCamera") is GameObject cam)
            screen.AppendLine("Camera at " + cam.transform.position + ", switch " + cam.GetComponent<RCC_Camera>().cameraSwitchCount);
        else if ((GameObject.Find("DynamicCamera") ?? GameObject.Find("StaticCamera")) is GameObject menuCamera)
            screen.AppendLine("Camera: " + menuCamera.name);
        if (Object.FindObjectOfType<BrakeLight>() is BrakeLight brake)
            screen.AppendLine("BrakeLight " + brake.GetComponent<Renderer>().sharedMaterial.GetColor("_ReflectColor"));
        // The names of the PoliceCar's points that are active themselves; the result is null when
        // there is no PoliceCar, and both null and an empty list skip the line.
        string[] policePoints = Object.FindObjectOfType<PoliceCar>()?.objects.Where(point => point.gameObject.activeSelf).Select(point => point.name).ToArray();
        if (policePoints?.Length > 0) screen.AppendLine("Police: " + string.Join(" ", policePoints));
        if (GameObject.Find("PoliceIcon") is GameObject icon) screen.AppendLine("Police icon at " + icon.transform.position);
        // Only a child whose color is exactly Color.yellow, compared component by component,
        // counts as the glowing piece; the first such active child is reported.
        if (Object.FindObjectOfType<ArrowHighlight>() is ArrowHighlight arrow &&
            arrow.GetComponentsInChildren<SpriteRenderer>(false).FirstOrDefault(piece => piece.color.Equals(Color.yellow)) is SpriteRenderer glow)
            screen.AppendLine("Arrow glow: " + glow.name);
        if (Object.FindObjectOfType<GifPlayer>() is GifPlayer gif) screen.AppendLine("Gif: " + gif._TargetScreen.sprite?.name);
        if (Object.FindObjectOfType<SetLayer>() is SetLayer ground)
        {
            // GameObject.Find sees only active objects, so "Cones gone" covers a Cones object that
            // was destroyed and one that was deactivated.
            screen.AppendLine(GameObject.Find("Cones") ? "Cones shown" : "Cones gone");
            screen.AppendLine("Skybox " + RenderSettings.skybox + ", " + ground.name + " layer " + ground.gameObject.layer);
        }
        if (Object.FindObjectOfType<RCC_DriverController>() is RCC_DriverController driver)
        {
            screen.AppendLine("Driver accelerate " + Format(driver.accelerateInput) + " gear " + Format(driver.gearInput) + " impact " + Format(driver.impactInput));
            // The wheel setting wins over the accelerometer; with neither set, steering is by
            // buttons.
            screen.AppendLine("Steering: " + (RCC_Settings.Instance.useSteeringWheelForSteering ? "wheel" : RCC_Settings.Instance.useAccelerometerForSteering ? "tilt" : "buttons"));
        }
        if (AudioListener.pause) screen.AppendLine("Audio paused");
    }

    /// <summary>
    /// Writes one line per active object and recurses into its children, indented two spaces per
    /// depth. An inactive object hides its whole subtree. Example: an active, interactable Play
    /// button at depth 2 with a Blank sprite is written as four spaces, then: Play [button] "Play"
    /// {Blank}.
    /// </summary>
    static void Describe(Transform item, int depth, StringBuilder screen)
    {
        if (!item.gameObject.activeInHierarchy) return;
        Button button = item.GetComponent<Button>();
        // A button's label is shown on the button's own line.
        if (item.name == "Text" && item.parent.GetComponent<Button>() != null) return;
        string line = new string(' ', depth * 2) + item.name;
        if (button != null) line += button.interactable ? " [button]" : " [button, locked]";
        // A button takes its text from its direct child named "Text"; any other object shows its
        // own Text, if it has one.
        Text text = button != null ? item.Find("Text")?.GetComponent<Text>() : item.GetComponent<Text>();
        if (text != null && text.enabled) line += " \"" + text.text + "\"";
        // A button shows its sprite name, while a plain text shows its font name instead.
        if (button != null && item.GetComponent<Image>()?.sprite is Sprite sprite) line += " {" + sprite.name + "}";
        else if (text != null && text.font != null) line += " {" + text.font.name + "}";
        if (item.GetComponent<Slider>() is Slider slider) line += " [slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + slider.maxValue + "]";
        if (item.GetComponent<Toggle>() is Toggle toggle) line += toggle.isOn ? " [on]" : " [off]";
        if (item.GetComponent<RCC_UIController>() is RCC_UIController pedal) line += pedal.pressing ? " [held]" : " [control]";
        // Only a partial fill is shown, as a rounded percent: the loading bar's Fill at 0 gives
        // "[0%]" and 0.456 gives "[46%]".
        if (item.GetComponent<Image>() is Image image && image.fillAmount < 1) line += " [" + Math.Round(image.fillAmount * 100) + "%]";
        screen.AppendLine(line);
        for (int i = 0; i < item.childCount; i++) Describe(item.GetChild(i), depth + 1, screen);
    }
}
