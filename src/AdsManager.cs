using AFramework;
using System;
using UnityEngine;

public class AdsManager : SingletonMono<AdsManager>
{
    public enum AdsVideoEndError
    {
        UserCancel,
        None
    }

    private event Action<bool> OnAdsVideoAvaiable;
    public event Action<bool> OnOfferRewardAvaiable;
    public static Action OnRemoveAdsChanged;
    public bool AutoRequestVideo = true;
    public static bool IsRemoveAds
    {
        get
        {
            return PlayerPrefsUtility.GetBool("RMS", false);
        }
        set
        {
            PlayerPrefsUtility.SetBool("RMS", value);
            if (OnRemoveAdsChanged != null)
                OnRemoveAdsChanged();
        }
    }
    // Use this for initialization
    private void Start()
    {
        AdsIronSource.I.Init(OnAdsAvalable, OnOfferWallAvailable);
    }
    private void OnEnable()
    {
    }
    private void OnDisable()
    {
    }

    void OnApplicationPause(bool isPaused)
    {
        AdsIronSource.I.OnApplicationPause(isPaused);

    }

    public void RequestVideo()
    {
    }

    public bool ShowVideo(Action<AdsVideoEndError> callback)
    {
        return AdsIronSource.I.PlayRewardVideo(callback);
    }

    void OnAdsAvalable(bool result)
    {
        if (OnAdsVideoAvaiable != null)
            OnAdsVideoAvaiable(result);
    }
    void OnOfferWallAvailable(bool result)
    {
        if (OnOfferRewardAvaiable != null)
            OnOfferRewardAvaiable(result);
    }

    public void RegisterAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable += callback;
        RequestVideo();
    }

    public void UnRegisterAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable -= callback;
    }
    public bool IsVideoAvaiable()
    {
        return AdsIronSource.I.IsVideoAvaiable();
    }

    public bool IsInterstitialAvaiable()
    {
        return AdsIronSource.I.IsInterstitialAvaiable();
    }


    public bool ShowInterstitial(Action callback)
    {
        if (IsRemoveAds)
        {
            callback();
            return false;
        }
        if (IsEditor())
        {
            callback();
            return false;
        }
        if (!IsInterstitialAvaiable())
        {
            callback();
            return false;
        }
        return AdsIronSource.I.ShowInterstitial(callback);
    }

    public bool IsShowInterstitial()
    {
        return AdsIronSource.I.IsShowInterstitial();
    }

    public bool IsOfferWallAvaiable()
    {
        return false;
    }
    public bool ShowOfferWall(Action<int> callback)
    {
        return false;
    }

    public bool IsEditor()
    {
#if UNITY_IPHONE || UNITY_ANDROID
        return false;
#else
        return true;
#endif
    }

    public void ShowBanner()
    {
        AdsIronSource.I.ShowBanner();
    }
    public void HideBanner()
    {
        AdsIronSource.I.HideBanner();
    }

    public bool IsBannerShowing()
    {
        return AdsIronSource.I.IsBannerShowing();
    }
}
