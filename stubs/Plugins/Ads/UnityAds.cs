// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). No ad is fetched or shown: after
// Initialize the default and "rewardedVideo" placements are ready, and stay ready after a show, as
// the SDK loads a placement's next ad by itself. Showing one prints it and reports its result:
// Finished unless a test sets NextResult for the next one. A test sets NoFill to leave every
// placement without an ad; a new start resets both.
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
        static readonly HashSet<string> placements = new HashSet<string> { DefaultPlacement, "rewardedVideo" };

        static Advertisement()
        {
            Engine.Restarted += () => { isInitialized = false; NoFill = false; NextResult = ShowResult.Finished; };
        }

        /// <summary>The result of the next ad shown; set by a test, then back to Finished.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        /// <summary>Set by a test: no placement has an ad to show.</summary>
        public static bool NoFill;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) => isInitialized = true;

        public static bool IsReady() => IsReady(DefaultPlacement);
        public static bool IsReady(string placementId) => isInitialized && !NoFill && placements.Contains(placementId);

        public static void Show() => Show(DefaultPlacement, null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!IsReady(placementId)) return;
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            Debug.Log("[Unity Ads] " + placementId + " shown");
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
