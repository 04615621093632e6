/*
 * Holds the game's data and info assets and two currency totals that are kept in PlayerPrefs,
 * reachable through the static Instance set in Awake. Awake loads each save store, sized from the
 * matching info asset, then unlocks the first skin. It also subscribes to UnityIap.OnInit, which
 * InitializePurchasing calls before UnityPurchasing.Initialize; products are only registered if
 * this subscription exists by then. Level data is only ever read from and written to mode 0.
 */
using System;
using System.Collections.Generic;
using AFramework;
using UnityEngine;
using UnityEngine.Purchasing;

public class GameData : MonoBehaviour
{
    public static GameData Instance;
    
    [Header("UI References")] 
    public MapManager MapManager;

    [Space(10)]
    [Header("Datas")] 
    public LevelPlayData LevelPlayData;

    public WeaponDatas WeaponDatas;

    public SkinDatas SkinDatas;

    public PromoPackDatas PromoDatas;
    
    [Space(10)]
    [Header("Infors")] 
    public WeaponInfors WeaponInfors;

    public CoinPackInfors CoinPackInfors;

    public SkinInfors SkinInfors;

    public static Action OnTotalRockChanged;
    public static Action OnTotalDiamondChanged;

    public List<PromoPackInfor> PromoPackInfors;

    public static int TotalRock
    {
        // PlayerPrefs.GetInt returns 0 when the key has never been written.
        get { return PlayerPrefs.GetInt(nameof(TotalRock)); }
        set
        {
            // Every assignment writes the value and raises the event, even when the value has not
            // changed.
            PlayerPrefs.SetInt(nameof(TotalRock), value);
            if (OnTotalRockChanged != null)
            {
                OnTotalRockChanged();
            }
        }
    }

    public static int TotalDiamond
    {
        get { return PlayerPrefs.GetInt(nameof(TotalDiamond)); }
        set
        {
            PlayerPrefs.SetInt(nameof(TotalDiamond), value);
            if (OnTotalDiamondChanged != null)
            {
                OnTotalDiamondChanged();
            }
        }
    }

    private void Awake()
    {
        Instance = this;

        // Each store is sized from its info source so that save data lines up with the configured
        // levels, weapons, skins and promo packs.
        LevelPlayData.LoadData(MapManager.Levels.Count);
        WeaponDatas.LoadData(WeaponInfors);
        SkinDatas.LoadData(SkinInfors.Skins.Count);
        PromoDatas.LoadData(PromoPackInfors.Count);
        // This runs after loading, so the first skin is unlocked on every launch, whatever was
        // saved.
        SkinDatas.Items[0].IsUnlock = true;
        UnityIap.OnInit += (builder) =>
        {
            // Coin Pack
            foreach (var coinPack in CoinPackInfors.CoinPacks)
            {
                builder.AddProduct(coinPack.Key, ProductType.Consumable);
            }
            //Weapon Upgrade
            foreach (var weapon in WeaponInfors.Weapons)
            {
                // Only upgrades flagged IsIAP become store products; the others are bought outside
                // the store.
                foreach (var upgrateInfor in weapon.UpdataInfors)
                {
                    if (upgrateInfor.IsIAP)
                    {
                        builder.AddProduct(upgrateInfor.IapKey, ProductType.Consumable);
                    }

                }
            }
            //Skin 3D
            foreach (var skin in SkinInfors.Skins)
            {
                // Skins with an empty IapKey are not added to the store.
                if (skin.IapKey != string.Empty)
                {
                    builder.AddProduct(skin.IapKey, ProductType.Consumable);
                }
            }

            foreach (var promoPack in PromoPackInfors)
            {
                if (promoPack.IapKey != string.Empty)
                {
                    builder.AddProduct(promoPack.IapKey, ProductType.Consumable);
                }
            }
        };
        
        
        GameController.MaxLVPlayed = GetMaxLevelPlayedIndex();
    }

    public LevelPlayInfor GetLevelPlayData(int level)
    {
        // No bounds check: level must be a valid index into the levels of mode 0.
        return LevelPlayData.Modes[0].Levels[level];
    }

    public void UnlockLevel(int level)
    {
        // The argument is the index of the level just finished, and the level after it is opened.
        // Finishing index 3 opens index 4. Finishing the last level goes out of range and does
        // nothing.
        level++;
        if (level < LevelPlayData.Modes[0].Levels.Count)
        {
            // A level that is already open is not saved again, and the level page is not flagged
            // for an update.
            if (!LevelPlayData.Modes[0].Levels[level].IsOpen)
            {
                LevelPlayData.Modes[0].Levels[level].IsOpen = true;
                LevelPlayData.Modes[0].SaveLevelPlayInfor();
                LevelPage.IsNeedUpdate = true;
                GameController.MaxLVPlayed = GetMaxLevelPlayedIndex();
            }
        }
    }
    
    [ContextMenu("Random Weapon Price")]
    public void RandomWeaponPrice()
    {
        foreach (WeaponInfor weapon in WeaponInfors.Weapons)
        {
            foreach (WeaponUpdataInfor upgrade in weapon.UpdataInfors)
            {
                // The integer Random.Range excludes its maximum, so prices fall between 1000 and
                // 7999. The result is then saved back to the asset.
                upgrade.Price = UnityEngine.Random.Range(1000, 8000);
            }
        }
        GameHelper.SaveData(WeaponInfors);
    }

    [ContextMenu("Random Weapon Dame")]
    public void RandomWeaponDam()
    {
        foreach (WeaponInfor weapon in WeaponInfors.Weapons)
        {
            foreach (WeaponUpdataInfor upgrade in weapon.UpdataInfors)
            {
                // Damage values fall between 10 and 29.
                upgrade.Dame = UnityEngine.Random.Range(10, 30);
            }
        }

        GameHelper.SaveData(WeaponInfors);
    }

    public int GetMaxLevelPlayedIndex()
    {
        List<LevelPlayInfor> levelInfos = LevelPlayData.Modes[0].Levels;
        int n = levelInfos.Count;

        for (int i = 0; i < n; i++)
        {
            if (!levelInfos[i].IsOpen)
            {
                // Returns the index just before the first closed level. For open flags [true,
                // true, false] the result is 1. If level 0 is closed, the result is -1.
                return i - 1;
            }
        }
        
        // When every level is open, the last index is returned, and an empty list gives -1.
        return n - 1;
    }

    public WeaponUpdataInfor GetCurWeaponInfor(int group, int level)
    {
        return WeaponInfors.Weapons[group].UpdataInfors[level];
    }

}
