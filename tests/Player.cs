using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one player: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host example does, with a prefs file of its own, and plays it with the
/// example's typed commands.
/// </summary>
public abstract class Player : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    /// <summary>A new start of the game, with the given keys saved by an earlier one.</summary>
    protected void Start(params string[] saved)
    {
        Host.Start(prefs);
        for (int i = 0; i + 1 < saved.Length; i += 2) PlayerPrefs.SetString(saved[i], saved[i + 1]);
        if (saved.Length > 0) Host.Start(prefs);
        Engine.Wait(0.1f);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", Host.Run(command));
    }

    protected static string Move(Vector3 to) => "move " + to.x.ToString(CultureInfo.InvariantCulture) + " " + to.z.ToString(CultureInfo.InvariantCulture);

    /// <summary>Goes through the menu of a new install into a level of a mode, with every level and mode open.</summary>
    protected void EnterLevel(string mode, int level, string control = "Button", params string[] saved)
    {
        File.Delete(prefs);
        Start(new[] { "MediumMode", "Unlocked", "CareerMode", "Unlocked" }.Concat(saved).ToArray());
        Do("click Store", "click UnlockAllLevels", "click Close", "click Play", "click Select", "click " + mode, "wait 1.6",
            "click " + level, "click " + control, "wait 1.5");
        Assert.Equal(1, Engine.ActiveScene);
    }

    protected static void WaitFor(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Engine.FrameTime) Engine.Frame();
        Assert.True(condition());
    }

    /// <summary>An object under the "UI" canvas by its path, such as "HUD/Timer".</summary>
    protected static GameObject UI(string path)
    {
        Transform found = GameObject.FindGameObjectWithTag("UI").transform;
        foreach (string name in path.Split('/')) found = found.Find(name);
        return found.gameObject;
    }

    protected static bool Showing(string path) => UI(path).activeInHierarchy;
    protected static string TextOf(string path) => UI(path).GetComponent<Text>().text;
    protected static Button ButtonAt(string path) => UI(path).GetComponent<Button>();
    protected static float SliderAt(string path) => UI(path).GetComponent<Slider>().value;
    protected static GameObject Car => GameObject.Find("SelectionObjects").transform.GetChild(0).gameObject;
    protected static bool ControlsShowing => GameObject.FindGameObjectWithTag("GameController") != null;

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.Errors);
    }
}
