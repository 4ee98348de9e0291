// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). No ad is fetched or shown: after
// Initialize the default and "rewardedVideo" placements are ready; showing one prints it, reports
// its result and uses it up. The result is Finished unless a test sets NextResult for the next one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        const string DefaultPlacement = "video";
        static readonly HashSet<string> ready = new HashSet<string>();

        static Advertisement()
        {
            Engine.Restarted += () => { isInitialized = false; ready.Clear(); NextResult = ShowResult.Finished; };
        }

        /// <summary>The result of the next ad shown; set by a test, then back to Finished.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            ready.Add(DefaultPlacement);
            ready.Add("rewardedVideo");
        }

        public static bool IsReady() => IsReady(DefaultPlacement);
        public static bool IsReady(string placementId) => ready.Contains(placementId);

        public static void Show() => Show(DefaultPlacement, null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!ready.Remove(placementId)) return;
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            Debug.Log("[Unity Ads] " + placementId + " shown");
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
