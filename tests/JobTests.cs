/*
 * Drives the game through PlayerRun.Start, which takes a script of wait, tap, click, print and
 * back steps and a save made of tab-separated entries, usually put after Returning. Each test then
 * checks what the run printed and what it saved. Printed gathers, in order, the lines printed for
 * one object path. Text, Num, Vec and Angle read single fields out of those lines, After gives the
 * output that follows one script step, and Pref reads a saved value once the run has ended. The
 * waits are timed against the scene start and the swinging aim, so a tap moved by a few hundredths
 * of a second gives another swing, flight and result.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Transcript;

// One short test a job of the play itself (hit, reward, bounce, upgrades, balls, missions, characters), each
// through the player as a person would run it.
// Scene 1 starts about 2.14 s in and the aim starts swinging then: a tap after `wait 3` is a Great swing.
public class JobTests
{
    /// <summary>
    /// Object paths under Ui for the result popup, the upgrade panel and the ball grid. The tests
    /// append child names to these, so renaming a scene object breaks every path built on it.
    /// </summary>
    const string Board = Ui + "10_Accounts_Panel/Board/";
    const string Upgrade = Ui + "1_Upgrade_Panel/ScaleRoot/Anchor/UpgradeBack/";
    const string BallGrid = Ui + "4_Ball_Panel/Popup/Clip_Panel/Scroll_View/Grid/";
    /// <summary>
    /// The rig's bone chain down to the right hand; the club objects Club_1 and Club_2 are printed
    /// under it.
    /// </summary>
    const string Hand = "Player/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/";
    // A Great swing at 276 m (short of the first ball unlock at 300 m) and its result popup.
    const string ShortRound = "wait 3.08\ntap\nwait 9\n";

    /// <summary>
    /// This is the only test started with no save, so it runs the first-run path. The opening
    /// loading bar is caught part full at 1 s and full at 2.1 s, and the in-game loading panel is
    /// already inactive and full. The music is caught part way through its fade and again at volume
    /// 1 two seconds later.
    /// </summary>
    [Fact]
    public void StartAndLoad_BarsFillMusicFadesInFirstRunGold()
    {
        var run = PlayerRun.Start("wait 1\nprint UI Root/Loading_Slider\nwait 1.1\nprint UI Root/Loading_Slider\n"
            + "wait 0.5\nprint " + Ui + "0_Loading_Panel/Loading_Slider\nprint SoundManager/Bgm\n"
            + "wait 2\nprint SoundManager/Bgm\nprint " + GoldLabel + "\n");
        Assert.Equal(0, run.ExitCode);
        var loading = Printed(run, "UI Root/Loading_Slider");
        Assert.InRange(Num(loading[0], "value"), 0.2f, 0.8f);
        Assert.Equal(1f, Num(loading[1], "value"));
        var inGame = Printed(run, Ui + "0_Loading_Panel/Loading_Slider").Single();
        Assert.Contains("active=no", inGame);
        Assert.Equal(1f, Num(inGame, "value"));
        var bgm = Printed(run, "SoundManager/Bgm");
        Assert.InRange(Num(bgm[0], "volume"), 0.05f, 0.95f);
        Assert.Equal(1f, Num(bgm[1], "volume"));
        // A first run starts with 300 gold, which is shown and also saved under GoldLong, and with
        // HasBallMaxID set to 1.
        Assert.Equal("300", Text(Printed(run, GoldLabel).Single()));
        Assert.Equal("300", run.Pref("GoldLong"));
        Assert.Equal("1", run.Pref("HasBallMaxID"));
    }

    [Fact]
    public void HitTheBall_GreatSwingFliesLandsAndShowsTheReward()
    {
        const string label = Ui + "3_Distance_Panel/Slider_Root/Cur_Slider/Cur_Label";
        // The aim is printed 0.36 s before the tap, near the outer end of its swing, and again at
        // the tap. There its angle must lie between the Perfect and Great limits that
        // SwingController exposes.
        var run = PlayerRun.Start("wait 2.64\nprint Swing/Aim\nwait 0.36\ntap\nprint Swing/Aim\nprint " + Ui + "2_Misc_Panel/Evaluate_Sprite\n"
            + "wait 1.5\nprint Ball\nprint Camera_Rig\nprint " + label + "\nwait 1\nprint " + label + "\n"
            + "wait 7\nprint Ball\nwait 0.5\nprint Ball\nprint " + Ui + "2_Misc_Panel/Flag/Flag_Best/Best_Label\n"
            + "print " + Board + "Type_Label\nprint " + Board + "Gold_Label\n", Returning);
        // Angle turns the y euler angle into a signed one, so an aim at 338 degrees reads -22.
        var aim = Printed(run, "Swing/Aim").Select(l => Angle(Vec(l, "euler")[1])).ToList();
        Assert.InRange(aim[0], 21.5f, 22f);                                 // the aim swings out to 22 degrees
        Assert.InRange(aim[1], SwingController.PERFECT_EULAR, SwingController.GREAT_EULAR);
        var rating = Printed(run, Ui + "2_Misc_Panel/Evaluate_Sprite").Single();
        Assert.Contains("active=yes", rating);
        Assert.Contains("sprite=great", rating);
        // Ball is printed three times: 1.5 s after the tap while in flight, then twice 0.5 s apart
        // near the end, where equal positions mean it is at rest.
        var balls = Printed(run, "Ball").Select(l => Vec(l, "pos")).ToList();
        float camZ = Vec(Printed(run, "Camera_Rig").Single(), "pos")[2];
        Assert.InRange(balls[0][2], 50f, 250f);                             // in flight
        Assert.InRange(balls[0][2] - camZ, 0f, 15f);                        // the camera follows behind
        // The distance label reads like "123m", so the trailing m is trimmed before parsing. It is
        // printed twice, a second apart, to show it still climbing.
        var dist = Printed(run, label).Select(l => int.Parse(Text(l).TrimEnd('m'))).ToList();
        Assert.True(dist[0] > 100 && dist[1] > dist[0], "distance label rises: " + string.Join(",", dist));
        Assert.Equal(balls[1], balls[2]);                                   // landed and stopped
        // The best distance is the landing z cut to an int, and the reward is 0.81 of it, also
        // cut. At 276 m, 276 x 0.81 = 223.56 gives 223 gold.
        int n = int.Parse(Text(Printed(run, Ui + "2_Misc_Panel/Flag/Flag_Best/Best_Label").Single()).TrimEnd('m'));
        Assert.Equal((int)balls[2][2], n);
        Assert.Equal(n.ToString(), run.Pref("MaxDistance"));
        Assert.Equal("this hit", Text(Printed(run, Board + "Type_Label").Single()));
        Assert.Equal(((int)(n * 0.81)).ToString(), Text(Printed(run, Board + "Gold_Label").Single()));
    }

    /// <summary>
    /// Gold is sampled 0.5 s after the collect click, while it is still counting, and again 2 s
    /// later at its final total. The ball, the upgrade panel and the aim must be back in their
    /// pre-swing state.
    /// </summary>
    [Fact]
    public void CollectTheReward_GoldCountsUpAndTheRoundResets()
    {
        var run = PlayerRun.Start(ShortRound + "print " + Board + "Gold_Label\nclick " + Board + "Collect_Btn\n"
            + "wait 0.5\nprint " + GoldLabel + "\nprint " + Ui + "2_Misc_Panel/Board_Sprite\n"
            + "wait 2\nprint " + GoldLabel + "\nprint " + Ui + "10_Accounts_Panel\nprint Ball\nprint " + Ui + "1_Upgrade_Panel/ScaleRoot/Anchor\n"
            + "print Swing/Aim\nwait 0.3\nprint Swing/Aim\n", Returning + "S\tGoldLong\t300\n");
        int reward = int.Parse(Text(Printed(run, Board + "Gold_Label").Single()));
        Assert.True(reward > 0);
        var gold = Printed(run, GoldLabel).Select(l => int.Parse(Text(l))).ToList();
        // With 300 at the start and a reward r, a count in progress lies strictly between 301 and
        // 299 + r.
        Assert.InRange(gold[0], 301, 300 + reward - 1);                     // counting up
        Assert.Equal(300 + reward, gold[1]);
        Assert.Equal((300 + reward).ToString(), run.Pref("GoldLong"));
        Assert.Contains("active=yes", Printed(run, Ui + "2_Misc_Panel/Board_Sprite").Single());
        Assert.Contains("active=no", Printed(run, Ui + "10_Accounts_Panel").Single());
        // (0, 20.35, 0) is where the ball rests before a swing, and -290 is the shown y of the
        // upgrade anchor. The two aim samples taken 0.3 s apart differ, so the aim is swinging
        // again.
        Assert.Equal(new[] { 0f, 20.35f, 0f }, Vec(Printed(run, "Ball").Single(), "pos"));
        Assert.Equal(-290f, Vec(Printed(run, Ui + "1_Upgrade_Panel/ScaleRoot/Anchor").Single(), "pos")[1]);
        var aim = Printed(run, "Swing/Aim");
        Assert.NotEqual(Vec(aim[0], "euler")[1], Vec(aim[1], "euler")[1]);
        Assert.Equal(run.Pref("MaxDistance"), run.Pref("missionvalue7"));  // FLY_DISTANCE
        Assert.Equal("1", run.Pref("missionvalue26"));                      // PLAY_TIMES
    }

    [Fact]
    public void DoubleTheReward_VideoPaysTwice()
    {
        // The video is loaded with argument 1 and its completion pays the round twice. With 300 to
        // start and a reward r, both the saved and the shown gold become 300 + 2r, and the ball is
        // back at its start.
        var run = PlayerRun.Start(ShortRound + "print " + Board + "Gold_Label\nclick " + Board + "Double_Btn\n"
            + "wait 3\nprint " + GoldLabel + "\nprint " + Ui + "10_Accounts_Panel\nprint Ball\n", Returning + "S\tGoldLong\t300\n");
        int reward = int.Parse(Text(Printed(run, Board + "Gold_Label").Single()));
        var afterClick = After(run, "> click " + Board + "Double_Btn");
        Assert.Contains("android: setVideoCompleteCallback(Platform, OnVideoComplete, 0)", afterClick);
        Assert.Contains("android: mediaLoadVideo(1)", afterClick);
        Assert.Equal((300 + 2 * reward).ToString(), run.Pref("GoldLong"));
        Assert.Equal((300 + 2 * reward).ToString(), Text(Printed(run, GoldLabel).Single()));
        Assert.Contains("active=no", Printed(run, Ui + "10_Accounts_Panel").Single());
        Assert.Equal(new[] { 0f, 20.35f, 0f }, Vec(Printed(run, "Ball").Single(), "pos"));
    }

    [Fact]
    public void BounceTapInFlight_EveryCountedBounceLiftsTheBall()
    {
        // A swing at -9.35 degrees meets the ground about 3.9 s after the tap; a tap every 0.1 s from then
        // bounces it at each of its next contacts (up to 3): each counted bounce must leave the ball rising.
        var run = PlayerRun.Start("wait 3.28\ntap\nwait 3.9\n" + string.Concat(Enumerable.Repeat("tap\nwait 0.08\nprint Ball\n", 20))
            + "wait 8\nclick " + Board + "Collect_Btn\nwait 1\n", Returning);
        // Only the ball's height is kept. A crossing counts where a sample is above 4 m and the
        // sample before it is at or below 4 m, so heights [1, 5, 6, 3, 5] hold two, and the first
        // sample can never count.
        var y = Printed(run, "Ball").Select(l => Vec(l, "pos")[1]).ToList();
        Assert.Equal(3, y.Where((h, i) => i > 0 && h > 4f && y[i - 1] <= 4f).Count());   // lifted above 4 m three times
        Assert.Equal("3", run.Pref("missionvalue2"));                       // CLICK_BOUNCE_TIMES

        // Taps on every frame also arm a bounce for the step the ball leaves the ground, which has no contact point.
        var everyFrame = PlayerRun.Start("wait 3.28\ntap\nwait 3.9\n" + string.Concat(Enumerable.Repeat("tap\n", 60))
            + "wait 8\nclick " + Board + "Collect_Btn\nwait 1\n", Returning);
        // A run that threw would print an exception, so the output is searched for one. The bounce
        // count must still stop at 3 even though a bounce is armed on every frame.
        Assert.DoesNotContain("Exception", everyFrame.Output);
        Assert.Equal("3", everyFrame.Pref("missionvalue2"));
    }

    [Fact]
    public void WhatTheFlightMeets_CoinAndBouncer()
    {
        // At strength level 2 this Great swing takes a coin in the air and lands on a bouncer.
        var run = PlayerRun.Start("wait 3.1\ntap\nwait 4\nprint " + Ui + "2_Misc_Panel/Gold_Add_0/Gold_label\nprint " + GoldLabel + "\n"
            + "wait 5\nclick " + Board + "Collect_Btn\nwait 1\n", Returning + "S\tGoldLong\t300\nI\tStength_Level\t2\n");
        int coin = int.Parse(Text(Printed(run, Ui + "2_Misc_Panel/Gold_Add_0/Gold_label").Single()));
        Assert.InRange(coin, 25, 50);                                        // a coin of 200 / 4 x [0.5, 1]
        // The gold label is read in mid-flight, 4 s after the tap, so it holds 300 plus the coin
        // only, not yet the round's reward.
        Assert.Equal((300 + coin).ToString(), Text(Printed(run, GoldLabel).Single()));
        Assert.Equal("1", run.Pref("missionvalue9"));                       // HIT_TRAMP
        Assert.Equal("1", run.Pref("missionvalue25"));                      // ONCE_HIT_TRAMP
    }

    [Fact]
    public void WhatTheFlightMeets_CarSmokeAndObstacleCounted()
    {
        // At strength 1 this swing runs into a car; at strength 6 this one hits a building on the road.
        const string collect = "click " + Board + "Collect_Btn\nwait 1\n";
        const string carPath = "RoadManager/Road_0/Road_0_point(Clone)/Car_0";
        // Car_0 is printed just before the tap and again 10 s after it. The smoke effect must
        // stand exactly where the car first stood.
        var car = PlayerRun.Start("wait 3.02\nprint " + carPath + "\ntap\nwait 10\nprint " + carPath + "\nprint FxManager/SmokeFx\n" + collect,
            Returning + "S\tGoldLong\t300\n");
        var seen = Printed(car, carPath);
        Assert.Contains("active=yes", seen[0]);
        Assert.Contains("active=no", seen[1]);                              // the car vanished
        Assert.Equal(Pos(seen[0]), Pos(Printed(car, "FxManager/SmokeFx").Single()));   // in smoke where it stood
        Assert.Equal("1", car.Pref("missionvalue11"));                      // DESTROY_CAR
        // Same tap time and strength 6 as the 572 m swing in UnlockBallsByDistance.
        var building = PlayerRun.Start("wait 3.22\ntap\nwait 10\n" + collect, Returning + "S\tGoldLong\t300\nI\tStength_Level\t6\n");
        Assert.Equal("1", building.Pref("missionvalue12"));                 // HIT_BUILDING
    }

    [Fact]
    public void UpgradeAStat_TwiceThenTooLittleGold()
    {
        const string page = Upgrade + "Page_Parent/Speed_Page/";
        var run = PlayerRun.Start("wait 3\nclick " + Upgrade + "Speed_Tab\nwait 0.5\nprint " + page + "UpgradeBtn/Price/Price_Label\n"
            + "click " + page + "UpgradeBtn\nwait 0.2\nprint " + page + "info/Level_Label\nprint " + page + "info/Value_Label\n"
            + "print " + page + "UpgradeBtn/Price/Price_Label\nclick " + page + "UpgradeBtn\nwait 1.2\n"
            + "print " + page + "info/Level_Label\nprint " + page + "info/Value_Label\nprint " + GoldLabel + "\n"
            + "click " + page + "UpgradeBtn\nwait 0.2\nprint " + page + "info/Level_Label\n"
            + "click " + page + "info/Back_Btn\nwait 0.5\nprint " + Upgrade + "Page_Parent/Speed_Page\n", Returning + "S\tGoldLong\t600\n");
        // Starting from 600 gold, the first upgrade costs 270 and the second 324, which is 1.2
        // times as much. That leaves 6, too little for a third upgrade, so the button is reported
        // as not clickable and the level stays at 3. The shown value goes from 22% to 33%, and
        // Back_Btn moves the speed page to y -400.
        Assert.Equal(new[] { "270", "324" }, Printed(run, page + "UpgradeBtn/Price/Price_Label").Select(Text));
        Assert.Equal(new[] { "等级 2", "等级 3", "等级 3" }, Printed(run, page + "info/Level_Label").Select(Text));
        Assert.Equal(new[] { "22%", "33%" }, Printed(run, page + "info/Value_Label").Select(Text));
        Assert.Equal("6", Text(Printed(run, GoldLabel).Single()));          // 600 - 270 - 324
        Assert.Contains("not clickable: " + page + "UpgradeBtn", run.Output);
        Assert.Equal("6", run.Pref("GoldLong"));
        Assert.Equal("3", run.Pref("Speed_Level"));
        Assert.Equal(-400f, Vec(Printed(run, Upgrade + "Page_Parent/Speed_Page").Single(), "pos")[1]);
    }

    [Fact]
    public void FreeUpgradeByVideo_RaisesTheLevelWithNoGold()
    {
        // CurFreeUpgradeTime 1: the start's round reset is the 11th, with video ads ready.
        const string page = Upgrade + "Page_Parent/Power_Page/";
        // With no gold, the upgrade can only come from the video. The Power tab's reminder is
        // active and enabled and the button shows the video sprite. The click loads a video and
        // raises Stength_Level to 2 while GoldLong stays 0.
        var run = PlayerRun.Start("wait 3\nprint " + Upgrade + "Power_Tab/Reminder_Sprite\nprint " + page + "UpgradeBtn/Video_Sprite\n"
            + "click " + page + "UpgradeBtn\nwait 0.5\nprint " + page + "info/Level_Label\n",
            Returning + "S\tGoldLong\t0\nI\tCurFreeUpgradeTime\t1\n");
        var marker = Printed(run, Upgrade + "Power_Tab/Reminder_Sprite").Single();
        Assert.Contains("active=yes", marker);
        Assert.DoesNotContain("enabled=no", marker);
        Assert.Contains("active=yes", Printed(run, page + "UpgradeBtn/Video_Sprite").Single());
        var afterClick = After(run, "> click " + page + "UpgradeBtn");
        Assert.Contains("android: mediaLoadVideo(1)", afterClick);
        Assert.Equal("等级 2", Text(Printed(run, page + "info/Level_Label").Single()));
        Assert.Equal("2", run.Pref("Stength_Level"));
        Assert.Equal("0", run.Pref("GoldLong"));
    }

    [Fact]
    public void PickABall_OwnedIsKeptLockedIsNot()
    {
        // With HasBallMaxID 3, choosing ball 2 swaps both the ball model and the club in the hand.
        // Ball 5 keeps its lock and stays hidden when clicked. The popup's x is 0 when open and
        // 600 when closed.
        var run = PlayerRun.Start("wait 3\nclick " + Ui + "4_Ball_Panel/Ball_Btn\nwait 0.6\nprint " + Ui + "4_Ball_Panel/Popup\n"
            + "click " + BallGrid + "GolfButton_02\nwait 0.3\nprint Ball/Ball_Parent/Ball_1\nprint Ball/Ball_Parent/Ball_2\n"
            + "print " + Hand + "Club_1\nprint " + Hand + "Club_2\n"
            + "print " + BallGrid + "GolfButton_05/Lock_Sprite\nclick " + BallGrid + "GolfButton_05\nwait 0.3\nprint Ball/Ball_Parent/Ball_5\n"
            + "back\nwait 0.6\nprint " + Ui + "4_Ball_Panel/Popup\n", Returning + "I\tHasBallMaxID\t3\n");
        var popup = Printed(run, Ui + "4_Ball_Panel/Popup").Select(l => Vec(l, "pos")[0]).ToList();
        Assert.Equal(0f, popup[0]);                                           // open
        Assert.Equal(600f, popup[1]);                                         // closed by the back key
        Assert.Contains("active=no", Printed(run, "Ball/Ball_Parent/Ball_1").Single());
        Assert.Contains("active=yes", Printed(run, "Ball/Ball_Parent/Ball_2").Single());
        Assert.Contains("active=no", Printed(run, Hand + "Club_1").Single());
        Assert.Contains("active=yes", Printed(run, Hand + "Club_2").Single());
        Assert.Contains("active=yes", Printed(run, BallGrid + "GolfButton_05/Lock_Sprite").Single());
        Assert.Contains("active=no", Printed(run, "Ball/Ball_Parent/Ball_5").Single());
        Assert.Equal("2", run.Pref("CurBall"));
        Assert.Contains("!! UI_Ball ClosePanel ===", After(run, "> back"));
    }

    [Fact]
    public void UnlockBallsByDistance_PickerOpensCupRollsAndCloses()
    {
        // At strength level 6 this Great swing flies 572 m: past the 300 m and 500 m unlocks.
        const string cup = Ui + "5_RewardCup_Panel/";
        const string level = cup + "Reward_Cup/Number_Panel/0_Label";
        var run = PlayerRun.Start("wait 3.22\ntap\nwait 10\nclick " + Board + "Collect_Btn\n"
            + "wait 1.8\nprint " + Ui + "4_Ball_Panel/Popup\nprint " + level + "\n"
            + "wait 4.2\nprint " + level + "\nprint " + cup + "Info_Anchor/Speed_Back/Value_Label\nprint " + cup + "Info_Anchor/Currency_Back/Value_Label\n"
            + "wait 6\nprint " + Ui + "4_Ball_Panel/Popup\n", Returning + "I\tStength_Level\t6\n");
        // The ball picker opens by itself 1.8 s after collecting. The cup's level label goes from
        // 1 to 3 over the next 4.2 s, and then the picker closes. Ball 3 becomes both the highest
        // owned ball and the current one.
        Assert.True(int.Parse(run.Pref("MaxDistance")) > 500);
        var popup = Printed(run, Ui + "4_Ball_Panel/Popup").Select(l => Vec(l, "pos")[0]).ToList();
        Assert.Equal(0f, popup[0]);                                           // opened by itself
        Assert.Equal(600f, popup[1]);                                         // closed 5 s after the cup
        Assert.Equal(new[] { "1", "3" }, Printed(run, level).Select(Text));
        Assert.Equal("+ 10%", Text(Printed(run, cup + "Info_Anchor/Speed_Back/Value_Label").Single()));
        Assert.Equal("+ 10%", Text(Printed(run, cup + "Info_Anchor/Currency_Back/Value_Label").Single()));
        Assert.Contains("dbg--UI_Ball--UpdateAutoBack", run.Output);
        Assert.Equal("3", run.Pref("HasBallMaxID"));
        Assert.Equal("3", run.Pref("CurBall"));
    }

    [Fact]
    public void Missions_ClaimPaysAdvancesAndUnlocksACharacter()
    {
        // Two claimable stages (Welcome Back I, and the tutorial with Guide_Upgrade done), none claimed yet:
        // the target slider starts toward Golf Girl, the first character to unlock, who needs 2.
        const string m = Ui + "6_Mission_Panel/";
        const string grid = m + "Popup/Clip_Panel/Scroll_View/Grid/";
        var run = PlayerRun.Start("wait 3\nprint " + m + "Mission_Btn/Remind_Flag\nclick " + m + "Mission_Btn\nwait 0.6\n"
            + "print " + grid + "Item00/Name_Label\nprint " + grid + "Item00/Slider/Slider_Label\nprint " + grid + "Item01/Name_Label\n"
            + "print " + grid + "Item01/Claim_Btn\nprint " + grid + "Item02/Name_Label\nprint " + grid + "Item02/Claim_Btn\n"
            + "print " + m + "Popup/Target_Slider/Label\nclick " + grid + "Item00/Claim_Btn\nwait 0.5\nprint " + m + "Popup/Target_Slider/Label\n"
            + "click " + grid + "Item01/Claim_Btn\nwait 1\nprint " + m + "Popup/Target_Slider/Label\nprint " + m + "Move_Target/Effect_Icon\n"
            + "wait 2.5\nprint " + m + "Mission_Btn/Remind_Flag\nprint " + GoldLabel + "\n",
            Returning + "S\tGoldLong\t0\nI\tmissionvalue1\t1\n");
        Assert.Equal(new[] { "Welcome Back I", "Tutorial", "Bouncer I" },
            new[] { "Item00", "Item01", "Item02" }.Select(i => Text(Printed(run, grid + i + "/Name_Label").Single())));
        Assert.Equal("1/1", Text(Printed(run, grid + "Item00/Slider/Slider_Label").Single()));
        Assert.Equal(1f, Num(Printed(run, grid + "Item01/Claim_Btn").Single(), "alpha"));
        Assert.Equal(0f, Num(Printed(run, grid + "Item02/Claim_Btn").Single(), "alpha"));
        // Each claim moves the target slider one step, from 0/2 to 2/2. Once Golf Girl is reached,
        // her icon is shown on the moving target, and after 2.5 s the remind arrow is disabled.
        Assert.Equal(new[] { "0/2", "1/2", "2/2" }, Printed(run, m + "Popup/Target_Slider/Label").Select(Text));
        var effect = Printed(run, m + "Move_Target/Effect_Icon").Single();
        Assert.Contains("active=yes", effect);
        Assert.Contains("sprite=Icon_player_jiChunv", effect);
        var arrow = Printed(run, m + "Mission_Btn/Remind_Flag");
        Assert.DoesNotContain("enabled=no", arrow[0]);
        Assert.Contains("enabled=no", arrow[1]);
        Assert.Equal("300", Text(Printed(run, GoldLabel).Single()));        // 100 + 200
        Assert.Equal("300", run.Pref("GoldLong"));
        Assert.Equal("1", run.Pref("missionstate1"));
        Assert.Equal("1", run.Pref("missionstate27"));
        Assert.Equal("2", run.Pref("TargetMissionValue"));
    }

    [Fact]
    public void Characters_PreviewUnlockKeepAndShowTheKeptOne()
    {
        // Two claimed stages: Golf Girl (row 1) is reached, DJ (row 2) and Tennis Girl (row 3) are locked.
        const string c = Ui + "7_Character_Panel/";
        const string grid = c + "Popup/Clip_Panel/Scroll_View/Grid/";
        var run = PlayerRun.Start("wait 3\nclick " + c + "Character_Btn\nwait 0.6\nprint " + grid + "Item01/Unlock_Sprite\nprint " + grid + "Item02/Lock_Sprite\n"
            + "click " + grid + "Item02\nwait 0.2\nprint Player/player_DJnan(Clone)\nprint Player/player_1(Clone)\n"
            + "click " + grid + "Item01\nwait 0.2\nprint Player/player_jiChunv(Clone)\nprint " + grid + "Item01/Unlock_Sprite\n"
            + "click " + grid + "Item03\nwait 0.2\nprint Player/player_duanQunnv(Clone)\n"
            + "click " + c + "Back_Btn\nwait 0.6\nprint Player/player_jiChunv(Clone)\nprint Player/player_duanQunnv(Clone)\n",
            Returning + "I\tTargetMissionValue\t2\n");
        // Clicking the locked DJ only previews him in place of the default player_1. Clicking the
        // reached Golf Girl unlocks and keeps her. Tennis Girl, previewed after that, is gone
        // after Back_Btn, and Golf Girl is shown again.
        var unlock = Printed(run, grid + "Item01/Unlock_Sprite");
        Assert.DoesNotContain("enabled=no", unlock[0]);                      // reached, can be unlocked
        Assert.Contains("enabled=no", unlock[1]);                            // unlocked by its click
        Assert.DoesNotContain("enabled=no", Printed(run, grid + "Item02/Lock_Sprite").Single());
        Assert.Contains("active=yes", Printed(run, "Player/player_DJnan(Clone)").Single());
        Assert.EndsWith("not found", Printed(run, "Player/player_1(Clone)").Single());
        Assert.Contains("active=yes", Printed(run, "Player/player_duanQunnv(Clone)")[0]);
        Assert.All(Printed(run, "Player/player_jiChunv(Clone)"), l => Assert.Contains("active=yes", l));
        Assert.EndsWith("not found", Printed(run, "Player/player_duanQunnv(Clone)")[1]);
        Assert.Equal("1", run.Pref("CurCharacter"));
        Assert.Equal("2", run.Pref("CharacterState2"));
        Assert.Equal("1", run.Pref("missionvalue28"));                       // UNLOCK_CHARACTER
    }

    /// <summary>
    /// Takes the number that follows " key=", with an optional minus sign, and parses it in the
    /// invariant culture so that a dot is the decimal mark; "volume=0.5" gives 0.5. Without a match
    /// the group is empty and float.Parse throws a FormatException.
    /// </summary>
    static float Num(string line, string key) =>
        float.Parse(Regex.Match(line, " " + key + "=(-?[0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    /// <summary>
    /// Reads " key=(x, y, z)" and splits on ", ", so "pos=(0, 20.35, 0)" gives [0, 20.35, 0]. The
    /// array length follows the printed text, so indexing [2] needs three parts.
    /// </summary>
    static float[] Vec(string line, string key) =>
        Regex.Match(line, " " + key + @"=\(([^)]*)\)").Groups[1].Value.Split(", ").Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

    // An euler angle in -180..180.
    static float Angle(float a) => a > 180f ? a - 360f : a;
}
