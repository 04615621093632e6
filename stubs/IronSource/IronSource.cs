// Stand-in for the ironSource ad SDK's agent (IronSource.Agent): answers at once, without a network.
// After init a rewarded video is always available; an interstitial loads at once and is used up when
// shown; a banner loads at once and is shown or hidden.
public class IronSource
{
    private static IronSource s_Agent;

    private bool _videoAvailable;
    private bool _interstitialReady;
    private bool _bannerLoaded;

    public static IronSource Agent
    {
        get
        {
            if (s_Agent == null)
            {
                s_Agent = new IronSource();
            }
            return s_Agent;
        }
    }

    public bool IsBannerShown { get; private set; }

    public void init(string appKey, params string[] adUnits)
    {
        UnityEngine.Debug.Log("IronSource: init " + string.Join(", ", adUnits));
        if (System.Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0)
        {
            _videoAvailable = true;
            IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(true);
        }
    }

    /// <summary>
    /// There is no integration to check.
    /// </summary>
    public void validateIntegration()
    {
    }

    /// <summary>
    /// Nothing runs in the background, so a pause changes nothing.
    /// </summary>
    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return _videoAvailable;
    }

    public void showRewardedVideo()
    {
        if (!_videoAvailable)
        {
            IronSourceEvents.RaiseRewardedVideoShowFailed(new IronSourceError());
            return;
        }
        UnityEngine.Debug.Log("IronSource: rewarded video shown");
        IronSourceEvents.RaiseRewardedVideoShown(new IronSourcePlacement());
    }

    public bool isInterstitialReady()
    {
        return _interstitialReady;
    }

    public void loadInterstitial()
    {
        _interstitialReady = true;
    }

    public void showInterstitial()
    {
        if (!_interstitialReady)
        {
            IronSourceEvents.RaiseInterstitialShowFailed(new IronSourceError());
            return;
        }
        _interstitialReady = false;
        UnityEngine.Debug.Log("IronSource: interstitial shown");
        IronSourceEvents.RaiseInterstitialShown();
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        _bannerLoaded = true;
        IronSourceEvents.RaiseBannerLoaded();
    }

    public void displayBanner()
    {
        if (_bannerLoaded && !IsBannerShown)
        {
            IsBannerShown = true;
            UnityEngine.Debug.Log("IronSource: banner shown");
        }
    }

    public void hideBanner()
    {
        if (IsBannerShown)
        {
            IsBannerShown = false;
            UnityEngine.Debug.Log("IronSource: banner hidden");
        }
    }
}
