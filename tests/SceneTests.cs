/*
 * Checks the scene-side scripts through what they log or change: ad order on fail screens, an AI
 * car's speed near the player, camera sliders and switches, brake lights and several small
 * animations and inputs. Ads are counted from Engine.Log lines, and each ad test clears the log
 * first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Player
{
    /// <summary>
    /// Counts full-screen ads: every log line ending in " shown" except banner lines.
    /// </summary>
    static int AdsShown() => Engine.Log.Count(line => line.EndsWith(" shown") && !line.Contains("banner"));

    [Fact]
    public void FailScreensShowOneInterstitialFromTheFirstReadyNetwork()
    {
        EnterLevel("Easy", 1);
        // The banner is shown in the menu and hidden once the level loads.
        Assert.Contains("[AdMob] banner shown", Engine.Log);
        Assert.Equal("[AdMob] banner hidden", Engine.Log.Last(line => line.Contains("banner")));
        // Four fails in a row show one ad each: Heyzap, then Unity video, then AdMob twice once
        // Unity has no fill. The 6.1 s wait lets the counter open Close.
        foreach (string ad in new[] { "[Heyzap] interstitial shown", "[Unity Ads] video shown", "[AdMob] interstitial shown", "[AdMob] interstitial shown" })
        {
            Engine.Log.Clear();
            Advertisement.NoFill = ad.StartsWith("[AdMob]");
            Do("fail", "wait 6.1", "click Close");
            Assert.Equal(1, AdsShown());
            Assert.Contains(ad, Engine.Log);
            Do("click Restart", "wait 1");
        }

        // DoNotShowAds set to "Yes" hides the banner and every fail-screen ad.
        EnterLevel("Easy", 1, "Button", "DoNotShowAds", "Yes");
        Assert.DoesNotContain("[AdMob] banner shown", Engine.Log);
        Do("fail", "wait 6.1", "click Close");
        Assert.True(Showing("Fail"));
        Assert.Equal(0, AdsShown());
    }

    [Fact]
    public void AnAICarStopsForTheCarAheadAndClimbsBackToCruiseSpeed()
    {
        EnterLevel("Easy", 1);
        GameObject ai = GameObject.Find("AICar");
        SWS.splineMove path = ai.GetComponent<SWS.splineMove>();
        WheelRotation wheels = ai.GetComponent<WheelRotation>();
        // Parking the car on the sensor stops the AI car: its position holds, the path speed is
        // 0.3 and the wheel speed 1.
        Do(Move(ai.transform.Find("Sensor").position), "wait 0.5");
        Vector3 stopped = ai.transform.position;
        Quaternion wheel = wheels.Wheels[0].localRotation;
        Do("wait 1");
        Assert.Equal(stopped, ai.transform.position);
        Assert.Equal(0.3f, path.speed);
        Assert.Equal(1f, wheels.Speed);

        // After leaving, the speeds are 1.5 and 1.5 at 0.6 s and reach 4 and 3 a second later, so
        // the car and its wheels move again.
        Do("move 0 0", "wait 0.6");
        Assert.Equal(1.5f, path.speed);
        Assert.Equal(1.5f, wheels.Speed);
        Do("wait 1");
        Assert.Equal(4f, path.speed);
        Assert.Equal(3f, wheels.Speed);
        Assert.NotEqual(stopped, ai.transform.position);
        Assert.NotEqual(wheel, wheels.Wheels[0].localRotation);
    }

    [Fact]
    public void CameraSlidersSaveOnlyOnceTouchedAndTheSwitchesMoveTheCamera()
    {
        EnterLevel("Easy", 1);
        Assert.False(PlayerPrefs.HasKey("Height"));
        // Height and Distance are saved only once a slider is moved, and RCC_Camera takes the new
        // distance.
        Do("slide Height 6", "slide Distance 8");
        Assert.Equal(6f, PlayerPrefs.GetFloat("Height", 0));
        Assert.Equal(8f, PlayerPrefs.GetFloat("Distance", 0));
        RCC_Camera rcc = Object.FindObjectOfType<RCC_Camera>();
        Assert.Equal(8f, rcc.distance);

        // FrontView brings the camera close to z 8 and y 6 within 2 s, the two slider values.
        Do("toggle FrontView", "wait 2");
        Transform cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Assert.InRange(cam.position.z, 7.5f, 8.5f);
        Assert.InRange(cam.position.y, 5.5f, 6.5f);
        // CameraSwitch goes from 2 back to 0, so the count wraps.
        Do("click CameraSwitch");
        Assert.Equal(2, rcc.cameraSwitchCount);
        Do("click CameraSwitch");
        Assert.Equal(0, rcc.cameraSwitchCount);

        // After a restart both sliders are restored from the saved values.
        Do("click PauseButton", "click Restart", "wait 1");
        Assert.Equal(6f, SliderAt("HUD/Height"));
        Assert.Equal(8f, SliderAt("HUD/Distance"));
    }

    [Fact]
    public void BrakeLightsFollowTheBrakeButton()
    {
        EnterLevel("Easy", 1);
        // The shared material's _ReflectColor is red while Brake is pressed and dark red (0.3)
        // after release.
        Material light = GameObject.Find("BrakeLight").GetComponent<Renderer>().sharedMaterial;
        Do("press Brake");
        Assert.Equal(Color.red, light.GetColor("_ReflectColor"));
        Do("release Brake");
        Assert.Equal(new Color(0.3f, 0, 0), light.GetColor("_ReflectColor"));
    }

    /// <summary>
    /// Index of the yellow sprite among the arrow and its first three children, or -1 when none is
    /// yellow.
    /// </summary>
    static int Glowing(Transform arrow) =>
        new[] { arrow, arrow.GetChild(0), arrow.GetChild(1), arrow.GetChild(2) }.ToList().FindIndex(t => t.GetComponent<SpriteRenderer>().color.Equals(Color.yellow));

    [Fact]
    public void SmallSceneScriptsDoTheirParts()
    {
        EnterLevel("Easy", 1);
        // Skip(1) drops PolicePoints itself from GetComponentsInChildren; of its three points only
        // the first is active.
        Assert.Equal(new[] { true, false, false }, GameObject.Find("PolicePoints").GetComponentsInChildren<Transform>(true).Skip(1).Select(t => t.gameObject.activeSelf));
        Assert.Equal(9, GameObject.Find("Ground").layer);
        Assert.Equal("Sky", RenderSettings.skybox.name);

        Transform arrow = GameObject.Find("Arrow").transform;
        Image gif = UI("HUD/Gif").GetComponent<Image>();
        // In each step the glow moves to (i + 1) % 4 and the gif frame goes Frame1 to Frame3 and
        // back: Frame3 gives 3 % 3 + 1 = 1.
        for (int step = 0; step < 4; step++)
        {
            int glow = Glowing(arrow);
            string frame = gif.sprite.name;
            WaitFor(() => Glowing(arrow) != glow, 0.6f);
            Assert.Equal((glow + 1) % 4, Glowing(arrow));
            WaitFor(() => gif.sprite.name != frame, 0.6f);
            Assert.Equal("Frame" + (int.Parse(frame.Substring(5)) % 3 + 1), gif.sprite.name);
        }

        RCC_CarControllerV3 car = Car.GetComponent<RCC_CarControllerV3>();
        RCC_DriverController driver = Car.GetComponent<RCC_DriverController>();
        // With changingGear forced on, Gas gives both inputs 1; after it is cleared, gearInput is
        // about 0.5 after 0.1 s and 0 after 0.3 s.
        car.changingGear = true;
        Do("press Gas", "wait 0.1");
        Assert.Equal(1f, driver.accelerateInput);
        Assert.Equal(1f, driver.gearInput);
        Do("release Gas", "wait 0.1");
        Assert.Equal(0f, driver.accelerateInput);
        car.changingGear = false;
        Do("wait 0.1");
        Assert.InRange(driver.gearInput, 0.4f, 0.6f);
        Do("wait 0.2");
        Assert.Equal(0f, driver.gearInput);

        // Placed at (-5, 0) with -90 and speed 36, impactInput reaches 1.
        Do("move -5 0 -90", "speed 36", "wait 0.5");
        Assert.Equal(1f, driver.impactInput);

        // The cones at (-20, 30) can no longer be found once the car reaches them.
        Do("speed 0", "move -20 30", "wait 0.1");
        Assert.Null(GameObject.Find("Cones"));
    }
}
