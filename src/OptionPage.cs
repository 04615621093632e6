/*
 * Displays the selected weapon's icon and power and the current skin on a character animation, and
 * sends the tab and back buttons to other pages. Other pages set the static IsNeedUpdate flag so
 * this display is rebuilt the next time the page is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class OptionPage : PageBase
{
    public SkeletonGraphic Ani;
    public Image ImgWeapon;
    public Text TxtPower;

    bool _isInit = false;

    public static bool IsNeedUpdate = false;

    private void OnEnable()
    {
        // OnEnable runs before Start on first activation, so _isInit limits this refresh to later
        // enables; Start does the first one.
        if (_isInit && IsNeedUpdate)
        {
            UpdateUi();
            IsNeedUpdate = false;
        }
    }

    void Start()
    {
        _isInit = true;
        UpdateUi();
    }

    void UpdateUi()
    {
        WeaponUpdataInfor CurInfor = GameData.Instance.GetCurWeaponInfor(GameController.Instance.CurrentSelectWeapon, GameController.Instance.CurrentWeaponLevel);
        ImgWeapon.sprite = CurInfor.Icon;
        TxtPower.text = CurInfor.Dame.ToString();
        GameHelper.SetSizeFollowHeight(ImgWeapon, 200);
        UiManager.Instance.SetSkin(Ani, GameController.Instance.CurrentSkin);
    }
    public void TabWeaponClick()
    {
        Hide();
        UiManager.Instance.WeaponPage.Show();
    }
    public void TabPlayClick()
    {
        Hide();
        UiManager.Instance.LevelPage.Show();
    }
    public void TabSkinClick()
    {
        Hide();
        UiManager.Instance.SkinPage.Show();
    }
    public void ButtonBackClick()
    {
        Hide();
        UiManager.Instance.HomePage.Show();
    }
    public override void Show()
    {
        UiManager.Instance.ShowTotalCoin();
        base.Show();
        // Runs once the page is active and picks a random promo pack on every show.
        UiManager.Instance.PromoPack.ShowPromoPack();
    }
    public override void Hide()
    {
        base.Hide();
        UiManager.Instance.HideTotalCoin();
    }
}
