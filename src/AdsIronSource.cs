/*
 * Wraps the IronSource SDK for three ad kinds: rewarded video, interstitial and a bottom banner.
 * Init must run first, since it starts the SDK and attaches every event handler. Each show call
 * stores one pending callback in a field. The matching close or show-failure handler invokes that
 * callback and then clears it. A reward flag is set by the rewarded event and read when the video
 * closes. A loaded banner is displayed at once unless remove-ads is set, and failed interstitial
 * or banner loads are requested again straight away.
 */
using System;
using UnityEngine;
using AFramework;
using static AdsManager;

public class AdsIronSource : Singleton<AdsIronSource>
{
    static string sAppKey = "YOUR_IRONSOURCE_APP_KEY";

    /// <summary>
    /// Set in Init and forwarded every SDK availability change; left null if Init is given null.
    /// </summary>
    Action<bool> mRewardVideoAvailableCallback;
    /// <summary>
    /// Holds the callback of the rewarded video now showing; it is cleared right after it runs, so
    /// a later close or failure event cannot call it a second time.
    /// </summary>
    Action<AdsVideoEndError> mOnAdsVideoEnd;
    /// <summary>
    /// Reset to false by PlayRewardVideo and set to true by the rewarded event; the close handler
    /// reads it to choose None or UserCancel.
    /// </summary>
    bool mHaveReward = false;

    /// <summary>
    /// True from the interstitial opened event until close or show failure; IsShowInterstitial
    /// returns it.
    /// </summary>
    public bool mIsShowingInterstitial = false;
    Action mOnInterstitialEnd;

    /// <summary>
    /// Tracks only the calls made through ShowBanner and HideBanner here, not whether the SDK
    /// actually has a banner on screen.
    /// </summary>
    bool mIsBannerShowing = false;

    public void Init(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback)
    {
        mRewardVideoAvailableCallback = rewardVideoAvailableCallback;
        IronSource.Agent.init(sAppKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);

        // Rewarded
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        // Interstitial
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        // The first interstitial load is requested after the interstitial handlers are attached,
        // so a load failure already reaches the retry handler.
        LoadInterstitial();

        // Banner

        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;

        // When remove-ads is already on at startup, no banner is loaded and no listener is added.
        if (AdsManager.IsRemoveAds == false)
        {
            LoadBanner();
            // The listener only hides the banner; turning remove-ads back off does not load a
            // banner again through this code.
            AdsManager.OnRemoveAdsChanged += () => 
            { 
                if(AdsManager.IsRemoveAds) HideBanner(); 
            };
        }

        IronSource.Agent.validateIntegration();
    }

    public void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError obj)
    {
        // A failed show ends with no reward, so the caller is told UserCancel.
        if (mOnAdsVideoEnd != null)
            mOnAdsVideoEnd(AdsVideoEndError.UserCancel);
        mOnAdsVideoEnd = null;
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement obj)
    {
        mHaveReward = true;
    }

    void RewardedVideoAdEndedEvent()
    {
    }

    void RewardedVideoAdStartedEvent()
    {
    }

    void RewardedVideoAvailabilityChangedEvent(bool obj)
    {
        if (mRewardVideoAvailableCallback != null)
            mRewardVideoAvailableCallback(obj);
    }

    void RewardedVideoAdClosedEvent()
    {
        if (mOnAdsVideoEnd != null)
        {
            // The result is None only if the rewarded event arrived before this close; otherwise
            // the player is treated as having cancelled.
            mOnAdsVideoEnd(mHaveReward ? AdsManager.AdsVideoEndError.None : AdsManager.AdsVideoEndError.UserCancel);
            mOnAdsVideoEnd = null;
        }
    }

    void RewardedVideoAdOpenedEvent()
    {
    }

    /// <summary>
    /// Returns true once a show has been started, and the callback then runs later from the close
    /// or failure handler; when no video is ready, the callback runs at once with UserCancel and
    /// the method returns false.
    /// </summary>
    public bool PlayRewardVideo(Action<AdsVideoEndError> callback)
    {
        if (IsVideoAvaiable())
        {
            // Cleared before showing so that a reward from an earlier video cannot mark this one
            // as rewarded.
            mHaveReward = false;
            mOnAdsVideoEnd = callback;
            IronSource.Agent.showRewardedVideo();
            return true;
        }
        else
        {
            if (callback != null)
                callback(AdsVideoEndError.UserCancel);
            return false;
        }
    }

    public bool IsVideoAvaiable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    public bool IsInterstitialAvaiable()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    public bool IsShowInterstitial()
    {
        return mIsShowingInterstitial;
    }

    /// <summary>
    /// When no interstitial is ready, the callback is not called here; AdsManager.ShowInterstitial
    /// checks readiness first and calls the callback itself in that case.
    /// </summary>
    public bool ShowInterstitial(Action callback)
    {
        if (IronSource.Agent.isInterstitialReady())
        {
            mOnInterstitialEnd = callback;
            IronSource.Agent.showInterstitial();
            return true;
        }
        else
        {
            // A show request that finds nothing ready also asks the SDK to load the next
            // interstitial.
            LoadInterstitial();
            return false;
        }
    }

    void LoadInterstitial()
    {
        IronSource.Agent.loadInterstitial();
    }

    /// <summary>
    /// Reached on a real close and also from a show failure: it runs and clears the stored
    /// callback, drops the showing flag, and loads the next interstitial.
    /// </summary>
    void InterstitialAdClosedEvent()
    {
        if (mOnInterstitialEnd != null)
        {
            mOnInterstitialEnd();
            mOnInterstitialEnd = null;
        }
        mIsShowingInterstitial = false;
        LoadInterstitial();
    }

    void InterstitialAdOpenedEvent()
    {
        mIsShowingInterstitial = true;
    }

    void InterstitialAdClickedEvent()
    {
    }

    void InterstitialAdShowFailedEvent(IronSourceError obj)
    {
        // A failed show ends as a close does, so the waiting game flow goes on.
        InterstitialAdClosedEvent();
    }

    void InterstitialAdShowSucceededEvent()
    {
    }

    void InterstitialAdLoadFailedEvent(IronSourceError obj)
    {
        // Retries right away on every load failure; this code sets no delay and no retry limit.
        LoadInterstitial();
    }

    void BannerAdLeftApplicationEvent()
    {
    }

    void BannerAdScreenDismissedEvent()
    {
    }

    void BannerAdScreenPresentedEvent()
    {
    }

    void BannerAdClickedEvent()
    {
    }

    void BannerAdLoadFailedEvent(IronSourceError obj)
    {
        // A failed banner load is requested again right away, with no delay or limit here.
        LoadBanner();
    }

    void BannerAdLoadedEvent()
    {
        // Each loaded banner goes through ShowBanner, so the remove-ads check still applies.
        ShowBanner();
    }

    public void LoadBanner()
    {
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public void ShowBanner()
    {
        // With remove-ads on, the method returns before displaying and leaves mIsBannerShowing
        // unchanged.
        if (AdsManager.IsRemoveAds)
            return;
        IronSource.Agent.displayBanner();
        mIsBannerShowing = true;
    }

    public void HideBanner()
    {
        IronSource.Agent.hideBanner();
        mIsBannerShowing = false;
    }

    public bool IsBannerShowing()
    {
        return mIsBannerShowing;
    }
}
