/*
 * Checks single rules by calling components directly or sampling the screen frame by frame: the
 * Continue counter, loading progress, safe point placement, the rewarded ad fallback order and
 * unlocks on completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Player
{
    [Fact]
    public void CounterCountsToZeroThenOpensCloseAndRejectsANonNumber()
    {
        EnterLevel("Easy", 1);
        Counter counter = UI("Continue/Counter").GetComponent<Counter>();
        Text text = counter.GetComponent<Text>();
        // One call on "1" gives "0" with Close still locked; the call on "0" hides the text and
        // opens Close; text that is not a number throws FormatException.
        text.text = "1";
        counter.CounterFunction();
        Assert.Equal("0", text.text);
        Assert.False(ButtonAt("Continue/Close").interactable);
        counter.CounterFunction();
        Assert.False(text.enabled);
        Assert.True(ButtonAt("Continue/Close").interactable);
        text.text = "five";
        Assert.Throws<FormatException>(() => counter.CounterFunction());
    }

    /// <summary>The loading label and bar, frame by frame, until the scene changes.</summary>
    static List<(string label, float fill)> Loading(string path, string click)
    {
        // Label and bar are fetched before the click because the scene change destroys them;
        // Unity's null check on the destroyed label ends the loop, with 600 frames as a cap.
        Text label = UI(path + "/Percent").GetComponent<Text>();
        Image bar = UI(path + "/Bar/Fill").GetComponent<Image>();
        Do(click);
        List<(string, float)> seen = new List<(string, float)>();
        for (int frame = 0; label != null && frame < 600; frame++)
        {
            seen.Add((label.text, bar.fillAmount));
            Engine.Frame();
        }
        return seen;
    }

    [Fact]
    public void LoadingBarsShowRawProgressAndFillTheBarByItsShareOfNinetyPercent()
    {
        Start("ControlType", "Button");
        Do("click Play", "click Select", "click Easy");
        List<(string label, float fill)> menu = Loading("Loading", "click 1");
        // The label shows raw progress while the fill divides by 0.9: 60% fills 0.667. The menu
        // ends at 98% with a full bar, the level at 100%.
        Assert.Contains(("60%", 0.6f / 0.9f), menu);
        Assert.Equal(("98%", 1f), menu[menu.Count - 1]);

        Do("wait 0.5", "click PauseButton");
        List<(string label, float fill)> level = Loading("Loading", "click Restart");
        Assert.Contains(("80%", 0.8f / 0.9f), level);
        Assert.Equal(("100%", 1f), level[level.Count - 1]);
    }

    [Fact]
    public void SafePointsArePlacedOnlyWhereTheCarHasMovedAwayFromEnemiesAndClips()
    {
        EnterLevel("Easy", 1);
        Transform points = GameObject.Find("SafePoints").transform;
        // The first safe point appears after 5.1 s, a second after moving to z=20; moving to (10,
        // 300) adds none, and the second stays at (0, 0, 20).
        Do("wait 5.1");
        Assert.Equal(1, points.childCount);
        Do("move 0 20", "wait 5.1");
        Assert.Equal(2, points.childCount);
        Do("move 10 300", "wait 5.1");
        Assert.Equal(2, points.childCount);
        Assert.Equal(new Vector3(0, 0, 20), points.GetChild(1).position);
    }

    [Fact]
    public void RewardedAdsComeFromUnityThenHeyzapAndOnlyACompleteOneContinues()
    {
        EnterLevel("Easy", 1);
        // A skipped Unity ad is still shown, but the run ends with Fail instead of continuing.
        Advertisement.NextResult = ShowResult.Skipped;
        Do("fail", "click WatchAd");
        Assert.Contains("[Unity Ads] rewardedVideo shown", Engine.Log);
        Assert.True(Showing("Fail"));

        // Unity's placement is ready again after a show.
        Do("click Restart", "wait 1", "move 0 20", "fail", "click WatchAd");
        Assert.Equal(2, Engine.Log.Count(line => line == "[Unity Ads] rewardedVideo shown"));
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(new Vector3(0, 0, 0), Car.transform.position);

        // With no Unity fill, the rewarded ad comes from Heyzap.
        Advertisement.NoFill = true;
        Do("move 0 20", "fail", "click WatchAd");
        Assert.Contains("[Heyzap] incentivized shown", Engine.Log);
        Assert.Equal(new Vector3(0, 0, 0), Car.transform.position);

        // Nothing is ready now: Heyzap only fetches, and the run neither goes on nor ends.
        Do("fail", "click WatchAd");
        Assert.False(Showing("Fail"));
        Assert.False(ControlsShowing);
        HZIncentivizedAd.NextResult = "incentivized_result_incomplete";
        Do("fail", "click WatchAd");
        Assert.True(Showing("Fail"));
    }

    [Fact]
    public void FinishingALevelSavesTheCarItUnlocksAndKeepsNext()
    {
        EnterLevel("Easy", 5);
        // Reaching z=50 completes Easy 5, unlocking Vehicle2 but not Vehicle1 and LevelEasy6, with
        // Next shown.
        Do("click OK", "move 0 50", "wait 2.1");
        Assert.True(Showing("Complete"));
        Assert.True(Showing("Complete/Next"));
        Assert.Equal("Unlocked", PlayerPrefs.GetString("Vehicle2"));
        Assert.Equal("", PlayerPrefs.GetString("Vehicle1"));
        Assert.Equal("Unlocked", PlayerPrefs.GetString("LevelEasy6"));
    }
}
