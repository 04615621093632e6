/*
 * Settings popup whose button handlers each play only the button press sound and do nothing
 * further. It is a plain MonoBehaviour rather than a PageBase, so it has no Show or Hide of its
 * own.
 */
using UnityEngine;


public class PopupSetting : MonoBehaviour
{
    public void ButtonRateClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
    }
    public void ButtonRestoreClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
    }
    public void ButtonLeaderboardClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
    }
    public void ButtonAchievementClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
    }
    public void ButtonFacebookClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
    }
    public void ButtonCloseClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
    }


}
