/*
 * Checks the menu scene: what start-up opens, the sound switch, store links, and car, mode, level
 * and control selection, plus the shared sprite and font. Start(key, value, ...) saves those pairs
 * as an earlier run would and starts again. The prefs file is kept between Start calls within a
 * test, so later starts see earlier choices. Host.Run returns "" when a click works and a message
 * such as "Medium is locked" when the button refuses it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Player
{
    [Fact]
    public void StartOpensTheMainMenuWithItsButtonsWiredAndTheSavedSound()
    {
        // Audio saved as "Off" gives a "Sound Off" label and a paused AudioListener as soon as the
        // menu opens.
        Start("Audio", "Off");
        Assert.True(Showing("MainMenu"));
        Assert.Equal("Sound Off", TextOf("MainMenu/Sound/Text"));
        Assert.True(AudioListener.pause);
        Do("click Play");
        Assert.True(Showing("CarSelection"));
        Assert.False(Showing("MainMenu"));

        // ModeSelectionOn set to "Done" opens mode selection once and deletes the key, so the next
        // start shows the main menu again.
        Start("ModeSelectionOn", "Done");
        Assert.True(Showing("ModeSelection"));
        Assert.False(PlayerPrefs.HasKey("ModeSelectionOn"));
        Start();
        Assert.False(Showing("ModeSelection"));
    }

    [Fact]
    public void SoundButtonTurnsSoundOffAndOnAndANewStartKeepsIt()
    {
        Start();
        // Sound changes the label, the button sprite and AudioListener.pause together; the choice
        // is saved and a new start reads it back.
        Do("click Sound");
        Assert.Equal("Sound Off", TextOf("MainMenu/Sound/Text"));
        Assert.Equal("SoundOff", UI("MainMenu/Sound").GetComponent<Image>().sprite.name);
        Assert.True(AudioListener.pause);

        Start();
        Assert.Equal("Sound Off", TextOf("MainMenu/Sound/Text"));
        Assert.True(AudioListener.pause);
        Do("click Sound");
        Assert.Equal("Sound On", TextOf("MainMenu/Sound/Text"));
        Assert.False(AudioListener.pause);
        Assert.Equal("On", PlayerPrefs.GetString("Audio"));
    }

    [Fact]
    public void MoreAndRateOpenTheStoreAndRateNeedsTheInternet()
    {
        Start();
        Do("click More");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Sample+Studio", Engine.Log);

        // Offline, Rate shows NoInternet and neither opens the app page nor saves Rate; online it
        // opens the page for Application.identifier and saves Rate as "Hide".
        Do("offline", "click Rate");
        Assert.True(Showing("NoInternet"));
        Assert.False(PlayerPrefs.HasKey("Rate"));
        Assert.DoesNotContain(Engine.Log, line => line.Contains("details?id="));

        Do("click OK", "online", "click Rate");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=" + Application.identifier, Engine.Log);
        Assert.Equal("Hide", PlayerPrefs.GetString("Rate"));
    }

    [Fact]
    public void CarSelectionStopsAtTheEndsAndOnlyAnUnlockedCarIsSelected()
    {
        // Only Vehicle2 is unlocked by key, and the first car has no Previous button.
        Start("Vehicle2", "Unlocked");
        Do("click Play");
        Assert.False(Showing("CarSelection/Previous"));

        // Car index 1 is locked: Select reads "Locked", shows its unlock condition, refuses the
        // click and saves no Vehicle.
        Do("click Next");
        Assert.Equal("Locked", TextOf("CarSelection/Select/Text"));
        Assert.Equal("Available after Easy Mode 3rd Level", TextOf("CarSelection/Info"));
        Assert.Equal("Select is locked", Host.Run("click Select"));
        Assert.False(PlayerPrefs.HasKey("Vehicle"));

        // Car index 2 is open through the Vehicle2 key; of the seven cars under SelectionObjects
        // only that one is active.
        Do("click Next");
        Assert.Equal("Select", TextOf("CarSelection/Select/Text"));
        Assert.Equal("", TextOf("CarSelection/Info"));
        Transform cars = GameObject.Find("SelectionObjects").transform;
        Assert.Equal(new[] { false, false, true, false, false, false, false }, Enumerable.Range(0, 7).Select(i => cars.GetChild(i).gameObject.activeSelf));

        // Four more Next clicks reach index 6, the last car, where Next is hidden.
        Do("click Next", "click Next", "click Next", "click Next");
        Assert.False(Showing("CarSelection/Next"));
        Assert.Equal("Available after Career Mode 10th Level", TextOf("CarSelection/Info"));

        // Back at index 2, Select saves 2 as the int Vehicle and moves on to mode selection.
        Do("click Previous", "click Previous", "click Previous", "click Previous", "click Select");
        Assert.Equal(2, PlayerPrefs.GetInt("Vehicle"));
        Assert.True(Showing("ModeSelection"));
        Assert.False(Showing("CarSelection"));
    }

    [Fact]
    public void ModeSelectionSavesTheModeAndOpensModesByTheirKeys()
    {
        Start();
        Do("click Play", "click Select");
        // Without their keys Medium and Career refuse clicks, and Back returns to car selection.
        Assert.Equal("Medium is locked", Host.Run("click Medium"));
        Assert.Equal("Career is locked", Host.Run("click Career"));
        Do("click Back");
        Assert.True(Showing("CarSelection"));
        Assert.False(Showing("ModeSelection"));

        Do("click Select", "click Easy");
        Assert.Equal("Easy", PlayerPrefs.GetString("Mode"));
        Assert.True(Showing("LevelSelection"));

        // MediumMode opens only Medium; Career stays non-interactable until CareerMode is saved.
        Start("MediumMode", "Unlocked");
        Do("click Play", "click Select");
        Assert.False(ButtonAt("ModeSelection/Career").interactable);
        Do("click Medium");
        Assert.Equal("Medium", PlayerPrefs.GetString("Mode"));

        // Next in a level opens mode selection by itself, with the same locks.
        Start("CareerMode", "Unlocked", "ModeSelectionOn", "Done");
        Assert.True(ButtonAt("ModeSelection/Medium").interactable);
        Assert.True(ButtonAt("ModeSelection/Career").interactable);
    }

    /// <summary>
    /// Open gives the interactable state of grid buttons 1 to count; Shown counts how many of the
    /// ten grid buttons are active.
    /// </summary>
    static bool[] Open(int count) => Enumerable.Range(1, count).Select(i => ButtonAt("LevelSelection/Grid/" + i).interactable).ToArray();
    static int Shown => Enumerable.Range(1, 10).Count(i => Showing("LevelSelection/Grid/" + i));

    [Fact]
    public void LevelSelectionShowsEachModesLevelsAndLocksThemByKey()
    {
        // LevelEasy2 opens the first two Easy levels; a locked level's number text is disabled.
        // Easy shows 6 buttons and Career 10.
        Start("LevelEasy2", "Unlocked", "CareerMode", "Unlocked");
        Do("click Play", "click Select", "click Easy");
        Assert.Equal(6, Shown);
        Assert.Equal(new[] { true, true, false, false, false, false }, Open(6));
        Assert.False(UI("LevelSelection/Grid/3/Text").GetComponent<Text>().enabled);
        Assert.Equal("3 is locked", Host.Run("click 3"));

        Do("click Back");
        Assert.True(Showing("ModeSelection"));
        Do("click Career");
        Assert.Equal(10, Shown);
        Assert.Equal(new[] { true, false }, Open(2));

        Start();
        // UnlockAllLevels in the store opens every level of every mode for later visits.
        Do("click Store", "click UnlockAllLevels", "click Close", "click Play", "click Select", "click Career");
        Do("click Back", "click Easy");
        Assert.All(Open(6), Assert.True);

        // Without mode selection, Back from the levels shows the car panel through its camera.
        Start();
        // The setting is changed after Start, and with it off Back from the levels returns to car
        // selection and swaps the cameras.
        Settings.Instance.UseModeSelection = false;
        Do("click Play", "click Select", "click Back");
        Assert.True(Showing("CarSelection"));
        Assert.True(DataLoader.Instance.StaticCamera.activeSelf);
        Assert.False(DataLoader.Instance.DynamicCamera.activeSelf);
    }

    [Fact]
    public void TheFirstLevelAsksForControlsAndLaterOnesLoadStraightAway()
    {
        Start();
        // With no saved ControlType, level 1 asks for controls; Tilt is saved and scene 1 loads
        // within 1 s.
        Do("click Play", "click Select", "click Easy", "click 1");
        Assert.True(Showing("ControlSelection"));
        Do("click Back");
        Assert.True(Showing("LevelSelection"));
        Do("click 1", "click Tilt");
        Assert.Equal("Tilt", PlayerPrefs.GetString("ControlType"));
        Assert.True(Showing("Loading"));
        Do("wait 1");
        Assert.Equal(1, Engine.ActiveScene);

        Do("click PauseButton", "click MainMenu", "wait 1");
        Assert.Equal(0, Engine.ActiveScene);
        // Level 2 is still locked, and level 1 now loads at once because ControlType was saved.
        Do("click Play", "click Select", "click Easy");
        Assert.Equal("2 is locked", Host.Run("click 2"));
        Do("click 1");
        Assert.False(Showing("ControlSelection"));
        Assert.True(Showing("Loading"));
        Do("wait 1");
        Assert.Equal(1, Engine.ActiveScene);
    }

    [Fact]
    public void FakeLoadingSingleSpriteAndFontAndTheLevelEvent()
    {
        Start();
        // Every Button except Sound, inactive ones included, uses SingleSprite, and every Text
        // uses SingleFont.
        GameObject canvas = GameObject.FindGameObjectWithTag("UI");
        // The sound button shows the sound state instead.
        Assert.All(canvas.GetComponentsInChildren<Button>(true).Where(b => b.name != "Sound"), b => Assert.Same(Settings.Instance.SingleSprite, b.GetComponent<Image>().sprite));
        Assert.All(canvas.GetComponentsInChildren<Text>(true), t => Assert.Same(Settings.Instance.SingleFont, t.font));

        Do("click Play", "click Select", "click Easy");
        // FakeLoading covers level selection for under 1.5 s; choosing a level then logs a
        // level_start event.
        Assert.True(Showing("FakeLoading"));
        Do("wait 1.5");
        Assert.False(Showing("FakeLoading"));
        Do("click 1");
        Assert.Contains("Analytics: level_start 1 (0 parameters)", Engine.Log);
    }
}
