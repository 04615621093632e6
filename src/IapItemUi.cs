/*
 * One store row. Init fills its labels and icon from an IapInfor. The buy button purchases the
 * pack at the row's sibling index and adds that pack's value to total diamonds in the callback
 * passed to BuyConsumable.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapItemUi : MonoBehaviour
{
    public Text TxtPrice;
    public Text TxtValue;
    public Text TxtName;
    public Image ImgIcon;
    public Button ButtonBuy;

    public int Index;

    private void Awake()
    {
        ButtonBuy.onClick.AddListener(ButtonBuyClick);
        // Index comes from position under the parent, so row order must match the order of
        // CoinPacks.
        Index = transform.GetSiblingIndex();
    }

    public void Init(IapInfor infor)
    {
        TxtPrice.text = "$" + infor.Price;
        TxtValue.text = infor.Value.ToString();
        TxtName.text = infor.PackName;
        ImgIcon.sprite = infor.Icon;
    }

    public void ButtonBuyClick()
    {
        UnityIap.Instance.BuyConsumable(GameData.Instance.CoinPackInfors.CoinPacks[Index].Key, () =>
        {
            GameData.TotalDiamond += GameData.Instance.CoinPackInfors.CoinPacks[Index].Value; 
        }, null);
    }
}
