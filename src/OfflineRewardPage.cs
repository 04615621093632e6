/*
 * Shows an offline reward with a base amount and a fourfold amount, freezing game time while open
 * and restoring the earlier time scale on close. Taking the base amount closes at once; the
 * fourfold amount needs a rewarded video to finish without error, and if none is available or it
 * fails, the popup stays open. Either way the rocks are spawned from the popup's position before
 * it hides.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class OfflineRewardPage : PageBase
{
    public Text TxtValue1;
    public Text TxtValue2;
    int _value;
    /// <summary>
    /// Saved by Show and restored by Hide; it starts at 0, so Hide must come after a Show.
    /// </summary>
    float curTimeScale;

    public void ShowPopup(int value)
    {
        _value = value;
        TxtValue1.text = value.ToString();
        TxtValue2.text = (value * 4).ToString();
        Show();
    }
    public void ButtonX1Click()
    {
        UiPool.Instance.StartCoroutine(UiPool.Instance.SpawnRock(transform.position, _value));
        Hide();
        TrackingManager.instance.LogOfflineReward(true);
    }
    public void ButtonX4Click()
    {
        if (AdsManager.instance.IsVideoAvaiable())
        {
            TrackingManager.instance.TrackEvent("Ads", "Reward", "X4OfflineReward");
            AdsManager.instance.ShowVideo((error) =>
            {
                if (error == AdsManager.AdsVideoEndError.None)
                {
                    UiPool.Instance.StartCoroutine(UiPool.Instance.SpawnRock(transform.position, _value *4));
                    Hide();
                    TrackingManager.instance.LogOfflineReward(false);
                }
            });
        }
        else
        {
            NotifyManager.Instance.ShowAdsAreNotAvailable();
        }
    }
    public override void Show()
    {
        curTimeScale = Time.timeScale;
        Time.timeScale = 0.0f;
        base.Show();
    }
    public override void Hide()
    {
        Time.timeScale = curTimeScale;
        base.Hide();
    }
}
