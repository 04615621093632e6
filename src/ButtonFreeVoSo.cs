/*
 * Wires the button to a rewarded video. If a video is available, it logs a tracking event and
 * plays it, and grants 10 diamonds only when the video ends with no error; otherwise it shows a
 * not-available notice.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ButtonFreeVoSo : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (AdsManager.instance.IsVideoAvaiable())
            {
                TrackingManager.instance.TrackEvent("Ads","Reward","FreeVoSo");
                
                AdsManager.instance.ShowVideo(error =>
                {
                    if (error == AdsManager.AdsVideoEndError.None)
                    {
                        GameData.TotalDiamond += 10;

                        NotifyManager.Instance.ShowRewardVoSo();
                    }
                });
            }else NotifyManager.Instance.ShowAdsAreNotAvailable();
        });
    }
}
