/*
 * Tracks which promo packs are unlocked. The list is saved as JSON under one fixed PlayerPrefs key
 * and padded with locked entries up to the requested count. UnlockItem saves the whole list, but
 * only when it actually changes an entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PromoPackDatas
{
    public List<PromoPackData> Items = new List<PromoPackData>();

    public void LoadData(int numLevel)
    {
        string data = PlayerPrefs.GetString("PromoDatas", string.Empty);

        if (data == string.Empty)
        {
            Items = new List<PromoPackData>();
        }
        else
        {
            Items = JsonHelper.FromJson<PromoPackData>(data);
        }

        // Saved lists longer than numLevel are kept as they are; only shorter ones are padded.
        while (Items.Count < numLevel)
        {
            Items.Add(new PromoPackData());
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
        PlayerPrefs.SetString("PromoDatas", dataToJson);
    }

}

[Serializable]
public class PromoPackData
{
    public bool IsUnlock;
}
