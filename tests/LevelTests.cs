/*
 * Plays whole levels through the typed commands and checks what each level sets up and enforces:
 * HUD panels, steering setting, timer, checkpoints, parking, danger meter, police, pause and
 * continue. Every test begins with EnterLevel, which deletes the prefs file and walks the menus
 * again with all modes and levels open, so one test can enter several levels in turn and each
 * starts from a new install. HUD objects are read by path under the "UI" canvas, so renaming or
 * moving one breaks these assertions.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Player
{
    /// <summary>
    /// Levels are 1-based here: Easy 1 is child 0 of "LevelsEasyMode". GameObject.Find only finds
    /// active objects, so this throws when that container is inactive or absent.
    /// </summary>
    static Transform Level(string mode, int level) => GameObject.Find("Levels" + mode + "Mode").transform.GetChild(level - 1);
    /// <summary>
    /// Car is the first child of SelectionObjects, as Player defines it.
    /// </summary>
    static Rigidbody Body => Car.GetComponent<Rigidbody>();

    [Fact]
    public void EachKindOfLevelStartsAsGamePlaySetsIt()
    {
        // Easy 1 with Tilt counts six checkpoints, has no speed limit panel, waits on the Start
        // panel and steers by accelerometer rather than wheel.
        EnterLevel("Easy", 1, "Tilt");
        Assert.True(Level("Easy", 1).gameObject.activeSelf);
        Assert.Equal("6/6", TextOf("HUD/CheckPointsPanel/CheckPoints"));
        // The "Empty" object in the level's first child must be active at the start; the
        // checkpoint test checks it is still active after a checkpoint is taken.
        Assert.True(Level("Easy", 1).GetChild(0).Find("Empty").gameObject.activeSelf);
        Assert.StartsWith("01:2", TextOf("HUD/Timer"));
        Assert.False(Showing("HUD/SpeedLimitPanel"));
        Assert.True(Showing("HUD/Start"));
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);

        // Easy 4 is a speed-limit level: its mission dialog replaces the Start panel and the
        // checkpoint panel is hidden.
        EnterLevel("Easy", 4, "Steering");
        Assert.True(Showing("HUD/MissionDialog"));
        Assert.False(Showing("HUD/Start"));
        Assert.Equal("Park The Car To Destination Point Following Speed Limits.", TextOf("HUD/MissionDialog/Message"));
        Assert.Equal("Speed Limit => 65", TextOf("HUD/SpeedLimitPanel/SpeedLimit"));
        Assert.False(Showing("HUD/CheckPointsPanel"));
        // GameObject.Find returns null for inactive objects too, so this holds whether the lights
        // are missing or switched off.
        Assert.Null(GameObject.Find("TrafficLights"));
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Do("click OK");
        Assert.False(Showing("HUD/MissionDialog"));

        // No control is given, so EnterLevel picks "Button"; Career 7 has traffic lights, a limit
        // of 100 and a longer timer.
        EnterLevel("Career", 7);
        Assert.NotNull(GameObject.Find("TrafficLights"));
        Assert.Equal("Speed Limit => 100", TextOf("HUD/SpeedLimitPanel/SpeedLimit"));
        Assert.StartsWith("02:2", TextOf("HUD/Timer"));
    }

    [Fact]
    public void TheTimerCountsDownAndRunningOutLocksTheCarAndFails()
    {
        EnterLevel("Easy", 5);
        Assert.StartsWith("01:5", TextOf("HUD/Timer"));
        // Steps frames for up to 60 seconds until the timer reads 01:00, then checks that whole
        // seconds count down: 1 s gives 00:59, 50 more give 00:09, and 9 more reach 00:00 and
        // fail.
        WaitFor(() => TextOf("HUD/Timer") == "01:00", 60);
        Do("wait 1");
        Assert.Equal("00:59", TextOf("HUD/Timer"));
        Do("wait 50");
        Assert.Equal("00:09", TextOf("HUD/Timer"));
        Do("wait 9");
        Assert.True(Showing("Fail"));
        Assert.Equal("00:00", TextOf("HUD/Timer"));
        // Running out freezes the car three ways, with a kinematic body, control off and the
        // Colliders child deactivated, and the controls tagged GameController go away.
        Assert.False(ControlsShowing);
        Assert.True(Body.isKinematic);
        Assert.False(Car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.False(Car.transform.Find("Colliders").gameObject.activeSelf);
    }

    [Fact]
    public void CheckPointsCountDownInOrderAndTheLastFinishesALevelWithoutParking()
    {
        EnterLevel("Medium", 1);
        Assert.Equal("3/3", TextOf("HUD/CheckPointsPanel/CheckPoints"));
        // Reaching z=100 first leaves the count at 3/3 because checkpoints count only in order,
        // and the first one is at z=50.
        Do("move 0 100", "wait 0.1");
        Assert.Equal("3/3", TextOf("HUD/CheckPointsPanel/CheckPoints"));

        Do("move 0 50", "wait 0.1");
        Assert.Equal("2/3", TextOf("HUD/CheckPointsPanel/CheckPoints"));
        // A checkpoint that has been taken can no longer be found, so it is removed or
        // deactivated.
        Assert.Null(GameObject.Find("CheckPoint1"));
        Assert.True(Level("Medium", 1).GetChild(0).Find("Empty").gameObject.activeSelf);

        // Taking the last checkpoint completes Medium 1 without parking, unlocks LevelMedium2 and
        // shows a Heyzap interstitial.
        Do("move 0 100", "wait 0.1", "move 0 150", "wait 0.1");
        Assert.Equal("0/3", TextOf("HUD/CheckPointsPanel/CheckPoints"));
        Assert.True(Showing("Complete"));
        Assert.Equal("Unlocked", PlayerPrefs.GetString("LevelMedium2"));
        Assert.Contains("[Heyzap] interstitial shown", Engine.Log);

        // Next from the Complete panel returns to scene 0 with mode selection already open.
        Do("click Next", "wait 1");
        Assert.Equal(0, Engine.ActiveScene);
        Assert.True(Showing("ModeSelection"));
    }

    [Fact]
    public void ParkingStoppedAndAlignedCompletesTheLevelAndSavesItsUnlocks()
    {
        EnterLevel("Easy", 6);
        // With 90 as the third number of move, the parking meter fills to 1, yet the level is not
        // completed.
        Do("click OK", "move 0 50 90", "wait 3");
        Assert.Equal(1f, SliderAt("HUD/ParkingMeter"), 3);
        Assert.False(Showing("Complete"));

        // Driving at 40 resets the meter to 0, so the car must be stopped while it fills.
        Do("move 0 30 0", "speed 40", "wait 3", "speed 0");
        Assert.False(Showing("Complete"));
        Assert.Equal(0f, SliderAt("HUD/ParkingMeter"));

        // Stopped at z=50 with 180, Complete appears between 1.9 and 2.1 s, so the car has to hold
        // the spot for about 2 seconds.
        Do("move 0 50 180", "wait 1.9");
        Assert.False(Showing("Complete"));
        Do("wait 0.2");
        Assert.True(Showing("Complete"));
        // Easy 6 has no Next button; finishing it saves LevelEasy7 and the MediumMode and NotFirst
        // keys.
        Assert.False(Showing("Complete/Next"));
        Assert.Equal("Unlocked", PlayerPrefs.GetString("LevelEasy7"));
        Assert.True(PlayerPrefs.HasKey("MediumMode"));
        Assert.True(PlayerPrefs.HasKey("NotFirst"));
    }

    [Fact]
    public void DrivingThroughTheZoneOverTheLimitRaisesTheDangerMeter()
    {
        EnterLevel("Easy", 4);
        // At speed 60 in the zone at (20, 40) nothing happens, under the limit of 65; at 80 the
        // meter rises to 1 and the speed dialog shows.
        Do("click OK", "move 20 40", "speed 60", "wait 0.2");
        Assert.False(Showing("HUD/DangerMeter"));

        Do("move 20 40", "speed 80", "wait 0.2");
        Assert.Equal(1f, SliderAt("HUD/DangerMeter"));
        Assert.True(Showing("HUD/SpeedDialog"));
    }

    [Fact]
    public void RedLightsAndSignalsPassedTheWrongWayRaiseTheMeter()
    {
        EnterLevel("Medium", 4);
        // (-30, 40) is a red light and raises the meter to 1; (-50, 40) is a signal passed the
        // wrong way and raises it to 2.
        Do("click OK", "move -30 40", "wait 0.1");
        Assert.Equal(1f, SliderAt("HUD/DangerMeter"));
        Assert.True(Showing("HUD/RedLightDialog"));

        Do("move -50 40", "wait 0.1");
        Assert.Equal(2f, SliderAt("HUD/DangerMeter"));

        // After 4.1 s back at the origin the log reads "Path Is Open", and passing both points
        // again leaves the meter at 2.
        Do("move 0 0", "wait 4.1", "move -50 20", "wait 0.1", "move -50 40", "wait 0.1");
        Assert.Equal(2f, SliderAt("HUD/DangerMeter"));
        Assert.Contains("Path Is Open", Engine.Log);
    }

    /// <summary>
    /// A red light, a wrong-way signal and speeding at 100 in Medium 4 give three raises; the
    /// police test treats this as a full meter.
    /// </summary>
    void FillTheMeter()
    {
        EnterLevel("Medium", 4);
        Do("click OK", "move -30 40", "wait 0.1", "move -50 40", "wait 0.1", "move 20 40", "speed 100", "wait 0.1", "speed 0");
    }

    [Fact]
    public void AFullMeterBringsThePoliceWhoBustTheCarUnlessTheLevelIsDone()
    {
        FillTheMeter();
        // The police icon sits under the chassis and carries an enabled Busted component; the
        // speed dialog is hidden once it appears.
        GameObject icon = Car.GetComponent<RCC_CarControllerV3>().chassis.transform.Find("PoliceIcon").gameObject;
        Assert.True(icon.activeSelf);
        Assert.True(icon.GetComponent<Busted>().enabled);
        Assert.False(Showing("HUD/SpeedDialog"));
        // The bust comes between 7.5 and 8 s after the meter fills: busted panel, Fail, kinematic
        // body and the orbit camera turned on.
        Do("wait 7.5");
        Assert.False(Showing("HUD/BustedPanel"));
        Do("wait 0.5");
        Assert.True(Showing("HUD/BustedPanel"));
        Assert.True(Showing("Fail"));
        Assert.True(Body.isKinematic);
        Assert.True(Object.FindObjectOfType<RCC_CameraOrbit>().enabled);

        // Reaching z=50 completes the level within 2.1 s, and after that the police never bust the
        // car.
        FillTheMeter();
        Do("move 0 50", "wait 2.1");
        Assert.True(Showing("Complete"));
        Do("wait 6");
        Assert.False(Showing("HUD/BustedPanel"));
        Assert.False(Showing("Fail"));
    }

    [Fact]
    public void PauseStopsTheGameAndRestartAndMainMenuLoadScenes()
    {
        EnterLevel("Easy", 1);
        // Pause sets timeScale to 0, hides the controls and disables RCC_Camera, so the timer text
        // stays the same over 3 s.
        Do("click PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.False(ControlsShowing);
        Assert.False(Object.FindObjectOfType<RCC_Camera>().enabled);
        string time = TextOf("HUD/Timer");
        Do("wait 3");
        Assert.Equal(time, TextOf("HUD/Timer"));

        Do("click Resume", "wait 0.2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(ControlsShowing);
        Assert.True(Object.FindObjectOfType<RCC_Camera>().enabled);
        // After Resume the game runs again: the first checkpoint at z=50 counts, giving 5/6.
        Do("move 0 50", "wait 0.1");
        Assert.Equal("5/6", TextOf("HUD/CheckPointsPanel/CheckPoints"));

        // Restart reloads scene 1 with all checkpoints back and timeScale at 1.
        Do("click PauseButton", "click Restart", "wait 1");
        Assert.Equal(1, Engine.ActiveScene);
        Assert.Equal("6/6", TextOf("HUD/CheckPointsPanel/CheckPoints"));
        Assert.Equal(1, Time.timeScale);

        Do("click PauseButton", "click MainMenu", "wait 1");
        Assert.Equal(0, Engine.ActiveScene);
        Assert.True(Showing("MainMenu"));
    }

    [Fact]
    public void ContinueAfterARewardedAdPutsTheCarBackAtItsLastSafePoint()
    {
        EnterLevel("Easy", 1);
        // Waiting 5.1 s at z=25 lets a safe point be placed there before the car moves on and
        // fails; Continue then shows with Close locked.
        Do("move 0 25", "wait 5.1", "move 0 40", "fail");
        Assert.True(Showing("Continue"));
        Assert.False(ControlsShowing);
        Assert.True(Body.isKinematic);
        Assert.False(ButtonAt("Continue/Close").interactable);

        // A rewarded ad puts the car back at (0, 0, 25), the last safe point, and gives control
        // back.
        Do("click WatchAd");
        Assert.Equal(new Vector3(0, 0, 25), Car.transform.position);
        Assert.False(Showing("Continue"));
        Assert.True(ControlsShowing);
        Assert.False(Body.isKinematic);

        // After the second fail, 4 s leave the counter at 1 with Close refused; 2 s later the
        // counter text is off and Close leads to Fail.
        Do("fail", "wait 4");
        Assert.Equal("1", TextOf("Continue/Counter"));
        Assert.Equal("Close is locked", Host.Run("click Close"));
        Do("wait 2");
        Assert.False(UI("Continue/Counter").GetComponent<Text>().enabled);
        Do("click Close");
        Assert.True(Showing("Fail"));
        Assert.False(Showing("Continue"));
    }
}
