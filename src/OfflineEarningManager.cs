/*
 * Grants an offline reward based on how long the app was away. The quit time is stored in
 * PlayerPrefs as a DateTime binary string on pause. It is checked one second after start and on
 * each resume. A gap over five minutes, capped at twelve hours, opens the reward popup with one
 * unit per fifteen minutes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class OfflineEarningManager : MonoBehaviour
{
	public float NumPerMunite;
	
    private bool _isInited;
	void Start ()
	{
	    StartCoroutine(DelayCheck());
	   
	}

    IEnumerator DelayCheck()
    {
        yield return new WaitForSeconds(1);
        _isInited = true;
        CheckOfflineEarning();
    }
    public long LastTimeQuit
    {
        get
        {
            // When nothing is saved, the default is now, so a first launch measures about zero
            // seconds and shows no reward.
            return long.Parse(PlayerPrefs.GetString("LastTimeQuit", GetDateTimeBinary().ToString()));
        }
        set
        {
            PlayerPrefs.SetString("LastTimeQuit",value.ToString());
        }
    }
    
    public long GetDateTimeBinary()
    {
        return DateTime.Now.ToBinary();
    }

    public DateTime GetDateTime()
    {
        return DateTime.Now; 
    }
    
    
    public void CheckOfflineEarning()
    {
        DateTime now = GetDateTime();
        DateTime prev = DateTime.FromBinary(LastTimeQuit);
        TimeSpan timeSinceLastQuit = now.Subtract(prev);
        var second = timeSinceLastQuit.TotalSeconds;
        // Capping the gap at 12 hours keeps the reward at 48 or less.
        if (second >= 12*3600)
        {
            second = 12 * 3600;
        }
        if (second > 300)
        {
            // Two hours is 7200 s, and 7200/60/15 gives 8; ten minutes gives 0.67, which truncates
            // to 0 and is then raised to 1.
            int reward = (int)(second / 60 / 15);
            if (reward < 1) reward = 1;
            if (GameController.GameState != GameState.Playing && GameController.GameState != GameState.Gameover)
            {
                UiManager.Instance.ShowTotalCoin();
            }
            
            UiManager.Instance.OfflineRewardPage.ShowPopup(reward);
        }
    }

    public void SaveLastTime()
    {
        DateTime now = GetDateTime();
        LastTimeQuit = now.ToBinary();
        
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveSomeThingOnPause();
        }
        else
        {
            // Resuming before the first delayed check, or while the reward popup is open, is
            // skipped, so the reward is not shown twice.
            if (_isInited && !UiManager.Instance.OfflineRewardPage.gameObject.activeInHierarchy)
                CheckOfflineEarning();
        }
    }

    void SaveSomeThingOnPause()
    {
        // While the reward popup is open, the stored quit time is left unchanged.
        if (!UiManager.Instance.OfflineRewardPage.gameObject.activeInHierarchy)
        { 
            LastTimeQuit = GetDateTime().ToBinary();
        }
    }
}
