/*
 * One entry in the weapon list. Init records the weapon's type, level, creation index and saved
 * unlock record, sets and sizes the icon, and applies the lock badge. For unlocked entries, the
 * badge shows only on the entry whose index matches GameController's current weapon index. The
 * static CurSelected lets the badge move off the previous selection. Clicks are forwarded to the
 * weapon page.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemUi : BaseScrollItemUi
{
    public static WeaponItemUi CurSelected;
    public Image Icon;
    public WeaponUpdataInfor Infor;
    public Image ImgState;
    public bool IsUnlock;
    public Sprite UnlockedSprite;
    public Sprite LockSprite;
    public Sprite SelectedSprite;
    public BulletType WeaponType;
    public int WeaponLevel;
    public int WeaponIndex;
    public WeaponUnlockData UnlockData;
    public void Init(WeaponUpdataInfor infor, WeaponUnlockData data, BulletType weaponType, int weaponLevel, int index)
    {
        UnlockData = data;
        WeaponType = weaponType;
        WeaponLevel = weaponLevel;
        WeaponIndex = index;
        Icon.sprite = infor.Icon;
        GameHelper.SetSizeFollowHeight(Icon, 200);
        Infor = infor;
        UpdateWeapon();
        if (!Infor.IsReady)
        {
            // Upgrades that are not yet ready are dimmed to grey at half opacity.
            Icon.color = new Color(.8f, .8f, .8f, 0.5f);
        }
    }

    public void UpdateState()
    {
        if (UnlockData.IsUnlock)
        {
            if (WeaponIndex == GameController.Instance.CurrentWeaponIndex)
            {
                SetSelectState();
            }
            else
            {
                SetReadyState();
            }
        }
    }

    public void UpdateWeapon()
    {
        SetUnLockState(UnlockData.IsUnlock);
    }

    public void OnWeaponItemClick()
    {
        UiManager.Instance.WeaponPage.OnWeaponItemClick(this);
    }

    public void SetUnLockState(bool unUnlock)
    {
        IsUnlock = unUnlock;
        if (IsUnlock)
        {
            ImgState.sprite = UnlockedSprite;
        }
        else
        {
            ImgState.sprite = LockSprite;
        }
        // The badge is enabled before UpdateState runs. As a result, locked entries always show
        // the lock sprite, while unlocked entries keep the badge only if they are current.
        GameHelper.SetSizeFollowHeight(ImgState, 100);
        ImgState.enabled = true;
        UpdateState();
    }

    public void SetSelectState()
    {
        if (CurSelected != null)
        {
            CurSelected.SetReadyState();
        }
        ImgState.enabled = true;
        CurSelected = this;
    }

    public void SetReadyState()
    {
        ImgState.enabled = false;
    }
}
