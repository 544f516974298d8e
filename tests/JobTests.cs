using System.Linq;
using Xunit;

// One short test a job of shared/jobs.md, each through the player as a person would run it.
public class JobTests
{
    [Fact]
    public void J1_StartAndLoad_GrantsFirstRunGold()
    {
        var run = PlayerRun.Start("wait 3.5\nprint UI Root/1_Menu_Panel/Gold_Back/Gold_Label\n");
        Assert.Equal(0, run.ExitCode);
        Assert.Contains("Gold_Label: active=yes", run.Output);
        Assert.Contains("text=\"300\"", run.Output);
        Assert.Equal("300", run.Pref("GoldLong"));
    }
}
