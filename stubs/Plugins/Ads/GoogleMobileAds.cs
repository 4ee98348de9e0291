// Stand-in for the Google Mobile Ads (AdMob) SDK. No ad is fetched or shown: a loaded ad is ready,
// showing one prints it, raises its opening and closed events, and uses it up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("[AdMob] initialized");
    }

    public enum AdPosition { Top }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        // A loaded banner shows itself.
        public void LoadAd(AdRequest request) => Show();
        public void Show() => Debug.Log("[AdMob] banner shown");
        public void Hide() => Debug.Log("[AdMob] banner hidden");
        public void Destroy() => Debug.Log("[AdMob] banner removed");
    }

    /// <summary>What interstitial and rewarded ads share: loading, and showing a loaded ad once.</summary>
    public abstract class FullScreenAd
    {
        readonly string kind;
        bool loaded;

        protected FullScreenAd(string kind) { this.kind = kind; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[AdMob] " + kind + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) : base("interstitial") { }

        public void LoadAd(AdRequest request) => Load();
        public void Destroy() { }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        static RewardBasedVideoAd instance;

        RewardBasedVideoAd() : base("rewarded video") { }

        static RewardBasedVideoAd()
        {
            Engine.Restarted += () => instance = null;
        }

        /// <summary>The SDK's one shared instance (a new one for each start of the game).</summary>
        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();
    }
}
