/*
 * Tracks which skins are unlocked, with a per-skin CurVideo counter. The list is saved as JSON
 * under one fixed PlayerPrefs key and padded with new entries up to the requested count.
 * UnlockItem writes the whole list when it changes an entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkinDatas
{
    public List<SkinData> Items = new List<SkinData>();

    public void LoadData(int numLevel)
    {
        string data = PlayerPrefs.GetString("SkinDatas", string.Empty);

        if (data == string.Empty)
        {
            Items = new List<SkinData>();
        }
        else
        {
            Items = JsonHelper.FromJson<SkinData>(data);
        }

        // Only grows the list, so earlier saved entries keep their state.
        while (Items.Count < numLevel)
        {
            Items.Add(new SkinData());
        }
    }

    public bool UnlockItem(int levelIndex)
    {
        if (levelIndex >= Items.Count)
        {
            return false;
        }
        if (Items[levelIndex].IsUnlock)
        {
            return false;
        }
        Items[levelIndex].IsUnlock = true;
        SaveData();
        return true;
    }

    public void SaveData()
    {
        string dataToJson = JsonHelper.ToJson(Items);
        PlayerPrefs.SetString("SkinDatas", dataToJson);
    }
}

[Serializable]
public class SkinData
{
    public bool IsUnlock;
    public int CurVideo;
}
