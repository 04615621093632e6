/*
 * Runs the weapon selection page. Start builds one list entry per weapon upgrade, sorts the
 * entries by display order and gives the container to the scroll; each scroll change resizes the
 * entries and refreshes the info panel for the focused one. Focusing a ready but locked entry
 * opens an unlock popup offering a level gate, an IAP, stones or shells, or rewarded videos. Each
 * purchase path ends in UnlockWeapon, which saves the unlock. Tapping the focused unlocked entry
 * makes it the game's current weapon.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AFramework;

public class WeaponPage : PageBase
{
    public GameObject WeaponItemPrefab;
    public List<WeaponItemUi> Items;
    public Text TxtCurRewardValue;
    public MyScroll1 MyScroll1;

    public Text TxtWeaponName;
    public Text TxtWeaponPrice;
    public Text TxtIapPrice;
    public Text TxtRequireLevel;
    [HideInInspector] public List<WeaponInfor> Weapons;

    [Space(10)]
    [Header("Unlock")]
    public GameObject PopupUnlock;
    public Text TxtPrice;
    public Text TxtDiamondPrice;
    /// <summary>
    /// Set elsewhere to request a refresh. OnEnable clears it and runs UpdateInfor only after Start
    /// has built the list.
    /// </summary>
    public static bool IsNeedUpdate;
    /// <summary>
    /// The entry whose unlock popup is showing. The purchase handlers, UpdateTxtCurReward and
    /// UnlockWeapon all read it, so they rely on a popup having been opened.
    /// </summary>
    private WeaponItemUi _curWeaponItemUi;
    public GameObject ButtonReward;
    public GameObject ButtonDiamond;
    public GameObject ButtonRock;
    public GameObject ButtonIap;
    public GameObject ButtonLevelUnlock;

    bool _isInited = false;

    const string requireLevel = "Require\n Level ";
    void OnEnable()
    {
        if (IsNeedUpdate && _isInited)
        {
            IsNeedUpdate = false;
            UpdateInfor();
        }
    }
    void Start()
    {
        PopupUnlock.SetActive(false);
        MyScroll1.OnChange += UpdateItemsSize;
        InitWeapons();
        MyScroll1.InitItem(WeaponItemPrefab.transform.parent);

        ButtonReward.GetComponent<Button>().onClick.AddListener(OnButtonRewardClick);
        ButtonIap.GetComponent<Button>().onClick.AddListener(OnButtonIapClick);

        ButtonDiamond.GetComponent<Button>().onClick.AddListener(ButtonDiamondUnlockClick);
        _isInited = true;
    }
    public override void Show()
    {
        UiManager.Instance.ShowTotalCoin();
        base.Show();

    }
    public override void Hide()
    {
        base.Hide();
        UiManager.Instance.HideTotalCoin();
    }

    public void InitWeapons()
    {
        var weaponData = GameData.Instance.WeaponInfors;
        Weapons = weaponData.Weapons;
        var WeaponSaveds = GameData.Instance.WeaponDatas.Weapons;
        var parent = WeaponItemPrefab.transform.parent;
        int numWeapons = 0;
        foreach (var item in Weapons)
        {
            numWeapons += item.UpdataInfors.Count;
        }
        // Only missing rows are created. For example, 3 weapons with 4 upgrades each need 12 rows;
        // a container holding the prefab plus 4 other children gets 7 copies, and a fuller
        // container gets none.
        int needCreate = numWeapons - parent.childCount;
        for (int i = 0; i < needCreate; i++)
        {
            Instantiate(WeaponItemPrefab, parent);
        }
        int index = 0;
        foreach (var item in Weapons)
        {
            int level = 0;
            foreach (var info in item.UpdataInfors)
            {
                var weaponItemUi = parent.GetChild(index).GetComponent<WeaponItemUi>();
                // The saved record is indexed by the weapon type's numeric value and then by the
                // upgrade's position. index is the creation order; it becomes WeaponIndex, which
                // is compared with GameController's current weapon index.
                weaponItemUi.Init(info, WeaponSaveds[(int)item.WeapType].Levels[level], item.WeapType, level, index);
                index++;
                level++;
                Items.Add(weaponItemUi);
            }
        }

        // Moving each sorted entry to the end in turn puts these children in Items order. This is
        // the order UpdateInfor indexes by the scroll's RealIndex.
        Items = Items.OrderBy(s => s.Infor.Order).ToList();
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].transform.SetAsLastSibling();
        }
        StartCoroutine(DelayUpdateItemSize());
        UpdateInfor();
    }
    /// <summary>
    /// Entry sizes are applied at the end of the first frame. One frame later the ContentSizeFitter
    /// is disabled, so the container stops resizing with its contents.
    /// </summary>
    IEnumerator DelayUpdateItemSize()
    {
        yield return new WaitForEndOfFrame();
        UpdateItemsSize();
        yield return new WaitForEndOfFrame();
        WeaponItemPrefab.transform.parent.GetComponent<ContentSizeFitter>().enabled = false;
    }
    public void ButtonBackClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        Hide();
        UiManager.Instance.OptionPage.Show();
    }
    public void OnWeaponItemClick(WeaponItemUi weaponItemUi)
    {
        // Tapping an entry other than the focused one only scrolls to it. An entry acts only when
        // it is tapped while focused.
        int curIndex = weaponItemUi.transform.GetSiblingIndex();
        if (curIndex != MyScroll1.CurIndex)
        {
            MyScroll1.FocusIndex(curIndex);
            return;
        }
        if (weaponItemUi.Infor.IsReady)
        {
            if (!weaponItemUi.IsUnlock)
            {
                _curWeaponItemUi = weaponItemUi;
                ShowUnlockPopup(_curWeaponItemUi);
            }
            else
            {
                // Selecting the weapon writes its type, level and creation index to
                // GameController. It also flags the option page to refresh before showing it.
                weaponItemUi.SetSelectState();
                Hide();
                GameController.Instance.CurrentSelectWeapon = (int)weaponItemUi.WeaponType;
                GameController.Instance.CurrentWeaponLevel = weaponItemUi.WeaponLevel;
                GameController.Instance.CurrentWeaponIndex = weaponItemUi.WeaponIndex;
                SoundExt.PlaySound(SoundController.Instance.ButtonPress);
                OptionPage.IsNeedUpdate = true;
                UiManager.Instance.OptionPage.Show();
            }
        }
        else
        {
            NotifyManager.Instance.ShowComingSoon();
        }
    }
    /// <summary>
    /// This is also the scroll's OnChange handler, so every scroll change resizes the entries and
    /// then refreshes the panel.
    /// </summary>
    public void UpdateItemsSize()
    {
        foreach (var item in Items)
        {
            item.UpdateRectFollowAnchorPosition();
        }
        UpdateInfor();
    }
    /// <summary>
    /// -1 means no entry has been shown yet, so the first focus skips the device vibration.
    /// </summary>
    public int CurWeaponIndex = -1;
    public void UpdateInfor()
    {
        // The panel updates only when the focused index changes. For example, moving from 2 to 3
        // vibrates, plays the snap sound and shows entry 3's name and Dame value. It also opens
        // the unlock popup if that entry is ready but locked.
        if (CurWeaponIndex != MyScroll1.RealIndex)
        {
            if (CurWeaponIndex != -1)
            {
                GameController.Instance.RungDevice();
            }
            CurWeaponIndex = MyScroll1.RealIndex;
            var curWeaponUi = Items[CurWeaponIndex];
            TxtWeaponName.text = curWeaponUi.Infor.Name;
            TxtWeaponPrice.text = curWeaponUi.Infor.Dame.ToString();
            SoundExt.PlaySound(SoundController.Instance.ScrollSnap);

            if (curWeaponUi.Infor.IsReady)
            {
                if (!curWeaponUi.IsUnlock)
                {
                    _curWeaponItemUi = curWeaponUi;
                    ShowUnlockPopup(_curWeaponItemUi);
                   
                }
                else
                {
                    PopupUnlock.SetActive(false);
                }
            }
            else
            {
                PopupUnlock.SetActive(false);
            }
        }
        // Every call re-reads the saved records and refreshes the entries saved as unlocked, so
        // unlocks recorded elsewhere appear. Entries saved as locked are left untouched.
        var Savedatas = GameData.Instance.WeaponDatas.Weapons;
        foreach (var item in Items)
        {
            var saved = Savedatas[(int)item.WeaponType].Levels[item.WeaponLevel];
            if (saved.IsUnlock)
            {
                item.SetUnLockState(saved.IsUnlock);
            }
        }


    }

    private void ShowUnlockPopup(WeaponItemUi item)
    {
        var weaponInfor = item.Infor;
        PopupUnlock.SetActive(true);
        // A positive LevelUnlock overrides every other option: LevelUnlock 5 shows "Require\n
        // Level 5" with only the level button visible.
        if (weaponInfor.LevelUnlock > 0)
        {
            TxtRequireLevel.text = requireLevel + weaponInfor.LevelUnlock;
            ButtonLevelUnlock.SetActive(true);
            ButtonIap.SetActive(false);
            ButtonRock.SetActive(false);
            ButtonReward.SetActive(false);
            ButtonDiamond.SetActive(false);
            return;
        }
        else
        {
            ButtonLevelUnlock.SetActive(false);
        }
        // All purchase buttons are hidden first. IAP then shows alone; otherwise a shell button
        // (when IsVoSo) or a stone button shows its price, plus the video button when NumVideo is
        // positive.
        ButtonIap.SetActive(false);
        ButtonRock.SetActive(false);
        ButtonReward.SetActive(false);
        ButtonDiamond.SetActive(false);
        if (weaponInfor.IsIAP)
        {
            ButtonIap.SetActive(true);
            TxtIapPrice.text = "$" + weaponInfor.IapPrice;
            return;
        }
        if(weaponInfor.IsVoSo)
        {
            ButtonDiamond.SetActive(true);
            TxtDiamondPrice.text = weaponInfor.Price.ToString();
        }
        else
        {
            TxtPrice.text = weaponInfor.Price.ToString();
            ButtonRock.SetActive(true);
        }

        if (weaponInfor.NumVideo > 0)
        {
            ButtonReward.SetActive(true);
            UpdateTxtCurReward(weaponInfor.NumVideo);
        }
        else
        {
            ButtonReward.SetActive(false);
        }
    }

    public void ButtonUnlockClick()
    {
        SoundExt.PlaySound(SoundController.Instance.BuyItem);
        // A balance equal to the price is enough. The stones are subtracted after UnlockWeapon has
        // saved the unlock.
        if (GameData.TotalRock >= _curWeaponItemUi.Infor.Price)
        {
            UnlockWeapon();
            GameData.TotalRock -= _curWeaponItemUi.Infor.Price;
            AFramework.SingletonMono<TrackingManager>.instance.LogBuyWeapon(GameController.MaxLVPlayed,_curWeaponItemUi.Infor.Name,0);
        }
        else
        {
            NotifyManager.Instance.ShowNotify("You don't have enough stones!");
        }
    }
    public void ButtonDiamondUnlockClick()
    {
        SoundExt.PlaySound(SoundController.Instance.BuyItem);
        if(GameData.TotalDiamond >= _curWeaponItemUi.Infor.Price)
        {
            UnlockWeapon();
            GameData.TotalDiamond -= _curWeaponItemUi.Infor.Price;
            AFramework.SingletonMono<TrackingManager>.instance.LogBuyWeapon(GameController.MaxLVPlayed,_curWeaponItemUi.Infor.Name,0);
        }
        else
        {
            NotifyManager.Instance.ShowNotify("You don't have enough seashell!");
        }
    }
    public void ClosePopupUnlock()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        PopupUnlock.SetActive(false);
    }

    void OnButtonRewardClick()
    {
        if (SingletonMono<AdsManager>.instance.IsVideoAvaiable())
        {
            SingletonMono<TrackingManager>.instance.TrackEvent("Ads", "Reward", "BuyWeapon");
            SingletonMono<AdsManager>.instance.ShowVideo(error =>
            {
                // Only a video that ends without error counts. The count is saved before the
                // check, so with NumVideo 3 the third completed video unlocks the weapon.
                if (error == AdsManager.AdsVideoEndError.None)
                {
                    _curWeaponItemUi.UnlockData.CurVideo++;
                    GameData.Instance.WeaponDatas.Weapons[(int)_curWeaponItemUi.WeaponType].SaveData();
                    UpdateTxtCurReward(_curWeaponItemUi.Infor.NumVideo);
                    if (_curWeaponItemUi.UnlockData.CurVideo >= _curWeaponItemUi.Infor.NumVideo)
                    {
                        UnlockWeapon();
                        SingletonMono<TrackingManager>.instance.LogBuyWeapon(GameController.MaxLVPlayed,_curWeaponItemUi.Infor.Name,0);
                    }
                }
            });
        }
        else
        {
            NotifyManager.Instance.ShowAdsAreNotAvailable();
        }
    }
    public void OnButtonIapClick()
    {
        var cur = _curWeaponItemUi.Infor;
        // With an empty IapKey the tap does nothing. The unlock and the logging run only in the
        // purchase success callback, and the logged amount is the entry's Price.
        if (cur.IapKey != string.Empty)
        {
            UnityIap.Instance.BuyConsumable(cur.IapKey, () =>
            {
                UnlockWeapon();
                SingletonMono<TrackingManager>.instance.LogBuyWeapon(GameController.MaxLVPlayed,_curWeaponItemUi.Infor.Name,cur.Price);
            }, null);
        }
    }


    void UpdateTxtCurReward(int number)
    {
        // Shows watched videos over required videos, for example 1/3.
        TxtCurRewardValue.text = _curWeaponItemUi.UnlockData.CurVideo + "/" + number;
    }

    /// <summary>
    /// Updates the entry's badge, marks its saved level as unlocked and saves that weapon's data.
    /// It then closes the popup and moves the selection badge to this entry, leaving
    /// GameController's current weapon unchanged.
    /// </summary>
    void UnlockWeapon()
    {
        _curWeaponItemUi.SetUnLockState(true);
        var data = GameData.Instance.WeaponDatas.Weapons[(int)_curWeaponItemUi.WeaponType];
        data.Levels[_curWeaponItemUi.WeaponLevel].IsUnlock = true;
        data.SaveData();
        PopupUnlock.SetActive(false);
        _curWeaponItemUi.SetSelectState();
    }
}
