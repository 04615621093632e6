/*
 * Loads and saves player progress as JSON strings in PlayerPrefs. LevelPlayData builds modes, and
 * each mode's level list is read under the mode name. WeaponDatas builds one entry per weapon in a
 * WeaponInfors asset, and each entry's unlock list is read under the weapon type name. Saved lists
 * are padded with fresh entries up to the needed count, and each unlock writes its whole list
 * back. Because LoadData calls Add on the existing list, Modes or Weapons must already exist
 * before it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelPlayData
{
    public List<ModePlayInfor> Modes;
    public void LoadData(int numLevel)
    {
        // The loop runs once, so exactly one mode named DataMode0 is added on each call.
        for (int i = 0,length = 1; i < length; i++)
        {
            Modes.Add(new ModePlayInfor() { ModeName = "DataMode" + i });
        }
        foreach (var mode in Modes)
        {
            mode.LoadLevelPlayInfor(numLevel);
        }
        // This opens the first level in memory on every load without saving it, and it needs
        // numLevel of at least 1.
        Modes[0].Levels[0].IsOpen = true;
    }
}

[Serializable]
public class ModePlayInfor
{
    public string ModeName;
    public List<LevelPlayInfor> Levels;

    public void LoadLevelPlayInfor(int numLevel)
    {
        string data = PlayerPrefs.GetString(ModeName, string.Empty);

        if (data == string.Empty)
        {
            Levels = new List<LevelPlayInfor>();
        }
        else
        {
            Levels = JsonHelper.FromJson<LevelPlayInfor>(data);
        }

        // Pads only: a saved list longer than numLevel keeps all of its entries.
        while (Levels.Count < numLevel)
        {
            Levels.Add(new LevelPlayInfor());
        }
    }

    public bool UnlockLevel(int levelIndex)
    {
        // Indexes past the end return false without saving, and so does a level that is already
        // open; the index is expected to be non-negative.
        if (levelIndex >= Levels.Count)
        {
            return false;
        }
        if (Levels[levelIndex].IsOpen)
        {
            return false;
        }
        Levels[levelIndex].IsOpen = true;
        SaveLevelPlayInfor();
        return true;
    }

    public void SaveLevelPlayInfor()
    {
        string dataToJson = JsonHelper.ToJson(Levels);
        PlayerPrefs.SetString(ModeName, dataToJson);
    }
}

[Serializable]
public class LevelPlayInfor
{
    public bool IsOpen = false;
    public int NumStar = 0;
}


[Serializable]
public class WeaponDatas
{
    public List<WeaponData> Weapons;
    public void LoadData(WeaponInfors weaponInfors)
    {
        for (int i = 0, length = weaponInfors.Weapons.Count; i < length; i++)
        {
            // Two asset entries with the same WeapType share one name, and so they read and write
            // the same PlayerPrefs key.
            Weapons.Add(new WeaponData() { Name = weaponInfors.Weapons[i].WeapType.ToString(),WeaponName = weaponInfors.Weapons[i].WeapType });
        }
        for (int i = 0; i < Weapons.Count; i++)
        {
            var mode = Weapons[i];
            // Each weapon gets one unlock entry per upgrade entry in the asset, so a weapon with 4
            // upgrades gets at least 4 entries.
            mode.LoadLevelPlayInfor(weaponInfors.Weapons[i].UpdataInfors.Count);
        }
        Weapons[0].Levels[0].IsUnlock = true;
    }
    public WeaponUnlockData GetWeaponUnlockData(int weaponGroup,int weaponIndex)
    {
        // The group index picks the weapon and the second index picks its upgrade level; neither
        // index is range-checked here.
        return Weapons[weaponGroup].Levels[weaponIndex];
    }
}

[Serializable]
public class WeaponData
{
    public string Name;
    public BulletType WeaponName;
    public List<WeaponUnlockData> Levels = new List<WeaponUnlockData>();

    public void LoadLevelPlayInfor(int numLevel)
    {
        string data = PlayerPrefs.GetString(WeaponName.ToString(), string.Empty);

        if (data == string.Empty)
        {
            Levels = new List<WeaponUnlockData>();
        }
        else
        {
            Levels = JsonHelper.FromJson<WeaponUnlockData>(data);
        }

        while (Levels.Count < numLevel)
        {
            Levels.Add(new WeaponUnlockData());
        }
    }

    public bool UnlockItem(int levelIndex)
    {
        if (levelIndex >= Levels.Count)
        {
            return false;
        }
        if (Levels[levelIndex].IsUnlock)
        {
            return false;
        }
        Levels[levelIndex].IsUnlock = true;
        SaveData();
        return true;
    }

    public void SaveData()
    {
        string dataToJson = JsonHelper.ToJson(Levels);
        PlayerPrefs.SetString(WeaponName.ToString(), dataToJson);
    }
}

[Serializable]
public class WeaponUnlockData
{
    public bool IsUnlock;
    public int CurVideo;
}
