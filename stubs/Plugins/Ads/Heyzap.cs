// Stand-in for the Heyzap ads SDK. No ad is fetched or shown: a fetched ad is available; showing
// one prints it and uses it up, and an incentivized one reports "show", its result and "hide" to
// the display listener. The result is complete unless a test sets NextResult for the next one.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options) => Debug.Log("[Heyzap] started");
    }

    /// <summary>One ad format's fetched state.</summary>
    class HZFormat
    {
        readonly string kind;
        bool available;

        public HZFormat(string kind)
        {
            this.kind = kind;
            Engine.Restarted += () => available = false;
        }

        public void Fetch() => available = true;
        public bool IsAvailable() => available;

        public bool Show()
        {
            if (!available) return false;
            available = false;
            Debug.Log("[Heyzap] " + kind + " shown");
            return true;
        }
    }

    public static class HZInterstitialAd
    {
        static readonly HZFormat format = new HZFormat("interstitial");

        public static void Fetch() => format.Fetch();
        public static bool IsAvailable() => format.IsAvailable();
        public static void Show() => format.Show();
    }

    public static class HZVideoAd
    {
        static readonly HZFormat format = new HZFormat("video");

        public static void Fetch() => format.Fetch();
        public static bool IsAvailable() => format.IsAvailable();
        public static void Show() => format.Show();
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static readonly HZFormat format = new HZFormat("incentivized");
        static AdDisplayListener listener;

        static HZIncentivizedAd()
        {
            Engine.Restarted += () => { listener = null; NextResult = "incentivized_result_complete"; };
        }

        /// <summary>The result state of the next incentivized ad shown; set by a test.</summary>
        public static string NextResult = "incentivized_result_complete";

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
        public static void Fetch() => format.Fetch();
        public static bool IsAvailable() => format.IsAvailable();

        public static void Show()
        {
            if (!format.Show()) return;
            string result = NextResult;
            NextResult = "incentivized_result_complete";
            listener?.Invoke("show", "default");
            listener?.Invoke(result, "default");
            listener?.Invoke("hide", "default");
        }
    }
}
