using Xunit;

public class JobTests
{
    [Fact]
    public void J5_WinAndNextLevel()
    {
        Play p = Play.OnLevel(2);
        p.Do("tap 0", "tap 1", "tap 0");
        Assert.Equal("WIN", p.Total);
        Assert.True(p.Reported("[sound] win"));
        Assert.Equal(3, p.Pref("playerlevel"));
        p.Do("wait 1", "tap 8");
        Assert.Equal("LEVEL: 3", p.Text("levelText"));
    }
}
