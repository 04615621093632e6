/*
 * Meets rewards, ads, analytics events, sound, debug tools and popups the way a player would. Each
 * launch seeds saved prefs through With, then reads its screens or its saved prefs back
 * afterwards. Dates and quit times are written relative to the current clock, so daily and offline
 * rules see a new day or a number of hours away. Later gives a phone past its first launch that
 * has already met today's daily reward, so each test adds only the popup it needs. The ToolTests
 * and HpBarTests classes reuse the Later and Int helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewards, ads, tracking and their rules, each met as a player meets them: a later launch of a phone
/// whose save holds an older date or time away.
/// </summary>
public class RewardTests
{
    /// <summary>
    /// Short dates follow the current culture, the same form in which CurDay is compared and saved.
    /// </summary>
    internal static string Today => DateTime.Now.ToShortDateString();
    static string Yesterday => DateTime.Now.AddDays(-1).ToShortDateString();
    /// <summary>
    /// Writes the quit time as the string of DateTime.ToBinary for the current time minus the given
    /// number of hours.
    /// </summary>
    static string Away(double hours) => DateTime.Now.AddHours(-hours).ToBinary().ToString();

    /// <summary>
    /// A phone past its first launch whose daily reward was already met on that day.
    /// </summary>
    internal static Launch Later(string curDay = null) => new Launch().With("IsFirstPlay", 0).With("CurDay", curDay ?? Today);

    /// <summary>
    /// Reads an int from the prefs the phone saved after its last run.
    /// </summary>
    internal static int Int(Launch phone, string key) => phone.Prefs["Int"][key].GetValue<int>();

    [Fact]
    public void DailyRewardComesOnANewDayAndPaysInFullAndAgainForAVideo()
    {
        var phone = Later(Yesterday);
        using Session play = phone.Play();

        // On a new day the popup offers 200 at index 0. Claiming it normally and then for a video
        // pays 200 twice, giving 400 stones, moves the index to 1 and saves today as CurDay.
        string popup = play.Do("wait 2.5");
        string claimed = play.Do("tap ButtonGet;tap ButtonX2Bonus;wait 3;tap ButtonDone;wait 0.5");

        Assert.Contains("AudioSource: play ShowDailyBonus", popup);
        Assert.Contains("DailyRewardPage/CoinGroup/TxtCoinValue \"200\"", popup);
        Assert.Contains("DailyRewardPage/ButtonGet [button]", popup);
        Assert.Contains("Facebook: event DailyReward rewardType=Coin rewardBy=normal", claimed);
        Assert.Contains("IronSource: rewarded video shown", claimed);
        Assert.Contains("Facebook: event DailyReward rewardType=Coin rewardBy=video", claimed);
        Assert.Contains("AudioSource: play GetDailyBonus", claimed);
        // The part after the first screen marker is the screen itself, which must no longer hold
        // the reward page.
        Assert.DoesNotContain("DailyRewardPage", claimed.Split("-- screen --")[1]);
        Assert.Contains("TxtTotalRock \"400\"", claimed);
        Assert.Equal(1, Int(phone, "CurDailyReward"));
        Assert.Equal(Today, phone.Prefs["String"]["CurDay"].GetValue<string>());
    }

    [Fact]
    public void DailyIndexWrapsAfterTheSeventhDay()
    {
        // Starting at index 6, the day offers 100 and the saved index goes back to 0.
        var phone = Later(Yesterday).With("CurDailyReward", 6);

        string screen = phone.Run("wait 2.5;show;tap ButtonGet;wait 3;show");

        Assert.Contains("DailyRewardPage/CoinGroup/TxtCoinValue \"100\"", screen);
        Assert.Contains("TxtTotalRock \"100\"", screen);
        Assert.Equal(0, Int(phone, "CurDailyReward"));
    }

    [Fact]
    public void OfflineEarningsOfferOnePerQuarterHourAndPayOnceOrFourTimes()
    {
        // Two hours away is 8 quarter hours, so the offer shows 8, or 32 when taken four times
        // with a video.
        var once = Later().With("LastTimeQuit", Away(2));
        var fourfold = Later().With("LastTimeQuit", Away(2));

        // The offer's run must include both time scale 0 and time scale 1; pausing and resuming
        // the app is done with the popup open.
        string offer = once.Run("wait 1.2;pause;resume;show;tap ButtonX1;wait 3;show");
        string video = fourfold.Run("wait 1.2;tap ButtonX4;wait 3;show");

        Assert.Contains("OfflineRewardPage/TxtValue1 \"8\"", offer);
        Assert.Contains("OfflineRewardPage/TxtValue2 \"32\"", offer);
        Assert.Contains("time scale 0", offer);
        Assert.Contains("time scale 1", offer);
        Assert.Contains("Facebook: event OfflineReward ClaimX1=1", offer);
        Assert.Equal(8, Int(once, "TotalRock"));
        Assert.Contains("Facebook: event Ads Reward=X4OfflineReward", video);
        Assert.Contains("IronSource: rewarded video shown", video);
        Assert.Contains("Facebook: event OfflineReward ClaimX4=1", video);
        Assert.Contains("time scale 1", video);
        Assert.Equal(32, Int(fourfold, "TotalRock"));
    }

    [Theory]
    [InlineData(20, "48")]
    [InlineData(0.74, "2")]
    [InlineData(0.1, "1")]
    [InlineData(0.066, null)]
    public void OfflineTimeIsCappedAt12HoursCountedInQuarterHoursAndNeedsOver5Minutes(double hours, string offered)
    {
        // Worked cases: 20 h is capped at 12 h, which gives 48 quarter hours; 0.74 h is 44.4 min,
        // which gives 2; 0.1 h is 6 min, which still gives 1; 0.066 h is about 4 min, which gives
        // no offer.
        string screen = Later().With("LastTimeQuit", Away(hours)).Run("wait 1.2;show");

        if (offered == null)
        {
            Assert.DoesNotContain("OfflineRewardPage", screen);
        }
        else
        {
            Assert.Contains($"OfflineRewardPage/TxtValue1 \"{offered}\"", screen);
        }
    }

    [Fact]
    public void FreeSeashellsPlayAVideoAndAddTenWithTheirNotice()
    {
        var phone = Later();

        string screen = phone.Run("wait 0.1;tap ButtonPlay;wait 0.1;tap ButtonFreeVoSo;show");

        Assert.Contains("Facebook: event Ads Reward=FreeVoSo", screen);
        Assert.Contains("IronSource: rewarded video shown", screen);
        Assert.Contains("TxtTotalDiamond \"10\"", screen);
        // The free video adds 10 to the total, to the saved prefs and to the notice.
        Assert.Contains("NotifyManager/VoSoGroup/TxtVoSo \"+10\"", screen);
        Assert.Equal(10, Int(phone, "TotalDiamond"));
    }

    [Fact]
    public void BannerAndGameOverInterstitialShowUnlessAdsAreRemoved()
    {
        const string gameOver = "wait 0.5;tap ButtonShowDebug;tap ButtonShowGameover;wait 0.5;show";

        // The first launch goes straight into play; the debug page forces game over. With RMS at 1
        // neither the banner nor the interstitial shows, but the popup still does.
        string ads = new Launch().Run(gameOver);
        string removed = new Launch().With("RMS", 1).Run(gameOver);

        Assert.Contains("IronSource: banner shown", ads);
        Assert.Contains("IronSource: interstitial shown", ads);
        Assert.Contains("PopupPage/Gameover/ButtonReplay", ads);
        Assert.DoesNotContain("banner shown", removed);
        Assert.DoesNotContain("interstitial shown", removed);
        Assert.Contains("PopupPage/Gameover/ButtonReplay", removed);
    }

    [Fact]
    public void DaysPlayedGrowOnceADayAndAPurchaseTapIsLoggedWithItsBucket()
    {
        // A launch on the day after CurDayPlayed raises the count from 3 to 4, and the buy event
        // reports 4. A second launch on the same day must leave it at 4.
        var phone = Later().With("CurDayPlayed", Yesterday).With("NumberOfDayPlayed", 3);

        string output = phone.Run("wait 0.1;tap ButtonPlay;tap TabSkin;wait 0.1;tap ButtonBuy");
        phone.Run("wait 0.1");

        Assert.Contains("Purchasing: com.tormevex.ixralin.skin_2 unpaid", output);
        Assert.Contains("Facebook: event BuySkin Count_Time=4 Last_Misstion=1 Skin_Index=2 Buy_Type=Minnow", output);
        Assert.Equal(4, Int(phone, "NumberOfDayPlayed"));
        // The tapped skin's 1.99 price is added to the saved spend total.
        Assert.Equal(1.99f, phone.Prefs["Float"]["TotalAmountPurchased"].GetValue<float>());
    }

    [Theory]
    [InlineData(0f, "Free", false)]
    [InlineData(5f, "Minnow", true)]
    [InlineData(20f, "Dolphin", false)]
    [InlineData(50f, "Whale", true)]
    [InlineData(50.5f, "SuperWhale", false)]
    public void SpendSoFarPutsStoneAndSeashellBuysInABucket(float spent, string bucket, bool weapon)
    {
        // Enough stones and diamonds are seeded for either buy; the spend total alone decides the
        // bucket, e.g. 5 gives Minnow, 50 gives Whale, 50.5 gives SuperWhale.
        var phone = Later().With("TotalAmountPurchased", spent).With("TotalRock", 200).With("TotalDiamond", 50);

        string output = phone.Run(weapon
            ? "wait 0.1;tap ButtonPlay;tap TabWeapon;wait 0.5;tap WeaponItem(Clone);wait 2;tap WeaponItem(Clone);tap ButtonRock"
            : "wait 0.1;tap ButtonPlay;tap TabSkin;wait 0.1;tap ButtonDiamond");

        string item = weapon ? "BuyWeapon Count_Time=1 Last_Misstion=1 Weapon_Name=Spear 2" : "BuySkin Count_Time=1 Last_Misstion=1 Skin_Index=1";
        // The trailing newline makes the bucket name the end of the line, so a shorter name cannot
        // match a longer one.
        Assert.Contains($"Facebook: event {item} Buy_Type={bucket}\n", output);
    }
}

/// <summary>
/// Sound, the debug page, the earlier play menu, the editor menus, notices and the settings popup.
/// </summary>
public class ToolTests
{
    [Fact]
    public void MusicFollowsThePlaceAndSavedSoundSettingsHold()
    {
        var phone = new Launch();

        // The first launch plays music at 0.9. A later launch of the same phone plays menu music,
        // and saved music and sound flags of 0 give volume 0 and no button sound.
        string first = phone.Run("wait 0.5;show");
        string later = phone.Run("wait 0.1;tap ButtonPlay;show");
        string muted = phone.With("IsMusicOn", 0).With("IsSoundOn", 0).Run("wait 0.1;tap ButtonPlay;show");

        Assert.Contains("music InGameSound volume 0.9", first);
        Assert.Contains("music MenuBackgroundSound volume 0.9", later);
        Assert.Contains("AudioSource: play ButtonPress volume 1", later);
        Assert.Contains("music MenuBackgroundSound volume 0\n", muted);
        Assert.DoesNotContain("play ButtonPress", muted);
        Assert.Equal(0, RewardTests.Int(phone, "IsMusicOn"));
    }

    [Fact]
    public void VolumesUnderATenthPlaySilentButAreSavedAsSet()
    {
        var phone = RewardTests.Later().With("BgmVolume", 0.05f).With("SfxVolume", 0.1f);

        // A music volume of 0.05 plays at 0 yet stays 0.05 in the save; a sound volume of exactly
        // 0.1 still plays.
        string screen = phone.Run("wait 0.1;tap ButtonPlay;show");

        Assert.Contains("music MenuBackgroundSound volume 0\n", screen);
        Assert.Contains("AudioSource: play ButtonPress volume 0.1\n", screen);
        Assert.Equal(0.05f, phone.Prefs["Float"]["BgmVolume"].GetValue<float>());
    }

    [Fact]
    public void DebugPageGrantsShowsRewardsUnlocksAndHides()
    {
        var phone = RewardTests.Later();
        using Session play = phone.Play();

        // 1000 stones plus the daily 100 plus the offline 10 gives the total of 1110 checked
        // below; unlocking all levels leaves three open flags in DataMode0.
        string open = play.Do("wait 0.1;tap ButtonShowDebug;tap ButtonAdd1000Rock;tap ButtonAdd1000Diamond;tap ButtonUnlockAllLevel;tap ButtonShowDailyReward");
        string offline = play.Do("tap ButtonGet;wait 2;tap ButtonDone;tap ButtonShowOfflineReward");
        string hidden = play.Do("tap ButtonX1;tap ButtonHideDebug;wait 3");

        Assert.Contains("DebugPage/Group/ButtonResetAll [button]", open);
        Assert.Contains("DailyRewardPage/CoinGroup/TxtCoinValue \"100\"", open);
        Assert.Contains("OfflineRewardPage/TxtValue1 \"10\"", offline);
        Assert.Contains("DebugPage/ButtonShowDebug [button]", hidden);
        Assert.DoesNotContain("DebugPage/Group", hidden);
        Assert.Contains("TxtTotalRock \"1110\"", hidden);
        Assert.Contains("TxtTotalDiamond \"1000\"", hidden);
        Assert.Equal(3, phone.Prefs["String"]["DataMode0"].GetValue<string>().Split("\"IsOpen\":true").Length - 1);
    }

    [Fact]
    public void DebugPageForcesCompleteInPlayAndResetClearsTheSaveAndQuits()
    {
        var phone = new Launch();

        // After ResetAll the app quits, so only one of the two shows prints, and the int and
        // string prefs end up empty.
        string output = phone.Run("wait 0.5;tap ButtonShowDebug;tap ButtonBatTu;tap ButtonShowComplete;wait 0.5;show;tap ButtonResetAll;show");

        Assert.Contains("IronSource: interstitial shown", output);
        Assert.Contains("PopupPage/Complete/ButtonNext", output);
        Assert.Contains("Application.Quit", output);
        Assert.Equal(2, output.Split("-- screen --").Length);
        Assert.Empty(phone.Prefs["Int"].AsObject());
        Assert.Empty(phone.Prefs["String"].AsObject());
    }

    [Fact]
    public void EarlierPlayMenuStartsTheChosenWeaponAndLevelAndHomeReturns()
    {
        var phone = RewardTests.Later();
        using Session play = phone.Play();

        // Choosing WeaponLevel3 and PlayBow saves weapon 1 at level index 2 and plays the idle_3
        // pose. Home returns to the menu with that level button disabled.
        string playing = play.Do("wait 0.1;tap WeaponLevel3;tap PlayBow;wait 0.5");
        string home = play.Do("tap ButtonHome;wait 0.1");

        Assert.Contains("ActionMenu/ButtonHome [button]", playing);
        Assert.DoesNotContain("MainMenu/", playing);
        Assert.Matches(@"\nPlayer \(.*\) idle_3 ", playing);
        Assert.Equal(1, RewardTests.Int(phone, "CurrentSelectWeapon"));
        Assert.Equal(2, RewardTests.Int(phone, "CurrentWeaponLevel"));
        Assert.Contains("MainMenu/WeaponLevel3 [button, disabled]", home);
        Assert.DoesNotContain("ActionMenu/", home);
        Assert.DoesNotContain("\nPlayer (", home);
    }

    [Fact]
    public void EditorMenusRandomiseTheWeaponsIntoDataAndShakeTheCamera()
    {
        string work = Launch.FolderWithData();

        // The menus rewrite the working copy of the weapon file. There are 20 levels in all, with
        // prices from 1000 to 7999 and Dame from 10 to 29. The camera is off its rest point just
        // after each shake and back there one second later.
        string output = new Launch().Run("wait 0.5;menu Random Weapon Price;menu Random Weapon Dame;menu ShakeCam1;wait 0.05;show;wait 1;show;menu ShakeCam2;wait 0.05;show", workingDirectory: work);

        var levels = JsonNode.Parse(File.ReadAllText(Path.Combine(work, "data", "WeaponInfors.json")))["Weapons"].AsArray()
            .SelectMany(weapon => weapon["UpdataInfors"].AsArray()).ToList();
        Assert.Equal(20, levels.Count);
        Assert.All(levels, level => Assert.InRange(level["Price"].GetValue<int>(), 1000, 7999));
        Assert.All(levels, level => Assert.InRange(level["Dame"].GetValue<int>(), 10, 29));
        Assert.All(levels, level => Assert.False(string.IsNullOrEmpty(level["Name"].GetValue<string>())));
        string[] cameras = output.Split('\n').Where(line => line.StartsWith("camera ")).ToArray();
        Assert.NotEqual("camera (0.00, 0.00, -10.00)", cameras[0]);
        Assert.Equal("camera (0.00, 0.00, -10.00)", cameras[1]);
        Assert.NotEqual("camera (0.00, 0.00, -10.00)", cameras[2]);
    }

    [Fact]
    public void NoticesShowAndHideAfterTheirClip()
    {
        using Session play = RewardTests.Later().Play();

        // With no resources the skin and stone buys each show their notice, which is gone 1.1 s
        // later.
        string skin = play.Do("wait 0.1;tap ButtonPlay;tap TabSkin;wait 0.1;tap ButtonDiamond");
        string skinLater = play.Do("wait 1.1");
        string stones = play.Do("tap ButtonBack;tap TabWeapon;wait 0.5;tap WeaponItem(Clone);wait 2;tap WeaponItem(Clone);tap ButtonRock");
        string stonesLater = play.Do("wait 1.1");

        Assert.Contains("NotifyManager/Group/TxtContent \"You don't have enough resources!\"", skin);
        Assert.Contains("NotifyManager/Group/TxtContent \"You don't have enough stones!\"", stones);
        Assert.DoesNotContain("NotifyManager/Group", skinLater);
        Assert.DoesNotContain("NotifyManager/Group", stonesLater);
    }

    [Fact]
    public void SettingsPopupOpensFromLevelSelectPressesAndCloses()
    {
        using Session play = RewardTests.Later().Play();

        string open = play.Do("wait 0.1;tap ButtonPlay;tap TabPlay;wait 0.2;tap ButtonSetting");
        // Five setting buttons plus the close button give six button sounds.
        string closed = play.Do("tap ButtonRate;tap ButtonRestore;tap ButtonLeaderboard;tap ButtonAchievement;tap ButtonFacebook;tap ButtonCloseSetting");

        Assert.Contains("LevelPage/PopupSetting/ButtonCloseSetting [button]", open);
        Assert.Equal(6, closed.Split("AudioSource: play ButtonPress").Length - 1);
        Assert.DoesNotContain("PopupSetting", closed);
        Assert.Contains("LevelPage/ButtonSetting [button]", closed);
    }
}

/// <summary>
/// Runs the health bar component on its own object in process.
/// </summary>
public class HpBarTests : InProcessTest
{
    [Fact]
    public void UpdateProgressScalesTheBarAndShowsIt()
    {
        var bar = new GameObject("HpBar").AddComponent<HpBar>();
        bar.Progress = new GameObject("Progress").transform;
        bar.Progress.SetParent(bar.transform, false);
        bar.gameObject.SetActive(false);

        // Starting from an inactive bar, a value of 0.4 must activate it and set the bar's x scale
        // to 0.4, leaving y and z at 1.
        bar.UpdateProgress(0.4f);

        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(new Vector3(0.4f, 1f, 1f), bar.Progress.localScale);
    }
}
