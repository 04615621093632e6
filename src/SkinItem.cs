/*
 * One cell of the skin list previews a skin on a Spine animation and offers to buy it by in-app
 * payment, rewarded videos or diamonds, or to use it once it is unlocked. The cell's sibling index
 * is its skin index, used for saving, unlocking and setting the current skin. Init wires the
 * button listeners once, and UpdateState with the state methods then switches which buttons show.
 * The static CurSelected tracks the outlined cell in use, so selecting another cell resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class SkinItem : MonoBehaviour
{
    /// <summary>
    /// Shared by all cells; holds the one cell marked in use, or null before any selection.
    /// </summary>
    public static SkinItem CurSelected;

    public SkeletonGraphic Ani;
    public GameObject ButtonBuy;
    public GameObject ButtonUse;
    public GameObject ButtonDiamond;
    public GameObject ButtonReward;
    public SkinData Data;
    public SkinInfor Infor;
    public Text TxtPrice;
    public Text TxtDiamondValue;
    public Text TxtReward;

    public void Init(SkinInfor infor, SkinData data)
    {
        Infor = infor;
        Data = data;

        Ani.Skeleton.SetSkin(infor.Skin);
        Ani.startingLoop = true;
        Ani.startingAnimation = "idle_1";
        // Empty attachment names become null, which clears that slot.
        Ani.Skeleton.SetAttachment("MatNa", string.IsNullOrEmpty(infor.MatNa) ? null : infor.MatNa);
        Ani.Skeleton.SetAttachment("Ao", string.IsNullOrEmpty(infor.Ao) ? null : infor.Ao);
        Ani.Skeleton.SetAttachment("VayKho", string.IsNullOrEmpty(infor.VayKho) ? null : infor.VayKho);
        Ani.Skeleton.SetAttachment("Non", string.IsNullOrEmpty(infor.Non) ? null : infor.Non);
        // Price means dollars for in-app skins, diamonds for diamond skins and the number of
        // videos needed for video skins.
        if (infor.IsIap)
        {
            TxtPrice.text = "$" + infor.Price;
        }
        else
        {
            TxtDiamondValue.text = infor.Price.ToString();
        }


        if (!data.IsUnlock)
        {
            if (infor.IsIap)
            {
                ButtonDiamond.SetActive(false);
                ButtonReward.SetActive(false);
                ButtonBuy.SetActive(true);
                // Listeners are added rather than replaced, so Init must run only once per cell to
                // avoid duplicate handlers.
                ButtonBuy.GetComponent<Button>().onClick.AddListener(() =>
                {
                    UnityIap.Instance.BuyConsumable(Infor.IapKey, UnlockSkin, null);
                    TrackingManager.instance.LogBuySkin(GameController.MaxLVPlayed, transform.GetSiblingIndex().ToString(), Infor.Price);
                });
            }
            else if (infor.IsVideo)
            {
                ButtonDiamond.SetActive(false);
                ButtonBuy.SetActive(false);
                ButtonReward.SetActive(true);
                ButtonReward.GetComponent<Button>().onClick.AddListener(OnButtonRewardClick);
                UpdateTxtCurReward((int)Infor.Price);

            }
            else
            {
                ButtonBuy.SetActive(false);
                ButtonReward.SetActive(false);
                ButtonDiamond.SetActive(true);
                ButtonDiamond.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // The diamond balance is checked against the float price, then the price is
                    // cut to int before subtracting; this path tracks a price of 0.
                    if (GameData.TotalDiamond >= infor.Price)
                    {
                        GameData.TotalDiamond -= (int)infor.Price;
                        UnlockSkin();
                        TrackingManager.instance.LogBuySkin(GameController.MaxLVPlayed, transform.GetSiblingIndex().ToString(), 0);
                    }
                    else
                    {
                        NotifyManager.Instance.ShowNotify2();
                    }
                });
            }
            ButtonUse.SetActive(false);
        }
        else
        {
            ButtonUse.SetActive(true);
            ButtonDiamond.SetActive(false);
            ButtonBuy.SetActive(false);
            ButtonReward.SetActive(false);
        }
        // The use listener is wired in every case, since a locked cell can show this button later,
        // after unlocking.
        ButtonUse.GetComponent<Button>().onClick.AddListener(() =>
        {
            SetUsedState();
            OptionPage.IsNeedUpdate = true;
            UiManager.Instance.SkinPage.Hide();
            UiManager.Instance.OptionPage.Show();
        });
    }

    private void OnButtonRewardClick()
    {
        if (AdsManager.instance.IsVideoAvaiable())
        {
            TrackingManager.instance.TrackEvent("Ads", "Reward", "BuySkin");
            AdsManager.instance.ShowVideo((error) =>
            {
                if (error == AdsManager.AdsVideoEndError.None)
                {
                    // Each finished video adds one to the saved count; with Price 3 the label goes
                    // 1/3, 2/3, 3/3, and the third video unlocks the skin.
                    Data.CurVideo++;
                    GameData.Instance.SkinDatas.SaveData();
                    UpdateTxtCurReward((int)Infor.Price);
                    if (Data.CurVideo >= Infor.Price)
                    {
                        UnlockSkin();
                    }
                }
            });
        }
        else
        {
            NotifyManager.Instance.ShowAdsAreNotAvailable();
        }
    }
    void UpdateTxtCurReward(int number)
    {
        TxtReward.text = Data.CurVideo + "/" + number;
    }

    public void UpdateState()
    {
        if (Data.IsUnlock)
        {
            // The used state needs both an unlock and a sibling index equal to the saved current
            // skin.
            if (transform.GetSiblingIndex() == GameController.Instance.CurrentSkin)
            {
                SetUsedState();
            }
            else
            {
                SetReadyState();
            }
        }
        else
        {
            SetBuyState();
        }
    }

    public void SetBuyState()
    {
        if (Infor.IsIap)
        {
            ButtonBuy.SetActive(true);
        }
        else if (Infor.IsVideo)
        {
            ButtonReward.SetActive(true);
        }
        else
        {
            ButtonDiamond.SetActive(true);
        }
        ButtonUse.SetActive(false);
        GetComponent<Outline>().enabled = false;
    }

    public void SetReadyState()
    {
        ButtonBuy.SetActive(false);
        ButtonDiamond.SetActive(false);
        ButtonReward.SetActive(false);
        ButtonUse.SetActive(true);
        GetComponent<Outline>().enabled = false;
    }

    /// <summary>
    /// Resets the previous cell to ready first; if that cell is this one, the lines after still
    /// leave it in use.
    /// </summary>
    public void SetUsedState()
    {
        GameController.Instance.CurrentSkin = transform.GetSiblingIndex();
        if (CurSelected != null)
        {
            CurSelected.SetReadyState();
        }
        ButtonBuy.SetActive(false);
        ButtonUse.SetActive(false);
        CurSelected = this;
        // Flags the option page so its character preview shows the new skin when next enabled.
        OptionPage.IsNeedUpdate = true;
        GetComponent<Outline>().enabled = true;
    }
    /// <summary>
    /// Puts the cell in the ready state and saves the unlock under its sibling index; it does not
    /// select the skin.
    /// </summary>
    public void UnlockSkin()
    {
        ButtonUse.SetActive(true);
        ButtonBuy.SetActive(false);
        ButtonDiamond.SetActive(false);
        ButtonReward.SetActive(false);
        SetReadyState();
        GameData.Instance.SkinDatas.UnlockItem(transform.GetSiblingIndex());
    }
}
