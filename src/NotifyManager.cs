/*
 * Toast notifier reached through a static instance. ShowNotify sets the text, shows the group,
 * restarts the animation and hides the group after the clip length. It cancels any pending hide,
 * so a repeated call restarts the timer. Preset messages wrap it, and ShowRewardVoSo only switches
 * on the second group.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NotifyManager : MonoBehaviour
{
    public Text TxtContent;
    public Animator Ani;
    public static NotifyManager Instance;
    private Tween _playTween;
    public GameObject Group;
    public GameObject VoSoGroup;

    void Awake()
    {
        Instance = this;
        Group.SetActive(false);
        VoSoGroup.SetActive(false);
    }

    public void ShowNotify(string content)
    {
        TxtContent.text = content;
        Group.SetActive(true);
        Ani.Play(0, 0, 0);
        if(_playTween != null) 
        {
            _playTween.Kill();
        }
        // The length is read right after Play, from the state active on layer 0 at that moment.
        _playTween = DOVirtual.DelayedCall(Ani.GetCurrentAnimatorStateInfo(0).length, () => {
            Group.SetActive(false);
        });
    }

    public void ShowComingSoon()
    {
        ShowNotify("Coming Soon!");
    }

    public void ShowAdsAreNotAvailable()
    {
        ShowNotify("Ads are not available!");
    }

    public void ShowNotify2()
    {
        ShowNotify("You don't have enough resources!");
    }

    public void ShowRewardVoSo()
    {
        VoSoGroup.SetActive(true);
    }
}
