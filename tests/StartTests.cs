/*
 * Drives the game through Launch scripts of waits, taps, drags and show commands, then checks the
 * screen text for first-launch, later-launch and relaunch behaviour.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchOpensStraightIntoLevelOne()
    {
        string screen = new Launch().Run("wait 1;show");

        Assert.Contains("GamePage/TxtLevel \"Level 1\"", screen);
        Assert.Contains("GamePage/TextWave \"Wave 1\"", screen);
        Assert.Contains("music InGameSound", screen);
        Assert.Contains("Player (-3.30, -3.20, 0.00) idle_1", screen);
        Assert.Contains("hint move right", screen);
        Assert.DoesNotContain("Exception", screen);
    }

    [Fact]
    public void LaterLaunchOpensHomeAndChecksTheDayTwoSecondsIn()
    {
        var phone = new Launch();
        phone.Run("wait 1");
        // Setting CurDay to yesterday's short date gives the later launch a day change to detect.
        phone.With("CurDay", System.DateTime.Now.AddDays(-1).ToShortDateString());
        using Session later = phone.Play();

        // At 1.5 seconds the home page is up but no day check has run; one more second, 2.5 in
        // total, brings the DataTimeNow output.
        string early = later.Do("wait 1.5");
        string checkedDay = later.Do("wait 1");

        Assert.Contains("HomePage/ButtonPlay [button]", early);
        Assert.Contains("music MenuBackgroundSound", early);
        Assert.Contains("IronSource: banner shown", early);
        Assert.DoesNotContain("DataTimeNow", early);
        Assert.Contains("DataTimeNow", checkedDay);
    }

    [Fact]
    public void ProgressAndTheEquippedWeaponAndSkinSurviveARelaunch()
    {
        // IsFirstPlay 0 makes this a later launch; the asserted totals of 50 and 10 mean the
        // weapon and skin bought spent 200 rocks and 50 diamonds.
        var phone = new Launch().With("IsFirstPlay", 0).With("TotalRock", 250).With("TotalDiamond", 60);
        // The swipe moves the scroll 200 units left, from 1000 to 800, then waits 1.5 seconds
        // before the rock purchase.
        phone.Run("wait 1;tap ButtonShowDebug;tap ButtonUnlockAllLevel;tap ButtonHideDebug;tap ButtonPlay;wait 0.2;tap TabWeapon;wait 0.5;"
            + "down MyScroll1 1000 500;drag MyScroll1 800 500;up MyScroll1 800 500;wait 1.5;tap ButtonRock;wait 0.2;tap WeaponItem(Clone);wait 0.2;"
            + "tap TabSkin;wait 0.2;tap SkinItem(Clone)/ButtonDiamond;tap SkinItem(Clone)/ButtonUse;wait 0.2");

        string relaunch = phone.Run("wait 1;tap ButtonPlay;wait 0.2;show;tap TabPlay;wait 0.5;show");

        Assert.Contains("OptionPage/ImgWeapon image spear_2", relaunch);
        Assert.Contains("OptionPage/Character skin default wears ao_1,non_1", relaunch);
        Assert.Contains("TxtTotalRock \"50\"", relaunch);
        Assert.Contains("TxtTotalDiamond \"10\"", relaunch);
        // The trailing newline makes the match stop at "3", so a label such as "30" would not
        // count.
        Assert.Contains("LevelItem(Clone)/Child/TxtLevel \"3\"\n", relaunch);
        Assert.DoesNotContain("tinted", relaunch);
    }
}
