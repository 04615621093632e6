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

        string early = phone.Run("wait 1.5;show");
        string later = phone.Run("wait 2.5");

        Assert.Contains("HomePage/ButtonPlay [button]", early);
        Assert.Contains("music MenuBackgroundSound", early);
        Assert.Contains("IronSource: banner shown", early);
        Assert.DoesNotContain("DataTimeNow", early);
        Assert.Contains("DataTimeNow", later);
    }
}
