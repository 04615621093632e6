/*
 * Builds the skin list by cloning a template cell until there is one cell per skin, then
 * initializes each cell with the matching config and saved data. When the page is reopened after
 * another page sets IsNeedUpdate, every cell rewrites its button state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinPage : PageBase
{
    public static bool IsNeedUpdate = false;


    public GameObject SkinItemPrefab;
    bool isInited = false;

    private void OnEnable()
    {
        // isInited keeps this refresh away from the first enable, which runs before Start builds
        // the list.
        if (isInited && IsNeedUpdate)
        {
            IsNeedUpdate = true;
            Transform parent = SkinItemPrefab.transform.parent;
            int count = parent.childCount;
            for (int i = 0; i < count; i++)
            {
                SkinItem child = parent.GetChild(i).GetComponent<SkinItem>();
                child.UpdateState();
            }
        }
    }
    private void Start()
    {
        InitListSkin();
        isInited = true;
    }

    private void InitListSkin()
    {
        Transform parent = SkinItemPrefab.transform.parent;
        List<SkinInfor> Skins = GameData.Instance.SkinInfors.Skins;
        List<SkinData> GameSkins = GameData.Instance.SkinDatas.Items;
        // The template already sits under the parent, so with 8 skins and 1 child this makes 7
        // clones.
        int betweenNumber = Skins.Count - parent.childCount;
        for (int i = 0; i < betweenNumber; i++)
        {
            Instantiate(SkinItemPrefab, parent);
        }
        betweenNumber = parent.childCount;
        for (int i = 0; i < betweenNumber; i++)
        {
            // Child i is paired with Skins[i] and GameSkins[i], so sibling order is skin order.
            SkinItem child = parent.GetChild(i).GetComponent<SkinItem>();
            child.Init(Skins[i], GameSkins[i]);
            child.UpdateState();
        }
    }
    public void ButtonBackClick()
    {
        Hide();
        UiManager.Instance.OptionPage.Show();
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
}
