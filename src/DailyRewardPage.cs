/*
 * Shows and grants a rotating daily reward, keeping a reward index and the last date seen in
 * PlayerPrefs. CheckDailyBonus runs the day check. On a new date it advances the index, wrapping
 * to zero past the end of Days, opens the page and shows the coin or diamond panel. The Get button
 * calls Process, which starts a UiPool coroutine with the day's value and switches to the done
 * state. A rewarded video through the double button then runs Process a second time.
 */
using System;
using System.Collections.Generic;
using AFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardPage : PageBase
{
    public Text TxtValue;
    public GameObject ButtonGet;
    public GameObject ButtonDone;
    public GameObject CoinGroup;
    public GameObject DiamondGroup;
    public Text TxtCoinValue;
    public Text TxtDiamondValue;
    public GameObject ButtonX2Bonus;

    public List<DailyRewardInfor> Days;

    [SerializeField]
    private int _curDay;

    /// <summary>
    /// Every get and set goes straight to PlayerPrefs, so the increment in CheckDailyBonus reads
    /// and writes the stored value. A missing key reads as 0.
    /// </summary>
    public int CurDailyReward
    {
        get { return PlayerPrefs.GetInt("CurDailyReward"); }
        set { PlayerPrefs.SetInt("CurDailyReward", value); }
    }

    void Awake()
    {
        // Reads the stored index; CheckDailyBonus refreshes this copy when the day advances, and
        // every reward lookup below goes through it.
        _curDay = CurDailyReward;
        ButtonX2Bonus.GetComponent<Button>().onClick.AddListener(X2BonusClick);
        ButtonX2Bonus.SetActive(false);
    }

    public void OnEnable()
    {
        SetReadyState();
    }

    /// <summary>
    /// The result depends on the order of steps: index advance and wrap, then the stored date, then
    /// showing the page and the matching panel.
    /// </summary>
    public void CheckDailyBonus()
    {
        // An empty stored date means a first run. The date is only recorded, so no reward appears
        // until the date string changes on a later check.
        string curDay = PlayerPrefs.GetString("CurDay", String.Empty);
        if (curDay != String.Empty)
        {

            Debug.Log("DataTimeNow: " + DateTime.Now.ToShortDateString());
            // Any difference in the short date string counts as a new day, not only a later date.
            if (curDay != DateTime.Now.ToShortDateString())
            {
                CurDailyReward++;
                // Wrap example: with 7 entries in Days, index 6 increments to 7, which is not
                // below 7, so it resets to 0.
                if (CurDailyReward >= Days.Count) CurDailyReward = 0;
                _curDay = CurDailyReward;
                PlayerPrefs.SetString("CurDay", DateTime.Now.ToShortDateString());
                SoundExt.PlaySound(SoundController.Instance.ShowDailyBonus);
                Show();

                if (Days[_curDay].Type == DailyRewardType.Coin)
                {
                    ShowRewardCoin();
                }
                else if (Days[_curDay].Type == DailyRewardType.Diamond)
                {
                    ShowRewardDiamond();
                }
            }
        }
        else
        {
            PlayerPrefs.SetString("CurDay", DateTime.Now.ToShortDateString());
        }
    }

    /// <summary>
    /// Rewinds saved state so the next CheckDailyBonus treats today as new. The stored date becomes
    /// yesterday and the index -1, which the increment there turns into 0, the first entry.
    /// </summary>
    public void SubDayAndSave()
    {
        CurDailyReward = -1;
        PlayerPrefs.SetString("CurDay", DateTime.Now.Add(new TimeSpan(-1, 0, 0, 0)).ToShortDateString());
    }

    public void ButtonGetClick()
    {
        SingletonMono<TrackingManager>.instance.LogDailyBonus(Days[_curDay].Type.ToString(), true);
        Process();
    }

    /// <summary>
    /// Reads Days[_curDay], so _curDay must be a valid index. The double button is turned on here
    /// so that a first claim offers the video.
    /// </summary>
    private void Process()
    {
        ButtonX2Bonus.SetActive(true);
        if (Days[_curDay].Type == DailyRewardType.Coin)
        {
            StartCoroutine(UiPool.Instance.SpawnRock(transform.position, Days[_curDay].Value));
        }
        else if (Days[_curDay].Type == DailyRewardType.Diamond)
        {
            StartCoroutine(UiPool.Instance.SpawnDiamond(transform.position, Days[_curDay].Value));
        }

        SetDoneState();
    }

    public void ButtonDoneClick()
    {
        SoundExt.PlaySound(SoundController.Instance.GetDailyBonus);
        Hide();
    }

    public void SetReadyState()
    {
        ButtonDone.SetActive(false);
        ButtonGet.SetActive(true);
    }

    public void SetDoneState()
    {
        ButtonDone.SetActive(true);
        ButtonGet.SetActive(false);
    }

    public void ShowRewardCoin()
    {
        TxtCoinValue.text = Days[_curDay].Value.ToString();
        ShowGroup(CoinGroup);
    }

    public void ShowRewardDiamond()
    {
        TxtDiamondValue.text = Days[_curDay].Value.ToString();
        ShowGroup(DiamondGroup);
    }

    private void ShowGroup(GameObject group)
    {
        // Activates the passed panel and deactivates the other. Passing any other object hides
        // both.
        CoinGroup.SetActive(group == CoinGroup);
        DiamondGroup.SetActive(group == DiamondGroup);
    }

    /// <summary>
    /// Only a video that ends with no error grants anything. It reruns Process to give the reward
    /// again and appends X2 to the shown amount. Any other result changes nothing.
    /// </summary>
    public void X2BonusClick()
    {
        if (SingletonMono<AdsManager>.instance.IsVideoAvaiable())
        {
            SingletonMono<TrackingManager>.instance.TrackEvent("Ads", "Reward", "X2DailyReward");
            SingletonMono<AdsManager>.instance.ShowVideo(error =>
            {
                if (error == AdsManager.AdsVideoEndError.None)
                {
                    ButtonX2Bonus.SetActive(false);
                    Process();

                    if (Days[_curDay].Type == DailyRewardType.Coin)
                    {
                        TxtCoinValue.text += "X2";
                    }
                    else if (Days[_curDay].Type == DailyRewardType.Diamond)
                    {
                        TxtDiamondValue.text += "X2";
                    }

                    // Process turned the double button back on, so it is hidden again after the
                    // doubled claim.
                    ButtonX2Bonus.SetActive(false);
                    SingletonMono<TrackingManager>.instance.LogDailyBonus(Days[_curDay].Type.ToString(), false);
                }
            });
        }
        else
        {
            NotifyManager.Instance.ShowAdsAreNotAvailable();
        }
    }
}
