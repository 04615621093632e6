/*
 * Forwards analytics events to every registered IAnalytic backend; Start registers a Facebook
 * backend and initialises it. Purchase totals and the count of days played are stored in
 * PlayerPrefs. The purchase loggers add each price to the total before choosing a spending tier,
 * so the tier includes the current purchase.
 */
using AFramework;
using AFramework.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrackingManager : SingletonMono<TrackingManager>
{
    /// <summary>
    /// Backends are added in Start, so events tracked before Start runs reach none of them.
    /// </summary>
    private List<IAnalytic> Analytics = new List<IAnalytic>();

    public float TotalAmountPurchased
    {
        get { return PlayerPrefs.GetFloat("TotalAmountPurchased"); }
        set { PlayerPrefs.SetFloat("TotalAmountPurchased",value); }
    }

    public int NumberOfDayPlayed
    {
        get { return PlayerPrefs.GetInt("NumberOfDayPlayed", 1); }
        set { PlayerPrefs.SetInt("NumberOfDayPlayed", value); }
    }

    private void Start()
    {
        Analytics.Add(new FacebookAnalytics());
        foreach (var analytic in Analytics)
        {
            analytic.Init();
        }
        CountTheNumberOfDaysPlay();
    }

    public void TrackEvent(string eventName)
    {
        foreach (var analytic in Analytics)
        {
            analytic.TrackEvent(eventName);
        }
    }

    public void TrackEvent(string eventName, Dictionary<string, object> parameters)
    {
        foreach (var analytic in Analytics)
        {
            analytic.TrackEvent(eventName, parameters);
        }
    }

    /// <summary>
    /// Wraps a single key and value in a new dictionary and sends it through the dictionary
    /// overload.
    /// </summary>
    public void TrackEvent(string eventName, string Key, string value)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para[Key] = value;
        TrackEvent(eventName, para);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        foreach (var analytic in Analytics)
        {
            analytic.OnApplicationPause(pauseStatus);
        }
    }

    public void LogBuyWeapon(int maxLevelPlayed, string weaponName, float price)
    {
        // The value sent as Last_Misstion is one more than the value passed in.
        ++maxLevelPlayed;
        TotalAmountPurchased += price;
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("Count_Time", NumberOfDayPlayed);
        para.Add("Last_Misstion", maxLevelPlayed);
        para.Add("Weapon_Name", weaponName);
        string group = string.Empty;
        // Tiers use upper bounds that include their limit: a total of 0 is Free, 3 is Minnow, 20
        // is Dolphin, 20.5 is Whale and 60 is SuperWhale.
        if (TotalAmountPurchased <= 0)
        {
            group = "Free";
        }
        else if (TotalAmountPurchased <= 5)
        {
            group = "Minnow";
        }
        else if (TotalAmountPurchased <= 20)
        {
            group = "Dolphin";
        }
        else if (TotalAmountPurchased <= 50)
        {
            group = "Whale";
        }
        else
        {
            group = "SuperWhale";
        }
        para.Add("Buy_Type", group);
        TrackEvent("BuyWeapon", para);
    }

    public void LogBuySkin(int maxLevelPlayed, string skinIndex, float price)
    {
        ++maxLevelPlayed;
        TotalAmountPurchased += price;
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("Count_Time", NumberOfDayPlayed);
        para.Add("Last_Misstion", maxLevelPlayed);
        para.Add("Skin_Index", skinIndex);
        string group = string.Empty;
        if (TotalAmountPurchased <= 0)
        {
            group = "Free";
        }
        else if (TotalAmountPurchased <= 5)
        {
            group = "Minnow";
        }
        else if (TotalAmountPurchased <= 20)
        {
            group = "Dolphin";
        }
        else if (TotalAmountPurchased <= 50)
        {
            group = "Whale";
        }
        else
        {
            group = "SuperWhale";
        }
        para.Add("Buy_Type", group);
        TrackEvent("BuySkin", para);
    }

    /// <summary>
    /// Counts distinct days on which the game started. The first run stores today's date without
    /// adding to the count, which already reads as 1 by default. Each later start on a new date
    /// stores that date and adds one.
    /// </summary>
    public void CountTheNumberOfDaysPlay()
    {
        string dateCur = PlayerPrefs.GetString("CurDayPlayed",string.Empty);
        if (dateCur != string.Empty)
        {
            // Dates are compared as short date strings in the current culture, so any different
            // string counts as a new day.
            if (dateCur != System.DateTime.Now.ToShortDateString())
            {
                PlayerPrefs.SetString("CurDayPlayed", System.DateTime.Now.ToShortDateString());
                ++NumberOfDayPlayed;
            }
        }
        else
        {
            PlayerPrefs.SetString("CurDayPlayed", System.DateTime.Now.ToShortDateString());
        }

    }

    public void LogOfflineReward(bool isNormal = true)
    {
        if (isNormal)
        {
            // Both claim kinds send the value "1", and only the parameter key differs.
            TrackEvent("OfflineReward","ClaimX1",1.ToString());
        }
        else
        {
            TrackEvent("OfflineReward", "ClaimX4", 1.ToString()); ;
        }
    }

    public void LogDailyBonus(string rewardType, bool isNormal)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("rewardType",rewardType);
        if (isNormal)
        {
            para.Add("rewardBy", "normal");
        }
        else
        {
            para.Add("rewardBy", "video");
        }
        TrackEvent("DailyReward",para);
    }
}
