// Stand-in for the ironSource ad SDK's callbacks (IronSourceEvents) and its small value types.
using System;

// Events for things that never happen here (load failures, clicks, video start/end) are never raised.
#pragma warning disable CS0067
public static class IronSourceEvents
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;
#pragma warning restore CS0067

    internal static void RaiseRewardedVideoAvailabilityChanged(bool available)
    {
        if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available);
    }

    /// <summary>
    /// A watched video: opened, rewarded, closed.
    /// </summary>
    internal static void RaiseRewardedVideoShown(IronSourcePlacement placement)
    {
        // All three fire at once inside showRewardedVideo, whereas the real SDK raises them as the
        // user watches and closes the ad.
        if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent();
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
        if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
    }

    internal static void RaiseRewardedVideoShowFailed(IronSourceError error)
    {
        if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error);
    }

    /// <summary>
    /// A seen interstitial: opened, closed.
    /// </summary>
    internal static void RaiseInterstitialShown()
    {
        // A successful show here never raises onInterstitialAdShowSucceededEvent, which the real
        // SDK raises when an interstitial is shown.
        if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent();
        if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent();
    }

    internal static void RaiseInterstitialShowFailed(IronSourceError error)
    {
        if (onInterstitialAdShowFailedEvent != null) onInterstitialAdShowFailedEvent(error);
    }

    internal static void RaiseBannerLoaded()
    {
        if (onBannerAdLoadedEvent != null) onBannerAdLoadedEvent();
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

/// <summary>
/// Empty here, whereas the SDK's error carries a code and a description.
/// </summary>
public class IronSourceError
{
}

public class IronSourcePlacement
{
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
