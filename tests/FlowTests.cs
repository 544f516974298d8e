using System;
using System.IO;
using System.Linq;
using Xunit;
using static Transcript;

// The rules the jobs rest on that need the running game, through the player. Gift turns are not here:
// UI_Gift is reached by nothing, so no run can take a gift.
public class FlowTests
{
    const string Accounts = Ui + "10_Accounts_Panel/Board/";
    const string Grid = Ui + "6_Mission_Panel/Popup/Clip_Panel/Scroll_View/Grid/";

    [Fact]
    public void OfflineTime_IsCappedAtAnHour_AtTheAverageLevelsRatio_AndNeedsTwoMinutes()
    {
        // Levels 2, 2, 3 average to 2: 0.37 a second, for at most 3600 s.
        var capped = PlayerRun.Start("wait 3\nprint " + Accounts + "Gold_Label\n",
            Returning + "I\tStength_Level\t2\nI\tSpeed_Level\t2\nI\tElasticity_Level\t3\nS\tLastOfflineTime\t" + (Now() - 10000) + "\n");
        Assert.Equal("1332", Text(capped, Accounts + "Gold_Label"));

        // Under 120 s away: no popup, the offline time just moves up to now.
        var brief = PlayerRun.Start("wait 3\nprint " + Ui + "10_Accounts_Panel\n", Returning + "S\tLastOfflineTime\t" + (Now() - 60) + "\n");
        Assert.Contains("10_Accounts_Panel: active=no", brief.Output);
        Assert.InRange(long.Parse(brief.Pref("LastOfflineTime")), Now() - 30, Now());
    }

    [Fact]
    public void NotificationType_FollowsTheGiftAndOfflineTimes()
    {
        // The gift is not due before tonight's 7 pm slot: type 1 if the offline reward is due by then (two
        // minutes after the last offline time), else type 2. From 7 pm the alarm is for the next day, type 0.
        bool nextDay = DateTime.Now.Hour >= 19;
        string gift = "S\tLastGiftTime\t" + (Now() + 2 * 86400) + "\nS\tLastGiftTimeTurn\t2\n";
        foreach (var (offline, type) in new[] { (Now() - 60, 1), (Now() + 2 * 86400, 2) })
        {
            var run = PlayerRun.Start("wait 3\nfocus off\n", Returning + gift + "S\tLastOfflineTime\t" + offline + "\n");
            Assert.Contains("android: setNotificationAlarm(" + (nextDay ? "True, 0, " : "False, " + type + ", "), After(run, "> focus off"));
        }
    }

    [Fact]
    public void OldSave_AnIntGoldMigratesToTheGoldLongString_BallFlagsToTheMaxBallId()
    {
        // The old save kept one flag for each ball, and ball 1's was never set: balls 2 and 3 stay owned.
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        var run = PlayerRun.Start("wait 3\nprint " + Ui + "1_Menu_Panel/Gold_Back/Gold_Label\n",
            Returning + "I\tGold\t777\nI\tHasBallMaxID\t0\nI\tHasBall_2\t1\nI\tHasBall_3\t1\n", file);
        Assert.Equal("777", Text(run, Ui + "1_Menu_Panel/Gold_Back/Gold_Label"));
        Assert.Contains("S\tGoldLong\t777", File.ReadAllLines(file));
        Assert.Equal("3", run.Pref("HasBallMaxID"));
        File.Delete(file);
    }

    [Fact]
    public void Missions_ShowTheirStage_ClaimableRowsFirst_FinishedLast()
    {
        // Long Haul I (1500/1000) and Golfer II (25/20) claimable, the tutorial done, Welcome Back finished.
        string row(int i, string part) => Grid + "Item" + i.ToString("00") + "/" + part;
        var run = PlayerRun.Start("wait 3\nclick " + Ui + "6_Mission_Panel/Mission_Btn\nwait 0.5\n"
            + string.Concat(new[] { 0, 1, 2, 3, 27 }.Select(i => "print " + row(i, "Name_Label") + "\nprint " + row(i, "Slider/Slider_Label") + "\n"))
            + "click " + row(0, "Claim_Btn") + "\nwait 0.5\nprint " + row(0, "Name_Label") + "\nprint " + row(0, "Slider/Slider_Label") + "\n"
            + "back\nwait 1\nclick " + Ui + "6_Mission_Panel/Mission_Btn\nwait 0.5\nprint " + row(0, "Name_Label") + "\nprint " + row(7, "Name_Label") + "\n",
            Returning + "I\tmissionvalue7\t1500\nI\tmissionvalue26\t25\nI\tmissionstate26\t1\nI\tmissionstate1\t3\n");
        string[] names = Printed(run, Grid + "Item00/Name_Label").Select(Text).ToArray();
        Assert.Equal(new[] { "Long Haul I", "Long Haul II", "Golfer II" }, names);
        Assert.Equal(new[] { "1500/1000", "1500/10000" }, Printed(run, row(0, "Slider/Slider_Label")).Select(Text));
        Assert.Equal("Golfer II", Text(run, row(1, "Name_Label")));
        Assert.Equal("25/20", Text(run, row(1, "Slider/Slider_Label")));
        Assert.Equal("Tutorial", Text(run, row(2, "Name_Label")));
        Assert.Equal("Bouncer I", Text(run, row(3, "Name_Label")));       // then the open ones in data order
        Assert.Equal("Welcome Back III", Text(run, row(27, "Name_Label")));
        Assert.Equal("10/10", Text(run, row(27, "Slider/Slider_Label")));
        Assert.Equal("Long Haul II", Text(run, row(7, "Name_Label")));     // claimed: back among the open ones
    }
}
