/*
 * Offers one random promo pack that has not been bought yet and grants its items when the in-app
 * purchase succeeds. Pack data and pack config are read as parallel lists by index, and a pack's
 * Type value is used as the index into the panel list, the config list and the reward branches.
 * Once a pack is marked unlocked it leaves the random pool, and pack 2 marks every pack unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable config for one pack: its type, the dollar price shown and the store key passed to
/// the purchase call.
/// </summary>
[System.Serializable]
public class PromoPackInfor
{
    public PromoPackType Type;
    public float Price;
    public string IapKey;
}

public class PromoPack : MonoBehaviour
{
    public List<GameObject> Group;
    public int CurIndex;
    public Text TxtPrice;

    public void ShowPromoPack()
    {
        List<PromoPackInfor> randomPacks = new List<PromoPackInfor>();
        List<PromoPackData> promoDatas = GameData.Instance.PromoDatas.Items;
        List<PromoPackInfor> promoInfors = GameData.Instance.PromoPackInfors;
        for (int i = 0; i < promoDatas.Count; i++)
        {
            // promoDatas[i] and promoInfors[i] describe the same pack, so both lists need the same
            // order, and the config list needs at least as many entries.
            if (!promoDatas[i].IsUnlock)
            {
                randomPacks.Add(promoInfors[i]);
            }
        }
        if (randomPacks.Count > 0)
        {
            int x = Random.Range(0, randomPacks.Count);
            CurIndex = (int)randomPacks[x].Type;
            ShowGroup(CurIndex);
        }
        else
        {
            // With nothing left to offer, the panels are hidden, but this object's own active
            // state is left unchanged.
            foreach (var item in Group)
            {
                item.SetActive(false);
            }
        }


    }
    public void ShowGroup(int groupIndex)
    {
        foreach (var item in Group)
        {
            item.SetActive(false);
        }
        Group[groupIndex].SetActive(true);
        // The price comes from the config at the same index used for the panel, so Group and
        // PromoPackInfors must share one order.
        TxtPrice.text = "$" + GameData.Instance.PromoPackInfors[groupIndex].Price;
        gameObject.SetActive(true);
    }

    public void PromoPackClick()
    {
        // The index is copied before the asynchronous purchase, so the reward still matches the
        // bought pack if CurIndex changes in between.
        int index = CurIndex;
        PromoPackInfor CurData = GameData.Instance.PromoPackInfors[index];
        UnityIap.Instance.BuyConsumable(CurData.IapKey, () =>
        {
            // Pack 0 gives skin 1 and weapon level 4 for Spear; pack 1 adds skins 2 and 3 plus
            // level 4 for Bow and Hammer.
            if (index == 0)
            {
                GameData.Instance.SkinDatas.UnlockItem(1);
                GameData.Instance.WeaponDatas.Weapons[(int)BulletType.Spear].Levels[4].IsUnlock = true;
                GameData.Instance.WeaponDatas.Weapons[(int)BulletType.Spear].SaveData();
            }
            else if (index == 1)
            {
                GameData.Instance.SkinDatas.UnlockItem(1);
                GameData.Instance.SkinDatas.UnlockItem(2);
                GameData.Instance.SkinDatas.UnlockItem(3);
                GameData.Instance.WeaponDatas.Weapons[(int)BulletType.Spear].Levels[4].IsUnlock = true;
                GameData.Instance.WeaponDatas.Weapons[(int)BulletType.Bow].Levels[4].IsUnlock = true;
                GameData.Instance.WeaponDatas.Weapons[(int)BulletType.Hammer].Levels[4].IsUnlock = true;
                GameData.Instance.WeaponDatas.Weapons[(int)BulletType.Spear].SaveData();
                GameData.Instance.WeaponDatas.Weapons[(int)BulletType.Bow].SaveData();
                GameData.Instance.WeaponDatas.Weapons[(int)BulletType.Hammer].SaveData();
            }
            else if (index == 2)
            {
                GameData.Instance.SkinDatas.UnlockItem(1);
                GameData.Instance.SkinDatas.UnlockItem(2);
                GameData.Instance.SkinDatas.UnlockItem(3);
                GameData.Instance.SkinDatas.UnlockItem(4);
                GameData.Instance.SkinDatas.UnlockItem(5);
                // Besides its own items, this pack marks packs 0 to 3 as bought, so none of them
                // is offered again.
                UnlockAllWeapons();
                GameData.Instance.PromoDatas.UnlockItem(0);
                GameData.Instance.PromoDatas.UnlockItem(1);
                GameData.Instance.PromoDatas.UnlockItem(2);
                GameData.Instance.PromoDatas.UnlockItem(3);
            }
            else if (index == 3)
            {
                UnlockAllWeapons();
            }
            // Shared by every pack: the weapon and skin pages refresh when next enabled, the
            // bought pack leaves the pool and the panel closes.
            WeaponPage.IsNeedUpdate = true;
            SkinPage.IsNeedUpdate = true;
            GameData.Instance.PromoDatas.UnlockItem(index);
            gameObject.SetActive(false);
        }, null);
    }
    /// <summary>
    /// For each weapon, unlocks one level slot per ready upgrade entry, counting only ready
    /// entries, then saves. For example, entries that are ready, not ready, ready unlock Levels 0
    /// and 1.
    /// </summary>
    void UnlockAllWeapons()
    {
        List<WeaponData> Weapons = GameData.Instance.WeaponDatas.Weapons;
        List<WeaponInfor> weaponInfors = GameData.Instance.WeaponInfors.Weapons;
        int updataIndex = 0;
        foreach (var weaponInfor in weaponInfors)
        {
            updataIndex = 0;
            foreach (var updataInfo in weaponInfor.UpdataInfors)
            {
                if (updataInfo.IsReady)
                {
                    Weapons[(int)weaponInfor.WeapType].Levels[updataIndex].IsUnlock = true;
                    updataIndex++;
                }
            }
            Weapons[(int)weaponInfor.WeapType].SaveData();
        }
    }
    public void ButtonCloseClick()
    {
        gameObject.SetActive(false);
    }
}
