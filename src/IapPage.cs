/*
 * Store page that builds and fills one row per coin pack on Start, and hides with a click sound on
 * close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IapPage : PageBase
{
    public GameObject ItemPrefab;
    
    private void Awake()
    {
        
    }

    void Start()
    {
        InitPackages();
    }

    /// <summary>
    /// The prefab's parent holds the rows. Clones are added only until the child count reaches the
    /// pack count: 1 existing child and 4 packs adds 3. Rows are then filled by child position.
    /// </summary>
    void InitPackages()
    {
        Transform itemContainer = ItemPrefab.transform.parent;
        List<IapInfor> infors = GameData.Instance.CoinPackInfors.CoinPacks;
        int totalItem = infors.Count;
        for (int i = itemContainer.childCount; i < totalItem; i++)
        {
            Instantiate(ItemPrefab, itemContainer);
        }

        for (int i = 0; i < totalItem; i++)
        {
            IapItemUi iapItem = itemContainer.GetChild(i).GetComponent<IapItemUi>();
            iapItem.Init(infors[i]);
        }
    }

    public void ButtonCloseClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        Hide();
    }
}
