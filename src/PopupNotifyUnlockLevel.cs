/*
 * Announces a newly unlocked weapon upgrade and lets the player either close it or equip it at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupNotifyUnlockLevel : PageBase
{
    public Image ImgPreview;
    public Text TxtContent;
    int _level, _weaponType, _index;
    public void ShowPopup(Sprite icon, string content, BulletType weaponType, int level, int index)
    {
        _index = index;
        _level = level;
        _weaponType =(int) weaponType;
        ImgPreview.sprite = icon;
        GameHelper.SetSizeFollowHeight(ImgPreview, 150);
        TxtContent.text = content + " unlocked!";
        Show();
    }
    public void ButtonGetClick()
    {
        Hide();
    }
    public void ButtonEquipClick()
    {
        // Equipping copies the stored type, level and index into the current selection and flags
        // the option page to refresh when next enabled.
        OptionPage.IsNeedUpdate = true;
        GameController.Instance.CurrentSelectWeapon = _weaponType;
        GameController.Instance.CurrentWeaponLevel = _level;
        GameController.Instance.CurrentWeaponIndex = _index;
        NotifyManager.Instance.ShowNotify("Equip Done!");
        Hide();
    }
}
