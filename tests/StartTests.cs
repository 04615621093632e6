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
        phone.With("CurDay", System.DateTime.Now.AddDays(-1).ToShortDateString());
        using Session later = phone.Play();

        string early = later.Do("wait 1.5");
        string checkedDay = later.Do("wait 1");

        Assert.Contains("HomePage/ButtonPlay [button]", early);
        Assert.Contains("music MenuBackgroundSound", early);
        Assert.Contains("IronSource: banner shown", early);
        Assert.DoesNotContain("DataTimeNow", early);
        Assert.Contains("DataTimeNow", checkedDay);
    }
}
