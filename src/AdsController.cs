/*
 * Keeps one persistent controller over three ad networks: AdMob (banner, interstitial and rewarded
 * video), Unity Ads and Heyzap, with ids read from Ad_Ids.Instance. The initialize methods must
 * run before the show methods, because interstitial, bannerView and rewardBasedVideo stay null
 * until then. The PlayerPrefs key "DoNotShowAds" blocks banners and interstitials, but the
 * rewarded paths never check it. A finished rewarded video on any network calls
 * GamePlay.instance.ResetPos, while skipped, failed or incomplete ones call EndGame. The MAIN
 * methods choose a network by asking each one in turn whether an ad is ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System;
using GoogleMobileAds.Api;
using Heyzap;


public class AdsController : MonoBehaviour
{

    private static AdsController _instance;

    BannerView bannerView;
    InterstitialAd interstitial;

    RewardBasedVideoAd rewardBasedVideo;
    static HZIncentivizedAd.AdDisplayListener cm;


    /// <summary>
    /// Lazy lookup for callers that run before Awake. If no AdsController exists in the scene,
    /// FindObjectOfType returns null and the DontDestroyOnLoad line throws.
    /// </summary>
    public static AdsController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<AdsController>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

	void Awake ()
    {
		// The first instance keeps itself across scene loads, and any later copy, such as one from
		// a reloaded scene, destroys its whole GameObject.
		if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
                Destroy(this.gameObject);
        }
	}


    #region Admob Functions

    // Initialize Admob
    public void InitializeAdMob()
    {
        MobileAds.Initialize(Ad_Ids.Instance.AppId);

        // Rewarded video is set up whatever the DoNotShowAds key says; only the banner and
        // interstitial requests are gated.
        InitializeAdMobRewardedVideo();
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            RequestBanner();
            RequestInterstitial();
        }
  
    }

    // Cashing Banner Ad
    public void RequestBanner()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            // Destroying the old banner before creating a new one stops repeated calls from
            // stacking several native banners.
            if (bannerView != null)
            {
                bannerView.Destroy();
            }
            bannerView = new BannerView(Ad_Ids.Instance.AdmobBannerId, AdSize.Banner, AdPosition.Top);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
    }

    public void HideAdMobBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void ShowAdMobBanner()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            // Needs RequestBanner to have run first, since bannerView is otherwise null.
            bannerView.Show();
        }
    }


    // Cashing Interstitial Ad
    public void RequestInterstitial()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            // Each request builds a fresh InterstitialAd and attaches the handlers to that new
            // object only.
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
            interstitial = new InterstitialAd(Ad_Ids.Instance.AdmobInterstitialId);

            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening += HandleInterstitialOpened;
            interstitial.OnAdClosed += HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
    }

    // Show Admob Interstitial Ad
    public void ShowAdmobInterstitial()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            if(interstitial.IsLoaded()){
                interstitial.Show();
                // Requesting right after Show lets the next interstitial load while this one is on
                // screen.
                RequestInterstitial();
            }
        }

    }



    // Event Listener

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        // The interstitial event handlers only log; no game state changes on load, failure, open,
        // close or leaving the app.
        MonoBehaviour.print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion




    #region Admob Rewarded Video Functions

    // Initialize Admob Rewarded Video
    public void InitializeAdMobRewardedVideo()
    {

        // RewardBasedVideoAd.Instance is shared, and the handlers are added with +=. This method
        // must therefore run only once, because a second call makes every event, including the
        // reward, fire its handler twice.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;


    }

    // Cashing Rewarded Video
    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();

        // Needs InitializeAdMobRewardedVideo to have set rewardBasedVideo first.
        rewardBasedVideo.LoadAd(request, Ad_Ids.Instance.AdmobRewardedVideoID);
    }

    public bool IsAdmobRewardedVideoReady()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        else
        {
            return false;
        }

    }


    // Show Admob Rewarded Video
    public void ShowAdMobRewardedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            // When nothing is loaded the call only starts a load, so the caller sees no ad this
            // time and must try again later.
            RequestRewardBasedVideo();
        }

    }


    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
                             
        
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        // Exact comparison on the reward amount: amount 1 restores the player through ResetPos,
        // while 0, 2 or any other amount ends the game.
        if (amount == 1)
        {
            GamePlay.instance.ResetPos();
        }
        else 
        {
        	GamePlay.instance.EndGame();
        }


        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion



    #region Unity Functions

    // Initialize Unity
    public void InitializeUnityAds()
    {
        if (!Advertisement.isInitialized)
        {
            // The guard keeps a second call from initializing Unity Ads again.
            Advertisement.Initialize(Ad_Ids.Instance.unityid);

        }
    }

    public bool IsUnityRewardedVideoReady()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    // Show Unity Ad
    public void UnityVideo()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            // IsReady with no argument checks the default placement, not "rewardedVideo".
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
        }
    }

    // Show Unity Rewarded Ad
    public void ShowUnityRewardedvideo()
    {

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only Finished restores the player; Skipped and Failed both end the game.
        switch (result)
        {
            case ShowResult.Finished:
                GamePlay.instance.ResetPos();
                break;

            case ShowResult.Skipped:
                 GamePlay.instance.EndGame();
                break;

            case ShowResult.Failed:
                GamePlay.instance.EndGame();
                break;
        }
    }

    #endregion


    #region HeyZap Functions

    public void InitializeHeyZap()
    {
        HeyzapAds.Start(Ad_Ids.Instance.heyzappid, HeyzapAds.FLAG_NO_OPTIONS);

        HZIncentivizedAd.AdDisplayListener displayListener = new HZIncentivizedAd.AdDisplayListener((adState, adTag) =>
        {
            // adState arrives as a string; only the complete and incomplete results act, and every
            // other state is ignored.
            if (adState.Equals("incentivized_result_complete"))
            {
                GamePlay.instance.ResetPos();
               
            }
           
            if (adState.Equals("incentivized_result_incomplete"))
            {
                GamePlay.instance.EndGame();
                
            }
        });

        HZIncentivizedAd.SetDisplayListener(displayListener);

        // Prefetches all three Heyzap formats so the IsAvailable checks can succeed later.
        HZInterstitialAd.Fetch();
        HZIncentivizedAd.Fetch();
        HZVideoAd.Fetch();
    }

    public void HeyZapBanner()
    {

    }

    public void ShowHeyZapInterstial()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            if (HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
            }

        }
    }

    public void ShowHeyZapVideo()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            if (HZVideoAd.IsAvailable())
            {
                HZVideoAd.Show();

            }
            else
            {
                // When no video is available the call only fetches one, so nothing shows on this
                // call.
                HZVideoAd.Fetch();
            }
        }
    }

    public bool IsHeyZapRewardedAvailable()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            return true;
        }
        return false;
    }
    public void HeyZapRewardedVideo()
    {
       
        if (HZIncentivizedAd.IsAvailable())
        {
           // Show fires the display listener set in InitializeHeyZap, which is where the reward
           // outcome is handled.
           HZIncentivizedAd.Show();
        }
        else
        {
            HZIncentivizedAd.Fetch();
        }
    }





    #endregion



    #region MAIN

    /// <summary>
    /// Tries AdMob first, then Unity, and falls back to Heyzap, which either shows an ad or just
    /// fetches one. None of these rewarded paths checks DoNotShowAds.
    /// </summary>
    public void Rewarded_Video()
    {
        if (IsAdmobRewardedVideoReady())
        {
            ShowAdMobRewardedVideo();
        }
        else if (IsUnityRewardedVideoReady())
        {
            ShowUnityRewardedvideo();
        }
        else
        {
            HeyZapRewardedVideo();
        }
    }

    /// <summary>
    /// Tries Heyzap, then Unity, then AdMob. Reaching the AdMob branch needs InitializeAdMob to
    /// have created interstitial, and each show method checks DoNotShowAds again.
    /// </summary>
    public void HeyZap_Unity_Interstitial()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            if (HZInterstitialAd.IsAvailable())
            {
                ShowHeyZapInterstial();
            }

            else if (Advertisement.IsReady())
            {
                UnityVideo();
            }
            else if (interstitial.IsLoaded())
            {
                ShowAdmobInterstitial();
            }
        }
    }

    public void Unity_HeyZap_Interstitial()
    {
        if (!PlayerPrefs.HasKey("DoNotShowAds"))
        {
            // Same chain as HeyZap_Unity_Interstitial, but Unity Ads is tried before Heyzap.
            if (Advertisement.IsReady())
            {
                UnityVideo();
            }
            else if (HZInterstitialAd.IsAvailable())
            {
                ShowHeyZapInterstial();
            }
            else if (interstitial.IsLoaded())
            {
                ShowAdmobInterstitial();
            }
        }
    }


	#endregion


} //Close Bracket
